/*
 * A Xamarin.Forms page in the IFin application flow where the user picks the bank and account that
 * receive the money, plus the auto-debit account and due date. The constructor and OnAppearing
 * prepare the controls, and Loading fills the pickers from IFinModel.Instance.MyAccountList,
 * restoring earlier choices from IFinSaveDraftModel.Instance.saveAllPageDataModel. Bank_Selected
 * switches between an account picker and a free-entry field and stores the bank in both singleton
 * models. NextButton_Clicked may check the chosen accounts with the server through
 * IFinCheckActiveAccount. GotoNextPage then saves the draft at save point 6 and opens
 * IFinConfirmInformation.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Threading;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinPersonalInfoPage4_BankAccountPage : ContentPage
    {
        /// <summary>
        /// Save point this page records. GotoNextPage writes it to
        /// IFinModel.Instance.LatestSavePoint and passes it to both the local and the server draft
        /// save.
        /// </summary>
        private const int lastSavePoint = 6;
        const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";
        const string PathPathLink = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        const string PathCorrect = "BrasaRex.Images.DigitalLending.utilityTick.png";


        bool? _payMethod;
        bool? _payChannels;//สาขาใกล้เคียง:true, ส่งถึงบ้าน:false
        private CustomStatusBar StatusBar;
        /// <summary>
        /// Account numbers with dashes stripped, built in NextButton_Clicked and sent to
        /// IFinCheckActiveAccount. Each is an empty string when that account is not in use.
        /// </summary>
        private String deductAccountDalviro;
        private String receiveAccountDalviro;

        bool _isIndicatorRunning = false, _isNextButtonEnabled = false, _isBackButtonEnabled = true;
        CancellationTokenSource TokenSource1 = new CancellationTokenSource();

        /// <summary>
        /// Raises a change notification so XAML bindings against this page (BindingContext is the
        /// page itself) refresh.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set { _isIndicatorRunning = value; OnPropertyChanged("IsIndicatorRunning"); }
        }

        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set { _isNextButtonEnabled = value; OnPropertyChanged("IsNextButtonEnabled"); }
        }

        bool _isFirstLoad = true;
        private bool IsFirstLoad { get; set; } = true;

        /// <summary>
        /// Item sources for the two account pickers. Element 0 is always a prompt string, added by
        /// LoadAccountList before any real account.
        /// </summary>
        private ObservableCollection<string> AccountReceiveList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<String> AccountDeductList { get; set; } = new ObservableCollection<string>();

        private List<string> DueDateList { get; set; } = new List<string>();
        private List<string> DueDateIDList { get; set; } = new List<string>();

        Boolean IsBankListExpanded;

        Xamarin.Forms.ImageSource _pathlink;
        /// <summary>
        /// Image sources loaded from embedded resources in the constructor and exposed for binding.
        /// The setter notifies so the bound image updates.
        /// </summary>
        public ImageSource pathlink
        {
            get { return _pathlink; }
            set { _pathlink = value; OnPropertyChanged("pathlink"); }
        }

        Xamarin.Forms.ImageSource _correct;
        public ImageSource correct
        {
            get { return _correct; }
            set { _correct = value; OnPropertyChanged("correct"); }
        }

        /// <summary>
        /// Named controls such as picker_dalviroAccount and STStatusBar are null until
        /// InitializeComponent runs. The focus handlers and the status bar insertion must therefore
        /// come after it.
        /// </summary>
        public IFinPersonalInfoPage4_BankAccountPage()
        {
            try
            {
                //iFin v2.
                correct = ImageSource.FromResource(PathCorrect);
                pathlink = ImageSource.FromResource(PathPathLink);

                StatusBar = new CustomStatusBar(4, IFinModel.Instance.StatusBarText, 1);
                InitializeComponent();

                // Each focus handler posts an element event for its field. Both receive-money
                // inputs post the same element name, so either one counts as touching that field.
                picker_dalviroAccount.PickerFocused += (sender, e) =>
                {
                    PrinoMex.Current.PostElement("ApplyIFin", "BankAccountForReceiveMoney", "Y");
                };
                entry_otherAccount.EntryFocused += (sender, e) =>
                {
                    PrinoMex.Current.PostElement("ApplyIFin", "BankAccountForReceiveMoney", "Y");
                };

                picker_dalviroAccountDeduction.PickerFocused += (sender, e) =>
                {
                    PrinoMex.Current.PostElement("ApplyIFin", "AutoDebitAccount", "Y");
                };
                Picker_DeductionDate.PickerFocused += (sender, e) =>
                {
                    PrinoMex.Current.PostElement("ApplyIFin", "AutoDebitDate", "Y");
                };

                STStatusBar.Children.Add(StatusBar);

                NavigationPage.SetHasNavigationBar(this, false);

                CheckEnabledButton();

                // Set last so bindings on pathlink, correct and the other properties resolve
                // against values already assigned above.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("iFinInputLoanInformation", "ApplyIFin");

                // Loading runs on a thread-pool task so the page can appear first. Its control
                // updates are marshalled back with Device.BeginInvokeOnMainThread, because
                // controls may only be touched on the UI thread.
                if (_isFirstLoad)
                {
                    Task.Run(Loading);
                }

                CheckEnabledButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the hardware back press is handled, so the page is
        /// not popped that way. BackButton_Clicked is the only way back from here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #region Private function

        /// <summary>
        /// The due date list is queued first, then the account lists. Both do their work in
        /// UI-thread callbacks, so the order only sets the order in which those callbacks are
        /// queued.
        /// </summary>
        async Task Loading()
        {
            LoadDueDateList();

            await LoadAccountList();
        }

        private void LoadDueDateList()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // The list of values for PAY_DUE_DATE_MONTH comes with the "please select"
                // resource text as its prompt entry.
                Picker_DeductionDate.ItemsSource = IFinHelper.GetListLovName("PAY_DUE_DATE_MONTH", true, BrasaRex.Resources.IFinResources.ifinpersonalinfopage4_pleaseselect_duedate);

                // A due date from an earlier draft is re-selected by its display value. With no
                // saved value, the picker keeps its default.
                if (!String.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Pay_Due_Date_Month))
                {
                    Picker_DeductionDate.ctrPicker.SelectedItem = IFinSaveDraftModel.Instance.saveAllPageDataModel.Pay_Due_Date_Month;
                }

                string strName = IFinHelper.GetLovId(Helper.ObjToStr(Picker_DeductionDate.SelectedItem), "PAY_DUE_DATE_MONTH");
            });
        }

        private async Task LoadAccountList()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AccountReceiveList.Clear();
                    if (AccountReceiveList.Contains("กรุณาเลือก"))
                    {
                        AccountReceiveList.Remove("กรุณาเลือก");
                    }
                    // The prompt text goes in at index 0, so SelectedIndex 0 below means "nothing
                    // chosen yet".
                    AccountReceiveList.Add(BrasaRex.Resources.IFinResources.txtaddselect_receive_money_account);

                    AccountDeductList.Clear();
                    if (AccountDeductList.Contains("กรุณาเลือก"))
                    {
                        AccountDeductList.Remove("กรุณาเลือก");
                    }
                    AccountDeductList.Add(BrasaRex.Resources.IFinResources.txtaddselect_deduct_money_account);


                    // Each account number is formatted with Helper.GetDisplayAccountNo before it
                    // is added. The pickers therefore hold display strings, and any later
                    // SelectedItem must use the same formatting to match.
                    if (IFinModel.Instance.MyAccountList?.Account != null)
                    {
                        foreach (var account in IFinModel.Instance.MyAccountList?.Account)
                        {
                            AccountReceiveList.Add(Helper.GetDisplayAccountNo(account.AccNo));
                            AccountDeductList.Add(Helper.GetDisplayAccountNo(account.AccNo));
                        }
                    }

                    if (AccountReceiveList != null && AccountReceiveList.Count > 0)
                    {
                        //fix mange java error
                        picker_dalviroAccount.ctrPicker.ItemsSource = null;
                        // Assigning the same collection instance again would not count as a
                        // change. Setting null first makes the picker rebuild its items on every
                        // load.
                        picker_dalviroAccount.ctrPicker.ItemsSource = AccountReceiveList;

                        if (!String.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number))
                        {
                            // The draft holds the raw number, so it is formatted the same way as
                            // the list entries. For example, a saved "1234567890" only matches if
                            // GetDisplayAccountNo produces the same string that was added to the
                            // list.
                            picker_dalviroAccount.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.saveAllPageDataModel.Account_Number);
                        }
                        else
                        {
                            picker_dalviroAccount.SelectedIndex = 0;
                        }

                        picker_dalviroAccountDeduction.ctrPicker.ItemsSource = AccountDeductList;
                        // The deduction picker is reset to the prompt first, then moved to the
                        // saved Debit_Acc_No when the draft has one.
                        picker_dalviroAccountDeduction.ctrPicker.SelectedIndex = 0;

                        if (!String.IsNullOrEmpty(IFinSaveDraftModel.Instance.saveAllPageDataModel.Debit_Acc_No))
                        {
                            picker_dalviroAccountDeduction.ctrPicker.SelectedItem = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.saveAllPageDataModel.Debit_Acc_No);
                        }
                    }
                    else
                    {
                        // Shows the free-entry account field instead of the picker.
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                    }
                });
                CheckEnabledButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        #endregion

        #region private events

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputLoanInformationBack", "Y");
                // _isBackButtonEnabled is cleared only on Android, while the early return is
                // checked only on iOS.
                if (Device.RuntimePlatform == Device.iOS && _isBackButtonEnabled == false)
                {
                    return;
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    _isBackButtonEnabled = false;
                }

                // The waiting sign covers the pop animation and is removed once
                // NavigationUtils.PopPage completes.
                FullWaitingSign.ShowWaitingSign(this);
                await NavigationUtils.PopPage(this);
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        public BankEntity SelectedBank { get; set; }

        /// <summary>
        /// Toggles the bank list. The expanded flag only changes in each animation's finished
        /// callback, so a tap during the 250 ms animation still sees the old state.
        /// </summary>
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            if (IsBankListExpanded)
            {
                CollapseBankList();
            }
            else
            {
                ExpandBankList();
            }
        }

        public async void Bank_Selected(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "BankForReceiveMoney", "Y");
            try
            {
                // Setting BankListView.SelectedItem to null below raises this handler again with
                // no selection. This null check makes that second call do nothing.
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = (BankListView.SelectedItem as BankEntity);

                    // Banks for which AccountUtils.IsFenlarexBankCode is true get the picker of
                    // the user's own accounts, reset to the prompt. Other banks get the free-entry
                    // field, cleared so a number typed for an earlier bank is not kept.
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        dalviroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                        picker_dalviroAccount.ctrPicker.SelectedIndex = 0;
                        picker_dalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                    }
                    else
                    {
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                        entry_otherAccount.Text = null;
                    }
                    // The bank is stored in both singleton models so later pages and the saved
                    // draft see the same choice.
                    IFinModel.Instance.Page5SelectAccount.BankReceive = SelectedBank;
                    IFinSaveDraftModel.Instance.BankReceive = SelectedBank;
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // Clearing the selection lets the user tap the same bank again later, since
                    // reselecting an already selected item does not raise the event.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                    CheckEnabledButton();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                {
                    return;
                }

                // OSVersionCode is converted to an int. A non-numeric value throws and ends up in
                // the catch below.
                bool cantScroll = (Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21);

                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;

                // Height goes from 0 to 175 over 250 ms, in 16 ms frame steps. On Android below 21
                // the finished callback sets the height to -1, handing sizing back to the layout.
                var animation = new Animation(d =>
                {
                    BankListView.HeightRequest = d;
                }, 0, 175);
                animation.Commit(this, "expand", 16, 250, null, (d, b) =>
                {
                    if (cantScroll)
                    {
                        BankListView.HeightRequest = -1;
                    }
                    IsBankListExpanded = true;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void CollapseBankList()
        {
            try
            {
                if (!IsBankListExpanded)
                {
                    return;
                }

                bool cantScroll = (Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21);

                var animation = new Animation(d =>
                {
                    BankListView.HeightRequest = d;
                }, 175, 0);
                // The list is hidden and the flag cleared only after the height reaches 0, so the
                // shrink stays visible for the whole animation.
                animation.Commit(this, "collapse", 16, 250, null, (d, b) =>
                {
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputLoanInformationDone", "Y");
            PrinoMex.Current.EvdemexEvent("ifin.form", "iFin", "", "Click next on fill form completion", DateTime.Now);

            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                // Written inside the queued UI callback below. This method itself never reads it
                // after queuing.
                bool isPass = false;
                //Account number Saving
                if (SelectedBank.BankCode == "025" && !Helper.IsNoValue(Helper.ObjToStr(picker_dalviroAccount.ctrPicker.SelectedItem)))
                {
                    receiveAccountDalviro = Helper.ObjToStr(picker_dalviroAccount.ctrPicker.SelectedItem).Replace("-", "");

                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank = 1;
                }
                else
                {
                    IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank = 0;
                    receiveAccountDalviro = string.Empty;
                }
                // A false _payMethod uses the deduction picker's account; otherwise no deduct
                // account is sent.
                if (_payMethod.Value == false)
                {
                    deductAccountDalviro = Helper.ObjToStr(picker_dalviroAccountDeduction.ctrPicker.SelectedItem).Replace("-", "");
                }
                else
                {
                    deductAccountDalviro = string.Empty;
                }

                // The server check runs only when at least one account number is set. With both
                // empty the page goes straight to GotoNextPage.
                if (!string.IsNullOrEmpty(receiveAccountDalviro) || !string.IsNullOrEmpty(deductAccountDalviro))
                {
                    // The check is queued on the UI thread, so this method's finally removes the
                    // outer waiting sign before the call finishes. The queued block therefore
                    // shows its own sign.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        try
                        {
                            FullWaitingSign.ShowWaitingSign(this);
                            ResultEntity result =
                                await PrinoMex.Current.Connection.IFinCheckActiveAccount(receiveAccountDalviro,
                                    deductAccountDalviro);
                            FullWaitingSign.RemoveWaitingSign(this);

                            // ResultValue is two characters. The first matches the receive account
                            // and the second the deduct account, and the matching picker line
                            // turns red when that account fails. For example, with only a deduct
                            // account sent, "01" passes and both lines turn gray. With a receive
                            // account sent, "01" marks the receive picker red. Any value not
                            // listed leaves isPass false and the colors unchanged.
                            switch (Helper.ObjToStr(result.ResultValue))
                            {
                                    case "11":
                                isPass = true;
                                picker_dalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                                picker_dalviroAccountDeduction.ModeLineColor = ColorLineEntry.Gray;
                                break;
                                 case "01":
                                    isPass = string.IsNullOrEmpty(receiveAccountDalviro) && !string.IsNullOrEmpty(deductAccountDalviro);
                                    if (!isPass)
                                    {
                                        picker_dalviroAccount.ModeLineColor = ColorLineEntry.Red;
                                    }
                                    else
                                    {
                                        picker_dalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                                        picker_dalviroAccountDeduction.ModeLineColor = ColorLineEntry.Gray;
                                    }
                                    break;
                                case "10":
                                    isPass = !string.IsNullOrEmpty(receiveAccountDalviro) && string.IsNullOrEmpty(deductAccountDalviro);
                                    if (!isPass)
                                    {
                                        picker_dalviroAccountDeduction.ModeLineColor = ColorLineEntry.Red;
                                    }
                                    else
                                    {
                                        picker_dalviroAccount.ModeLineColor = ColorLineEntry.Gray;
                                        picker_dalviroAccountDeduction.ModeLineColor = ColorLineEntry.Gray;
                                    }
                                    break;
                                case "00":
                                    isPass = false;
                                    picker_dalviroAccount.ModeLineColor = ColorLineEntry.Red;
                                    picker_dalviroAccountDeduction.ModeLineColor = ColorLineEntry.Red;
                                    break;
                            }

                            if (isPass)
                            {
                                GotoNextPage();
                            }
                            else
                            {
                                // Every failure except error code X03 shows the fixed
                                // inactive-account alert and stops there. X03 shows the result's
                                // own error dialog.
                                if (result.ErrorCode != "X03")
                                {
                                    await DisplayAlert(BrasaRex.Resources.IFinResources.ifinaccount_checkactive_title,
                               BrasaRex.Resources.IFinResources.ifinaccount_checkactive_message,
                               BrasaRex.Resources.IFinResources.ok);
                                    return;
                                }
                                await ErrorUtils.ShowErrorDialog(this, result);
                            }
                        }
                        catch (Exception)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        finally
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    });
                }
                else
                {
                    GotoNextPage();
                }
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Local state goes first: SaveData, then save point 6 with the current time, then
        /// IFinHelper.SaveDraftData. Only then is the server asked to save the draft under
        /// IFinModel.Instance.DraftId. The confirmation page opens only when that server result is
        /// not an error.
        /// </summary>
        private void GotoNextPage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    SaveData();
                    DateTime datetime = DateTime.Now;
                    IFinModel.Instance.LatestSavePoint = lastSavePoint;
                    IFinModel.Instance.SaveDateTime = DateTime.Now;
                    IFinHelper.SaveDraftData(lastSavePoint);

                    var customertype = IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type;
                    var bankType = IFinSaveDraftModel.Instance.saveAllPageDataModel.Get_Bank;
                    var offTitle = IFinSaveDraftModel.Instance.saveAllPageDataModel.Office_Title;

                    var result = await PrinoMex.Current.Connection.IFinSaveDraftData(IFinModel.Instance.DraftId, IFinModel.Instance.LatestSavePoint);


                    FullWaitingSign.RemoveWaitingSign(this);
                    if (!result.IsError())
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new IFinConfirmInformation());
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }

                    
                }
                catch (Exception)
                {
                    // The waiting sign is removed here and again in finally. An exception
                    // therefore ends with the sign gone and no message shown.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                finally
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }
        #endregion
    }
}
