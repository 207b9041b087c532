/*
 * An account row for display, carrying a Xamarin.Forms Color for its text and an IsCheck selection
 * flag.
 */
using Xamarin.Forms;

namespace BrasaRex.DTO.NDID
{
    public class DstatementAccountEntity : BaseEntity
    {
        public int Id { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public Color TextColor { get; set; }
        public bool IsCheck { get; set; }
    }
}
