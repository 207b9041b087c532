/*
 * Holds two static values for the partial debenture asset detail page: a fixed tag string and a
 * column width taken from the device screen width.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.BLL;
using BrasaRex.Custom;
using BrasaRex.Extension;
using BrasaRex.Extension.DeviceSpecific;
using BrasaRex.Helpers.Class;
using BrasaRex.Local;
using BrasaRex.Model;
using BrasaRex.ModelX;
using BrasaRex.Popup;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transaction;

namespace BrasaRex.Views.Debenture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureAssetDetailPage : ContentPage
    {
        private static readonly string PageTag = "DebentureAssetDetailPage";
    
        /// <summary>
        /// Set once when the type is first initialized, so later changes to ScreenWidth are not
        /// picked up; a screen width of 720 gives 360.
        /// </summary>
        private static readonly double leftColumnWidth = DeviceInfo.Current.ScreenWidth / 2;
    }
}
