using BrasaRex.SAL;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public partial class MenuUtils
    {
    }
}
