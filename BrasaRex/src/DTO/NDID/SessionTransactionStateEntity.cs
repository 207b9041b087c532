/*
 * Pairs device identifiers and a flow name with a nullable state number and free-text detail.
 */
namespace BrasaRex.DTO.NDID
{
    public class SessionTransactionStateEntity
    {
        public string DeviceID { get; set; }

        public string GuidDeviceID { get; set; }

        public string FlowName { get; set; }

        public int? TransState { get; set; }

        public string TransDetail { get; set; }
    }
}
