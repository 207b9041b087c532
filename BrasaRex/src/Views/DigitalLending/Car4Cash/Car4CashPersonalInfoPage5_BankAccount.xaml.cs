/*
 * Collects the bank account that receives the loan money and the repayment method for a Car4Cash
 * application, then saves the draft and opens the photo document list. Picking a bank from the
 * animated list switches between an account picker and a digits-only entry, and two radio handlers
 * set the nullable _payMethod. Each input change calls CheckEnabledButton, which enables Next once
 * a bank, an account where the code needs one, and a pay method are present. Next validates and
 * saves on a background task, copying the choices into Car4CashDraftModel.Current through
 * SaveData, and sends dialogs and navigation back to the main thread.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Car4CashPersonalInfoPage5_BankAccount : ContentPage
    {
        private bool IsFirstLoad { get; set; } = true;
        private ObservableCollection<string> AccountReceiveList { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// true : self payment, false : auto deduction
        /// </summary>
        private bool? _payMethod = null;

        /// <summary>
        /// Raises change notification so XAML bindings update; BindingContext is this page.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged("IsNextButtonEnabled");
            }
        }

        private const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";
        private const string PathPathLink = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string PathCorrect = "BrasaRex.Images.DigitalLending.utilityTick.png";
        private bool _isFirstLoad = true;

        /// <summary>
        /// Built before InitializeComponent but added to STStatusBar after it, because the XAML
        /// container exists only once InitializeComponent has run.
        /// </summary>
        private BrasaRex.Views.Custom.CustomStatusBar StatusBar;//Statusbar

        string accNo;

        private bool _isIndicatorRunning;
        private bool _isNextButtonEnabled;
        private ImageSource _pathlink;
        private ImageSource _correct;

        /// <summary>
        /// Bound from XAML; the constructor sets it to the dropdown-arrow resource before
        /// BindingContext is assigned.
        /// </summary>
        public ImageSource pathlink
        {
            get { return _pathlink; }
            set
            {
                _pathlink = value;
                OnPropertyChanged("pathlink");
            }
        }
        public ImageSource correct
        {
            get { return _correct; }
            set
            {
                _correct = value;
                OnPropertyChanged("correct");
            }
        }

        public Car4CashPersonalInfoPage5_BankAccount()
        {
            try
            {
                // Both images are loaded before InitializeComponent so their values are already
                // set when the bindings attach.
                correct = ImageSource.FromResource(PathCorrect);
                pathlink = ImageSource.FromResource(PathPathLink);

                StatusBar = new BrasaRex.Views.Custom.CustomStatusBar(4, Car4CashDraftModel.Current.StatusBarText, 1, false); //Statusbar

                InitializeComponent();

                STStatusBar.Children.Add(StatusBar); //Statusbar
                NavigationPage.SetHasNavigationBar(this, false);
                // SelectedBank is still null here, so this always leaves Next disabled on a new
                // page.
                CheckEnabledButton();

                BindingContext = this;
                // Posts the account-number analytics element each time the picker gains focus,
                // before any account is chosen.
                picker_dalviroAccount.PickerFocused += delegate
                {
                    PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "Y");
                };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        // Event Page Appeared
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("Car4CashFenlarexBankAccount", "Car4CashApply");
                // Loading runs on a worker thread so the bank list load does not block the
                // appearing page.
                if (_isFirstLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        // Prevent to come back
        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, so the header BackButton_Clicked,
            // which pops through NavigationUtils, is the only way back.
            return true;
        }

        /// <summary>
        /// Runs off the UI thread (started by Task.Run), so the waiting sign is shown and removed
        /// through BeginInvokeOnMainThread around the awaited load.
        /// </summary>
        private async Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            });
            await LoadBankAndAccountList();
            Device.BeginInvokeOnMainThread(() =>
            {
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            });
        }

        // Load Information
        private async Task LoadAccountList()
        {
            try
            {
                // ResetBankEntry touches a view, so it is queued to the main thread, while
                // CheckEnabledButton runs at once on the calling thread.
                Device.BeginInvokeOnMainThread(ResetBankEntry);
                CheckEnabledButton();
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }

        }

        /// <summary>
        /// Three cases: bank code "025" needs a picker index above 0 and a pay method; any other
        /// bank needs only a pay method; otherwise, including no bank, Next is disabled. Example:
        /// bank "025", index 0, _payMethod true gives disabled. The free-text account is not
        /// checked here, so NextButton_Clicked catches an empty entry.
        /// </summary>
        private void CheckEnabledButton()
        {
            if (SelectedBank != null && SelectedBank.BankCode == "025" && picker_dalviroAccount.ctrPicker.SelectedIndex > 0 && _payMethod != null)
                NextButton.IsEnabled = true;
            else if (SelectedBank != null && SelectedBank.BankCode != "025" && _payMethod != null)
                NextButton.IsEnabled = true;
            else
                NextButton.IsEnabled = false;
        }

        // Event on Back button tapped
        private async void BackButton_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        // Click on select bank drowdown
        public BrasaRex.DTO.BankEntity SelectedBank { get; set; }
        /// <summary>
        /// Toggles the list by the IsBankListExpanded flag, which flips only when an animation
        /// finishes, so a tap during an animation still sees the previous state.
        /// </summary>
        public async void Bank_Tapped(object sender, System.EventArgs e)
        {
            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountBank", "Y");

            try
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
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        // Select Bank
        public async void Bank_Selected(object sender, System.EventArgs e)
        {
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    // The as-cast yields null for an item that is not a BankEntity, and the next
                    // line would then throw into the catch.
                    SelectedBank = BankListView.SelectedItem as BrasaRex.DTO.BankEntity;
                    // Banks for which AccountUtils.IsFenlarexBankCode is true get the account picker,
                    // and all other banks get the free-text entry.
                    if (AccountUtils.IsFenlarexBankCode(SelectedBank.BankCode))
                    {
                        dalviroAccount.IsVisible = true;
                        otherAccount.IsVisible = false;
                    }
                    else
                    {
                        dalviroAccount.IsVisible = false;
                        otherAccount.IsVisible = true;
                    }
                    // Writes the bank into the draft at once; SaveData writes it again on Next
                    // together with the account and pay method.
                    Car4CashDraftModel.Current.Page5SelectAccount.BankReceive = SelectedBank;
                    // Index 0 and null text clear any account from the previous bank, so
                    // CheckEnabledButton below requires a new choice.
                    picker_dalviroAccount.ctrPicker.SelectedIndex = 0;
                    entry_otherAccount.Text = null;

                    this.OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    // Clearing the selection lets the same bank be tapped again; this re-enters
                    // the handler, and the null check above ignores that call.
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
            return;
        }

        // Expand Bank List
        bool IsBankListExpanded;
        /// <summary>
        /// Grows the list height from 0 to 175 over 250 ms at 16 ms steps after making it visible
        /// at height 0, so it slides open instead of jumping.
        /// </summary>
        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded) return;

                // True only on Android with an OS version code below 21.
                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;

                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;
                var expandAnimation = new Animation(d => { BankListView.HeightRequest = d; }, 0, 175);
                expandAnimation.Commit(this, "expand",
                    length: 250,
                    rate: 16,
                    finished: (x, y) =>
                    {
                        if (cantScroll)
                        {
                            // Setting -1 drops the fixed 175 height on those older Android
                            // versions once the animation ends.
                            BankListView.HeightRequest = -1; // Bug of Horizontal & Vertical ScrollView together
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

        // Collapsse Bank List
        private async void CollapseBankList()
        {
            try
            {
                if (!IsBankListExpanded) return;

                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(SAL.DeviceInfo.Current.OSVersionCode) < 21;

                var collapseAnimation = new Animation(d => { BankListView.HeightRequest = d; }, 175, 0);
                collapseAnimation.Commit(this, "collapse",
                    length: 250,
                    rate: 16,
                    finished: (x, y) =>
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

        //------------Event on Next button tapped
        private void NextButton_Clicked(object sender, System.EventArgs e)
        {
            // Shown on the UI thread before the background task; it is removed at the end of the
            // task on every path, including when no bank is selected.
            BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
            bool? checkActiveResult = null;
            // Validation and the draft save run off the UI thread, so the page stays responsive.
            Task.Run(async () =>
            {
                try
                {
                    if (SelectedBank != null)
                    {
                        bool checkNotAnyOptionSelected = !_payMethod.HasValue;

                        // Checks run in order and stop at the first failure: "025" bank without a
                        // picked account, other bank with an empty entry, then no pay method. Each
                        // failure shows its own alert and leaves the draft unchanged.
                        if (SelectedBank.BankCode == "025" && picker_dalviroAccount.ctrPicker.SelectedIndex <= 0)
                        {
                            await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message33, BrasaRex.Resources.Car4CashResources.ok);
                            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "N");
                        }
                        else if (SelectedBank.BankCode != "025" && !Helper.ValidateNotNull(entry_otherAccount))
                        {
                            await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message34, BrasaRex.Resources.Car4CashResources.ok);
                            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "N");
                        }
                        else if (checkNotAnyOptionSelected)
                        {
                            await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message35, BrasaRex.Resources.Car4CashResources.ok);
                        }

                        else
                        {
                            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "Y");
                            PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountBank", "Y");

                            if (_payMethod == true)
                                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountSelfPayment", "Y");
                            else
                                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountAutoDebit", "Y");

                            // SaveData must come before the server call so the draft model holds
                            // this page's values; LatestSavePoint 6 marks how far the draft has
                            // progressed.
                            SaveData();
                            Car4CashDraftModel.Current.LatestSavePoint = 6;
                            Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                            ResultEntity result = await PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);
                            // On a server error the page stays put and the error dialog is shown;
                            // the local draft list is only updated after a successful save.
                            if (result.IsError())
                            {
                                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, result));
                            }
                            else
                            {
                                Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);
                                PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexBankAccountNext", "Y");
                                // Navigation is marshalled to the main thread because this code
                                // runs inside Task.Run.
                                Device.BeginInvokeOnMainThread(async () => await NavigationUtils.PushPageWithoutTabBar(this, new Car4CashTakePhotoDocList(true)));
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged here; execution continues to remove the waiting
                    // sign so the page does not stay blocked.
                    Helper.DebugError(this, ex);
                }
                Device.BeginInvokeOnMainThread(() =>
                    {
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });

            });

        }

        /// <summary>
        /// Shows the please-select text in the bank field until a bank is chosen.
        /// </summary>
        private void ResetBankEntry()
        {
            BankEntry.Text = SelectedBank == null ? Helper.PleaseSelectOption.NameDisplay : "";
        }

        /// <summary>
        /// Only called after NextButton_Clicked has validated, so SelectedBank is non-null here.
        /// </summary>
        private void SaveData()
        {
            Car4CashDraftModel.Current.Page5SelectAccount.BankReceive = SelectedBank;
            // For bank "025" the picked item has its dashes removed, e.g. "123-4-56789-0" becomes
            // "1234567890"; other banks store the entry text, or null when it is blank.
            if (SelectedBank.BankCode == "025" && picker_dalviroAccount.ctrPicker.SelectedIndex > 0)
            {
                accNo = Helper.ObjToStr(picker_dalviroAccount.ctrPicker.SelectedItem).Replace("-", "");
                Car4CashDraftModel.Current.Page5SelectAccount.BankAccountNo = accNo;
            }
            else
            {
                Car4CashDraftModel.Current.Page5SelectAccount.BankAccountNo = !entry_otherAccount.Text.IsNullOrWhiteSpace() ? entry_otherAccount.Text : null;
            }

            // Leaves any earlier stored PaymentMethod in place when no option has been picked on
            // this page.
            if (_payMethod != null)
            {
                Car4CashDraftModel.Current.Page5SelectAccount.PaymentMethod = _payMethod;
            }
        }

        /// <summary>
        /// Keeps the two radio options mutually exclusive by setting both Checked flags; true means
        /// self payment.
        /// </summary>
        private void RSBymyself_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                RSDeduction.Checked = false;
                RSBymyself.Checked = true;
                _payMethod = true;
                CheckEnabledButton();
            }
            catch (Exception)
            {
            }
            finally
            {
                // In finally, so the analytics element is posted even if the check update throws.
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountSelfPayment", "Y");
            }
        }

        /// <summary>
        /// Mirror of RSBymyself_SelectChanged; false selects auto deduction.
        /// </summary>
        private void RSDeduction_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                RSDeduction.Checked = true;
                RSBymyself.Checked = false;
                _payMethod = false;
                CheckEnabledButton();
            }
            catch (Exception)
            {
            }
            finally
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountAutoDebit", "Y");
            }
        }

        private void SelectAccount_SelectedIndexChanged(object sender, object e)
        {
            CheckEnabledButton();
        }

        /// <summary>
        /// Strips every non-digit, then cuts to 13 characters. Example: "12-34a5" becomes "12345";
        /// "123456789012345" becomes "1234567890123". Text is reassigned only when it changed, so
        /// the second TextChanged raised by that assignment finds nothing to remove and stops.
        /// </summary>
        public void OtherAccount_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var numericOnly = new StringBuilder();
                foreach (var c in entry_otherAccount.Text)
                {
                    if (c >= '0' && c <= '9')
                        numericOnly.Append(c);
                }
                string result = numericOnly.ToString();
                if (entry_otherAccount.Text.Length != result.Length)
                    entry_otherAccount.Text = result;

                if (entry_otherAccount.Text.Length > 13)
                {
                    entry_otherAccount.Text = entry_otherAccount.Text.Remove(13);
                }
                CheckEnabledButton();
            }
            catch (Exception)
            {
            }
            finally
            {
                PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexBankAccountNumber", "Y");
            }
        }

        /// <summary>
        /// Warns on leaving the field empty but does not block; NextButton_Clicked repeats the same
        /// check and alert.
        /// </summary>
        private async void entry_otherAccount_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Helper.ValidateNotNull(entry_otherAccount))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message34, BrasaRex.Resources.Car4CashResources.ok);
            }
        }

        /// <summary>
        /// Uses Car4CashHelper for the picker check, while the free-text entry uses Helper; the
        /// alert matches the one Next shows for bank "025".
        /// </summary>
        private async void picker_dalviroAccount_Unfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(picker_dalviroAccount))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message33, BrasaRex.Resources.Car4CashResources.ok);
            }
        }
    }
}
