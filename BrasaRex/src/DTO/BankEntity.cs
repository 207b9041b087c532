/*
 * Holds one bank's code, names and sequence number, and derives two read-only values. The circle
 * image comes from AccountUtils using BankCode, and the display name is chosen between the Thai
 * and English names.
 */
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;
using Newtonsoft.Json;
using BrasaRex.SAL;

namespace BrasaRex.DTO
{
	public class BankEntity : BaseEntity
	{
		public string BankCode { get; set; }
		public string BankIName { get; set; }
		public string BankABBR { get; set; }
		public string BankNameTH	 { get; set; }
		public string BankNameEN { get; set; }
		public int SeqNo { get; set; }
        /// <summary>
        /// Kept out of JSON because it is rebuilt from BankCode on every read.
        /// </summary>
        [JsonIgnore]
        public ImageSource CircleImageSource
        {
            get { return AccountUtils.GetCircleBankImageSource(this.BankCode); }
        }
        public string BankName
        {
            get
            {
                // The Thai-only registration setting comes first and forces Thai whatever the app
                // language is.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    return this.BankNameTH;
                }

                // Exact, case-sensitive match, so "TH" falls through to English. No fallback
                // applies when the chosen name is empty.
                if (PrinoMex.Current.Language == "th")
                {
                    return this.BankNameTH;
                }

                return this.BankNameEN;
            } 
        }
    }
}
