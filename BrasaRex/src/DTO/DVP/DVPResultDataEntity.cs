/*
 * Holds one DVP result record as plain settable properties: the person's full name and citizen ID,
 * an optional timestamp, and service and partner details.
 */
using System;

namespace BrasaRex.DTO.DVP
{
    public class DVPResultDataEntity : BaseEntity
    {
        public string DVPFullName { get; set; }
        public string DVPCitizenID { get; set; }

        public DateTime? DVPDateTime { get; set; }

        public string DVPServiceDetail { get; set; }

        public string DVPPartnerName { get; set; }

        public string DVPPartnerMessage { get; set; }

        public string DVPPartnerID { get; set; }
    }
}
