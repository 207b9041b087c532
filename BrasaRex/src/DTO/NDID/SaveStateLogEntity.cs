/*
 * One saved-state row with a required SavestateID int and nullable transaction, state, option and
 * active fields.
 */
namespace BrasaRex.DTO.NDID
{
    public class SaveStateLogEntity
    {
        public int SavestateID { get; set; }

        public int? TransactionID { get; set; }

        public string GuidDeviceID { get; set; }

        public int? StateID { get; set; }

        public int? OptionID { get; set; }

        public bool? ActiveStatus { get; set; }
    }
}
