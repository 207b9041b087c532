/*
 * Sets up a modal page view model titled "Risk Level", with no data or commands of its own.
 */
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using System.ArrayExtention;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.ViewModels
{
    public class MutualFundRiskLevelViewModel : ViewModelBase
    {
        public MutualFundRiskLevelViewModel() : base()
        {
            PageHeader = "Risk Level";
            IsModalPage = true;
        }
    }
}
