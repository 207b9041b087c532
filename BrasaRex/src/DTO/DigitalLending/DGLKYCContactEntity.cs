/*
 * Holds one KYC phone contact: the contact type, address type, number and extension.
 */
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKYCContactEntity : BaseEntity
    {
        #region Variables
        /// <summary>
        /// These backing fields carry no extra logic. Each property reads and writes its field
        /// directly, so the properties behave like auto-properties.
        /// </summary>
        private string _contactType;
        private string _addressType;
        private string _telNo;
        private string _telExtNo;
        #endregion
        #region Properties
        public string ContactType
        {
            get { return _contactType; }
            set { _contactType = value; }
        }
        public string AddressType
        {
            get { return _addressType; }
            set { _addressType = value; }
        }
        public string TelNo
        {
            get { return _telNo; }
            set { _telNo = value; }
        }
        public string TelExtNo
        {
            get { return _telExtNo; }
            set { _telExtNo = value; }
        }
        #endregion

    }
}
