/*
 * Tracks one request transaction as flat fields: device data, ID card, passport and selfie images
 * as path-and-name pairs, customer identity in Thai and English, state numbers, consents,
 * references and levels. Every field except TransactionID and WaitingTime can be null; those two
 * are plain ints that read 0 when unset. RPRequestIDPEntity derives from this class, so any field
 * added here also appears there.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class RPRequestEntity : BaseEntity
    {
        public int TransactionID { get; set; }

        public string GuidDeviceID { get; set; }

        public string DeviceID { get; set; }

        public string DeviceToken { get; set; }

        public DateTime? StartDatetime { get; set; }

        public string MobileNo { get; set; }

        public string DeviceOS { get; set; }

        public int? OptionID { get; set; }

        public string IDCardImagePath { get; set; }

        public string IDCardImageName { get; set; }

        public string IDCardFaceImagePath { get; set; }

        public string IDCardFaceImageName { get; set; }

        public string CustomerFullNameTH { get; set; }

        public string CustomerTitleTH { get; set; }

        public string CustomerFirstNameTH { get; set; }

        public string CustomerLastNameTH { get; set; }

        public string CustomerFullNameEN { get; set; }

        public string CustomerTitleEN { get; set; }

        public string CustomerFirstNameEN { get; set; }

        public string CustomerLastNameEN { get; set; }

        public string CustomerCitizenID { get; set; }

        /// <summary>
        /// CustomerDOB is a DateTime?, while DateOfBirthEN and DateOfBirthTH are separate strings;
        /// nothing here formats one into the others.
        /// </summary>
        public DateTime? CustomerDOB { get; set; }

        public string DateOfBirthEN { get; set; }

        public string DateOfBirthTH { get; set; }

        public DateTime? CustomerCardIssuedDate { get; set; }

        public DateTime? CustomerCardExpiredDate { get; set; }

        public string LaserID { get; set; }

        /// <summary>
        /// CustomerPassportNo and CustomePassportNo further down are two distinct properties, so
        /// setting one leaves the other null.
        /// </summary>
        public string CustomerPassportNo { get; set; }

        public string CustomerGender { get; set; }

        public string Nationality { get; set; }

        public string PassportImagePath { get; set; }

        public string PassportImageName { get; set; }

        public string PassportFaceImagePath { get; set; }

        public string PassportFaceImageName { get; set; }

        public string CustomePassportNo { get; set; }

        public DateTime? CustomerPassportIssuedDate { get; set; }

        public DateTime? CustomerPassportExpiredDate { get; set; }

        public string SelfieImagePath1 { get; set; }

        public string SelfieImageName1 { get; set; }

        public string SelfieImagePath2 { get; set; }

        public string SelfieImageName2 { get; set; }

        /// <summary>
        /// CurrentStateID and LatestResumeStateID are independent nullable numbers; neither is
        /// updated from the other here.
        /// </summary>
        public int? CurrentStateID { get; set; }

        public DateTime? FinishDatetime { get; set; }

        public int? KycID { get; set; }

        public int? FatcaID { get; set; }

        /// <summary>
        /// Four nullable consent flags share one ConsentDate, and a null flag differs from an
        /// explicit false.
        /// </summary>
        public bool? ConsentCrossSell { get; set; }

        public bool? ConsentOpenTerm { get; set; }

        public bool? ConsentOpenSYROREL { get; set; }

        public bool? ConsentEsignature { get; set; }

        public DateTime? ConsentDate { get; set; }

        public int? LatestResumeStateID { get; set; }

        public int? RPRequestIdpID { get; set; }

        public int? ProductID { get; set; }

        public string RequestID { get; set; }

        public bool? ActiveStatus { get; set; }

        public string RefNo { get; set; }

        public string OTPRefNo { get; set; }

        public string FunctionName { get; set; }

        /// <summary>
        /// Five free-form reference strings with no fixed meaning set here.
        /// </summary>
        public string Ref1 { get; set; }

        public string Ref2 { get; set; }

        public string Ref3 { get; set; }

        public string Ref4 { get; set; }

        public string Ref5 { get; set; }

        /// <summary>
        /// IAL and AAL are nullable decimals, so fractional values fit and null means unset.
        /// </summary>
        public decimal? IAL { get; set; }

        public decimal? AAL { get; set; }

        public string RPReferenceNo { get; set; }

        /// <summary>
        /// A non-nullable int, so a missing value reads 0.
        /// </summary>
        public int WaitingTime { get; set; }
    }
}
