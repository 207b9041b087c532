/*
 * Collects the laser code from the back of a citizen card and checks it with the server before the
 * account-opening flow goes on. Each text change goes through CheckLaserId, which either marks the
 * code complete (showing the icon and enabling Next) or returns reformatted text to put back in
 * the entry. Next strips the dashes, sends the code with the current NDID transaction ids on a
 * background thread, and then, on the main thread, chooses the next page from the returned error
 * code, Result and DoFatcaFlag. The last server reply is kept in dopaResult, and the entered code
 * is stored in Application.Current.Properties under "LaserId".
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BrasaRex.Dependency;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Services.Cache;
using BrasaRex.Services.Http;
using BrasaRex.Services.Logger;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDIDExistingCasa;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingUpdateBackCitizenInfoPage : ContentPage
    {
        /// <summary>
        /// Starts as an empty entity and is replaced by the server reply in NextButton_Clicked
        /// before any of its fields are read.
        /// </summary>
        private ResultEntity dopaResult = new ResultEntity();
        public NDIDExistingUpdateBackCitizenInfoPage()
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            // The entry starts with the info icon hidden and Next disabled; Laser_TextChanged
            // turns both on only once the code is complete.
            entry_Laser.IsVisibleIcon = false;
            entry_Laser.PlaceHolder = "JC0-1234567-89";
            // 14 fits the dashed form shown in the placeholder: 12 characters plus 2 dashes.
            entry_Laser.MaxLength = 14;
            btn_next.IsEnabled = false;

            entry_Laser.IconImage2Tapped += Entry_Laser_IconImage2Tapped;
            entry_Laser.Unfocused += Entry_Laser_Unfocused;
        }

        /// <summary>
        /// Returning true swallows the hardware back button, so the page can only be left through
        /// Navigation_Back or the Next flow.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            LoadCurrentUserSetting();
            base.OnAppearing();
            PrinoMex.Current.PostPageView("ApplyNewAccountCitizenCardLaserCode", "ApplyNewAccount");
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void LoadCurrentUserSetting()
        {

        }

        private void SaveCurrentUserSetting()
        {
            // A null text is stored as an empty string, so the key always holds a string.
            Application.Current.Properties["NDIDExistingUpdateBackCitizenInfoLaser"] = entry_Laser.Text ?? "";
        }

        private void Laser_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyNewAccount", "InputCitizenCardLaserCode", "Y");
                var _CheckLaserId = new CheckLaserId();
                // Input longer than 14 characters on either side is ignored, leaving the icon,
                // button and stored code unchanged.
                if(e.NewTextValue.Length <= 14 && e.OldTextValue.Length <= 14)
                {
                    var oldLaser = e.OldTextValue ?? "";
                    var newLaser = e.NewTextValue ?? "";

                    var isCompleted = _CheckLaserId.CheckLaser(oldLaser, newLaser);
                    // CheckLaser returns a pair: "go" in slot 1 means the code is complete,
                    // otherwise slot 0 holds the reformatted text.
                    if (isCompleted[1].Equals("go"))
                    {
                        entry_Laser.IsVisibleIcon = true;
                        btn_next.IsEnabled = true;

                        Application.Current.Properties["LaserId"] = isCompleted[1].ToUpper();

                    }
                    else
                    {
                        // The text is written back in upper case, and the stored code is removed
                        // so an incomplete entry never remains under "LaserId".
                        entry_Laser.Text = isCompleted[0].ToUpper();
                        entry_Laser.IsVisibleIcon = false;
                        btn_next.IsEnabled = false;

                        Application.Current.Properties.Remove("LaserId");

                        // Once two or more non-dash characters are entered, the keyboard switches
                        // to numeric; for example "J" keeps the text keyboard and "JC" switches to
                        // numeric.
                        if (isCompleted[0].Replace("-", "").Length >= 2)
                        {
                            entry_Laser.EntryKeyborad = Keyboard.Numeric;
                        }
                        else
                        {
                            entry_Laser.EntryKeyborad = Keyboard.Text;
                        }
                    }
                }

            }
            catch (Exception)
            { }
        }

        private void Entry_Laser_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
        }

        private void Entry_Laser_IconImage2Tapped(object sender, TappedEventArgs e)
        {
            DisplayAlert(null, NDIDResources.personalinfo_laserid_info,
                                StringResources.button_ok);
        }

        private void Entry_Laser_IconImageTapped(object sender, TappedEventArgs e)
        {

        }

        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("mtd.id_card", "MTD Online", "", "Click next in citizen card info page", DateTime.Now);
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Dashes are removed before sending, so "JC0-1234567-89" goes out as
                // "JC0123456789".
                var _laser = entry_Laser.Text.Replace("-",string.Empty);
                _laser.ToLower();
                // Unlike the request, the stored value keeps the dashed form shown in the entry.
                Application.Current.Properties["LaserId"] = entry_Laser.Text;
                PrinoMex.Current.PostEvent("ApplyNewAccount", "CitizenCardLaserSubmit", "Y");
                // The server call runs off the UI thread; navigation and dialogs are sent back to
                // the main thread below.
                await Task.Run(async () => {
                    var _checkDOPAResult = await PrinoMex.Current.Connection.SaveLaserIDAndCheckDOPA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, _laser);
                    dopaResult = _checkDOPAResult;
                    Device.BeginInvokeOnMainThread(async () => {
                        var _isProcess = false;
                        
                        // Only "0000" counts as success. M0385, M0386 and any other code act the
                        // same way: the unsuccess page if IsUnsuccessPage is true, otherwise an
                        // error dialog built from the reply.
                        switch (dopaResult.ErrorCode.ToUpper())
                        {
                            case "0000":
                                _isProcess = true;
                                break;
                            case "M0385":
                                _isProcess = false;
                                {
                                    if (dopaResult.IsUnsuccessPage == true)
                                    {
                                        await Navigation.PushAsync(new NDIDExistingUnsuccessPage(dopaResult));
                                        break;
                                    }
                                    else
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                        break;
                                    }
                                }

                            case "M0386":
                                _isProcess = false;
                                if (dopaResult.IsUnsuccessPage == true)
                                {
                                    await Navigation.PushAsync(new NDIDExistingUnsuccessPage(dopaResult));
                                    break;
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                    break;
                                }

                            default:
                                _isProcess = false;
                                if (dopaResult.IsUnsuccessPage == true)
                                {
                                    await Navigation.PushAsync(new NDIDExistingUnsuccessPage(dopaResult));
                                    break;
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, dopaResult);
                                    break;
                                }
                        }

                        // A success code alone is not enough; Result must also be true.
                        // A missing DoFatcaFlag opens neither page.
                        if (_isProcess && dopaResult.Result)
                        {
                            // Clearing _isProcess after pushing the FATCA page stops the second
                            // block from also pushing the customer info page.
                            if (dopaResult.DoFatcaFlag == true)
                            {
                                await Navigation.PushAsync(new NDIDExistingFatcaQAPage());
                                _isProcess = false;
                            }
                        }
                        if (_isProcess && dopaResult.Result)
                        {
                            if (dopaResult.DoFatcaFlag == false)
                            {

                                await Navigation.PushAsync(new NDIDExistingOpenAccountCusInfoPage());
                                _isProcess = false;
                            }
                        }
                        
                    });
                });
            }
            catch (Exception)
            {
            }
            // Runs after the try/catch, so the waiting sign is removed even when the request
            // throws.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private async void Navigation_Back(object sender, EventArgs e)
        {
            // The waiting sign covers the page while it is popped off the navigation stack.
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
