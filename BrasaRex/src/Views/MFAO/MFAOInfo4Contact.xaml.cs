/*
 * Runs the contact-information step of the MFAO flow. It shows an email field and three phone
 * fields, all bound to this page, and prefills them from the customer record, or from MFAOInfo if
 * that already holds an email. The text-changed handlers clean input as it is typed. Next
 * validates the fields locally and checks the mobile number remotely. It then copies the fields
 * into MFAOInfo, saves them with KeepInfoToTemp, and pushes the investment page with the same
 * shared objects. MFAOInfo is edited in place and handed on, so later pages see these changes.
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
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
 
namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOInfo4Contact : ContentPage
    { 
        /// <summary>
        /// Only read by MainLoadForm for prefilling, and not passed to the next page.
        /// </summary>
        public CustInfoBusEntity CustInfo;
        public AccountList AccountList;
        /// <summary>
        /// The entity this step writes into through KeepInfoToEntity. Both KeepInfoToTemp and
        /// MFAOInfo5Investment receive this same instance.
        /// </summary>
        public MFAOInfoEntity MFAOInfo;
        /// <summary>
        /// LOVData, FullAddress and AccountList are not used here beyond being forwarded unchanged
        /// to MFAOInfo5Investment.
        /// </summary>
        public MasterDataList LOVData;
        public MFAOFullAddress FullAddress;
        /// <summary>
        /// Filled by the background submit task from CheckMobileNoThaiFormat. Only its Result flag
        /// decides whether the flow continues.
        /// </summary>
        public ResultEntity resultMobile;
        /// <summary>
        /// Outcome of KeepInfoToTemp. Result, IsUnsuccessPage and ErrorMessage choose between the
        /// next page, the error page and an alert.
        /// </summary>
        public ResultEntity statusTransactionState;
        /// <summary>
        /// Country code and country ID sent with every mobile-number check. The ID is stored as
        /// text and parsed to an int at the call.
        /// </summary>
        private const string _defaultThaiCountryCode = "66";
        private const string _defaultThaiCountryID = "231";
        /// <summary>
        /// Identifies this step to KeepInfoToTemp. It is public, so callers can change it before
        /// Next is pressed.
        /// </summary>
        public int transactionID = 8;

        private string _txtContactEmail;
        /// <summary>
        /// Each setter raises OnPropertyChanged so bound controls refresh. The text-changed
        /// handlers rely on this when they assign a trimmed value back.
        /// </summary>
        public string TxtContactEmail
        {
            get { return _txtContactEmail; }
            set
            {
                _txtContactEmail = value;
                OnPropertyChanged(nameof(TxtContactEmail));
            }
        }

        private string _txtContactMobileTel;
        public string TxtContactMobileTel
        {
            get { return _txtContactMobileTel; }
            set
            {
                _txtContactMobileTel = value;
                OnPropertyChanged(nameof(TxtContactMobileTel));
            }
        }

        private string _txtContactHomeTel;
        public string TxtContactHomeTel
        {
            get { return _txtContactHomeTel; }
            set
            {
                _txtContactHomeTel = value;
                OnPropertyChanged(nameof(TxtContactHomeTel));
            }
        }

        private string _txtContactWorkingTel;
        public string TxtContactWorkingTel
        {
            get { return _txtContactWorkingTel; }
            set
            {
                _txtContactWorkingTel = value;
                OnPropertyChanged(nameof(TxtContactWorkingTel));
            }
        }

        /// <summary>
        /// Cleared after the first load, so returning to this page does not overwrite what the user
        /// has typed since.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;

        private Regex _patternEmail = new Regex(@"\w+([-+.']\w*)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

        public MFAOInfo4Contact(CustInfoBusEntity CustInfo, MFAOInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, AccountList AccountList)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Must be set before the fields are filled so that XAML bindings resolve against these
            // properties.
            BindingContext = this; // bind control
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

                PrinoMex.Current.PostPageView("ApplyMfContactInformation", "ApplyMf");

                if (IsFirstLoad)
                {
                    // Loading runs on a worker thread but immediately posts its work back to the
                    // main thread.
                    Task.Run(Loading);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The prefill and the IsFirstLoad reset happen together inside the main-thread callback.
        /// Exceptions thrown there are not caught by this try block.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();

                    // Set only after the form is filled, so a later OnAppearing skips the prefill.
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
                // bind data to GUI
                TxtContactEmail = CustInfo.Email;
                TxtContactMobileTel = CustInfo.MobileNoOTP;
                TxtContactHomeTel = CustInfo.HomeTel;
                TxtContactWorkingTel = CustInfo.WorkTel;
                // A non-null MFAOInfo.Email marks data saved on an earlier pass. All four fields
                // are then replaced, even with null values. For example, a null PhoneNoHome clears
                // a customer HomeTel that was shown a moment earlier.
                if (MFAOInfo != null && MFAOInfo.Email != null)
                {
                    TxtContactEmail = MFAOInfo.Email;
                    TxtContactMobileTel = MFAOInfo.MobileNo;
                    TxtContactHomeTel = MFAOInfo.PhoneNoHome;
                    TxtContactWorkingTel = MFAOInfo.PhoneNoWorkplace;
                }
            }
            catch (Exception)
            {

            }
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ApplyMfContactInformationSubmit", "Y");
                // Checks run in order and only the first failing one shows an alert. Each failing
                // check paints its entry's line red. Red lines are not reset to another colour in
                // this class.
                if (TxtContactEmail.IsNullOrWhiteSpace() && TxtContactMobileTel.IsNullOrWhiteSpace())
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาระบุข้อมูลให้ครบถ้วน 
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_RequiredValue, RegisterResources.OK);
                }
                else if (TxtContactEmail.IsNullOrWhiteSpace())
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาระบุอีเมล
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Email, RegisterResources.OK);
                }
                else if (!_patternEmail.IsMatch(TxtContactEmail))
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาตรวจสอบรูปแบบอีเมลที่ท่านระบุ
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                }
                else if (TxtContactMobileTel.IsNullOrWhiteSpace())
                {
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาระบุเบอร์โทรศัพท์มือถือ
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNo, RegisterResources.OK);
                }
                else if (TxtContactMobileTel.Length != 10)
                {
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาตรวจสอบรูปแบบเบอร์โทรศัพท์มือถือที่ท่านระบุ
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                }
                else if (!TxtContactEmail.IsNullOrWhiteSpace() && !TxtContactMobileTel.IsNullOrWhiteSpace() && !_patternEmail.IsMatch(TxtContactEmail) && TxtContactMobileTel.Length != 10)
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    // ท่านกรอกข้อมูลไม่ถูกต้อง
                    DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_ValueValid, RegisterResources.OK);
                }
                else if (!_patternEmail.IsMatch(TxtContactEmail))
                {
                    EntryContactEmail.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาตรวจสอบรูปแบบอีเมลที่ท่านระบุ
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_EmailValid, RegisterResources.OK);
                }
                else if (TxtContactMobileTel.Length != 10)
                {
                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                    // กรุณาตรวจสอบรูปแบบเบอร์โทรศัพท์มือถือที่ท่านระบุ
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);
                }
                else if (TxtContactMobileTel.Length == 10 && _patternEmail.IsMatch(TxtContactEmail))
                {
                    Task.Run(async () =>
                    {
                        // Show waiting
                        FullWaitingSign.ShowWaitingSign(this);
                        // The number is checked against the fixed country code and ID, so the call
                        // decides whether it is a valid number for that country.
                        resultMobile = await PrinoMex.Current.Connection.CheckMobileNoThaiFormat(TxtContactMobileTel, _defaultThaiCountryCode, int.Parse(_defaultThaiCountryID.GetValueOrDefault("0")));

                        // close popup waiting
                        FullWaitingSign.RemoveWaitingSign(this);

                        try
                        {
                            // On a failed check, the alert is shown on the main thread and the
                            // task stops. MFAOInfo has not been touched at this point.
                            if (!resultMobile.Result)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    EntryContactMobileTel.ModeLineColor = ColorLineEntry.Red;
                                    // แจ้งเตือน Warning Message ไปยัง form หลัก ให้กรอกเบอร์มือถือให้ถูกต้อง                            
                                    await DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_MobileNoValid, RegisterResources.OK);

                                });
                                return;
                            }

                            // เมื่อตรวจสอบแล้ว ข้อมูลถูกต้อง
                            if (resultMobile.Result)
                            {
                                // Copies the fields into MFAOInfo before KeepInfoToTemp so that
                                // the saved entity includes this page's edits.
                                KeepInfoToEntity();
                                await Task.Run(async () =>
                                {
                                    statusTransactionState = await PrinoMex.Current.Connection.KeepInfoToTemp(transactionID, MFAOInfo);

                                    try
                                    {
                                        // ไปหน้าลงทุน หน้า 5
                                        if (statusTransactionState.Result)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // Pushes the next page with the same MFAOInfo
                                                // instance, now carrying the contact values.
                                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOInfo5Investment(MFAOInfo, LOVData, FullAddress, AccountList));

                                            });
                                        }
                                        else if (statusTransactionState.IsUnsuccessPage == true)
                                        {
                                            Device.BeginInvokeOnMainThread(
async () =>
                                            {
                                                // Shows the server's ErrorMessage on a dedicated
                                                // page instead of an alert.
                                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(statusTransactionState.ErrorMessage, null, null, false, false, null));
                                            });

                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                // The user stays on this page. Contact values are
                                                // already written into MFAOInfo even though the save
                                                // failed.
                                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                                            });
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Every UI call from these background tasks goes through
                                        // BeginInvokeOnMainThread, including error dialogs.
                                        Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                                    }


                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                        }
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Going back does not call KeepInfoToEntity, so edits made on this page are not written to
        /// MFAOInfo.
        /// </summary>
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Overwrites all four contact fields in MFAOInfo. Home and workplace numbers are copied as
        /// they are, even when empty or null.
        /// </summary>
        private void KeepInfoToEntity()
        {
            try
            {
                MFAOInfo.Email = TxtContactEmail;
                MFAOInfo.MobileNo = TxtContactMobileTel;
                MFAOInfo.PhoneNoHome = TxtContactHomeTel;
                MFAOInfo.PhoneNoWorkplace = TxtContactWorkingTel;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Keeps only '0' to '9' and then cuts the value to ten characters. For example, "081-234
        /// 5678" becomes "0812345678", and "08123456789" becomes "0812345678". If the property is
        /// null, the loop throws and the catch leaves the field unchanged.
        /// </summary>
        public void EntryMobileTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfMobilePhone", "Y");
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtContactMobileTel)
                {
                    if (c >= '0' && c <= '9')
                    {
                        stringBuilder.Append(c);
                    }
                }
                string output = stringBuilder.ToString();
                // Assigns only when filtering changed something. Each assignment updates the bound
                // entry and can raise this handler again.
                if (TxtContactMobileTel != output)
                {
                    TxtContactMobileTel = output;
                }
                if (TxtContactMobileTel.Length > 10)
                {
                    TxtContactMobileTel = TxtContactMobileTel.Remove(10);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Home numbers are not filtered, only capped at 20 characters, so separators and letters
        /// remain.
        /// </summary>
        public void EntryHomeTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfHomePhone", "Y");
                if (TxtContactHomeTel.Length > 20)
                {
                    TxtContactHomeTel = TxtContactHomeTel.Remove(20);
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uses the same 20-character cap as the home number, with no character filtering.
        /// </summary>
        public void EntryWorkingTel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfOfficePhone", "Y");
                if (TxtContactWorkingTel.Length > 20)
                {
                    TxtContactWorkingTel = TxtContactWorkingTel.Remove(20);
                }
            }
            catch (Exception)
            {

            }
        }

        void EntryEmail_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                PrinoMex.Current.PostElement("ApplyMf", "ApplyMfEmail", "Y");
                StringBuilder stringBuilder = new StringBuilder();
                foreach (char c in TxtContactEmail)
                {
                    if (c >= 45 && c <= 122)
                    {
                        stringBuilder.Append(c);
                    }
                }
                string output = stringBuilder.ToString();
                if (TxtContactEmail != output)
                {
                    TxtContactEmail = output;
                }
                // Applied after filtering, so the 70-character cap counts only the kept
                // characters.
                if (TxtContactEmail.Length > 70)
                {
                    TxtContactEmail = TxtContactEmail.Remove(70);
                }
            }
            catch (Exception)
            {

            }
        }

    }
}
