/*
 * Screen that collects contact details (Thai first and last name, mobile, an optional extra phone
 * and an optional email) and submits them as a drop lead for the current IFin draft. The
 * constructor takes the drop-lead type, which decides whether the on-screen back button is shown.
 * OnAppearing logs analytics, fills the fields from the saved draft and runs validation. Each
 * entry's TextChanged and Unfocused handlers update per-field flags, which ValidateData combines
 * into EnableNextButton. The Next button copies the fields into IFinModel.Instance.IFinDropLead,
 * sends them to the server and moves to a success or unsuccess page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinDropLeadPage : ContentPage
    {
        bool isEnableBackButton = false;
        bool isEnableShutter;
        /// <summary>
        /// Bindable flag set to the opposite of IsEnableBackButton by that property's setter; it
        /// can also be set on its own.
        /// </summary>
        public bool IsEnableShutter
        {
            get => isEnableShutter;
            set
            {
                isEnableShutter = value;
                OnPropertyChanged(nameof(IsEnableShutter));
            }
        }

        /// <summary>
        /// Setting this also sets IsEnableShutter to the opposite value, so the back button and the
        /// shutter switch together.
        /// </summary>
        public bool IsEnableBackButton
        {
            get => isEnableBackButton;
            set
            {
                isEnableBackButton = value;
                IsEnableShutter = !value;
                OnPropertyChanged(nameof(IsEnableBackButton));
            }
        }

        string firstNameTH;
        public string FirstNameTH
        {
            get => firstNameTH;
            set
            {
                firstNameTH = value;
                OnPropertyChanged(nameof(FirstNameTH));
            }
        }

        string lastNameTH;
        public string LastNameTH
        {
            get => lastNameTH;
            set
            {
                lastNameTH = value;
                OnPropertyChanged(nameof(LastNameTH));
            }
        }

        string mobileNumber;
        public string MobileNumber
        {
            get => mobileNumber;
            set
            {
                mobileNumber = value;
                OnPropertyChanged(nameof(MobileNumber));
            }
        }

        /// <summary>
        /// Unlike the other four contact properties, this is not filled from the saved draft in
        /// OnAppearing, so it holds only what the user enters.
        /// </summary>
        string moreTelephoneNumber;
        public string MoreTelephoneNumber
        {
            get => moreTelephoneNumber;
            set
            {
                moreTelephoneNumber = value;
                OnPropertyChanged(nameof(MoreTelephoneNumber));
            }
        }

        string emailAddress;
        public string EmailAddress
        {
            get => emailAddress;
            set
            {
                emailAddress = value;
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        /// <summary>
        /// Starts false and is recomputed by ValidateData; the name validators also clear it
        /// directly when a name fails.
        /// </summary>
        bool enableNextButton = false;
        public bool EnableNextButton
        {
            get => enableNextButton;
            set
            {
                enableNextButton = value;
                OnPropertyChanged(nameof(EnableNextButton));
            }
        }

        /// <summary>
        /// The field flags start true, so a field counts as valid until a validator marks it
        /// otherwise. _isBackButtonEnabled guards back navigation on iOS and alert display on
        /// Android (see BackButton_Clicked and AlertMessage).
        /// </summary>
        bool _isBackButtonEnabled = true, emailOk = true, firstNameTHOk = true, lastNameTHOk = true, moreTelephoneOk = true;
        /// <summary>
        /// Kept as Enum and compared to IFinDropLeadType constants; a null or any other value falls
        /// into the default branches.
        /// </summary>
        Enum dropLeadType;

        /// <summary>
        /// Only DOPA_LASER and INCORRECTINFO enable the back button; every other type, null
        /// included, hides it and turns on the shutter.
        /// </summary>
        public IFinDropLeadPage(Enum _dropLeadType)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            dropLeadType = _dropLeadType;
            switch(dropLeadType)
            {
                case IFinDropLeadType.DOPA_ABNORMAL:
                    IsEnableBackButton = false;
                    break;
                case IFinDropLeadType.DOPA_LASER:
                    IsEnableBackButton = true;
                    break;
                case IFinDropLeadType.INCORRECTINFO:
                    IsEnableBackButton = true;
                    break;
                case IFinDropLeadType.NONBAY:
                    IsEnableBackButton = false;
                    break;
                case IFinDropLeadType.NOTNCB:
                    IsEnableBackButton = false;
                    break;
                case IFinDropLeadType.RM_FAIL:
                    IsEnableBackButton = false;
                    break;
                case IFinDropLeadType.NOT_DROPLEAD:
                    IsEnableBackButton = false;
                    break;
                default:
                    IsEnableBackButton = false;
                    break;
            }
        }

        /// <summary>
        /// Runs on each appearance, so the draft values below overwrite anything typed before the
        /// page was last hidden.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("iFinDropLead", "ApplyIFin");

            switch (dropLeadType)
            {
                case IFinDropLeadType.DOPA_ABNORMAL:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "DOPA_ABNORMAL");
                    break;
                case IFinDropLeadType.DOPA_LASER:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "DOPA_LASER");
                    break;
                case IFinDropLeadType.INCORRECTINFO:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "INCORRECTINFO");
                    break;
                case IFinDropLeadType.NONBAY:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "NONBAY");
                    break;
                case IFinDropLeadType.NOTNCB:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "NOTNCB");
                    break;
                case IFinDropLeadType.RM_FAIL:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "RM_FAIL");
                    break;
                case IFinDropLeadType.NOT_DROPLEAD:
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", "NOT_DROPLEAD");
                    break;
                default:
                    // Catches values outside the listed cases; a null type is logged as an empty
                    // string instead of throwing.
                    PrinoMex.Current.PostElement("ApplyIFin", "iFinDropLead", dropLeadType?.ToString() ?? "");
                    break;
            }

            // Reads from IFinSaveDraftModel, while SaveData writes to
            // IFinModel.Instance.IFinDropLead, so edits made here do not flow back into the draft
            // model.
            FirstNameTH = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name;
            LastNameTH = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name;
            MobileNumber = IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone;
            EmailAddress = IFinSaveDraftModel.Instance.saveAllPageDataModel.Email;
            // Validates the loaded values at once so the Next button reflects the prefilled data
            // without waiting for a keystroke.
            ValidateData();
        }
        /// <summary>
        /// Returning true consumes the hardware back press, so this page can only be left through
        /// its own buttons.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        /// <summary>
        /// Submit flow: log the click, show the waiting sign, copy fields into the model, call
        /// IFinSaveDropLead, then navigate based on the result.
        /// </summary>
        async void NextButton_Clicked(object sender, System.EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickNextIFinDropLead", "Y");

            FullWaitingSign.ShowWaitingSign(this);
            // Must run before the call below, which reads every argument from
            // IFinModel.Instance.IFinDropLead rather than from this page's properties.
            SaveData();
            try
            {
                var saveDropLeadResult = await PrinoMex.Current.Connection.IFinSaveDropLead(IFinModel.Instance.DraftId, IFinModel.Instance.IFinDropLead.ContactFirstName, IFinModel.Instance.IFinDropLead.ContactLastName, IFinModel.Instance.IFinDropLead.MobileNoOTP, IFinModel.Instance.IFinDropLead.MoreTelephoneNumber, IFinModel.Instance.IFinDropLead.Email, IFinModel.Instance.IFinDropLead.DropLeadType);
                // The result is handled on the main thread. Because this only queues work, the
                // waiting sign is removed right after queueing rather than after navigation
                // completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (saveDropLeadResult.IsError())
                    {
                        // Errors flagged with IsUnsuccessPage replace this page with the unsuccess
                        // screen showing the server message. Other errors open a dialog and leave
                        // the user here.
                        if (saveDropLeadResult.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, 
                                new IFinSuccessPage(
                                    IFinSuccessPage.Mode.Unsuccess,
                                    saveDropLeadResult.ErrorMessage,
                                    IFinResources.errorsystem,
                                    false,
                                    true,
                                    IFinResources.ifin_alertcancel,
                                    false
                                ),
                                1
                            );
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, saveDropLeadResult);
                        }
                    }
                    else
                    {
                        // Success replaces this page in the stack (the trailing 1 is passed to
                        // PushAndRemoveNavigationStack) with the success screen.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, 
                            new IFinSuccessPage(
                                IFinSuccessPage.Mode.Success,
                                IFinResources.ifin_droplead_success1,
                                IFinResources.ifinsuccesspage_applysuccess_title,
                                false,
                                true,
                                IFinResources.ifin_alertcancel,
                                false
                            ),
                            1
                        );
                    }
                });
            }
            catch (Exception)
            {
            }
            // Also runs when the call throws, because the empty catch lets control reach here.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Checks all four fields and combines their flags. The name checks are queued onto the
        /// main thread, so the combination below may read their flags from the previous run.
        /// </summary>
        void ValidateData()
        {
            ValidateFirstName();
            ValidateLastName();
            ValidateTelephone();
            ValidateEmail();

            // Mobile number is not part of this check. Example: first name valid, last name valid,
            // extra phone empty (treated as ok), email invalid, so the button stays disabled.
            EnableNextButton = (emailOk && moreTelephoneOk && firstNameTHOk && lastNameTHOk);
        }
        /// <summary>
        /// Copies the bound properties into the shared drop-lead model. If any assignment throws,
        /// the exception is swallowed and later fields keep their old values.
        /// </summary>
        void SaveData()
        {
            try
            {
                IFinModel.Instance.IFinDropLead.Email = EmailAddress;
                IFinModel.Instance.IFinDropLead.ContactFirstName = FirstNameTH;
                IFinModel.Instance.IFinDropLead.ContactLastName = LastNameTH;
                IFinModel.Instance.IFinDropLead.MobileNoOTP = MobileNumber;
                IFinModel.Instance.IFinDropLead.MoreTelephoneNumber = MoreTelephoneNumber;
                IFinModel.Instance.IFinDropLead.DropLeadType = Helper.ObjToStr(dropLeadType.GetHashCode());
                // The value stored is the string form Helper.ObjToStr gives for the enum value
                // itself.
                IFinModel.Instance.IFinDropLead.DropLeadType = Helper.ObjToStr(dropLeadType);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Logs the click before any guard, so a blocked press is still recorded.
        /// </summary>
        async void BackButton_Clicked(object sender, System.EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickBackIFinDropLead", "Y");
            // On iOS, presses are ignored while an alert from AlertMessage holds the flag false.
            if (Device.RuntimePlatform == Device.iOS && !_isBackButtonEnabled)
            { return; }

            // On Android the flag is cleared here and never set back on that platform, so
            // AlertMessage shows no more Android alerts once navigation back has begun.
            if (Device.RuntimePlatform == Device.Android)
            {_isBackButtonEnabled = false;}

            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
        void EntryFirstNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }
        /// <summary>
        /// Queued to the main thread, so the flag and line colour change after ValidateData has
        /// already combined the flags.
        /// </summary>
        void ValidateFirstName()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (IFinHelper.ValidateThaiFont(EntryFirstNameTH))
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Gray;
                    firstNameTHOk = true;
                }
                else
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
                    firstNameTHOk = false;
                    // Clears the button directly because the combined check in ValidateData may
                    // have run first with a stale true flag. A later valid result only sets the
                    // flag, so the button comes back on the next ValidateData call.
                    EnableNextButton = false;
                }
            });
        }

        /// <summary>
        /// On leaving the first-name entry, blank input alerts the user to fill it in, and input
        /// that fails the Thai check turns the line red and alerts. Both cases mark the field
        /// invalid, so the name is required.
        /// </summary>
        void EntryFirstNameTH_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryFirstNameTH))
            {
                if (IFinHelper.ValidateThaiFont(EntryFirstNameTH))
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Gray;
                    firstNameTHOk = true;
                }
                else
                {
                    EntryFirstNameTH.ModeLineColor = ColorLineEntry.Red;
                    AlertMessage(IFinResources.ifin_alert_message7);
                    firstNameTHOk = false;
                }
            }
            else
            {
                // The line colour is not changed here, only the flag; the queued check from
                // ValidateData sets the colour.
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
                firstNameTHOk = false;
            }

            ValidateData();
        }

        void EntryLastNameTH_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Same required-field rules as the first-name handler, with the last-name alert text.
        /// </summary>
        void EntryLastNameTH_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryLastNameTH))
            {
                if (IFinHelper.ValidateThaiFont(EntryLastNameTH))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
                    lastNameTHOk = true;
                }
                else
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    AlertMessage(IFinResources.ifin_alert_message8);
                    lastNameTHOk = false;
                }
            }
            else
            {
                AlertMessage(IFinResources.ifin_alert_message_fullfill);
                lastNameTHOk = false;
            }
            ValidateData();
        }

        /// <summary>
        /// Mirrors ValidateFirstName for the last name, including the queued update and the direct
        /// clear of the button.
        /// </summary>
        void ValidateLastName()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (IFinHelper.ValidateThaiFont(EntryLastNameTH))
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Gray;
                    lastNameTHOk = true;
                }
                else
                {
                    EntryLastNameTH.ModeLineColor = ColorLineEntry.Red;
                    lastNameTHOk = false;
                    EnableNextButton = false;
                }
            });
        }

        void EntryMoreTelephone_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// The extra phone is optional: blank counts as valid, and only non-blank input is
        /// format-checked and alerted on.
        /// </summary>
        void EntryMoreTelephone_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryMoreTelephone))
            {
                if (IFinHelper.ValidatePhoneNumber(EntryMoreTelephone))
                {
                    EntryMoreTelephone.ModeLineColor = ColorLineEntry.Gray;
                    moreTelephoneOk = true;
                }
                else
                {
                    EntryMoreTelephone.ModeLineColor = ColorLineEntry.Red;
                    AlertMessage(IFinResources.ifin_alert_message9);
                    moreTelephoneOk = false;
                }
            }
            else
            {
                moreTelephoneOk = true;
            }
            ValidateData();
        }

        /// <summary>
        /// Runs synchronously, unlike the name checks, so its flag is current when ValidateData
        /// combines the flags.
        /// </summary>
        void ValidateTelephone()
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryMoreTelephone))
            {
                // Rewrites the entry through the string overload of ValidatePhoneNumber. If this
                // changes the text, TextChanged fires again and ValidateData runs once more on the
                // new text.
                EntryMoreTelephone.Text = IFinHelper.ValidatePhoneNumber(EntryMoreTelephone.Text);
                moreTelephoneOk = IFinHelper.ValidatePhoneNumber(EntryMoreTelephone);
            }
            else
            {
                moreTelephoneOk = true;
            }
        }

        void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            ValidateData();
        }

        /// <summary>
        /// Email is optional: blank is valid. Non-blank input must pass ValidateEmailZENVARO, or
        /// the line turns red and an alert is shown.
        /// </summary>
        void EntryEmail_Unfocused(object sender, FocusEventArgs e)
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryEmail))
            {
                if (Helper.ValidateEmailZENVARO(EntryEmail))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Gray;
                    emailOk = true;
                }
                else
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Red;
                    AlertMessage(IFinResources.ifin_alert_message15);
                    emailOk = false;
                }
            }
            else
            {
                emailOk = true;
            }
            ValidateData();
        }

        /// <summary>
        /// Same rules as the unfocus handler but without an alert, because it runs on every
        /// keystroke through ValidateData.
        /// </summary>
        void ValidateEmail()
        {
            if (Helper.ValidateNotNullWithoutRedLine(EntryEmail))
            {
                if (Helper.ValidateEmailZENVARO(EntryEmail))
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Gray;
                    emailOk = true;
                }
                else
                {
                    EntryEmail.ModeLineColor = ColorLineEntry.Red;
                    emailOk = false;
                }
            }
            else
            {
                emailOk = true;
            }
        }
        /// <summary>
        /// Shows messageError in a platform-dependent way and briefly disables NavigationBack. The
        /// alert is queued and not awaited, so NavigationBack is enabled again before the alert is
        /// dismissed.
        /// </summary>
        void AlertMessage(string messageError)
        {
            NavigationBack.IsEnabled = false;
            // Android alerts are skipped once BackButton_Clicked has cleared the flag.
            if (Device.RuntimePlatform == Device.Android && _isBackButtonEnabled)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                });
            }
            // On iOS the flag is cleared before the alert is queued, which blocks
            // BackButton_Clicked until the queued block runs.
            if (Device.RuntimePlatform == Device.iOS)
            {
                _isBackButtonEnabled = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    DisplayAlert("", messageError, IFinResources.ifin_alert_message_ok);
                    // DisplayAlert is not awaited, so the flag returns to true as soon as the
                    // alert is shown, not when it is closed.
                    _isBackButtonEnabled = true;
                });
            }
            NavigationBack.IsEnabled = true;
        }
    }
}
