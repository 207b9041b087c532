/*
 * Holds one debenture customer information record as a flat property bag. It keeps names in two
 * language forms, a contact address and a company address, and contact and identity details. It
 * also keeps income data, a registration state and a consent flag. Each property only reads or
 * writes its own private field, so parts and combined strings such as the full names and full
 * addresses are not kept in step. DebentureCustInfoList gathers these records.
 */
using BrasaRex.DTO;
using System;
using System.Xml.Serialization;

namespace FENLAREX.SYROREL.DTO.DebentureCustInfo
{
    public class DebentureCustInfoEntity : BrasaRex.DTO.BaseEntity
    {
        /// <summary>
        /// This field backs the CustomerID property, the only property whose name does not mirror
        /// its field.
        /// </summary>
        private string _CUST_ID;
        private string _REGISTER_ID;
        private string _TITLE_NAME;
        private string _FIRST_NAME;
        private string _LAST_NAME;
        /// <summary>
        /// The EN name parts sit beside the unsuffixed ones, and nothing here copies or checks one
        /// set against the other.
        /// </summary>
        private string _TITLE_NAME_EN;
        private string _FIRST_NAME_EN;
        private string _LAST_NAME_EN;
        private string _MID_NAME_EN;
        private string _MID_NAME;
        /// <summary>
        /// Full names are stored as given, not built from the title, first, middle and last parts,
        /// so changing a part leaves them unchanged.
        /// </summary>
        private string _FULL_NAME_TH;
        private string _FULL_NAME_EN;
        /// <summary>
        /// The contact address is held both as separate parts and as _FULL_CONTACT_ADDRESS. Setting
        /// one does not touch the other, so the two can disagree.
        /// </summary>
        private string _CONTACT_ADDRESS_NO;
        private string _CONTACT_GROUP;
        private string _CONTACT_BUILDING;
        private string _CONTACT_SOI;
        private string _CONTACT_ROAD;
        private string _CONTACT_SUB_DISTRICT;
        private string _CONTACT_DISTRICT;
        private string _CONTACT_PROVINCE;
        /// <summary>
        /// The province code and the province name are independent strings, and setting one does
        /// not look up or change the other.
        /// </summary>
        private string _CONTACT_PROVINCE_NAME;
        /// <summary>
        /// The zipcode is a string, so leading zeros are kept and no format check runs.
        /// </summary>
        private string _CONTACT_ZIPCODE;
        private string _FULL_CONTACT_ADDRESS;
        /// <summary>
        /// The mobile number and email are stored verbatim, with no format validation in this
        /// class.
        /// </summary>
        private string _MOBILE_NO;
        private string _EMAIL;
        /// <summary>
        /// The citizen ID is held as a string, so leading zeros survive and no length or checksum
        /// check runs here.
        /// </summary>
        private string _CITIZEN_ID;
        /// <summary>
        /// DateTime is a value type, so an unset birth date reads as DateTime.MinValue, not null. A
        /// caller cannot tell it apart from a date deliberately set to that minimum.
        /// </summary>
        private DateTime _DATE_OF_BIRTH;
        private string _GENDER;
        private string _OCCUPATION;
        /// <summary>
        /// Occupation and its name are two free strings, and no link between them is enforced here.
        /// </summary>
        private string _OCCUPATION_NAME;
        private string _COMPANY_NAME;
        /// <summary>
        /// The company address follows the contact address pattern: parts here and a separate
        /// _FULL_COMPANY_ADDRESS that is set independently.
        /// </summary>
        private string _COMPANY_ADDRESS_NO;
        private string _COMPANY_GROUP;
        private string _COMPANY_BUILDING;
        private string _COMPANY_SOI;
        private string _COMPANY_ROAD;
        private string _COMPANY_SUB_DISTRICT;
        private string _COMPANY_DISTRICT;
        private string _COMPANY_PROVINCE;
        private string _COMPANY_PROVINCE_NAME;
        private string _COMPANY_ZIPCODE;
        private string _FULL_COMPANY_ADDRESS;
        /// <summary>
        /// The income source and its country are plain strings, not validated against any list.
        /// </summary>
        private string _SOURCE_OF_INCOME;
        private string _COUNTRY_OF_SOURCE_OF_INCOME;
        /// <summary>
        /// KYC_LEVEL is a string, so levels are not ordered or compared numerically here.
        /// </summary>
        private string _KYC_LEVEL;
        private string _LASER_CODE;
        private string _REGISTER_REF_NO;
        /// <summary>
        /// An unset state holds the enum's zero value.
        /// </summary>
        private SubscriptionRegistrationState _STATE;
        /// <summary>
        /// This flag defaults to false, so a record reads as not accepted until it is set.
        /// </summary>
        private bool _ACCEPT_SENSITIVE_FLAG;

        public string CustomerID
        {
            get { return this._CUST_ID; }
            set { this._CUST_ID = value; }
        }
        public string Register_ID
        {
            get { return this._REGISTER_ID; }
            set { this._REGISTER_ID = value; }
        }
        public string Title_Name
        {
            get { return this._TITLE_NAME; }
            set { this._TITLE_NAME = value; }
        }
        public string Title_Name_EN
        {
            get { return this._TITLE_NAME_EN; }
            set { this._TITLE_NAME_EN = value; }
        }
        public string First_Name
        {
            get { return this._FIRST_NAME; }
            set { this._FIRST_NAME = value; }
        }
        public string First_Name_EN
        {
            get { return this._FIRST_NAME_EN; }
            set { this._FIRST_NAME_EN = value; }
        }
        public string Last_Name
        {
            get { return this._LAST_NAME; }
            set { this._LAST_NAME = value; }
        }
        public string Last_Name_EN
        {
            get { return this._LAST_NAME_EN; }
            set { this._LAST_NAME_EN = value; }
        }
        public string Mid_Name
        {
            get { return this._MID_NAME; }
            set { this._MID_NAME = value; }
        }
        public string Mid_Name_EN
        {
            get { return this._MID_NAME_EN; }
            set { this._MID_NAME_EN = value; }
        }
        public string Full_Name_TH
        {
            get { return this._FULL_NAME_TH; }
            set { this._FULL_NAME_TH = value; }
        }
        public string Full_Name_EN
        {
            get { return this._FULL_NAME_EN; }
            set { this._FULL_NAME_EN = value; }
        }
        public string Contact_Address_NO
        {
            get { return this._CONTACT_ADDRESS_NO; }
            set { this._CONTACT_ADDRESS_NO = value; }
        }
        public string Contact_Group
        {
            get { return this._CONTACT_GROUP; }
            set { this._CONTACT_GROUP = value; }
        }
        public string Contact_Building
        {
            get { return this._CONTACT_BUILDING; }
            set { this._CONTACT_BUILDING = value; }
        }
        public string Contact_Soi
        {
            get { return this._CONTACT_SOI; }
            set { this._CONTACT_SOI = value; }
        }
        public string Contact_Road
        {
            get { return this._CONTACT_ROAD; }
            set { this._CONTACT_ROAD = value; }
        }
        public string Contact_Sub_District
        {
            get { return this._CONTACT_SUB_DISTRICT; }
            set { this._CONTACT_SUB_DISTRICT = value; }
        }
        public string Contact_District
        {
            get { return this._CONTACT_DISTRICT; }
            set { this._CONTACT_DISTRICT = value; }
        }
        public string Contact_Province
        {
            get { return this._CONTACT_PROVINCE; }
            set { this._CONTACT_PROVINCE = value; }
        }
        public string Contact_Province_Name
        {
            get { return this._CONTACT_PROVINCE_NAME; }
            set { this._CONTACT_PROVINCE_NAME = value; }
        }
        public string Contact_Zipcode
        {
            get { return this._CONTACT_ZIPCODE; }
            set { this._CONTACT_ZIPCODE = value; }
        }
        public string Full_Contact_Address
        {
            get { return this._FULL_CONTACT_ADDRESS; }
            set { this._FULL_CONTACT_ADDRESS = value; }
        }
        public string Mobile_No
        {
            get { return this._MOBILE_NO; }
            set { this._MOBILE_NO = value; }
        }
        public string Email
        {
            get { return this._EMAIL; }
            set { this._EMAIL = value; }
        }
        public string Citizen_ID
        {
            get { return this._CITIZEN_ID; }
            set { this._CITIZEN_ID = value; }
        }
        public DateTime Date_Of_Birth
        {
            get { return this._DATE_OF_BIRTH; }
            set { this._DATE_OF_BIRTH = value; }
        }
        public string Gender
        {
            get { return this._GENDER; }
            set { this._GENDER = value; }
        }
        public string Occupation
        {
            get { return this._OCCUPATION; }
            set { this._OCCUPATION = value; }
        }
        public string Occupation_Name
        {
            get { return this._OCCUPATION_NAME; }
            set { this._OCCUPATION_NAME = value; }
        }
        public string Company_Name
        {
            get { return this._COMPANY_NAME; }
            set { this._COMPANY_NAME = value; }
        }
        public string Company_Address_No
        {
            get { return this._COMPANY_ADDRESS_NO; }
            set { this._COMPANY_ADDRESS_NO = value; }
        }
        public string Company_Group
        {
            get { return this._COMPANY_GROUP; }
            set { this._COMPANY_GROUP = value; }
        }
        public string Company_Building
        {
            get { return this._COMPANY_BUILDING; }
            set { this._COMPANY_BUILDING = value; }
        }
        public string Company_Soi
        {
            get { return this._COMPANY_SOI; }
            set { this._COMPANY_SOI = value; }
        }
        public string Company_Road
        {
            get { return this._COMPANY_ROAD; }
            set { this._COMPANY_ROAD = value; }
        }
        public string Company_Sub_District
        {
            get { return this._COMPANY_SUB_DISTRICT; }
            set { this._COMPANY_SUB_DISTRICT = value; }
        }
        public string Company_District
        {
            get { return this._COMPANY_DISTRICT; }
            set { this._COMPANY_DISTRICT = value; }
        }
        public string Company_Province
        {
            get { return this._COMPANY_PROVINCE; }
            set { this._COMPANY_PROVINCE = value; }
        }
        public string Company_Province_Name
        {
            get { return this._COMPANY_PROVINCE_NAME; }
            set { this._COMPANY_PROVINCE_NAME = value; }
        }
        public string Company_Zipcode
        {
            get { return this._COMPANY_ZIPCODE; }
            set { this._COMPANY_ZIPCODE = value; }
        }
        public string Full_Company_Address
        {
            get { return this._FULL_COMPANY_ADDRESS; }
            set { this._FULL_COMPANY_ADDRESS = value; }
        }
        public string Source_Of_Income
        {
            get { return this._SOURCE_OF_INCOME; }
            set { this._SOURCE_OF_INCOME = value; }
        }
        public string Country_Of_Source_Of_Income
        {
            get { return this._COUNTRY_OF_SOURCE_OF_INCOME; }
            set { this._COUNTRY_OF_SOURCE_OF_INCOME = value; }
        }
        public string KYC_Level
        {
            get { return this._KYC_LEVEL; }
            set { this._KYC_LEVEL = value; }
        }
        public string Laser_Code
        {
            get { return this._LASER_CODE; }
            set { this._LASER_CODE = value; }
        }
        public string Register_Ref_No
        {
            get { return this._REGISTER_REF_NO; }
            set { this._REGISTER_REF_NO = value; }
        }
        /// <summary>
        /// No range check is made, so an integer cast to the enum outside its named values is
        /// stored as is.
        /// </summary>
        public SubscriptionRegistrationState State
        {
            get { return this._STATE; }
            set { this._STATE = value; }
        }
        public bool Accept_Sensitive_Flag
        {
            get { return this._ACCEPT_SENSITIVE_FLAG; }
            set { this._ACCEPT_SENSITIVE_FLAG = value; }
        }

        /// <summary>
        /// The constructor does no initialisation, so every default comes from the field types.
        /// </summary>
        public DebentureCustInfoEntity()
        {

        }

    }
}
