/*
 * Holds the information page answers, mostly as picker indexes into FSSModel's lists. The fee
 * account step turns them into request fields.
 */
using System;
using System.Collections.Generic;

namespace BrasaRex.Views.Statement.FSS.Model
{
    public class FSSInformationPageModel
    {
        public string ApplicantName { get; set; }
        public string CitizenID { get; set; }
        /// <summary>
        /// Position in FSSModel.ApplicationLanguageList.
        /// </summary>
        public int ApplicationLanguageIndex { get; set; }
        public int NumberOfCopiesIndex { get; set; }
        /// <summary>
        /// Position in FSSModel.Current's official authority list.
        /// </summary>
        public int OfficialAuthIndex { get; set; }
        public DateTime CertificateDate { get; set; }
        public int CurrencyIndex { get; set; }
        public int ShowBalanceIndex { get; set; }
        public int ShowDebentureIndex { get; set; }
        public bool CertificateForMySelfFlag { get; set; }
        public bool CertificateForOtherFlag { get; set; }
        /// <summary>
        /// Starts empty; each entry becomes one applicant in the request.
        /// </summary>
        public List<FSSOtherPersonModel> OtherPersonList { get; set; } = new List<FSSOtherPersonModel>();
    }
}
