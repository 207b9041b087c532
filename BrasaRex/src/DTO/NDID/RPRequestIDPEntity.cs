/*
 * Extends RPRequestEntity with an IDP ID string, an approval status and nullable request start and
 * finish times.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class RPRequestIDPEntity : RPRequestEntity
    {
        public string IDP_ID { get; set; }

        public string ApproveStatus { get; set; }

        public DateTime? RequestStartDatetime { get; set; }

        public DateTime? RequestFinishDatetime { get; set; }
    }
}
