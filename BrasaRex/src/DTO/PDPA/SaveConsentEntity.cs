/*
 * Payload with a CIF ID, an action time kept as a string, the list of consent actions and the
 * privacy notice version. It does not derive from BaseEntity.
 */
using BrasaRex.ViewModels.Base;
using System.Collections.Generic;

namespace BrasaRex.DTO.PDPA
{
    public class SaveConsentEntity
    {
        public string CIFID { get; set; }

        public string ActionDateTime { get; set; }

        public List<ConsentActionEntity> ConsentAction { get; set; }

        public string VersionPrivacyNotice { get; set; }
    }
}
