/*
 * Collects a laser ID for an existing customer and checks each edit with CheckLaserId, enabling
 * Next only when the check reports "go". Next sends the dash-free code with the current JHW
 * transaction IDs to SaveLaserIDAndCheckDOPAJHW on a background task. The response is then handled
 * on the main thread: it leads to an unsuccess page, an error dialog, the FATCA questions page or
 * the customer info page. The accepted code is shared with later pages through
 * Application.Current.Properties["LaserIdJHW"]. The hardware back key is swallowed, so the page is
 * left only through the custom back bar.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingUpdateBackCitizenInfoPage : ContentPage
    {
        /// <summary>
        /// Last service response; written inside the background task and read by the main-thread
        /// callback that decides navigation.
        /// </summary>
        ResultEntity dopaResult = new ResultEntity();

        public JHWExistingUpdateBackCitizenInfoPage()
        {
            InitializeComponent();
            // The page draws its own back bar (SyrorelBackNavigationBar in the XAML), so the
            // system bar is hidden.
            NavigationPage.SetHasNavigationBar(this, false);

            // Starting state: the check icon is hidden and Next is disabled until the typed code
            // passes validation. MaxLength 14 fits the dashed placeholder format, which is 14
            // characters.
            entry_Laser.IsVisibleIcon = false;
            entry_Laser.PlaceHolder = "JC0-1234567-89";
            entry_Laser.MaxLength = 14;
            btn_next.IsEnabled = false;

            entry_Laser.IconImage2Tapped += Entry_Laser_IconImage2Tapped;
            entry_Laser.Unfocused += Entry_Laser_Unfocused;
        }

        /// <summary>
        /// Returning true consumes the hardware back press, leaving Navigation_Back as the only way
        /// back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Records a page view, passing the screen name and the existing-customer flow name.
            PrinoMex.Current.PostPageViewJadhai("JHIDLasercode", "JHApplyAccount_ExistCust");

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Laser id change text event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Laser_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckLaserId laserId = new CheckLaserId();
                // Only edits where both the old and new text are at most 14 characters are
                // validated; other edits leave the icon and button unchanged.
                if (e.NewTextValue.Length <= 14 && e.OldTextValue.Length <= 14)
                {
                    string oldText = e.OldTextValue ?? "";
                    string newText = e.NewTextValue ?? "";
                    // CheckLaser returns two strings: index 0 is the text to restore into the
                    // entry, and index 1 is a status, where "go" marks a valid code.
                    string[] temResult = laserId.CheckLaser(oldText, newText);
                    if (temResult[1].Equals("go"))
                    {
                        entry_Laser.IsVisibleIcon = true;
                        btn_next.IsEnabled = true;
                        // for JHW
                        Application.Current.Properties["LaserIdJHW"] = temResult[1].ToUpper();
                    }
                    else
                    {
                        // Writing the corrected text back raises TextChanged again if it differs,
                        // so the check reruns on the restored value.
                        entry_Laser.Text = temResult[0];
                        entry_Laser.IsVisibleIcon = false;
                        btn_next.IsEnabled = false;
                        // for JHW
                        Application.Current.Properties.Remove("LaserIdJHW");
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Entry unfocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Entry_Laser_Unfocused(object sender, FocusEventArgs e)
        {
        }

        /// <summary>
        /// Show look up information
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Entry_Laser_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            DisplayAlert(null, BrasaRex.Resources.JHWResources.personalinfo_laserid_info, BrasaRex.Resources.StringResources.button_ok);
        }

        private void Entry_Laser_IconImageTapped(object sender, TappedEventArgs e)
        {
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            Custom.FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // Dashes are stripped for the service call, so "JC0-1234567-89" is sent as
                // "JC0123456789", while Properties keeps the dashed text.
                string _laser = entry_Laser.Text.Replace("-", string.Empty);
                _laser.ToLower();
                Application.Current.Properties["LaserIdJHW"] = entry_Laser.Text;

                // The network call runs off the UI thread; every dialog and push is marshalled
                // back through BeginInvokeOnMainThread.
                await Task.Run(async () =>
                {
                     var result = await PrinoMex.Current.Connection.SaveLaserIDAndCheckDOPAJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, _laser);
                     dopaResult = result;
                     Device.BeginInvokeOnMainThread(async () =>
                     {
                         bool _isProcess = false;
                         // The code is upper-cased before matching. "M0385", "M0386" and any
                         // unknown code are all handled the same way: the unsuccess page if
                         // IsUnsuccessPage is true, otherwise an error dialog.
                         switch (dopaResult.ErrorCode.ToUpper())
                         {
                             case "0000":
                                 _isProcess = true;
                                 break;
                             case "M0385":
                                 _isProcess = false;
                                 if (dopaResult.IsUnsuccessPage == true)
                                     await Navigation.PushAsync(new JHWExistingUnsuccessPage(dopaResult));
                                 else
                                     await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                 break;
                             case "M0386":
                                 _isProcess = false;
                                 if (dopaResult.IsUnsuccessPage == true)
                                     await Navigation.PushAsync(new JHWExistingUnsuccessPage(dopaResult));
                                 else
                                     await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                 break;
                             default:
                                 _isProcess = false;
                                 if (dopaResult.IsUnsuccessPage == true)
                                     await Navigation.PushAsync(new JHWExistingUnsuccessPage(dopaResult));
                                 else
                                     await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                 break;
                         }
                         // Both the "0000" code and Result must hold before either next page is
                         // pushed. A missing DoFatcaFlag opens neither page.
                         if (_isProcess && dopaResult.Result)
                         {
                             // A true DoFatcaFlag sends the customer to the FATCA questions first.
                             if (dopaResult.DoFatcaFlag == true)
                             {
                                 await Navigation.PushAsync(new JHWExistingFatcaQAPage());
                                 // Clearing _isProcess here makes the following block skip, so at
                                 // most one next page is pushed.
                                 _isProcess = false;
                             }

                         }
                         // Reached with _isProcess still true only when no FATCA page was pushed;
                         // a false flag goes straight to customer info.
                         if (_isProcess && dopaResult.Result)
                         {
                             if (dopaResult.DoFatcaFlag == false)
                             {
                                 await Navigation.PushAsync(new JHWExistingOpenAccountCusInfoPage());
                                 _isProcess = false;
                             }
                         }
                     });
                });
            }
            catch (Exception ex)
            {
                
            }
            // Runs once the background task returns, after the main-thread work has been queued.
            Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Handler for the custom back bar; the waiting sign covers the page while the pop
        /// completes.
        /// </summary>
        private async void Navigation_Back(object sender, EventArgs e)
        {
            //  ขึ้น Progress bar หมุน ๆ 
            Custom.FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            //  ลบ Progress bar หมุน ๆ
            Custom.FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
