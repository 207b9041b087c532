/*
 * Holds one set of travel policy data as flat properties: trip and plan details, up to five
 * traveler slots, consent flags, supplementary customer and premium data, and the holder's sex and
 * address. Each slot repeats its fields with a numeric suffix from 1 to 5 instead of using a
 * collection, so code that reads or fills travelers must address every slot by name. The slots are
 * not identical: slot 1 has no ReceiveDocument field, and only slot 4 has ReceiveInsurance4. The
 * class holds no logic, and nothing checks that its fields agree with each other.
 */
using System;

namespace BrasaRex.DTO
{
    public class TAInfoEntity : BaseEntity
    {
        public string TitleName { get; set; }
        /// <summary>
        /// Name and Lastname carry no slot number and are separate from Name1 and LastName1;
        /// nothing copies between them. Lastname uses a lower-case n, unlike LastName1 to
        /// LastName5, which matters to any code that matches member names.
        /// </summary>
        public string Name { get; set; }
        public string Lastname { get; set; }
        public string Nationality { get; set; }
        /// <summary>
        /// Nullable, like every date in this class, so null marks a date that was not given.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public string PolicyType { get; set; }
        public string Departure { get; set; }
        public string Arrival { get; set; }
        /// <summary>
        /// A string, not a number, so any count or comparison must parse it first; nothing ties it
        /// to how many traveler slots are filled.
        /// </summary>
        public string NumOfTraveler { get; set; }
        /// <summary>
        /// The effective and expiration dates are set independently, and nothing here checks that
        /// the first comes before the second.
        /// </summary>
        public DateTime? EffectiveTravelDate { get; set; }
        public DateTime? ExpirationTravelDate { get; set; }
        public string Plan { get; set; }

        #region Primary Traveler

        /// <summary>
        /// Slot 1 fields; unlike slots 2 to 5, this slot has no ReceiveDocument member.
        /// </summary>
        public string Title1 { get; set; }
        public string Name1 { get; set; }
        public string LastName1 { get; set; }
        public string Nationality1 { get; set; }
        public string CitizenCard1 { get; set; }
        /// <summary>
        /// Each slot's DateOfBirth is nullable, so a slot left unused keeps null here.
        /// </summary>
        public DateTime? DateOfBirth1 { get; set; }
        public string Tel1 { get; set; }
        public string Email1 { get; set; }
        /// <summary>
        /// Address, Province, District, SubDistrict and ZipCode form one address per slot. The
        /// Doc-prefixed fields further down hold a second, independent set of the same parts, plus
        /// departure and arrival codes.
        /// </summary>
        public string Address1 { get; set; }
        public string Province1 { get; set; }
        public string District1 { get; set; }
        public string SubDistrict1 { get; set; }
        public string ZipCode1 { get; set; }
        public string DepartureCode1 { get; set; }
        public string ArrivalCode1 { get; set; }
        /// <summary>
        /// BnfLaw1 is a bool that defaults to false, while the other Bnf fields are strings;
        /// nothing here clears or checks those strings based on the flag.
        /// </summary>
        public bool BnfLaw1 { get; set; }
        public string BnfTitle1 { get; set; }
        public string BnfName1 { get; set; }
        public string BnfLastName1 { get; set; }
        public string BnfRelationship1 { get; set; }
        /// <summary>
        /// Two separate flags, not a choice: both can be true or both false at once, and both
        /// default to false.
        /// </summary>
        public bool ReceiveInsuranceEmail1 { get; set; }
        public bool ReceiveInsurancePost1 { get; set; }
        public string Line1 { get; set; }
        public string DocProvince1 { get; set; }
        public string DocDistrict1 { get; set; }
        public string DocSubDistrict1 { get; set; }
        public string DocZipCode1 { get; set; }
        public string DocDepartureCode1 { get; set; }
        public string DocArrivalCode1 { get; set; }

        #endregion Primary Traveler

        #region Secondary

        /// <summary>
        /// Slot 2 mirrors slot 1 and adds ReceiveDocument2, a string.
        /// </summary>
        public string Title2 { get; set; }
        public string Name2 { get; set; }
        public string LastName2 { get; set; }
        public string Nationality2 { get; set; }
        public string CitizenCard2 { get; set; }
        public DateTime? DateOfBirth2 { get; set; }
        public string Tel2 { get; set; }
        public string Email2 { get; set; }
        public string Address2 { get; set; }
        public string Province2 { get; set; }
        public string District2 { get; set; }
        public string SubDistrict2 { get; set; }
        public string ZipCode2 { get; set; }
        public string DepartureCode2 { get; set; }
        public string ArrivalCode2 { get; set; }
        public bool BnfLaw2 { get; set; }
        public string BnfTitle2 { get; set; }
        public string BnfName2 { get; set; }
        public string BnfLastName2 { get; set; }
        public string BnfRelationship2 { get; set; }
        public bool ReceiveInsuranceEmail2 { get; set; }
        public bool ReceiveInsurancePost2 { get; set; }
        public string ReceiveDocument2 { get; set; }
        public string Line2 { get; set; }
        public string DocProvince2 { get; set; }
        public string DocDistrict2 { get; set; }
        public string DocSubDistrict2 { get; set; }
        public string DocZipCode2 { get; set; }
        public string DocDepartureCode2 { get; set; }
        public string DocArrivalCode2 { get; set; }

        #endregion Secondary

        #region Traveler 3

        /// <summary>
        /// Slot 3 has the same members as slot 2.
        /// </summary>
        public string Title3 { get; set; }
        public string Name3 { get; set; }
        public string LastName3 { get; set; }
        public string Nationality3 { get; set; }
        public string CitizenCard3 { get; set; }
        public DateTime? DateOfBirth3 { get; set; }
        public string Tel3 { get; set; }
        public string Email3 { get; set; }
        public string Address3 { get; set; }
        public string Province3 { get; set; }
        public string District3 { get; set; }
        public string SubDistrict3 { get; set; }
        public string ZipCode3 { get; set; }
        public string DepartureCode3 { get; set; }
        public string ArrivalCode3 { get; set; }
        public bool BnfLaw3 { get; set; }
        public string BnfTitle3 { get; set; }
        public string BnfName3 { get; set; }
        public string BnfLastName3 { get; set; }
        public string BnfRelationship3 { get; set; }
        public bool ReceiveInsuranceEmail3 { get; set; }
        public bool ReceiveInsurancePost3 { get; set; }
        public string ReceiveDocument3 { get; set; }
        public string Line3 { get; set; }
        public string DocProvince3 { get; set; }
        public string DocDistrict3 { get; set; }
        public string DocSubDistrict3 { get; set; }
        public string DocZipCode3 { get; set; }
        public string DocDepartureCode3 { get; set; }
        public string DocArrivalCode3 { get; set; }

        #endregion Traveler 3

        #region Traveler 4

        /// <summary>
        /// Slot 4 matches slot 2 apart from one extra member, ReceiveInsurance4.
        /// </summary>
        public string Title4 { get; set; }
        public string Name4 { get; set; }
        public string LastName4 { get; set; }
        public string Nationality4 { get; set; }
        public string CitizenCard4 { get; set; }
        public DateTime? DateOfBirth4 { get; set; }
        public string Tel4 { get; set; }
        public string Email4 { get; set; }
        public string Address4 { get; set; }
        public string Province4 { get; set; }
        public string District4 { get; set; }
        public string SubDistrict4 { get; set; }
        public string ZipCode4 { get; set; }
        public string DepartureCode4 { get; set; }
        public string ArrivalCode4 { get; set; }
        public bool BnfLaw4 { get; set; }
        public string BnfTitle4 { get; set; }
        public string BnfName4 { get; set; }
        public string BnfLastName4 { get; set; }
        public string BnfRelationship4 { get; set; }
        /// <summary>
        /// A string held alongside this slot's two ReceiveInsurance flags; no other slot has it,
        /// and nothing links it to those flags.
        /// </summary>
        public string ReceiveInsurance4 { get; set; }
        public bool ReceiveInsuranceEmail4 { get; set; }
        public bool ReceiveInsurancePost4 { get; set; }
        public string ReceiveDocument4 { get; set; }
        public string Line4 { get; set; }
        public string DocProvince4 { get; set; }
        public string DocDistrict4 { get; set; }
        public string DocSubDistrict4 { get; set; }
        public string DocZipCode4 { get; set; }
        public string DocDepartureCode4 { get; set; }
        public string DocArrivalCode4 { get; set; }

        #endregion Traveler 4

        #region traveler5

        /// <summary>
        /// Slot 5 has the same members as slot 2.
        /// </summary>
        public string Title5 { get; set; }
        public string Name5 { get; set; }
        public string LastName5 { get; set; }
        public string Nationality5 { get; set; }
        public string CitizenCard5 { get; set; }
        public DateTime? DateOfBirth5 { get; set; }
        public string Tel5 { get; set; }
        public string Email5 { get; set; }
        public string Address5 { get; set; }
        public string Province5 { get; set; }
        public string District5 { get; set; }
        public string SubDistrict5 { get; set; }
        public string ZipCode5 { get; set; }
        public string DepartureCode5 { get; set; }
        public string ArrivalCode5 { get; set; }
        public bool BnfLaw5 { get; set; }
        public string BnfTitle5 { get; set; }
        public string BnfName5 { get; set; }
        public string BnfLastName5 { get; set; }
        public string BnfRelationship5 { get; set; }
        public bool ReceiveInsuranceEmail5 { get; set; }
        public bool ReceiveInsurancePost5 { get; set; }
        public string ReceiveDocument5 { get; set; }
        public string Line5 { get; set; }
        public string DocProvince5 { get; set; }
        public string DocDistrict5 { get; set; }
        public string DocSubDistrict5 { get; set; }
        public string DocZipCode5 { get; set; }
        public string DocDepartureCode5 { get; set; }
        public string DocArrivalCode5 { get; set; }

        #endregion traveler5

        #region Consent

        /// <summary>
        /// Both consents are bools defaulting to false, so an instance that never had them set
        /// reads as no consent given.
        /// </summary>
        public bool ConsentHealthInformation { get; set; }
        public bool ConsentDataProtection { get; set; }

        #endregion Consent

        #region ##### Suppliment Data


        /// <summary>
        /// Customer name in EN and TH forms, held apart from the traveler slots and from the Name
        /// and Lastname members; nothing keeps them in step.
        /// </summary>
        public string PrefixEN { get; set; }

        public string FirstNameEN { get; set; }

        public string LastNameEN { get; set; }

        public string PrefixTH { get; set; }

        public string FirstNameTH { get; set; }
        public string LastNameTH { get; set; }

        /// <summary>
        /// These identifiers are kept as separate strings; the class does not derive any of them
        /// from another.
        /// </summary>
        public string CIFID { get; set; }
        public string CustID { get; set; }
        public string CitizenID { get; set; }
        public string MobileNo { get; set; }
        public string Memo { get; set; }

        public string SourceOfFund { get; set; }


        public string NameEN { get; set; }
        /// <summary>
        /// The only non-nullable number here, so it reads 0 when unset. Net, Stamp, Vat and Gross
        /// below are strings, so summing them requires parsing, and nothing checks them against
        /// Amount.
        /// </summary>
        public decimal Amount { get; set; }
        public string PlanCode { get; set; }
        
        public string Net { get; set; }
        public string Stamp { get; set; }
        public string Vat { get; set; }

        public string Gross { get; set; }

        #endregion


        /// <summary>
        /// The policy holder's sex ("M"/"F") and address, like the other members without a slot
        /// number.
        /// </summary>
        public string Sex { get; set; }
        public string Province { get; set; }
        public string District { get; set; }
        public string SubDistrict { get; set; }
        public string ZipCode { get; set; }
    }
}
