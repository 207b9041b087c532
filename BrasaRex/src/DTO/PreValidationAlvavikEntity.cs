/*
 * Gathers the parts of one request: a contract, a sale, a flight, a list of insured people and a
 * SubmitDaTa part. The constructor creates every part up front, and Insured's constructor does the
 * same for Address and Payee, so a caller can fill nested values straight away. Deeper members
 * stay null until assigned: Beneficiaries, and Address.Tumbol, District and Province.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class PreValidationAlvavikEntity : BaseEntity
    {
        public PreValidationAlvavikEntity()
        {
            this._contract = new ContractAlvavikEntity();
            this._sale = new SaleAlvavikEntity();
            // The field is spelled _fligth while its property is Flight; both refer to the same
            // FligthAlvavikEntity instance.
            this._fligth = new FligthAlvavikEntity();
            this._insured = new List<Insured>();
            this._submitDaTa = new SubmitDaTa();
        }

        private ContractAlvavikEntity _contract;

        public ContractAlvavikEntity Contract
        {
            set { this._contract = value; }
            get { return this._contract; }
        }

        SaleAlvavikEntity _sale;

        public SaleAlvavikEntity Sale
        {
            set { this._sale = value; }
            get { return this._sale; }
        }

        FligthAlvavikEntity _fligth;

        public FligthAlvavikEntity Flight
        {
            set { this._fligth = value; }
            get { return this._fligth; }
        }

        List<Insured> _insured;
        /// <summary>
        /// The property shares its name with the element type Insured; the list starts empty, and
        /// nothing here numbers entries, so each SeqNo is whatever the caller sets.
        /// </summary>
        public List<Insured> Insured
        {
            set { this._insured = value; }
            get { return this._insured; }
        }

        SubmitDaTa _submitDaTa;

        public SubmitDaTa Submit
        {
            set { this._submitDaTa = value; }
            get { return this._submitDaTa; }
        }
    }


    public class ContractAlvavikEntity
    {
        public string PolicyType { get; set; }

        /// <summary>
        /// Contract dates are plain strings; no format is parsed or checked in this class.
        /// </summary>
        public string EffectiveDate { get; set; }

        public string ExpirationDate { get; set; }

        public string SignDate { get; set; }

        /// <summary>
        /// TravellingCountries and TravellingCountriesCode are two separate arrays, both null until
        /// set; nothing here keeps their lengths or order aligned.
        /// </summary>
        public string[] TravellingCountries { get; set; }

        public string[] TravellingCountriesCode { get; set; }

        public string BankReferenceNo { get; set; }

        public string PaymentType { get; set; }

        public string PaymentReference { get; set; }

    }

    public class SaleAlvavikEntity
    {
        public string Productcode { get; set; }

        public string ProductName { get; set; }

        public string ProductNameEng { get; set; }

    }

    public class FligthAlvavikEntity
    {
        public string Departure { get; set; }

        public string Arrival { get; set; }

        public string Destinationlocation { get; set; }

        public string Countrycode { get; set; }
    }


    public class Insured
    {
        public Insured()
        {
            this.Address = new Address();
            this.Payee = new Payee();
        }

        /// <summary>
        /// Money values are strings except VatRate, a double, and Total is not derived from
        /// NetPremium, Tax and Stamp here; e.g. setting NetPremium to "100" leaves Total unchanged.
        /// </summary>
        public string NetPremium { get; set; }

        public double VatRate { get; set; }

        public string Tax { get; set; }

        public string Stamp { get; set; }

        public string Total { get; set; }

        public string Title { get; set; }

        public string Name { get; set; }

        public string Sex { get; set; }

        public string BirthDate { get; set; }

        public string Nationality { get; set; }

        public string IdCardNo { get; set; }

        public string PassportNo { get; set; }

        public bool DeliveryByEmail { get; set; }

        public bool DeliveryByPost { get; set; }

        public int SeqNo { get; set; }

        public bool ConsentHealthInformation { get; set; }

        public bool ConsentDataProtection { get; set; }

        public Address Address { get; set; }

        public string TelephoneNo { get; set; }

        public string Email { get; set; }

        public Payee Payee { get; set; }

        /// <summary>
        /// Not created by the constructor, unlike Address and Payee, so it is null until assigned.
        /// </summary>
        public List<Beneficiary> Beneficiaries { get; set; }

    }

    public class Address
    {
        public string Line1 { get; set; }

        /// <summary>
        /// Tumbol, District and Province are object references left null, while Line1 and
        /// PostalCode are strings.
        /// </summary>
        public Tumbol Tumbol { get; set; }

        public District District { get; set; }

        public Province Province { get; set; }

        public string PostalCode { get; set; }
    }

}
