/*
 * Collects a laser code from the user, regroups it with hyphens as they type, and submits it once
 * twelve letters or digits are present. Laser_TextChanged keeps the entry normalized and enables
 * the next button only when the code is complete. NextButton_Clicked strips the hyphens, calls the
 * connection on a background task, then routes on the returned error code on the main thread. The
 * hardware back button is swallowed, so the on-screen back button is the way out.
 */
using BrasaRex.Views.NDIDExistingCasa;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPLaserPage : ContentPage
    {
        /// <summary>
        /// Next stays disabled until the text handler sees a complete code; a max length of 14 fits
        /// twelve characters plus the two inserted hyphens.
        /// </summary>
        public IDPLaserPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            entry_Laser.IsVisibleIcon = false;
            entry_Laser.PlaceHolder = "JC0-1234567-89";
            entry_Laser.MaxLength = 14;

            btn_next.IsEnabled = false;
            entry_Laser.IconImage2Tapped += Entry_Laser_IconImage2Tapped;
        }

        void Laser_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                String rawLaser = entry_Laser.Text;
                StringBuilder onlyAlphabetsAndDigits = new StringBuilder();

                // Hyphens and other punctuation are dropped here, so the hyphens inserted on an
                // earlier pass never reach the regrouping below.
                foreach (char c in rawLaser)
                {
                    if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z')
                        || (c >= 'a' && c <= 'z'))
                    {
                        onlyAlphabetsAndDigits.Append(c);
                    }
                }
                String str = onlyAlphabetsAndDigits.ToString().ToUpper();
                str = str.Replace("-", "");
                // Completeness is measured before trimming, so a thirteenth typed character leaves
                // the button disabled even though the text is cut back to twelve.
                var isComplete = str.Length == 12;

                if (str.Length > 12)
                    str = str.Remove(12);
                // The hyphen at 10 goes in first so the insert at 3 does not shift it:
                // JC0123456789 becomes JC01234567-89, then JC0-1234567-89.
                if (str.Length > 10)
                    str = str.Insert(10, "-");
                if (str.Length > 3)
                    str = str.Insert(3, "-");
                // Writing back only on change matters: if setting Text raises this handler again,
                // the second pass yields the same string and stops.
                if (str != entry_Laser.Text)
                    entry_Laser.Text = str;

                // After two characters the keyboard switches to numeric.
                if (str.Replace("-", "").Length >= 2)
                {
                    entry_Laser.EntryKeyborad = Keyboard.Numeric;
                }
                else
                {
                    entry_Laser.EntryKeyborad = Keyboard.Text;
                }
                btn_next.IsEnabled = isComplete;
            }
            catch (Exception ex)
            {
            }
        }

        private void Entry_Laser_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            DisplayAlert(null, BrasaRex.Resources.NDIDResources.personalinfo_laserid_info, BrasaRex.Resources.StringResources.button_ok);
        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);

            try
            {
                //Check Laser
                var _laser = entry_Laser.Text.Replace("-", string.Empty);
                _laser.ToLower();

                // The service call runs off the UI thread; its result is handled on the main
                // thread because it pushes pages and shows dialogs.
                await System.Threading.Tasks.Task.Run(async () =>
                {
                    var result = await BrasaRex.SAL.PrinoMex.Current.Connection.CheckAndSaveDOPALaserIDCard(_laser);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        switch (result.ErrorCode.ToUpper())
                        {
                            // Success needs both code 0000 and a true Result; with a false Result
                            // nothing happens and the user stays here.
                            case "0000":
                                if (!result.Result)
                                {
                                   break;
                                }

                                await BrasaRex.Services.NavigationUtils.PushPageWithoutTabBar(this, new IDPReviewDataPage());
                                break;

                            case "M0385":
                                if (result.IsUnsuccessPage == true)
                                    await BrasaRex.Services.NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                                else
                                  await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, result);
                                break;
                            case "M0386":
                                if (result.IsUnsuccessPage == true)
                                    await BrasaRex.Services.NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                                else
                                  await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, result);
                                break;
                            // Every other code, like M0385 and M0386 above, either opens the
                            // unsuccess page in place of this one or shows an error dialog, chosen
                            // by IsUnsuccessPage.
                            default:
                                if (result.IsUnsuccessPage == true)
                                    await BrasaRex.Services.NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                                else
                                    await BrasaRex.Services.ErrorUtils.ShowErrorDialog(this, result);
                                break;
                        }
                    });
                });
            }
            catch (Exception ex)
            {
            }
            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Returning true consumes the hardware back press, leaving BackButton_Clicked as the only
        /// way back.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // disable backbutton
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }
    }
}
