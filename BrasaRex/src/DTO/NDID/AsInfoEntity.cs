/*
 * Customer profile data: Thai and plain names, citizen ID, email, birth date, occupation, deposit
 * and income sources, account objective, average income and three addresses. Each address is held
 * twice, once as one full-text string and once split into parts, most with a paired ID field. The
 * two edit flags sit beside those parts, but nothing in this class ties them to the values, so
 * whichever code fills the object decides how they relate.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class AsInfoEntity : BaseEntity
    {
        /// <summary>
        /// A public field rather than a property, unlike every other member here, so code that
        /// reflects only over properties will not see it.
        /// </summary>
        public LoginType loginType;
        public string CustomerFirstNameTH { get; set; }
        public string CustomerLastNameTH { get; set; }
        public string CitizenID { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset birth date reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public string IdCardAddressFull { get; set; }

        public string ContactAddressFull { get; set; }

        public string Occupation { get; set; }

        public string OfficeAddressFull { get; set; }

        public string SourceOfDeposite { get; set; }

        public string SourceOfIncome { get; set; }

        public string OpenObjective { get; set; }

        public string AverageIncome { get; set; }

        public bool edit_address_flag { get; set; }
        public bool edit_Contactaddress_flag { get; set; }
        /// <summary>
        /// Residence address parts; unlike the office and contact groups, this group has no country
        /// fields.
        /// </summary>
        public string ResAddressAddrNo { get; set; }
        public string ResAddressMoo { get; set; }
        public string ResAddressBuilding { get; set; }
        public string ResAddressSoi { get; set; }
        public string ResAddressRoad { get; set; }
        public string ResAddressSubdistrict { get; set; }
        public string ResAddressSubdistrictID { get; set; }
        public string ResAddressDistrict { get; set; }
        public string ResAddressDistrictID { get; set; }
        public string ResAddressProvince { get; set; }
        public string ResAddressProvinceID { get; set; }
        public string ResAddressZipcode { get; set; }
        public string ResAddressZipcodeID { get; set; }

        /// <summary>
        /// Office address parts, led by a name field and ending with country and country ID.
        /// </summary>
        public string OfficeAddressName { get; set; }
        public string OfficeAddressAddrNo { get; set; }
        public string OfficeAddressMoo { get; set; }
        public string OfficeAddressBuilding { get; set; }
        public string OfficeAddressSoi { get; set; }
        public string OfficeAddressRoad { get; set; }
        public string OfficeAddressSubdistrict { get; set; }
        public string OfficeAddressSubdistrictID { get; set; }
        public string OfficeAddressDistrict { get; set; }
        public string OfficeAddressDistrictID { get; set; }
        public string OfficeAddressProvince { get; set; }
        public string OfficeAddressProvinceID { get; set; }
        public string OfficeAddressZipcode { get; set; }
        public string OfficeAddressZipcodeID { get; set; }
        public string OfficeAddressCountry { get; set; }
        public string OfficeAddressCountryID { get; set; }

        /// <summary>
        /// Contact address parts, shaped like the office group but without a name field.
        /// </summary>
        public string ContactAddressAddrNo { get; set; }
        public string ContactAddressMoo { get; set; }
        public string ContactAddressBuilding { get; set; }
        public string ContactAddressSoi { get; set; }
        public string ContactAddressRoad { get; set; }
        public string ContactAddressSubdistrict { get; set; }
        public string ContactAddressSubdistrictID { get; set; }
        public string ContactAddressDistrict { get; set; }
        public string ContactAddressDistrictID { get; set; }
        public string ContactAddressProvince { get; set; }
        public string ContactAddressProvinceID { get; set; }
        public string ContactAddressZipcode { get; set; }
        public string ContactAddressZipcodeID { get; set; }
        public string ContactAddressCountry { get; set; }
        public string ContactAddressCountryID { get; set; }
        /// <summary>
        /// Names without the TH suffix, held apart from CustomerFirstNameTH and CustomerLastNameTH;
        /// the class does not fill one pair from the other.
        /// </summary>
        public string CustomerFirstName { get; set; }
        public string CustomerLastName { get; set; }
    }
}
