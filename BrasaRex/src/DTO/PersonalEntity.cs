/*
 * Holds one person's identity, name, card, address, contact and customer data as private fields
 * behind get/set properties. Every property is a plain pass-through: nothing validates, trims,
 * formats or derives one value from another, so pairs such as FirstNameTH and FirstNameEN,
 * ProvinceName and ProvinceNameTH/EN, or Email and NewEmail stay only as consistent as the caller
 * makes them. PersonalList groups these records under the inherited record total.
 */
using System;

namespace BrasaRex.DTO
{
    public class PersonalEntity: BaseEntity
    {
        private string _personalID;
        /// <summary>
        /// An int, so an unset transaction reads as 0 and cannot be told apart from a real 0.
        /// </summary>
        private int _transactionID;
        private string _titleTH;
        private string _firstNameTH;
        private string _lastNameTH;
        private string _titleEN;
        private string _firstNameEN;
        private string _lastNameEN;
        /// <summary>
        /// The three dates are nullable, so null marks an unknown date instead of
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _dateOfBirth;
        private DateTime? _issueDate;
        private DateTime? _expireDate;
        private string _address;
        private string _imageFileName;
        /// <summary>
        /// Holds the array reference passed in; neither setter nor getter copies it, so changes
        /// made through one reference show through the other.
        /// </summary>
        private byte[] _imageFileByte;
        private string _countryCode;
        private string _postCode;
        private string _provinceNameTH;
        private string _provinceNameEN;
        /// <summary>
        /// ProvinceCode and ProvinceCodeRM are separate codes stored side by side; nothing here
        /// maps one to the other.
        /// </summary>
        private string _provinceCode;
        private string _provinceCodeRM;
        private string _provinceName;
        private string _countryName;
        /// <summary>
        /// Three independent phone slots with no ordering or priority rule in this class.
        /// </summary>
        private string _phone1;
        private string _phone2;
        private string _phone3;
        private string _cifNo;
        /// <summary>
        /// Backs OccupationCode, not OccupationName; OccupationName has its own field
        /// _occupationname, so a code and its name are set separately.
        /// </summary>
        private string _occupation;
        private string _cardType;
        private string _gender;
        /// <summary>
        /// Its property is also named AccountCustType, the same as its type; C# allows this and
        /// resolves the name from context.
        /// </summary>
        private AccountCustType _accountCustType;
        private string _occupationname;
        private string _email;
        /// <summary>
        /// NewEmail is kept beside Email; setting one never changes the other.
        /// </summary>
        private string _newemail;
        private string _refno;
        /// <summary>
        /// FirstNameSplit and LastNameSplit are stored on their own and are not computed from the
        /// TH or EN name fields.
        /// </summary>
        private string _firstnamesplit;
        private string _lastnamesplit;

        public int TransactionID
        {
            set { _transactionID = value; }
            get { return _transactionID; }
        }

        public string PersonalID
        {
            set { _personalID = value; }
            get { return _personalID; }
        }
        public string TitleTH
        {
            set { _titleTH = value; }
            get { return _titleTH; }
        }

        public string TitleEN
        {
            set { _titleEN = value; }
            get { return _titleEN; }
        }

        public string FirstNameTH
        {
            set { _firstNameTH = value; }
            get { return _firstNameTH; }
        }

        public string FirstNameEN
        {
            set { _firstNameEN = value; }
            get { return _firstNameEN; }
        }

        public string LastNameTH
        {
            set { _lastNameTH = value; }
            get { return _lastNameTH; }
        }

        public string LastNameEN
        {
            set { _lastNameEN = value; }
            get { return _lastNameEN; }
        }

        public DateTime? DateOfBirth
        {
            set { _dateOfBirth = value; }
            get  {return _dateOfBirth;}
        }

        public DateTime? IssueDate
        {
            set { _issueDate = value; }
            get { return _issueDate; }
        }

        public DateTime? ExpireDate
        {
            set { _expireDate = value; }
            get { return _expireDate; }
        }

        public string Address
        {
            set { _address = value; }
            get { return _address; }
        }

        public string ImageFileName
        {
            set { _imageFileName = value; }
            get { return _imageFileName; }
        }

        public byte[] ImageFileByte
        {
            set { _imageFileByte = value; }
            get { return _imageFileByte; }
        }

        public string CountryCode
        {
            set { _countryCode = value; }
            get { return _countryCode; }
        }

        public string PostCode
        {
            set { _postCode = value; }
            get { return _postCode; }
        }

        public string ProvinceNameTH
        {
            set { _provinceNameTH = value; }
            get { return _provinceNameTH; }
        }

        public string ProvinceNameEN
        {
            set { _provinceNameEN = value; }
            get { return _provinceNameEN; }
        }

        public string ProvinceCode
        {
            set { _provinceCode = value; }
            get { return _provinceCode; }
        }

        public string ProvinceCodeRM
        {
            set { _provinceCodeRM = value; }
            get { return _provinceCodeRM; }
        }

        public string Phone1
        {
            set { _phone1 = value; }
            get { return _phone1; }
        }

        public string Phone2
        {
            set { _phone2 = value; }
            get { return _phone2; }
        }

        public string Phone3
        {
            set { _phone3 = value; }
            get { return _phone3; }
        }

        public string ProvinceName
        {
            set { _provinceName = value; }
            get { return _provinceName; }
        }

        public string CountryName
        {
            set { _countryName = value; }
            get { return _countryName; }
        }

        public string CifNo
        {
            set { _cifNo = value; }
            get { return _cifNo; }
        }

        public string OccupationCode
        {
            set { _occupation = value; }
            get { return _occupation; }
        }

        public string CardType
        {
            set { _cardType = value; }
            get { return _cardType; }
        }

        public string Gender
        {
            set { _gender = value; }
            get { return _gender; }
        }

        public AccountCustType AccountCustType
        {
            set { _accountCustType = value; }
            get { return _accountCustType; }
        }

        public string OccupationName
        {
            set { _occupationname = value; }
            get { return _occupationname; }
        }

        public string Email
        {
            set { _email = value; }
            get { return _email; }
        }

        public string NewEmail
        {
            set { _newemail = value; }
            get { return _newemail; }
        }

        public string RefNo
        {
            set { _refno = value; }
            get { return _refno; }
        }

        public string FirstNameSplit
        {
            set { _firstnamesplit = value; }
            get { return _firstnamesplit; }
        }

        public string LastNameSplit
        {
            set { _lastnamesplit = value; }
            get { return _lastnamesplit; }
        }
    }

}
