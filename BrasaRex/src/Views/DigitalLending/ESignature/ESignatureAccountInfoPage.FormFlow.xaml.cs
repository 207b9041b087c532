/*
 * Backs the loan account step of the e-signature flow, where the user picks a bank and an account
 * to receive the loan and a way to repay it. The first OnAppearing loads account and bank lists
 * and prefills the form, and every input handler then calls CheckEnableButton to decide whether
 * Next is enabled. Next runs SaveData, which copies the form into the shared
 * IFinSaveDraftModel.Instance. It then checks the account status, submits consent, saves the
 * draft, logs and downloads the terms, and opens the review page, each step only if the earlier
 * ones passed. A blocking status result opens an alert whose buttons set OpenAccountFlag and
 * DoFatcaFlag on the same shared model.
 */
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureAccountInfoPage : ContentPage
    {
        /// <summary>
        /// Recomputes IsNextButtonEnabled from the current form state by passing one flag down a
        /// chain of checks, so the first failing check decides the result. The button is turned off
        /// first and only turned back on at the end, which means an exception part way through
        /// leaves it disabled.
        /// </summary>
        void CheckEnableButton()
        {
            try
            {
                // Calls that arrive before the first OnAppearing has finished loading are ignored,
                // so events raised while PrefillData fills the controls do not change the button.
                if (!isLoaded)
                    return;

                // Each call starts from disabled; only a flag that survives every check re-enables
                // the button at the end.
                IsNextButtonEnabled = false;

                bool flag = true;
                // When PaymentType is true, the auto-debit consent is unchecked and the debit
                // account picker goes back to index 0 on every call, so leftover values from the
                // other payment type are cleared while this one is chosen.
                if (flag && PaymentType == true)
                {
                    Term70.Checked = false;
                    PickerPaymentDalviroAccount.ctrPicker.SelectedIndex = 0;
                }
                // When PaymentType is false, the form can only pass if the auto-debit consent
                // checkbox Term70 is ticked.
                if (flag && PaymentType == false)
                {
                    flag = Term70.Checked;
                }
                if (flag)
                { 
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(EntryInstallment);
                }
                if (flag)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(EntryInterestRate);
                }
                if (flag)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(EntryLoanAmount);
                }
                // The installment period is read from whichever of the entry or the picker is
                // visible, and a hidden control is not checked.
                if (flag && EntryInstallmentPeriod.IsVisible)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(EntryInstallmentPeriod);
                } 
                if (flag && PickerInstallmentPeriod.IsVisible)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(PickerInstallmentPeriod);
                }
                if (flag)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate);
                }
                // Which receiving-account control is checked depends on the selected bank. A
                // Fenlarex bank code needs a picked account, and any other bank needs a typed one.
                // With no bank selected, neither check runs and the flag is left unchanged.
                if (flag && SelectedBank != null && AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(PickerReceiveDalviroAccount);
                }
                if (flag && SelectedBank != null && !AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                {
                    // For banks that are not Fenlarex bank codes, the account number typed in must be
                    // exactly 10 or 12 characters long.
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(EntryReceiveAccount) && (EntryReceiveAccount.Text.Length == 10 || EntryReceiveAccount.Text.Length == 12);
                }
                if (flag && RadioButtonDeduct.Checked)
                {
                    flag = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDalviroAccount);
                }
                // The last requirement is that one repayment radio button is checked. With the
                // same inputs, RadioButtonByMySelf or RadioButtonDeduct turns the button on, and
                // neither leaves it off.
                if (flag)
                {
                    IsNextButtonEnabled = RadioButtonByMySelf.Checked || RadioButtonDeduct.Checked;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Writes the form values into IFinSaveDraftModel.Instance.ESignSaveAllDataModel and
        /// BankReceive. Both NextButton_OnClicked and the alert's left button call it before they
        /// check any status. Fields are written one after another, so an exception (for example a
        /// null SelectedBank) leaves the fields written before it in place and only logs the error.
        /// </summary>
        void SaveData()
        {
            try
            { 
                // A true PaymentType is stored as type "1" with description "MANUAL", and anything
                // else as type "2" with "AUTO".
                if (PaymentType == true)
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type = "1";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des = "MANUAL";
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type = "2";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des = "AUTO";

                    // The debit account is stored with dashes removed, or as an empty string when
                    // nothing is picked.
                    var debitAccount = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDalviroAccount) ? Helper.ObjToStr(PickerPaymentDalviroAccount.ctrPicker.SelectedItem).Replace("-", "") : "";
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No = debitAccount;
                }

                // Due-date fields are written only when a due date is picked. Type "1" is stored
                // when the item equals the fixed Thai label compared below and "2" otherwise, and
                // the label itself goes into Pay_Due_Date_Month.
                if (IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate))
                {
                    if ("ทุกสิ้นเดือน".Equals(Helper.ObjToStr(PickerPaymentDueDate.SelectedItem)))
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type = "1";
                    }
                    else
                    {
                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Type = "2";
                    }
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month = Helper.ObjToStr(PickerPaymentDueDate.SelectedItem);
                }

                // This branch runs after the payment-type branch, so it sets Debit_Acc_No for
                // good. With deduct checked it holds the picker item as shown, dashes included.
                // Otherwise it is an empty string.
                if (RadioButtonDeduct.Checked)
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No = Helper.ObjToStr(PickerPaymentDalviroAccount.ctrPicker.SelectedItem);
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Debit_Acc_No = string.Empty;
                }

                IFinSaveDraftModel.Instance.BankReceive = SelectedBank;
                // A null BankCode or BankNameTH is stored as an empty string.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Code = SelectedBank.BankCode ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Des = SelectedBank.BankNameTH ?? string.Empty;

                // This branch compares BankCode with the literal "025", not with
                // IsFenlarexBankCode. With a match, the account comes from the picker and Get_Bank
                // is 1. Otherwise it comes from the typed entry (null becomes empty) and Get_Bank
                // is 0.
                if (SelectedBank.BankCode == "025")
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number = Helper.ObjToStr(PickerReceiveDalviroAccount.ctrPicker.SelectedItem);
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Get_Bank = 1;
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number = EntryReceiveAccount.Text ?? string.Empty;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Get_Bank = 0;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Shows the inactive-account alert with the title and details from IFinResources, an empty
        /// left label and the edit-info right label. NextButton_OnClicked calls it whenever the
        /// status check blocks the flow.
        /// </summary>
        void ShowDisplayAlert()
        {
            DigitalLending.Custom.DglDisplayAlert dglDisplayAlert = new DigitalLending.Custom.DglDisplayAlert(
                IFinResources.esig_accountinactive,
                IFinResources.esig_accountinactivedetails,
                "", IFinResources.esig_editinfo, 256);
            DigitalLending.Custom.DglDisplayAlert.Show(this, dglDisplayAlert);
            // The right-button handler is attached after Show, each time a new alert instance is
            // built.
            dglDisplayAlert.BtnRightClicked += DglDisplayAlert_BtnRightClicked;
        }

        /// <summary>
        /// Handles a pick from the bank list. It stores the bank, switches between the
        /// Dalviro-account picker and the free-text entry, and saves the bank in both shared
        /// models. It then clears the search and selection, collapses the list and rechecks the
        /// Next button. Errors are logged and also shown in a dialog.
        /// </summary>
        public async void Bank_Selected(object sender, EventArgs e)
        {
            IFinHelper.TagPostElement("BankForReceiveMoney", "Y");
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    // An item that is not a BankEntity gives null here, and the next line then
                    // throws into the catch, which shows the error dialog.
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    // A Fenlarex bank shows the account picker reset to index 0 with a gray line.
                    // Any other bank shows the entry and clears its text, so an account typed for
                    // an earlier bank is never kept.
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        GridDalviroReceiveAccount.IsVisible = true;
                        GridOtherReceiveAccount.IsVisible = false;
                        PickerReceiveDalviroAccount.ctrPicker.SelectedIndex = 0;
                        PickerReceiveDalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                    }
                    else
                    {

                        GridDalviroReceiveAccount.IsVisible = false;
                        GridOtherReceiveAccount.IsVisible = true;
                        EntryReceiveAccount.Text = null;
                    }

                    // The same bank goes into both IFinModel's Page5SelectAccount and the draft
                    // model, and then binding is notified that SelectedBank changed.
                    IFinModel.Instance.Page5SelectAccount.BankReceive = SelectedBank;
                    IFinSaveDraftModel.Instance.BankReceive = SelectedBank;
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // Clearing the selection lets the same bank be picked again. The null check at
                    // the top of this handler ignores any call made while nothing is selected.
                    BankListView.SelectedItem = null;
                    CollapseBankList();

                    CheckEnableButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Opens the bank list by animating HeightRequest from 0 to 175 in 16 ms steps over 250 ms.
        /// IsBankListExpanded becomes true only in the finish callback, so it stays false while the
        /// animation runs.
        /// </summary>
        async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                    return;

                // On Android, an OSVersionCode below 21 marks the case where the height is reset
                // to -1 once the animation finishes.
                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;

                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;
                // The list is made visible at height 0 first, so it grows from nothing instead of
                // flashing at full size.
                var animation = new Animation(
                    d =>
                    {
                        BankListView.HeightRequest = d;

                        return;
                    },
                    0,
                    175
                );
                // The finish callback sets HeightRequest to -1, the Xamarin.Forms default that
                // lets the view size itself. It does this only for the older Android case, and
                // every other device keeps the fixed 175.
                animation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        BankListView.HeightRequest = -1;
                    }

                    IsBankListExpanded = true;
                    return;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Closes the bank list by animating HeightRequest from 175 down to 0, then hides it and
        /// clears IsBankListExpanded in the finish callback. It returns at once if the list is not
        /// marked expanded.
        /// </summary>
        async void CollapseBankList()
        {

            try
            {
                if (!IsBankListExpanded)
                    return;

                bool cantWork = Device.RuntimePlatform == Device.Android && Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;


                Animation animation;

                animation = new Animation(
                        d =>
                        {
                            BankListView.HeightRequest = d;

                            return;
                        },
                        175,
                        0
                    );

                // Hiding the list and clearing the flag wait until the animation ends, so
                // ExpandBankList still sees the list as expanded during the 250 ms collapse.
                animation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                    return;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Restores the auto-debit consent checkbox from the saved draft. OnAppearing calls it
        /// after PrefillData during the first load.
        /// </summary>
        void OnLoadSaveTermAndCon()
        {
            // SAVE ACCOUNT COMSENT
            Term70.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.AutoDebitTerm;
        }

        /// <summary>
        /// On every appearance it removes any waiting sign, tags the page view and rechecks the
        /// Next button. The data load and prefill run only on the first appearance.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Title = "LoanInfo";

                IFinHelper.TagPostPageView(this);
                // First load. Account and bank lists are fetched in order, the pickers and bank
                // list are filled from them, the saved draft is applied, and only then is isLoaded
                // set.
                if (!isLoaded)
                {
                    SetBankName();
                    // Wait blocks OnAppearing until both fetches finish, so the picker setup below
                    // always has the lists ready. GetBankList starts only after GetAccountList
                    // completes.
                    Task.Run(async () =>
                    {
                        await GetAccountList();
                        await GetBankList();
                    }).Wait();
                    SetPickerDalviroAccount();
                    SetPickerPaymentDueDate();
                    SetPickerBankList();
                    PrefillData();
                    OnLoadSaveTermAndCon();
                    // isLoaded is set last, so CheckEnableButton calls raised while controls are
                    // being filled return early, and the single call below judges the fully loaded
                    // form.
                    isLoaded = true;
                }
                // This runs on every appearance, so returning from a later page re-evaluates the
                // button against the current form.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving the page goes only through
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true; // prevent back press
        }

        /// <summary>
        /// Goes back one step. If the previous page in the stack is a work-info or more-info page,
        /// it pops to that page. Otherwise it builds the previous page from the requested income. A
        /// stack with fewer than two pages makes the index throw, and the catch only logs the
        /// error.
        /// </summary>
        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                bool isProcess = true;

                // Navigation.NavigationStack[Count - 2] is the page directly under this one.
                // isProcess makes sure only the first matching rule navigates.
                if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureWorkInfoPage)
                {
                    isProcess = false;
                    await NavigationUtils.PopPage(this);
                }

                if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureAccountMoreInfoPage)
                {
                    isProcess = false;
                    await NavigationUtils.PopPage(this);
                }
                // When no matching page sits below, the income saved in the draft picks the
                // previous step.
                double income = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income;

                // Example: Request_Income 25000 pushes ESignatureAccountMoreInfoPage, and 30000 or
                // more pushes ESignatureWorkInfoPage. The 0 argument is passed to
                // PushAndRemoveNavigationStack as given.
                if (isProcess && income < 30000)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureAccountMoreInfoPage(), 0);
                }

                if (isProcess && income >= 30000)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureWorkInfoPage(), 0);
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs the submit pipeline on the main thread. The steps are SaveData, the account status
        /// check, consent submission, the draft save, the summary log, the terms download, and then
        /// the review page. Each step runs only while isProcess is still true.
        /// </summary>
        void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // buttonPressed blocks a second tap only while this method itself runs. The
                // finally clears it as soon as the work below is queued, before that work runs.
                if (buttonPressed)
                    return;

                buttonPressed = true;

                // The pipeline is queued with BeginInvokeOnMainThread and awaits its service calls
                // there. Its own catch logs errors and removes the waiting sign so the page is not
                // left covered.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        SaveData();

                        // ตรวจสถานะบัญชี 
                        bool isProcess = true;
                        if (isProcess)
                        {
                            // ตรวจสอบสถานะบัญชี
                            // void                     = 00	กิจกรรม Void บัญชี
                            // freeze                   = 01	บัญชีถูก Freeze
                            // inactive                 = 10	บัญชี Inactive
                            // both (inactive & freeze) = 11	บัญชี Inactive และถูก Freeze

                            // เรียกทุกครั้ง ยกเว้น กรณีจ่ายเงินผ่านประจำบัญชี CASH
                            if (!PaymentType == true || AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                            {
                                // The status check is skipped only when PaymentType is true and
                                // the receiving bank is not a Fenlarex bank code; every other
                                // combination calls CheckActiveAccount.
                                var result = await CheckActiveAccount();
                                // Error codes M0479 and M0507 (compared in upper case) stop the
                                // flow. When IsUnsuccessPage is true, they replace the stack with
                                // the NDID unsuccess page, and otherwise they show the error
                                // alert. Any code outside the four handled here leaves isProcess
                                // true, and the flow goes on.
                                if (result.ErrorCode.ToUpper() == "M0479" ||
                                    result.ErrorCode.ToUpper() == "M0507")
                                {
                                    SAL.PrinoMex.Current.PostPageView("IFinESigCheckActiveAccountResult", "CheckActiveAccount");
                                    isProcess = false;
                                    // IsUnsuccessPage is read through .Value, so a null there
                                    // throws into the outer catch.
                                    if (result.IsUnsuccessPage.Value)
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                                        });
                                    }
                                    else
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                                        });
                                    }
                                }
                                else if (result.ErrorCode == "0000" || result.ErrorCode.ToUpper() == "M0394")
                                {
                                    // Codes 0000 and M0394 go on to ResultValue. The Thai comments
                                    // label 00 as void, 01 as freeze, 10 as inactive and 11 as
                                    // both. For example, 10 with self-payment lets the flow
                                    // continue, while 10 with deduct checked stops it. Values
                                    // outside these four leave isProcess true.
                                    switch (result.ResultValue)
                                    {
                                        case "00":
                                            // คำขอ void บัญชี
                                            // ไม่ ต้องเปิดบัญชี
                                            isProcess = false;
                                            break;
                                        case "10":
                                            // inactive
                                            // ต้องแสดง popup เลือก RadioButton
                                            if (RadioButtonDeduct.Checked)
                                            {
                                                isProcess = false;
                                            }
                                            break;
                                        // A frozen account blocks the flow only when the receiving
                                        // bank is a Fenlarex bank code.
                                        case "01":
                                            // freeze
                                            // ต้องแสดง popup เลือก RadioButton
                                            if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode) == true)
                                            {
                                                isProcess = false;
                                            }
                                            break;
                                        // Inactive and frozen blocks the flow when auto-deduct is
                                        // chosen or the receiving bank is a Fenlarex bank code.
                                        case "11":
                                            // INACTIVE & freeze
                                            if (RadioButtonDeduct.Checked || AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                                            {
                                                isProcess = false;
                                            }
                                            break;
                                    }

                                    // Every blocking status, including 00, shows the
                                    // inactive-account alert. Its buttons then set the flags that
                                    // decide whether an account is opened.
                                    if (!isProcess)
                                    {
                                        ShowDisplayAlert();
                                    }
                                }
                            }
                        }

                        //  SubmitConsent
                        if (isProcess && Term70.Checked)
                        {
                            // Consent is submitted only when the auto-debit checkbox is ticked,
                            // using the Transaction_ID and GUID already saved in the draft.
                            var transactionId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                            var guid = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;

                            bool? autoDebitTerm = Term70.Checked;

                            // On error the flow stops and the waiting sign is removed.
                            // IsUnsuccessPage true goes to the NDID unsuccess page, and otherwise
                            // the error alert is shown.
                            var submitConsent = await SAL.PrinoMex.Current.Connection.IFinESigSubmitConsent(transactionId, guid, autoDebitTerm: autoDebitTerm);
                            if (submitConsent.IsError())
                            {
                                isProcess = false;
                                FullWaitingSign.RemoveWaitingSign(this);
                                if (submitConsent.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsent), 1);
                                }
                                else
                                {
                                    await IFinHelper.ShowErrorDisplayAlert(this, submitConsent);
                                }
                            }
                            else
                            {
                                // Only a consent submitted without error is written back into
                                // ESigSaveTerm, which OnLoadSaveTermAndCon reads on a later load.
                                IFinSaveDraftModel.Instance.ESigSaveTerm.AutoDebitTerm = autoDebitTerm.Value;
                            }
                        }

                        if (isProcess)
                        {
                            // Saves the draft to the server with lastSavePoint. A false result
                            // stops the remaining steps.
                            isProcess = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }

                        /////////////// LOG /////////////
                        if (isProcess)
                        {
                            // Logs the summary under the event code shown, with "Y" or "N" for the
                            // auto-debit consent state. A false result stops the flow.
                            isProcess = await InsertLogSummary("EIFIN006", Term70.Checked ? "Y" : "N");
                        }
                        /////////////// LOG /////////////

                        if (isProcess && Term70.Checked && !saveToPhotoAlbum1)
                        {
                            // The terms image is downloaded at most once per page instance.
                            // saveToPhotoAlbum1 keeps the last result, so a failed download is
                            // tried again on the next Next.
                            isProcess = await IFinHelper.DownloadTermAndCon(6, 70, SAL.PrinoMex.Current.Language, 1024, "jpg", 100);
                            saveToPhotoAlbum1 = isProcess;
                        }

                        if (isProcess)
                        {
                            //Save ไว้ก่อนเพราะต้องใช้ตอน เปิดบัญชี
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag = false;
                            // On the normal path both flags are cleared and the customer type is
                            // set to E1A_AC_CASA. The draft is then saved locally before the
                            // review page opens.
                            IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = false;

                            IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.E1A_AC_CASA;

                            // save ทับ
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);

                            // go to app review page
                            await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureApplicationReviewPage());
                        }

                        // The waiting sign is removed on every path that did not throw, including
                        // the ones that stopped early.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                // This runs right after the main-thread work is queued, not after it finishes.
                buttonPressed = false;
            }
        }

        /// <summary>
        /// Handles the alert's left button. It sets OpenAccountFlag first, then queues SaveData,
        /// the FATCA status check and the local draft saves. After that it opens the FATCA
        /// questions or the review page, depending on DoFatcaFlag.
        /// </summary>
        void DglDisplayAlert_BtnLeftClicked(object sender, EventArgs e)
        {
            try
            {
                // The flag is set before SaveData runs in the queued work, so the saved draft
                // records the account-opening choice.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag = true;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // save raw data
                        SaveData();
                        // Check Fatcha CheckStatusFatcha
                        bool isProcess = true;
                        if (isProcess)
                        {
                            // A false result from CheckStatusFatca skips the saves and navigation,
                            // and only the waiting sign is removed.
                            isProcess = await CheckStatusFatca();
                        }

                        if (isProcess)
                        {
                            // save draft
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                        }

                        if (isProcess)
                        {
                            // The draft is saved again after the customer type changes to
                            // E1B_AC_CASA, so the local copy holds that value.
                            IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.E1B_AC_CASA;
                            // save ทับ
                            IFinHelper.SaveSQLiteData(IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                            // The next page follows DoFatcaFlag as it stands after
                            // CheckStatusFatca: true opens ESignatureFatcaQAPage, and false or
                            // null opens the review page.
                            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag == true)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureFatcaQAPage());
                            }
                            else
                            {
                                // GO TO Application Review Page
                                await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureApplicationReviewPage());
                            }
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
                // The alert is closed right after the work is queued, before SaveData or any
                // network call in that work runs.
                DigitalLending.Custom.DglDisplayAlert.Close(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Handles the alert's right button. It clears both account-opening flags and closes the
        /// alert, so the user stays on the form to change the entered data.
        /// </summary>
        void DglDisplayAlert_BtnRightClicked(object sender, EventArgs e)
        {
            try
            {
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag = false;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag = false;
                // Close popup dialog
                DigitalLending.Custom.DglDisplayAlert.Close(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
  
        /// <summary>
        /// The text and picker handlers below only call CheckEnableButton again, so the Next button
        /// follows every edit.
        /// </summary>
        void EntryInterestRate_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void EntryInstallment_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerInstallmentPeriod_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerInstallmentPeriod_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void EntryLoanAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerReceiveDalviroAccount_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// When the picker loses focus, its display label shows if a value is picked. Its line
        /// turns gray with a value or red without one, and the placeholder shows only when there is
        /// no value.
        /// </summary>
        void PickerReceiveDalviroAccount_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The same three-part visual update is repeated for the payment account and
                // due-date pickers below.
                PickerReceiveDalviroAccount.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerReceiveDalviroAccount);
                PickerReceiveDalviroAccount.ModeLineColor = PickerReceiveDalviroAccount.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerReceiveDalviroAccount.lblDisplayPlaceholder.IsVisible = !PickerReceiveDalviroAccount.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerPaymentDalviroAccount_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerPaymentDalviroAccount_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerPaymentDalviroAccount.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDalviroAccount);
                PickerPaymentDalviroAccount.ModeLineColor = PickerPaymentDalviroAccount.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerPaymentDalviroAccount.lblDisplayPlaceholder.IsVisible = !PickerPaymentDalviroAccount.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Tags the due-date selection for analytics before rechecking the Next button.
        /// </summary>
        void PickerPaymentDueDate_SelectedIndexChanged(object sender, object e)
        {
            try
            {
                IFinHelper.TagPostElement("PaymentDueDate", "Y");

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Gives the due-date picker the same on-unfocus treatment as the account pickers: label
        /// and placeholder visibility, a gray or red line, then a recheck.
        /// </summary>
        void PickerPaymentDueDate_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerPaymentDueDate.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPaymentDueDate);
                PickerPaymentDueDate.ModeLineColor = PickerPaymentDueDate.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerPaymentDueDate.lblDisplayPlaceholder.IsVisible = !PickerPaymentDueDate.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
