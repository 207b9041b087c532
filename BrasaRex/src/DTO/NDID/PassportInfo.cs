/*
 * Carries one passport's details: status flags, document fields, holder fields and a face image,
 * with every date kept as an unparsed string.
 */
namespace BrasaRex.DTO.NDID
{
    public class PassportInfo
    {
        /// <summary>
        /// IsSuccess, ErrorMessage and Validation are set independently; nothing here ties
        /// ErrorMessage to a false IsSuccess.
        /// </summary>
        public bool IsSuccess { get; set; }

        public string ErrorMessage { get; set; }

        public bool Validation { get; set; }

        #region MRZData
        public string DocumentNo { get; set; }
        public string DateOfIssue { get; set; }
        /// <summary>
        /// DateOfExpiry belongs to the document group and PersonalDateOfExpiry to the holder group;
        /// they are separate values.
        /// </summary>
        public string DateOfExpiry { get; set; }
        public string IssuingState { get; set; }
        public string IssuingAuthority { get; set; }
        public string DateAndTimeOfPersonalization { get; set; }
        public string SerialNoOfPersonalization { get; set; }
        public string PersonalNo { get; set; }
        #endregion

        #region MRZDataOfOwner
        public string Title { get; set; }

        public string FullName { get; set; }

        public string GivenName { get; set; }

        public string CustomName { get; set; }

        public string Surname { get; set; }

        public string Nationality { get; set; }

        public string DateOfBirth { get; set; }

        public string PersonalDateOfExpiry { get; set; }

        public string PlaceOfBirth { get; set; }

        public string Gender { get; set; }
        #endregion

        /// <summary>
        /// Null until assigned, so check before decoding.
        /// </summary>
        public byte[] HeadImageData { get; set; }
    }
}
