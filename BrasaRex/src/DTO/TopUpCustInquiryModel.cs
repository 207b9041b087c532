/*
 * Describes the top-up customer inquiry response for both JSON and XML: the model wraps one
 * SyrorelRs, which holds a header, a request status and the response data.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace BrasaRex.DTO
{
    public class TopUpCustInquiryModel :BaseEntity
    {
        [JsonProperty("syroRel_Rs")]
        [XmlElement(ElementName = "SYROREL_Rs")]
        public SyrorelRs SyrorelRs { get; set; }
    }
    public class SyrorelRs
    {
        /// <summary>
        /// The JSON keys and the XML element names differ in case, so each serializer finds these
        /// properties under its own names.
        /// </summary>
        [JsonProperty("syrorelHeader")]
        [XmlElement(ElementName = "SYROREL_Header")]
        public SyrorelHeader SyrorelHeaderTargetAccount { get; set; }
        [JsonProperty("requestStatus")]
        [XmlElement(ElementName = "RequestStatus")]
        public SyrorelBodyTopupRequestStatusReceive SyrorelBodyTopupRequestStatusReceive { get; set; }
        [JsonProperty("rsData")]
        [XmlElement(ElementName = "RsData")]
        public SyrorelBodyTopupCustInquiryReceive SyrorelBodyTopupCustInquiryReceive { get; set; }
    }
}
