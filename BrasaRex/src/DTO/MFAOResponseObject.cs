/*
 * A flat result shape with snake_case names used exactly as written.
 */
namespace BrasaRex.DTO
{
   public class MFAOResponseObject
    {
        public string return_status { get; set; }
        /// <summary>
        /// An array that stays null unless assigned, so check it before indexing.
        /// </summary>
        public string[] message { get; set; }
        public string s_account_no { get; set; }
        /// <summary>
        /// A non-nullable `int`, so an absent journal reference reads as 0.
        /// </summary>
        public int s_jrn_ref_no { get; set; }
        public string p_desc_1st_line { get; set; }
        public string p_desc_2nd_line { get; set; }
        public string p_desc_3rd_line { get; set; }
    }
}
