/*
 * Holds one Car4Cash application row with reference, draft, state, status and case fields.
 * Newtonsoft.Json skips custID both when writing and when reading JSON.
 */
using Newtonsoft.Json;
using System;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CApplicationEntity : BaseEntity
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
