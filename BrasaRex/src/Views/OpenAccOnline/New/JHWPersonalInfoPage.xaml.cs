/*
 * Collects the applicant's title, Thai first and last name, citizen ID, date of birth and laser ID
 * for the online account-opening flow, then submits them to the server and moves on to the next
 * step. On first appearance, the page loads the title list and any saved customer profile on a
 * background task, and fills the form on the main thread. Each input's change handler calls
 * UpdateNextButton, which enables Next only when every field passes its check. The citizen ID and
 * laser ID handlers insert hyphens as the user types, and the hyphens are stripped again before
 * the data is submitted. Next saves the profile and then asks the server to validate it, and the
 * answers decide which page comes next.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID;
using BrasaRex.Views.OpenAccOnline.New.JHWCoachMasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWPersonalInfoPage : ContentPage
    {
        #region Initial
        private bool _isNextButtonEnabled;
        /// <summary>
        /// Raises a property-change notification on every set, even when the value is unchanged, so
        /// bindings refresh.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        bool _isShowWaitingSign;
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        /// <summary>
        /// Set once the first load attempt has finished, including when it failed, so later
        /// appearances do not reload or overwrite what the user typed.
        /// </summary>
        bool _dataLoaded;
        /// <summary>
        /// Becomes true when a date of birth comes from the profile or the user changes the picker;
        /// UpdateNextButton requires it.
        /// </summary>
        bool _birthDateSelected;
        bool _expiryDateSelected;
        /// <summary>
        /// Parallel lists: the display title and the title ID at the same index describe the same
        /// entry.
        /// </summary>
        List<string> availablePrefixes;
        List<string> availablePrefixIds;

        public JHWPersonalInfoPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Runs from the constructor, so the Android coach marks are queued before the page
            // first appears.
            CoachMarksPopup();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageViewJadhai("JHInputAcctInfo", "JHApplyAccount_NewCust");
            if (!_dataLoaded)
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Both requests run one after the other on a background thread; all control
                // updates are posted back to the main thread.
                Task.Run(async () =>
                {
                    var lovResponse = await PrinoMex.Current.Connection.GetLOV("TITLE_NAME");
                    var lovResult = lovResponse;

                    var profileResponse = await PrinoMex.Current.Connection.GetCustomerProfile(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                    var result = profileResponse;

                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Profile errors are checked before title-list errors. A profile error
                        // either replaces this page with the unsuccess page or shows a dialog.
                        if (result.IsError())
                        {
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        else if (lovResult.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, result);
                        }
                        else
                        {
                            if (lovResult.ListOfValues != null)
                            {
                                var availables = new List<string>();
                                var availableIds = new List<string>();
                                foreach (var lov in lovResult.ListOfValues)
                                {
                                    // When the app language is "th", the Thai title is shown;
                                    // otherwise the English one is. The ID is stored either way.
                                    var prefix = PrinoMex.Current.Language == "th" ? lov.ListOfValueNameTH : lov.ListOfValueNameEN;
                                    availables.Add(prefix);
                                    availableIds.Add(lov.ListOfValueID);
                                }
                                availablePrefixes = availables;
                                availablePrefixIds = availableIds;
                                PrefixPicker.ItemsSource = availablePrefixes;
                            }

                            if (result.CustomerTitleTH != null)
                            {
                                // IndexOf gives null when no title list was loaded and -1 when the
                                // saved title is not in it. Index 0 is skipped because the rest of
                                // the page treats index 0 as no selection. For example, with IDs
                                // [a, b, c] and a saved title of c, the picker selects index 2.
                                var index = availablePrefixIds?.IndexOf(result.CustomerTitleTH);
                                if (index != null)
                                {
                                    if (index > 0)
                                    {
                                        PrefixPicker.SelectedIndex = index.Value;
                                    }
                                }
                            }
                            if (result.CustomerFirstNameTH != null)
                            {
                                FirstNameEntry.Text = result.CustomerFirstNameTH;
                            }
                            if (result.CustomerLastNameTH != null)
                            {
                                LastNameEntry.Text = result.CustomerLastNameTH;
                            }
                            if (result.CustomerCitizenID != null)
                            {
                                CitizenIDEntry.Text = result.CustomerCitizenID;
                            }
                            if (result.CustomerDOB != null)
                            {
                                // The date is applied only when the profile has one, and the flag
                                // marks it as chosen so Next can enable without the user touching
                                // the picker.
                                DobPicker.Date = result.CustomerDOB;
                                _birthDateSelected = true;
                            }
                        }
                        _dataLoaded = true;
                    });
                });
            }
        }
        #endregion

        private void UpdateNextButton()
        {
            var citizen = CitizenIDEntry.Text;
            // The title counts only when its index is above 0 and a title list is loaded. The ID
            // at that index, not the display text, is what gets checked.
            var prefix = availablePrefixIds != null && PrefixPicker.ctrPicker.SelectedIndex > 0 ? availablePrefixIds[PrefixPicker.ctrPicker.SelectedIndex] : null;
            var first = FirstNameEntry.Text;
            var last = LastNameEntry.Text;
            var dob = DobPicker.Date.ToDateStringFormat();
            var laser = LaserIDEntry.Text;

            // A hyphenated citizen ID must have 13 characters and a laser ID 12 characters once
            // hyphens are removed. Name fields only need to be non-empty.
            IsNextButtonEnabled = IsValidCitizenID(citizen) && !string.IsNullOrEmpty(prefix) && !string.IsNullOrEmpty(first) &&
                                  !string.IsNullOrEmpty(last) && _birthDateSelected && IsValidLaserID(laser);
        }

        private void Prefix_Changed(object sender, EventArgs eventArgs)
        {
            UpdateNextButton();
        }

        private void FirstName_Changed(object sender, EventArgs eventArgs)
        {
            UpdateNextButton();
        }

        private void LastName_Changed(object sender, EventArgs eventArgs)
        {
            UpdateNextButton();
        }

        /// <summary>
        /// Re-entry guard: assigning CitizenIDEntry.Text raises TextChanged again, and the nested
        /// call must return at once instead of reformatting.
        /// </summary>
        bool citizenIdUpdating;
        private void CitizenID_Changed(object sender, TextChangedEventArgs eventArgs)
        {
            if (!citizenIdUpdating)
            {
                citizenIdUpdating = true;

                var citizen = CitizenIDEntry.Text;
                // Hyphens are removed first and then reinserted from the rightmost position
                // leftward, so earlier insertions don't shift later positions. For example,
                // 1234567890123 becomes 1-2345-67890-12-3.
                citizen = citizen.Replace("-", "");
                if (citizen.Length > 12)
                {
                    citizen = citizen.Insert(12, "-");
                }
                if (citizen.Length > 10)
                {
                    citizen = citizen.Insert(10, "-");
                }
                if (citizen.Length > 5)
                {
                    citizen = citizen.Insert(5, "-");
                }
                if (citizen.Length > 1)
                {
                    citizen = citizen.Insert(1, "-");
                }
                
                // The entry is written only when the formatting changed, which avoids an extra
                // change event and a cursor reset.
                if (citizen != CitizenIDEntry.Text)
                {
                    CitizenIDEntry.Text = citizen;
                }
                UpdateNextButton();
                citizenIdUpdating = false;
            }
        }

        /// <summary>
        /// Same re-entry guard as citizenIdUpdating, for the laser ID entry.
        /// </summary>
        bool laserIdUpdating;
        private void LaserID_Changed(object sender, TextChangedEventArgs eventArgs)
        {
            if (!laserIdUpdating)
            {
                laserIdUpdating = true;

                var laser = LaserIDEntry.Text;
                // Hyphens are inserted at 10 and then at 3, right to left. For example,
                // ABC123456789 becomes ABC-1234567-89.
                laser = laser.Replace("-", "");
                if (laser.Length > 10)
                {
                    laser = laser.Insert(10, "-");
                }
                if (laser.Length > 3)
                {
                    laser = laser.Insert(3, "-");
                }

                if (laser != LaserIDEntry.Text)
                {
                    LaserIDEntry.Text = laser;
                }
                UpdateNextButton();
                laserIdUpdating = false;
            }
        }

        private void DOBChanged(object sender, EventArgs eventArgs)
        {
            _birthDateSelected = true;
            UpdateNextButton();
        }

        private bool IsValidCitizenID(string citizen)
        {
            if (string.IsNullOrEmpty(citizen))
            {
                return false;
            }
            // Only length is checked after hyphens are stripped; the characters themselves are not
            // inspected.
            citizen = citizen.Replace("-", "");
            return citizen.Length == 13;
        }

        private bool IsValidLaserID(string laser)
        {
            if (string.IsNullOrEmpty(laser))
            {
                return false;
            }
            laser = laser.Replace("-", "");
            return laser.Length == 12;
        }

        private void LaserIDIcon_Tapped(object sender, EventArgs eventArgs)
        {
            DisplayAlert(null, JHWResources.personalinfo_laserid_info, StringResources.button_ok);
        }

        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // Runs only when the status page is not already on top.
            if (!(Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWStatusPage))
            {
                // remove the pages before this one, down to the Product Detail Page or Content Detail Page
                while (Navigation.NavigationStack.Count > 2)
                {
                    var page = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                    if (page is NDIDProductDetailPage || page is Content.ContentDetailPage)
                    {
                        break;
                    }
                    else
                    {
                        Navigation.RemovePage(page);
                    }
                }

                // The status page is pushed before this page is removed, so the stack is never
                // empty in between.
                await Navigation.PushAsync(new JHWStatusPage(), false);
                Navigation.RemovePage(this);

            }
        }

        private void NextButton_OnClicked(object sender, EventArgs eventArgs)
        {
            // Submits only while this page is on top of the stack, so taps that arrive after the
            // flow has moved on are ignored.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is JHWPersonalInfoPage)
            {
                var citizenID = CitizenIDEntry.Text;
                // The ID of the selected title is sent, not its display text.
                var titleTH = availablePrefixIds != null && PrefixPicker.ctrPicker.SelectedIndex > 0 ? availablePrefixIds[PrefixPicker.ctrPicker.SelectedIndex] : null;
                var firstNameTH = FirstNameEntry.Text;
                var lastNameTH = LastNameEntry.Text;
                var dateOfBirthTH = DobPicker.Date.ToDateStringFormat();
                var laser = LaserIDEntry.Text;
                // The server receives the bare characters, without the display hyphens.
                laser = laser?.Replace("-", "");
                citizenID = citizenID?.Replace("-", "");
                
                IsShowWaitingSign = true;

                Task.Run(async () =>
                {
                    // The argument passed as null sits between the date of birth and the laser ID;
                    // this page collects no value for it.
                    var saveResponse = await PrinoMex.Current.Connection.CheckAndSaveCustomerProfile(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, citizenID, titleTH, firstNameTH, lastNameTH, dateOfBirthTH, null, laser);
                    var result = saveResponse;

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsError())
                        {
                            // Error code M0387 replaces this page with the existing-customer page.
                            // Other errors go either to the unsuccess page or to an error dialog.
                            if (result.ErrorCode == "M0387")
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWExistingCustomerPage(), 1);
                            }
                            else
                            {
                                if (result.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 1);
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                    if (result.ErrorCode == "M0386")
                                    {
                                        // The product ID is read before the JHW data is cleared
                                        // and the language is reset. The content detail page for
                                        // that product then replaces this page.
                                        var productID = PrinoMex.Current.JHWProductID;
                                        JHWUtils.ResetLanguage();
                                        PrinoMex.Current.ClearJHWData();

                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new Content.ContentDetailPage(productID), 1);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The save succeeded, so the server now checks the data. A true result
                            // with value ALTTS or AS leads to the account form, and a false result
                            // leads to the identity-confirmation walkthrough.
                            var validateResponse = await PrinoMex.Current.Connection.CheckValidateData(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                            var checkResult = validateResponse;
                            if (checkResult.Result)
                            {
                                if (checkResult.ResultValue == "ALTTS")
                                {
                                    PrinoMex.Current.JHWAltTrustSource = true;
                                    // With ALTTS, the approval status must be updated first; the
                                    // form opens only if that update reports no error.
                                    var approveResult = await PrinoMex.Current.Connection.UpdateApproveStatusByrefNo(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                                    if (!approveResult.IsError())
                                    {
                                        await Navigation.PushAsync(new JHWOpenAccountFormPage());
                                    }
                                }
                                else if (checkResult.ResultValue == "AS")
                                {
                                    PrinoMex.Current.JHWAltTrustSource = false;
                                    await Navigation.PushAsync(new JHWOpenAccountFormPage());
                                }
                            }
                            else
                            {
                                await Navigation.PushAsync(new JHWConfirmIdentityWalkThroughPage());
                            }
                        }

                        // Reached after every branch, so the waiting sign is cleared whether or
                        // not the page navigated.
                        IsShowWaitingSign = false;
                    });
                });
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so this page can only be left
            // through its own back button or the Next flow.
            return true;
        }

        private void CoachMarksPopup()
        {
            // The calendar coach marks appear only on Android, pushed as a popup without
            // animation.
            if (Device.RuntimePlatform == "Android")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PopupNavigation.Instance.PushAsync(new JHWCalendarCoachMarksPopupPage(), false);
                });
            }
        }
    }
}
