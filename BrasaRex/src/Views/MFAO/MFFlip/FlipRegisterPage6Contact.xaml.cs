/*
 * Collects and checks the contact details for this registration step: email, mobile, home phone
 * and work phone. On first appearance the four bound properties are filled from the customer info,
 * then replaced by any details already held in MFAOInfo.MFAODetail. TextChanged handlers filter
 * and cap the input as the user types. Next runs local checks, then a remote mobile-number check.
 * It then copies the values into MFAODetail, saves them with FlipKeepInfoToTemp and, on success,
 * pushes FlipRegisterPage7Investment with the same entities.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MFAO.MFFlip;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AccountList = BrasaRex.DTO.AccountList;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage6Contact : ContentPage
    {
        string _txtContactEmail;
        /// <summary>
        /// Bound email text; raising PropertyChanged lets the page push rewritten text, such as
        /// filtered or truncated input, back to the bound entry.
        /// </summary>
        public string TxtContactEmail
        {
            get { return this._txtContactEmail; }
            set
            {
                this._txtContactEmail = value;
                OnPropertyChanged(nameof(TxtContactEmail));
            }
        }

        string _txtContactMobileTel;
        public string TxtContactMobileTel
        {
            get { return this._txtContactMobileTel; }
            set
            {
                this._txtContactMobileTel = value;
                OnPropertyChanged(nameof(TxtContactMobileTel));
            }
        }

        string _txtContactHomeTel;
        public string TxtContactHomeTel
        {
            get { return this._txtContactHomeTel; }
            set
            {
                this._txtContactHomeTel = value;
                OnPropertyChanged(nameof(TxtContactHomeTel));
            }
        }

        string _txtContactWorkingTel;
        public string TxtContactWorkingTel
        {
            get { return this._txtContactWorkingTel; }
            set
            {
                this._txtContactWorkingTel = value;
                OnPropertyChanged(nameof(TxtContactWorkingTel));
            }
        }

        /// <summary>
        /// Cleared after the first form load, so coming back to this page later does not refill the
        /// fields from CustInfo and overwrite what the user typed.
        /// </summary>
        bool IsFirstLoad { get; set; } = true;
        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";
        /// <summary>
        /// Passed unchanged as the first argument to FlipKeepInfoToTemp when the details are saved.
        /// </summary>
        public int transactionID = 8;

        public CustInfoBusEntity CustInfo;
        public DTO.AccountList AccountList;
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Result of the remote mobile-number check; its Result flag decides whether the save step
        /// runs.
        /// </summary>
        public ResultEntity resultMobile;
        /// <summary>
        /// Result of the save call; Result, IsUnsuccessPage or neither selects which of the three
        /// outcomes follows.
        /// </summary>
        public ResultEntity statusTransactionState;

        private Regex _patternEmail = new Regex(@"\w+([-+.']\w*)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        /// <summary>
        /// Setting BindingContext to the page itself makes the XAML entries bind to the Txt*
        /// properties above. The entity arguments are kept so they can be updated and passed on to
        /// the next page.
        /// </summary>
        public FlipRegisterPage6Contact(CustInfoBusEntity CustInfo, FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;

            this.CustInfo = CustInfo;
            this.MFAOInfo = MFAOInfo;
            this.LOVData = LOVData;
            this.FullAddress = FullAddress;
            this.AccountList = AccountList;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Records a page-view event every time the page appears, not only on the first
                // load.
                PrinoMex.Current.PostPageView("UpgradeMfContact", "UpgradeMf");

                if (IsFirstLoad)
                {
                    // The load is started on a worker task and does not block OnAppearing; Loading
                    // marshals the real work back to the UI thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {
            }
        }

        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Runs on the main thread because it sets bound properties that update visible
                    // entries. IsFirstLoad is cleared in the same callback, so a later OnAppearing
                    // will not repeat the load.
                    MainLoadForm();
                    IsFirstLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void MainLoadForm()
        {
            try
            {
                //get data from CustomerInfo
                TxtContactEmail = CustInfo.Email;
                TxtContactMobileTel = CustInfo.MobileNoOTP;
                TxtContactHomeTel = CustInfo.HomeTel;
                TxtContactWorkingTel = CustInfo.WorkTel;

                // A non-null saved email is treated as the sign that this step was filled before.
                // In that case all four fields come from MFAODetail instead. If MFAODetail itself
                // is null, the exception is swallowed after the CustInfo values are already set.
                if(MFAOInfo != null && MFAOInfo.MFAODetail.Email != null)
                {
                    TxtContactEmail = MFAOInfo.MFAODetail.Email;
                    TxtContactMobileTel = MFAOInfo.MFAODetail.MobileNo;
                    TxtContactHomeTel = MFAOInfo.MFAODetail.PhoneNoHome;
                    TxtContactWorkingTel = MFAOInfo.MFAODetail.PhoneNoWorkplace;
                }


            }
            catch (Exception)
            {
            }

        }

        public void EntryMobileTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfMobilePhone", "Y");
                // Keeps only the digits 0–9. For example "081-234 5678" becomes "0812345678". If
                // the text is null, the loop throws and the empty catch leaves the value
                // unchanged.
                var sb = new StringBuilder();
                foreach (var c in TxtContactMobileTel)
                {
                    if ('0' <= c && c <= '9')
                        sb.Append(c);
                }
                var newString = sb.ToString();
                
                // Writes back only when something was removed, so unchanged input does not trigger
                // another property update.
                if (this.TxtContactMobileTel.Length != newString.Length)
                    this.TxtContactMobileTel = newString;
                
                // Caps the mobile number at ten digits, the exact length that Next later requires.
                if (this.TxtContactMobileTel.Length > 10)
                    this.TxtContactMobileTel = this.TxtContactMobileTel.Remove(10);
            }
            catch (Exception)
            {
            }
        }

        public void EntryHomeTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfHomePhone", "Y");
                // Home phone text is not filtered, only cut to 20 characters; "+66 2 123 4567 ext
                // 12" keeps its spaces and letters.
                if (this.TxtContactHomeTel.Length > 20)
                    this.TxtContactHomeTel = this.TxtContactHomeTel.Remove(20);
            }
            catch (Exception)
            {
            }
        }
        public void EntryWorkingTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfOfficePhone", "Y");
                // Same 20-character cap as the home phone, with no character filtering.
                if (this.TxtContactWorkingTel.Length > 20)
                    this.TxtContactWorkingTel = this.TxtContactWorkingTel.Remove(20);
            }
            catch (Exception)
            {
                
            }
        }

        private void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "UpgradeMfEmail", "Y");
                var sb = new StringBuilder();
                foreach (var c in TxtContactEmail)
                {
                    if ('-' <= c && c <= 'z')
                        sb.Append(c);
                }
                var newString = sb.ToString();


                if (this.TxtContactEmail.Length != newString.Length)
                    this.TxtContactEmail = newString;

                // Caps the email at 70 characters after filtering.
                if (this.TxtContactEmail.Length > 70)
                    this.TxtContactEmail = this.TxtContactEmail.Remove(70);
            }
            catch (Exception)
            {
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("UpgradeMf", "ClickUpgradeMfContactSubmit", "Y");
                // When both required fields are blank, both underlines turn red and a single
                // generic required-value message is shown instead of two separate ones.
                if ((string.IsNullOrWhiteSpace(TxtContactEmail) == true && string.IsNullOrWhiteSpace(TxtContactMobileTel) == true))
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                    return;
                }
                // Email checks come before mobile checks, so only the first failing field is
                // reported on each tap.
                if (string.IsNullOrWhiteSpace(TxtContactEmail))
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Email, RegisterResources.OK);
                    return;
                }
                else if (_patternEmail.IsMatch(TxtContactEmail) == false)
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                    return;
                }

                if (string.IsNullOrWhiteSpace(TxtContactMobileTel))
                {
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNo, RegisterResources.OK);
                    return;
                }
                else if (TxtContactMobileTel.Length != 10)
                {
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                    return;
                }

                if ((!string.IsNullOrWhiteSpace(TxtContactEmail)) && (!string.IsNullOrWhiteSpace(TxtContactMobileTel)))
                {
                    // Both fields invalid gives one combined message; otherwise the single failing
                    // field is marked and reported.
                    if (_patternEmail.IsMatch(TxtContactEmail) == false && TxtContactMobileTel.Length != 10)
                    {
                        EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                        EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ValueValid, RegisterResources.OK);
                        return;
                    }
                    else if (_patternEmail.IsMatch(TxtContactEmail) == false)
                    {
                        EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                        return;
                    }
                    else if (TxtContactMobileTel.Length != 10)
                    {
                        EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                        DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                        return;
                    }

                    if ((TxtContactMobileTel.Length == 10) && (_patternEmail.IsMatch(TxtContactEmail) == true))
                    {
                        // This runs on a worker thread, so anything that touches the UI must go
                        // through BeginInvokeOnMainThread.
                        Task.Run(async () =>
                        {
                            // The waiting sign brackets only the remote mobile check. It is
                            // removed before the result is inspected, so a failed check still
                            // clears it.
                            FullWaitingSign.ShowWaitingSign(this);
                            // Sends the mobile number with the page's default country code, and
                            // the default country ID parsed to an int, to the service check.
                            resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtContactMobileTel, _defaultThaiCountryCode, int.Parse(ExtentionStaticClass.GetValueOrDefault(_defaultThaiCountryID, "0")));
                            FullWaitingSign.RemoveWaitingSign(this);
                            try
                            {
                                if (!resultMobile.Result)
                                {
                                    // A rejected number shows the same invalid-mobile message as
                                    // the local length check, marshalled to the UI thread.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                                        await DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                                    });
                                    return;
                                }
                                if (resultMobile.Result)
                                {
                                    // Must run before FlipKeepInfoToTemp, because that call sends
                                    // MFAOInfo.MFAODetail, which this method fills with the
                                    // current entries.
                                    KeepInfoToEntity();
                                    await Task.Run(async () =>
                                    {
                                        statusTransactionState = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(transactionID, MFAOInfo.MFAODetail);
                                        try
                                        {
                                            // On success the same MFAOInfo, LOVData, FullAddress
                                            // and AccountList instances are passed to the next
                                            // page, so later steps see this page's updates.
                                            if (statusTransactionState.Result)
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage7Investment(MFAOInfo, LOVData, FullAddress, AccountList));
                                                });
                                            }
                                            else if (statusTransactionState.IsUnsuccessPage == true)
                                            {
                                                // The service flagged a failure that needs its own
                                                // page; its ErrorMessage is shown on MFAOErrorPage.
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, MFAOResources.flip_message_unsuccess));
                                                });
                                            }
                                            else
                                            {
                                                Device.BeginInvokeOnMainThread(async () =>
                                                {
                                                    //user lost his session
                                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                                });
                                            }
                                        }
                                        catch (Exception) { }
                                    });
                                }
                            }
                            catch (Exception) { }
                        });
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Copies the four bound values into MFAOInfo.MFAODetail, the object that is saved remotely
        /// and that MainLoadForm reads back. If MFAOInfo or MFAODetail is null, the exception is
        /// swallowed and nothing is stored.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.MFAODetail.Email = TxtContactEmail;
                MFAOInfo.MFAODetail.MobileNo = TxtContactMobileTel;
                MFAOInfo.MFAODetail.PhoneNoHome = TxtContactHomeTel;
                MFAOInfo.MFAODetail.PhoneNoWorkplace = TxtContactWorkingTel;
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
