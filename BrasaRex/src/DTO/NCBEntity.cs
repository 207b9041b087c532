/*
 * Plain data holder for one selectable item: a code, Thai and English names and descriptions, and
 * the fee, amount, type indicator and debit-type fields, all kept as strings.
 */
using Xamarin.Forms;
using BrasaRex.Resources;
using Newtonsoft.Json;

namespace BrasaRex.DTO
{
    public class NCBEntity
    {
        public string NCBCode { get; set; }
        public string NCBThai { get; set; }
        public string NCBEnglish { get; set; }
        public string NCBFee { get; set; }
        public string NCBDescriptionThai { get; set; }
        public string NCBDescriptionEnglish { get; set; }
        public string NCBAmount { get; set; }
        public string NCBTypeIndicator { get; set; }
        public string NCBDebitTypeAllow { get; set; }
    }
}
