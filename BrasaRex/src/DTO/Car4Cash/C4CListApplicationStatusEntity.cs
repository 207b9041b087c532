/*
 * Holds the reference, state and per-stage date/status fields of C4CApplicationStatusEntity,
 * without clientReference and channelRefId, as one BaseEntity-derived record. Each stage pairs a
 * nullable date with a status string that are set independently.
 */
using System;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CListApplicationStatusEntity : BaseEntity
    {
        public string fenlarexRefNo { get; set; }
        public string draftId { get; set; }
        public string appState { get; set; }
        public string appStatus { get; set; }
        public DateTime? applyDate { get; set; }
        public string applyStatus { get; set; }
        public DateTime? waitApproveDate { get; set; }
        public string waitApproveStatus { get; set; }
        public DateTime? checkVehicleDate { get; set; }
        public string checkVehicleStatus { get; set; }
        public DateTime? disburedDate { get; set; }
        public string disburedStatus { get; set; }
    }
}
