/*
 * Holds one shared model of answers for the existing-customer NDID account flow: two flags for
 * edited office and contact addresses, a KYC entity, and two string flags. Pages reach it through
 * the static Instance, and ClearInstance resets the address and KYC-answer fields in place before
 * the flow is reused. The customerFlag and eSigFlag values are not touched by the reset.
 */
using BrasaRex.DTO.NDID;

namespace BrasaRex.Views.NDIDExistingCasa
{
    public class NDIDExistingModel
    {
        /// <summary>
        /// Single shared object. Its setter is public, so callers may swap it, and ClearInstance
        /// always acts on whatever object Instance currently points to.
        /// </summary>
        public static NDIDExistingModel Instance { get; set; } = new NDIDExistingModel();

        /// <summary>
        /// Set back to false only in ClearInstance within this code. Other code sets it when the
        /// office address is edited.
        /// </summary>
        public bool editedOfficeAddress { get; set; } = false;

        public bool editedContactAddress { get; set; } = false;


        /// <summary>
        /// Created once with the model. ClearInstance blanks its fields rather than replacing it,
        /// so any code holding a reference to this entity sees the reset.
        /// </summary>
        public OpenAccountKycEntity OpenAccountKycInstant { get; set; } = new OpenAccountKycEntity();

        public string customerFlag { get; set; }

        public string eSigFlag { get; set; }

        /// <summary>
        /// Private constructor, so the initializer of Instance is the only place a model is
        /// created.
        /// </summary>
        private NDIDExistingModel() { }

        /// <summary>
        /// Resets through the static Instance, not through this. Calling it on any reference clears
        /// the shared object.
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
            // Subdistrict, district, province and zip code are reset to "0" instead of an empty
            // string, unlike the free-text address parts above.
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

            // Both the display texts here and the matching values below are cleared, so neither is
            // left over from a previous customer.
            Instance.OpenAccountKycInstant.OpenObjectiveText = "";/*วัตถุประสงค์การเปิดบัญชี*/
            Instance.OpenAccountKycInstant.SourceOfIncomeText = "";/*แหล่งที่มารายได้ของลูกค้า*/
            Instance.OpenAccountKycInstant.SourceOfDepositeText = "";/*แหล่งที่มาเงินฝาก*/
            Instance.OpenAccountKycInstant.OccupationText = "";/*อาชีพ*/
            Instance.OpenAccountKycInstant.IncomeRangeText = "";/*รายได้ต่อปี*/

            Instance.OpenAccountKycInstant.OpenObjective = "";/*วัตถุประสงค์การเปิดบัญชี*/
            Instance.OpenAccountKycInstant.SourceOfIncome = "";/*แหล่งที่มารายได้ของลูกค้า*/
            Instance.OpenAccountKycInstant.SourceOfDeposite = "";/*แหล่งที่มาเงินฝาก*/
            Instance.OpenAccountKycInstant.Occupation = "";/*อาชีพ*/
            Instance.OpenAccountKycInstant.IncomeRange = "";/*รายได้ต่อปี*/

        }
    }
}
