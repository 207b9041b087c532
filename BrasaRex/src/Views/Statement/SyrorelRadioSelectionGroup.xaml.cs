/*
 * Holds one radio option: the text shown, the value it stands for, and automation ids for its
 * label and for its radio button.
 */
using BrasaRex.Services;

using Xamarin.Forms;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using Xamarin.Forms.Xaml;
using BrasaRex.ViewModels;
using BrasaRex.Resources;

namespace BrasaRex.Views.Statement
{
    public class RadioSelectionData {
        public string Display { get; set; }
        public object Value { get; set; }
        public string LabelAutomationId { get; set; }
        public string RadioButtonAutomationId { get; set; }
    }
}
