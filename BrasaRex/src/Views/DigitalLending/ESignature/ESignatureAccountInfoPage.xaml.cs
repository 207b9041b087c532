/*
 * A Xamarin.Forms page in the e-signature loan flow that shows the loan summary and lets the
 * customer pick where money is received and how instalments are paid. Nearly all data lives in the
 * shared IFinSaveDraftModel.Instance draft: the bank and account lists are fetched into it only
 * when missing, and the pickers and labels are filled from it. The page binds to itself, and its
 * bound properties raise change notifications by hand. SelectedBank must be set, by SetBankName or
 * SetPickerBankList, before PrefillData or CheckActiveAccount run, because both read
 * SelectedBank.BankCode. CheckActiveAccount, CheckStatusFatca and InsertLogSummary send calls
 * through PrinoMex.Current.Connection and report failures on the main thread.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;

using static BrasaRex.SAL.DeviceInfo;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureAccountInfoPage : ContentPage
    {
        /// <summary>
        /// Each bound property stores its value in its backing field and raises OnPropertyChanged
        /// with its own name, so bindings against this page (BindingContext is the page itself)
        /// refresh. PrefillData sets PaymentType to true for Payment_Type "1" and to false for "2".
        /// </summary>
        public string BankName { get { return bankName; } set { bankName = value; OnPropertyChanged("BankName"); } }
        public string BankLogo { get { return bankLogo; } set { bankLogo = value; OnPropertyChanged("BankLogo"); } }
        public bool PaymentType { get { return paymentType; } set { paymentType = value; OnPropertyChanged("PaymentType"); } }
        public string Installment { get { return installment; } set { installment = value; OnPropertyChanged("Installment"); } }
        public string InterestRate { get { return interestRate; } set { interestRate = value; OnPropertyChanged("InterestRate"); } }
        public string InstallmentPeriod { get { return installmentPeriod; } set { installmentPeriod = value; OnPropertyChanged("InstallmentPeriod"); } }
        public string LoanAmount { get { return loanAmount; } set { loanAmount = value; OnPropertyChanged("LoanAmount"); } }
        public bool IsShowOccupationInfo { get { return isShowOccupationInfo; } set { isShowOccupationInfo = value; OnPropertyChanged("IsShowOccupationInfo"); } }
        public bool IsAUCustomer { get { return isAUCustomer; } set { isAUCustomer = value; OnPropertyChanged("IsAUCustomer"); } }
        public bool IsNextButtonEnabled { get { return isNextButtonEnabled; } set { isNextButtonEnabled = value; OnPropertyChanged("IsNextButtonEnabled"); } }

        private bool isNextButtonEnabled;
        private bool isLoaded;
        private bool isAUCustomer;
        private bool isShowOccupationInfo;


        private string loanAmount;
        private string installmentPeriod;
        private string interestRate;
        private string installment;
        /// <summary>
        /// Picker sources of display-formatted account numbers, rebuilt by SetPickerDalviroAccount
        /// with a placeholder as the first entry.
        /// </summary>
        private ObservableCollection<string> BankList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> AccountReceiveList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> AccountDeductList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Set by SetBankName or SetPickerBankList. PrefillData and CheckActiveAccount dereference
        /// its BankCode, so both fail into their catch blocks while it is null.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        private bool paymentType;

        /// <summary>
        /// Digits-only account numbers sent by CheckActiveAccount. Each is an empty string when it
        /// does not apply or when the stored number does not parse as a decimal.
        /// </summary>
        private string deductAccountDalviro;
        private string receiveAccountDalviro;

        private string bankLogo;
        private string bankName;
        private bool buttonPressed;


        int lastSavePoint = 9;
        Boolean saveToPhotoAlbum1;
        bool IsBankListExpanded;
        /// <summary>
        /// Every step runs inside one try, so if an early step throws, the later subscriptions and
        /// the binding context are never set and the error is only logged.
        /// </summary>
        public ESignatureAccountInfoPage()
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Builds a six-step bar with step 3 as the current step.
                Add_StepBarControl(6, 3, Custom.StepBarControl.StyleType.ActiveChecked);

                // A checkbox message from ESignatureTermCheckedBox makes the page re-evaluate the
                // Next button state.
                MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
                {
                    CheckEnableButton();
                });

                MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-openterm-action", (sender) =>
                {
                });

                // Assigned last, so bindings resolve against this page's properties once the
                // controls exist.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Builds totalStep entries numbered from 1. Every step up to iActive is active, and only
        /// iActive is current. For (6, 3), steps 1 to 3 are active, step 3 is current and steps 4
        /// to 6 are inactive. Every step shares the same title resource.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, Custom.StepBarControl.StyleType styleX)
        {
            List<Custom.StepBarControl.DataModel> listDagta = new List<Custom.StepBarControl.DataModel>();

            string titleStep = BrasaRex.Resources.IFinResources.esig_loaninfo;
            for (int i = 1; i <= totalStep; i++)
            {
                listDagta.Add(new Custom.StepBarControl.DataModel()
                {
                    IsActive = (i <= iActive) ? true : false,
                    IsCurrentStep = (i == iActive) ? true : false,
                    DisplayNumber = string.Format("{0:#}", i),
                    DisplayTitle = titleStep
                });
            }

            // Each call appends a new bar and a 10-unit spacer to StackStatusBar, so a second call
            // would add a second bar below the first.
            this.StackStatusBar.Children.Add(new Custom.StepBarControl(listDagta, styleX));
            this.StackStatusBar.Children.Add(new BoxView()
            {
                HeightRequest = 10
            });
        }

        /// <summary>
        /// Fetches banks only when the cached MyBankList.Bank is null or empty. Setting resultX to
        /// false after the first fetch attempt stops a second request in the same call. It also
        /// skips reading Count on a Bank list that is still null after a failed fetch. On an error
        /// result an alert is shown and the cache is left as it was. Exceptions are logged and
        /// swallowed, so the caller cannot tell success from failure.
        /// </summary>
        private async Task GetBankList()
        {
            try
            {
                bool resultX = true;
                if (resultX && IFinSaveDraftModel.Instance.MyBankList.Bank == null)
                {
                    BankList objResult = await PrinoMex.Current.Connection.IFinBankList();
                    if (objResult.IsError())
                        await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                    else
                        IFinSaveDraftModel.Instance.MyBankList = objResult;
                    resultX = false;
                }

                if (resultX && IFinSaveDraftModel.Instance.MyBankList.Bank.Count <= 0)
                {
                    BankList objResult = await PrinoMex.Current.Connection.IFinBankList();
                    if (objResult.IsError())
                        await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                    else
                        IFinSaveDraftModel.Instance.MyBankList = objResult;
                    resultX = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Same fetch-once pattern as GetBankList, applied to the customer's accounts in
        /// MyAccountList via IFinListAccByCustID.
        /// </summary>
        private async Task GetAccountList()
        {
            try
            {
                bool resultX = true;
                if (resultX && IFinSaveDraftModel.Instance.MyAccountList.Account == null)
                {
                    AccountList objResult = await PrinoMex.Current.Connection.IFinListAccByCustID();
                    if (objResult.IsError())
                        await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                    else
                        IFinSaveDraftModel.Instance.MyAccountList = objResult;
                    resultX = false;
                }

                if (resultX && IFinSaveDraftModel.Instance.MyAccountList.Account.Count <= 0)
                {
                    AccountList objResult = await PrinoMex.Current.Connection.IFinListAccByCustID();
                    if (objResult.IsError())
                        await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                    else
                        IFinSaveDraftModel.Instance.MyAccountList = objResult;
                    resultX = false;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Takes SelectedBank from the draft's BankReceive. If BankReceive lacks either its code or
        /// its Thai name, fixed values are written into SelectedBank, including code "025".
        /// PrefillData checks for that same code.
        /// </summary>
        private void SetBankName()
        {
            try
            {
                if (IFinSaveDraftModel.Instance.BankReceive.BankCode == null || IFinSaveDraftModel.Instance.BankReceive.BankNameTH == null)
                {
                    //Set default bank
                    SelectedBank = IFinSaveDraftModel.Instance.BankReceive;
                    SelectedBank.BankCode = "025";
                    SelectedBank.BankIName = "FENLAREX";
                    SelectedBank.BankNameTH = "ธนาคารตัวอย่าง";
                    SelectedBank.BankNameEN = "ธนาคารตัวอย่าง";
                }
                else
                {
                    //Set current SelectedBank
                    SelectedBank = IFinSaveDraftModel.Instance.BankReceive;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Picks which numbers to validate from the payment radio and the selected bank. Own
        /// payment with a qualifying bank sends the receive account only. Own payment with another
        /// bank sends both empty. Deduct payment with a qualifying bank sends both. Deduct payment
        /// with another bank sends the deduct account only. Dashes are stripped first:
        /// "123-4-56789-0" becomes "1234567890", which parses, so that string is sent. "12A-34"
        /// fails the decimal parse and becomes empty. The parse is only a check: the stripped text
        /// is sent, not the parsed number.
        /// </summary>
        private async Task<ResultEntity> CheckActiveAccount()
        {
            try
            {
                // When the customer pays from their own account, no deduct account is ever sent.
                // The receive account is filled only when the selected bank passes IsFenlarexBankCode.
                if (RadioButtonByMySelf.Checked)
                {
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        decimal accReceive;
                        receiveAccountDalviro = (decimal.TryParse(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number.Replace("-", ""), out accReceive)) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number.Replace("-", "") : string.Empty;
                        deductAccountDalviro = string.Empty;
                    }
                    else
                    {
                        receiveAccountDalviro = string.Empty; // ต้องกรอกต่อภายหลัง
                        deductAccountDalviro = string.Empty;
                    }
                }
                else
                {
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        decimal accDeduct;
                        decimal accReceive;
                        receiveAccountDalviro = (decimal.TryParse(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number.Replace("-", ""), out accReceive)) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number.Replace("-", "") : string.Empty;
                        deductAccountDalviro = (decimal.TryParse(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No.Replace("-", ""), out accDeduct)) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No.Replace("-", "") : string.Empty;
                    }
                    else
                    {
                        receiveAccountDalviro = string.Empty; // ต้องกรอกต่อภายหลัง
                        decimal accDeduct;
                        deductAccountDalviro = (decimal.TryParse(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No.Replace("-", ""), out accDeduct)) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No.Replace("-", "") : string.Empty;
                    }
                }
                ResultEntity objResult = await PrinoMex.Current.Connection.IFinCheckActiveAccount(receiveAccountDalviro, deductAccountDalviro);

                return objResult;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // On an exception the caller gets a fresh ResultEntity instead of null.
                return new ResultEntity();
            }
        }
        /// <summary>
        /// Queries the FATCA status for the draft's CIF number, with an empty date and reference.
        /// On an error result, the unsuccess page or an alert is posted to the main thread without
        /// being awaited, and the method returns false at once. A null IsUnsuccessPage makes .Value
        /// throw, so the catch logs it and returns false.
        /// </summary>
        private async Task<Boolean> CheckStatusFatca()
        {
            try
            {
                string cif_no = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                string date_time = "";
                string ref3 = "";
                ResultEntity objResult = await PrinoMex.Current.Connection.IFinESigInquiryFATCAStatus(cif_no, date_time, ref3);
                if (objResult.IsError())
                {
                    if (objResult.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(objResult, null), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                        });
                    }

                    return false;
                }

                // "NF" in any letter case clears DoFatcaFlag, and any other code sets it. A null
                // EAIErrorCode throws here and ends in the catch with false.
                if (objResult.EAIErrorCode.ToUpper() == "NF")
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = false;
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = true;
                }
                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Logs a summary step for the draft's Transaction_ID, with flag defaulting to "Y". Returns
        /// false on an error result or an exception. Unlike CheckStatusFatca, it compares
        /// IsUnsuccessPage with true, so a null value falls through to the alert rather than
        /// throwing.
        /// </summary>
        private async Task<Boolean> InsertLogSummary(string logSummaryCode, string flag = "Y")
        {
            try
            {
                ResultEntity objResult = new ResultEntity();

                objResult = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                                                                   logSummaryCode, flag);

                if (objResult.IsError())
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (objResult.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(objResult, null), 1);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, objResult);
                        }
                    });
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }



        /// <summary>
        /// Does nothing when the cached bank list is null or empty. There is no catch here, so if
        /// no bank passes IsFenlarexBankCode, First throws InvalidOperationException out of this
        /// method.
        /// </summary>
        private void SetPickerBankList()
        {
            if (IFinSaveDraftModel.Instance.MyBankList.Bank == null) return;
            if (IFinSaveDraftModel.Instance.MyBankList.Bank.Count > 0)
            {
                IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
                // Only the first bank passing IsFenlarexBankCode is picked, and the list view shows
                // just that one bank.
                SelectedBank = IFinSaveDraftModel.Instance.MyBankList.Bank.First(o => AccountUtils.IsFenlarexBankCode(o.BankCode));

                BankListView.ItemsSource = new List<BankEntity>() { SelectedBank };
                if (SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode) == true)
                {
                    // Banks passing IsFenlarexBankCode get the account picker, while any other bank
                    // gets a free-text entry. Only one of the two grids is visible at a time.
                    GridDalviroReceiveAccount.IsVisible = true;
                    GridOtherReceiveAccount.IsVisible = false;

                    // The saved number is converted with Helper.GetDisplayAccountNo so it matches
                    // the entries SetPickerDalviroAccount builds with the same formatter.
                    if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number))
                    {
                        PickerReceiveDalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number);
                    }
                }
                else
                {
                    GridDalviroReceiveAccount.IsVisible = false;
                    GridOtherReceiveAccount.IsVisible = true;

                    // The free-text entry is prefilled only for banks whose code is not "025".
                    if (SelectedBank.BankCode != "025")
                    {
                        if (!string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number))
                            EntryReceiveAccount.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number;
                    }
                }
                // SelectedBank is an auto-property without notification, so the change is raised
                // by hand for bindings that read it.
                OnPropertyChanged("SelectedBank");
                BankEntry.Text = "";
            }
        }
        /// <summary>
        /// Rebuilds both account lists from the cached accounts, in the same order. The first entry
        /// is a placeholder: empty on iOS, or a prompt resource on other platforms. Real accounts
        /// therefore start at index 1. For accounts A and B on iOS, each list becomes "", A and B,
        /// with A and B display-formatted. Nothing changes when the cached list is null or empty.
        /// </summary>
        private void SetPickerDalviroAccount()
        {
            if (IFinSaveDraftModel.Instance.MyAccountList.Account == null) return;
            if (IFinSaveDraftModel.Instance.MyAccountList.Account.Count > 0)
            {
                AccountReceiveList.Clear();
                AccountDeductList.Clear();

                if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
                {
                    AccountReceiveList.Add("");
                    AccountDeductList.Add("");
                }
                else
                {
                    AccountReceiveList.Add(BrasaRex.Resources.IFinResources.txtaddselect_receive_money_account);
                    AccountDeductList.Add(BrasaRex.Resources.IFinResources.txtaddselect_deduct_money_account);
                }

                foreach (var item in IFinSaveDraftModel.Instance.MyAccountList.Account)
                {
                    AccountReceiveList.Add(Helper.GetDisplayAccountNo(item.AccNo));
                    AccountDeductList.Add(Helper.GetDisplayAccountNo(item.AccNo));
                }

                PickerReceiveDalviroAccount.ItemsSource = AccountReceiveList;
                PickerPaymentDalviroAccount.ItemsSource = AccountDeductList;
            }
        }

        /// <summary>
        /// Loads the PAY_DUE_DATE_MONTH list. iOS gets an empty first item, and other platforms get
        /// a "please select" prompt first, matching the placeholder rule used for the account
        /// pickers.
        /// </summary>
        private void SetPickerPaymentDueDate()
        {
            if (DeviceInfo.Current.DevicePlatform == DeviceInfo.Platform.iOS)
            {
                PickerPaymentDueDate.ItemsSource = IFinHelper.GetListLovNameAddEmpty("PAY_DUE_DATE_MONTH");
            }
            else
            {
                PickerPaymentDueDate.ItemsSource = IFinHelper.GetListLovName("PAY_DUE_DATE_MONTH", true, BrasaRex.Resources.IFinResources.esig_pleaseselect_duedate);
            }
        }

        /// <summary>
        /// Restores the page from the draft. Payment_Type values other than "1" and "2" hide the
        /// deduct account grid and the terms area. The due-date picker gets either the fixed
        /// end-of-month text or the saved month, or an empty string when the saved month is null.
        /// </summary>
        private void PrefillData()
        {
            try
            {
                // Payment_Type ค่ามาจาก ระบบ payment_type = 1 หักบัญชีตัวเอง payment_type =2 หักบัญชีอื่น
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "1")
                {
                    PaymentType = true;
                    RadioButtonByMySelf.Checked = true;
                    RadioButtonDeduct.Checked = false;
                    PickerReceiveDalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number);
                }
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "2")
                {
                    PaymentType = false;
                    RadioButtonByMySelf.Checked = false;
                    RadioButtonDeduct.Checked = true;
                    PickerReceiveDalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number);
                    PickerPaymentDalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No);
                }

                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type != "1" && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type != "2")
                {
                    GridDeductAccount.IsVisible = false;
                    StackLayoutTerm.IsVisible = false;
                }

                // Pay_Due_Date_Type ค่าที่มาจาก ระบบ Pay_Due_Date_Type = 1 วันที่สิ้นเดือน Pay_Due_Date_Type =2 ให้หักวันที่
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type == "1")
                {
                    PickerPaymentDueDate.SelectedItem = "ทุกสิ้นเดือน";
                }
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type == "2")
                {
                    PickerPaymentDueDate.SelectedItem = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month ?? string.Empty;
                }

                // The "#,#" format under the invariant culture gives "150,000" for 150000, and an
                // empty string for 0.
                LoanAmount = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture);
                // The term gets a Thai months suffix and the interest rate a percent sign, both
                // converted with Helper.ObjToStr.
                InstallmentPeriod = $"{Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term)} เดือน";
                InterestRate = $"{Helper.ObjToStr(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest)}%";
                Installment = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture);

                // For bank "025" the receive picker is selected instead of the free-text entry. An
                // empty or null number is passed through unformatted. A null SelectedBank throws
                // here, after the amounts above are already set, and the catch only logs it.
                if (SelectedBank.BankCode == "025")
                {
                    PickerReceiveDalviroAccount.ctrPicker.SelectedItem = string.IsNullOrEmpty(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number) ? IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number : Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number);
                }
                else
                {
                    EntryReceiveAccount.Text = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
