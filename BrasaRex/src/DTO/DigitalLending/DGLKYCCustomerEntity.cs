/*
 * Holds a customer's KYC identity record: title, Thai and English names, birth date, gender,
 * nationality, citizen ID and ID type, addresses, mailing address, email and income details.
 */
using System;
namespace BrasaRex.DTO.DigitalLending
{
    public class DGLKYCCustomerEntity : BaseEntity
    {
        public string TitleName { get; set; }
        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }
        public string FirstNameEN { get; set; }
        public string LastNameEN { get; set; }
        public DateTime? BirthDate { get; set; }
        public Gender Gender { get; set; }
        public string Nationality { get; set; }
        public string CitizenID { get; set; }
        public IDTypeZENVARO IDType { get; set; }
        /// <summary>
        /// Starts as a new DGLKYCAddressList whose own list is also created, so Addresses.Address
        /// can be read on a new instance without null checks.
        /// </summary>
        public DGLKYCAddressList Addresses { get; set; } = new DGLKYCAddressList();
        public MailingAddressZENVARO MailingAddress { get; set; }
        public string EmailAddress { get; set; }
        public bool? EligibleReferIncomeFlag { get; set; }
        public string IncomeType { get; set; }
    }
}
