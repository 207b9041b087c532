/*
 * Holds one IFin application row with the same fields as the Car4Cash application entity.
 * Newtonsoft.Json skips custID in both directions.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.DigitalLending.IFin
{
    public class IFinApplicationEntity : BaseEntity
    {
        public string fenlarexRefNo { get; set; }
        public string draftID { get; set; }
        public DateTime updatedDate { get; set; }
        public string appState { get; set; }
        public string appStatus { get; set; }
        public string flagCase { get; set; }
        [JsonIgnore]
        public string custID { get; set; }
    }
}
