/*
 * Handles the laser ID entry on the test page. Tapping the entry's icon opens a hint page without
 * the tab bar. Validation passes the input through IFinHelper.Trim and IFinHelper's pattern check,
 * then sets the entry's line color and error message to match the result.
 */
using System;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Test
{
    public partial class TestCustomControlPage : ContentPage
    {
        private async void LaserEntry_IconImageClicked(object sender, EventArgs e)
        {
            await NavigationUtils.PushPageWithoutTabBar(
            this, new ESignatureHintLaserPage()
            );
        }

        private bool ValidateLaserIDPattern(string laserID)
        {

            bool isValid = IFinHelper.ValidateLaserIDPattern(IFinHelper.Trim(laserID));
            if (isValid)
            {
                // A valid ID resets the entry to a gray line and empty message, clearing any
                // earlier red error state.
                LaserEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Gray;
                LaserEntry.ErrorMessage = "";
                return true;
            }
            else if(!isValid)
            {
                // An invalid ID shows a red line with the error text, and the method returns false
                // to its caller.
                LaserEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                LaserEntry.ErrorMessage = "Invalidate Laser ID Pattern";
                return false;
            }
            return false;
        }
    }
}
