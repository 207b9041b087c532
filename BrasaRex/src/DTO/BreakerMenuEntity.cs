/*
 * Holds one breaker menu record: an ID, an integer active flag, TH and EN alert messages, and a
 * category.
 */
namespace BrasaRex.DTO
{
    public class BreakerMenuEntity : BaseEntity
    {
        public string ID { get; set; }
        public int Is_Active { get; set; }
        public string Alert_msg_TH { get; set; }
        public string Alert_msg_EN { get; set; }
        public string Category { get; set; }
    }
}
