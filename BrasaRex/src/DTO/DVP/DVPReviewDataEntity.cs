/*
 * Carries the customer data shown for a DVP review as plain settable properties: account number,
 * identity fields, income, occupation, photo, phone number and three separate addresses.
 */
using System;

namespace BrasaRex.DTO.DVP
{
    public class DVPReviewDataEntity : BaseEntity
    {
        /// <summary>
        /// A plain bool, so it reads false until set, unlike the nullable DateOfBirth, which stays
        /// null when no date is supplied.
        /// </summary>
        public bool IsReviewDataFlag { get; set; }

        public string AccountNo { get; set; }

        public string FullName { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public string IDNumber { get; set; }

        public string Gender { get; set; }

        public string Nationality { get; set; }

        public string MaritalStatus { get; set; }

        public string Income { get; set; }

        public string Occupation { get; set; }

        public string Photo { get; set; }

        public string PhoneNumber { get; set; }

        public string RegisteredAddress { get; set; }

        public string ContactAddress { get; set; }

        public string WorkingAddress { get; set; }
    }
}
