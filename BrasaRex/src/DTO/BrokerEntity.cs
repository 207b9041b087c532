/*
 * A broker entry with its number and name, built on BaseEntity.
 */
namespace BrasaRex.DTO
{
    public class BrokerEntity : BaseEntity
    {

        public string BrokerNo { get; set; }
        public string BrokerName { get; set; }

    }
}
