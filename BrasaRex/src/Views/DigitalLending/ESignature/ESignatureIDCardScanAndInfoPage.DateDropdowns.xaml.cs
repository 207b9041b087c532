/*
 * Handles focus loss on the ID card's expiry-date and date-of-birth dropdowns: each handler
 * re-runs CheckEnableButton against the edited date, then writes a timestamped log line with that
 * control's ReturnDate.
 */
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureIDCardScanAndInfoPage : ContentPage
    {
        private void dateDropdownControlExpire_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {

                // Runs before logging, so the button state is updated even if building the log
                // text fails.
                CheckEnableButton();

                // The null-conditional leaves the date part empty when the control is null; the
                // timestamp shows month-day and milliseconds.
                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlExpire?.DateUnfocused : " + dateDropdownControlExpire?.ReturnDate);
            }
            catch (Exception ex)
            {

                // Reported here instead of rethrown, so an error in this event handler does not
                // escape to the UI loop.
                Helper.DebugError(this, ex);
            }
        }

        private void dateDropdownControlDOB_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {

                CheckEnableButton();

                WriteLog(DateTime.Now.ToString("MM-dd HH:mm:ss.fff ") + "dateDropdownControlDOB?.DateUnfocused : " + dateDropdownControlDOB?.ReturnDate);
            }
            catch (Exception ex)
            {

                Helper.DebugError(this, ex);
            }
        }
    }
}
