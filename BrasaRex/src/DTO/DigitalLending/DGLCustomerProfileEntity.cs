/*
 * Collects one customer's profile for digital lending. It holds nested account and KYC records,
 * Extra_ fields filled for display, and company and phone data from the gateway. FullNameDisplay
 * picks the Thai or English full name by the same rule as the other DTOs, forcing Thai when the
 * current registration is Thai-only.
 */
using BrasaRex.Services;
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLCustomerProfileEntity : BaseEntity
    {
        public CustInfoBusEntity CustInfoBus { get; set; }
        public AccountBankEntity AccountBank { get; set; }
        public AccountEntity Account { get; set; }
        public DGLKYCCustomerEntity KycCustomer { get; set; }
        public DGLKCCAccountEntity KccAccount { get; set; }

        public string Extra_PersonalType { get; set; }
        public string Extra_FullNameTH { get; set; }
        public string Extra_FullNameEN { get; set; }
        public string Extra_DateOfBirth { get; set; }
        public string Extra_IdNo { get; set; }
        public DGLLovEntity Extra_IdType { get; set; }
        public DGLLovEntity Extra_Gender { get; set; }
        public DGLNationalityEntity Extra_Nationality { get; set; }
        /// <summary>
        /// Created at construction, so Extra_Age is not null on a new instance.
        /// </summary>
        public Age Extra_Age { get; set; } = new Age();

        //From GW
        public DGLProductCompanyEntity KycCompanyEntity { get; set; }
        public DGLProductCompanyEntity ApplyCompanyEntity { get; set; }
        public bool? CrossCompanyFlag { get; set; }
        public string ZENVARO_Mobile_No { get; set; }
        /// <summary>
        /// Both phone entries start as empty contact objects, so callers can set TelNo or TelExtNo
        /// without a null check.
        /// </summary>
        public DGLKYCContactEntity ZENVARO_Home_Phone { get; set; } = new DGLKYCContactEntity();
        public DGLKYCContactEntity ZENVARO_Office_Phone { get; set; } = new DGLKYCContactEntity();

        public string FullNameDisplay
        {
            get
            {
                if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current != null)
                {
                    if (BrasaRex.Views.DigitalLending.RegisterDetailModel.Current.IsThaiOnly == true)
                    {
                        return Extra_FullNameTH;
                    }
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? Extra_FullNameEN : Extra_FullNameTH;
            }
        }
    }
}
