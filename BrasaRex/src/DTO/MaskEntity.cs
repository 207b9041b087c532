/*
 * Carries a result flag and a ConfirmFlow number. Result starts false and ConfirmFlow starts at 0
 * until they are set.
 */
namespace BrasaRex.DTO
{
    public class MaskEntity : BaseEntity
    {
        public MaskEntity()
        {

        }

        private bool result = false;
        public bool Result
        {
            get
            {
                return result;
            }
            set
            {
                this.result = value;
            }
        }

        /// <summary>
        /// No range is checked; any int is stored.
        /// </summary>
        private int confirmFlow = 0;
        public int ConfirmFlow
        {
            get
            {
                return confirmFlow;
            }
            set
            {
                confirmFlow = value;
            }
        }
    }
}
