/*
 * Keeps one shared copy of a customer's account-opening KYC data, plus flags recording whether the
 * office and contact addresses were edited. Because the constructor is private, callers reach it
 * through the static Instance property. ClearInstance resets the address and profile fields on
 * that shared object between uses.
 */
namespace BrasaRex.Views.OpenAccOnline
{
    public class JHWExistingModel
    {
        /// <summary>
        /// Private, so objects are created only by the Instance initializer inside this class.
        /// </summary>
        private JHWExistingModel() { }

        /// <summary>
        /// Resets the static Instance, not the object it is called on, so any call clears the
        /// shared state; customerFlag and eSigFlag keep their values.
        /// </summary>
        public void ClearInstance()
        {
            Instance.editedOfficeAddress = false;
            Instance.editedContactAddress = false;
            Instance.OpenAccountKycInstant.OfficeAddressFull = "";
            Instance.OpenAccountKycInstant.OfficeAddress = "";
            Instance.OpenAccountKycInstant.OfficeAddressAddrNo = "";
            Instance.OpenAccountKycInstant.OfficeAddressMoo = "";
            Instance.OpenAccountKycInstant.OfficeAddressBuilding = "";
            Instance.OpenAccountKycInstant.OfficeAddressSoi = "";
            Instance.OpenAccountKycInstant.OfficeAddressRoad = "";
            // Subdistrict, district, province and zip code are set back to "0" rather than to an
            // empty string, unlike the free-text fields.
            Instance.OpenAccountKycInstant.OfficeAddressSubdistrict = "0";
            Instance.OpenAccountKycInstant.OfficeAddressDistrict = "0";
            Instance.OpenAccountKycInstant.OfficeAddressProvince = "0";
            Instance.OpenAccountKycInstant.OfficeAddressZipCode = "0";
            Instance.OpenAccountKycInstant.ContactAddressFull = "";
            Instance.OpenAccountKycInstant.ContactAddressAddrNo = "";
            Instance.OpenAccountKycInstant.ContactAddressMoo = "";
            Instance.OpenAccountKycInstant.ContactAddressBuilding = "";
            Instance.OpenAccountKycInstant.ContactAddressSoi = "";
            Instance.OpenAccountKycInstant.ContactAddressRoad = "";
            Instance.OpenAccountKycInstant.ContactAddressSubdistrict = "0";
            Instance.OpenAccountKycInstant.ContactAddressDistrict = "0";
            Instance.OpenAccountKycInstant.ContactAddressProvince = "0";
            Instance.OpenAccountKycInstant.ContactAddressZipCode = "0";
            Instance.OpenAccountKycInstant.OpenObjectiveText = "";
            Instance.OpenAccountKycInstant.SourceOfIncomeText = "";
            Instance.OpenAccountKycInstant.SourceOfDepositeText = "";
            Instance.OpenAccountKycInstant.OccupationText = "";
            Instance.OpenAccountKycInstant.IncomeRangeText = "";
            Instance.OpenAccountKycInstant.OpenObjective = "";
            Instance.OpenAccountKycInstant.SourceOfIncome = "";
            Instance.OpenAccountKycInstant.SourceOfDeposite = "";
            Instance.OpenAccountKycInstant.Occupation = "";
            Instance.OpenAccountKycInstant.IncomeRange = "";
        }

        /// <summary>
        /// Settable, so assigning a new object changes what every later reader and ClearInstance
        /// see.
        /// </summary>
        public static JHWExistingModel Instance { get; set; } = new JHWExistingModel();

        public bool editedOfficeAddress { get; set; }
        public bool editedContactAddress { get; set; }

        public string customerFlag { get; set; }
        public string eSigFlag { get; set; }

        /// <summary>
        /// ClearInstance empties this entity's fields but keeps the same object, so references held
        /// elsewhere still point to it.
        /// </summary>
        public  BrasaRex.DTO.NDID.OpenAccountKycEntity OpenAccountKycInstant { get; set; } =
            new DTO.NDID.OpenAccountKycEntity();
    }
}
