/*
 * Plain mutable holder for a selection's last choice and value, icon visibility, and label style.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.MutualFund
{
    public class SelecetedEntity
    {
        public string LastSelect { set; get; }
        public string LastValue { set; get; }
        public bool IsShowIcon { set; get; }
        public Xamarin.Forms.Style LblStyle { get; set; }
    }
}
