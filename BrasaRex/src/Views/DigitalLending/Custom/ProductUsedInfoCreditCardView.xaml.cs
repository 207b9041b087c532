/*
 * A Xamarin.Forms view for one numbered product entry, made of a header, a bank picker built from
 * an expandable list and an approved-limit entry. The constructor reads the Thai-only flag from
 * the current register model and starts Loading without awaiting it. Loading fetches the bank list
 * and, on the main thread, fills the list and restores the bank already stored in DataModel.
 * Picking a bank writes it into DataModel, and SaveValue copies the limit text there. The expand
 * and collapse animations raise SaveScrollPosition on every frame while the list height changes.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.CreditCard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductUsedInfoCreditCardView : ContentView
    {
        /// <summary>
        /// Set once in the constructor; when true, the header and both labels use the thaionly
        /// resource strings.
        /// </summary>
        bool thaiOnly = false;

        /// <summary>
        /// Changed only in the animation finish callbacks, so a tap while an animation is still
        /// running sees the old state.
        /// </summary>
        bool IsBankListExpanded = false;
        private string _header;
        /// <summary>
        /// Starts true, so the constructor always calls Loading; Loading sets it false on the main
        /// thread.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;
        /// <summary>
        /// Raises PropertyChanged so the XAML binding updates, since the BindingContext is this
        /// view.
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                OnPropertyChanged(nameof(Header));
            }
        }


        /// <summary>
        /// Raised before expanding, on each animation frame and when a collapse finishes; every
        /// raise is null-checked.
        /// </summary>
        public event EventHandler<EventArgs> SaveScrollPosition;

        /// <summary>
        /// Shared with the caller: Bank_Selected writes SelectedBank into it and SaveValue writes
        /// ApprovalLimit into it.
        /// </summary>
        public DigitalLendingOfCreditCardRegisterDetailPage4_1.DataModel DataModel { get; set; } = new DigitalLendingOfCreditCardRegisterDetailPage4_1.DataModel();

        public ProductUsedInfoCreditCardView(DigitalLendingOfCreditCardRegisterDetailPage4_1.DataModel model)
        {
            // With no current register model, the view falls back to the standard texts.
            thaiOnly = (RegisterDetailModel.Current != null) ?
                            RegisterDetailModel.Current.IsThaiOnly : false;
            DataModel = model;
            // The display number is Index + 1, so an index of 0 shows as 1; the thaiOnly branch
            // below overwrites this header.
            Header = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_1_product_no_header + Helper.ObjToStr(DataModel.Index + 1);
            InitializeComponent();
            if (IsFristLoad)
            {
                // The task is not awaited, so the constructor carries on while the bank list is
                // fetched; Loading handles its own exceptions.
                Loading().GetAwaiter();
            }

            if (thaiOnly)
            {
                Header = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_1_product_no_header_thaionly + Helper.ObjToStr(DataModel.Index + 1);
                BankLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_1_bank_owner_product_header_thaionly;
                LimitLabel.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_page4_1_limit_approve_header_thaionly;
            }
            this.BindingContext = this;
        }

        /// <summary>
        /// Event handler; the text is copied as entered, so an empty entry stores an empty limit.
        /// </summary>
        public void SaveValue(object sender, EventArgs e)
        {
            DataModel.ApprovalLimit = entry_limit_approve.Text;
        }

        public void SetValue(string str)
        {
            entry_limit_approve.Text = str;
        }

        /// <summary>
        /// SelectedBank has no change notification of its own, so the notification is raised here;
        /// with no bank chosen, the entry shows the placeholder text.
        /// </summary>
        public void SetBankPicker()
        {
            if (SelectedBank == null)
            {

                OnPropertyChanged(nameof(SelectedBank));
                BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
            }
            else
            {
                OnPropertyChanged(nameof(SelectedBank));
                BankEntry.Text = "";
            }
        }

        public bool ValidateBankPicker()
        {
            if (SelectedBank == null)
            {
                // A missing bank turns the entry line red; a chosen bank clears any earlier error.
                BankEntry.ModeLineColor = ColorLineEntry.Red;
                return false;
            }
            else
            {
                BankEntry.ClearError();
            }

            return true;
        }

        public bool ValidateEntryLimitApprove()
        {
            // Delegates to Helper.ValidateNotNull on the limit entry.
            if (Helper.ValidateNotNull(entry_limit_approve) == false)
            {
                return false;
            }
            return true;
        }
        private async Task Loading()
        {
            try
            {
                // A null Current throws here and ends up in the catch below, which logs the
                // exception and shows nothing.
                RegisterDetailModel model = RegisterDetailModel.Current;
                model.MyBankList = await PrinoMex.Current.Connection.ListBankZENVARO();

                // The UI changes are marshalled to the main thread because the code after the
                // await may resume elsewhere.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Restores a bank chosen earlier for this product from DataModel.
                    SelectedBank = DataModel.SelectedBank;
                    // On an error or a null bank array, an error dialog is shown and the list
                    // stays empty, but IsFristLoad is still cleared.
                    if (RegisterDetailModel.Current.MyBankList.IsError() ||
                                RegisterDetailModel.Current.MyBankList.Bank == null)
                    {
                        await ErrorUtils.ShowErrorDialog(App.Current.MainPage, RegisterDetailModel.Current.MyBankList);
                    }
                    else
                    {

                        BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;
                        if (SelectedBank == null)
                        {
                            OnPropertyChanged(nameof(SelectedBank));
                            BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
                        }
                        else
                        {
                            OnPropertyChanged(nameof(SelectedBank));
                            BankEntry.Text = "";
                        }
                    }
                    IsFristLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Plain auto-property; callers raise OnPropertyChanged themselves after setting it.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (IsBankListExpanded == false)
                {
                    ExpandBankList();
                }
                else
                {
                    CollapseBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
        }

        /// <summary>
        /// Resetting SelectedItem to null fires this handler again, and the null check makes that
        /// second call do nothing. A new bank clears the limit entry, but DataModel.ApprovalLimit
        /// keeps its old value until SaveValue runs.
        /// </summary>
        public async void Bank_Selected(object sender, EventArgs e)
        {
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = (BankListView.SelectedItem as BankEntity);
                    DataModel.SelectedBank = SelectedBank;
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
                    entry_limit_approve.Text = "";
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
        }
        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                    return;

                // True only on Android when the OS version code is below 21; a version code that
                // does not parse makes Convert throw, which the catch handles.
                bool cantScroll = Device.RuntimePlatform == Device.Android &&
                                    Convert.ToInt32(BrasaRex.SAL.DeviceInfo.Current.OSVersionCode) < 21;
                if (SaveScrollPosition != null)
                    SaveScrollPosition(this, new EventArgs());
                // Height is set to 0 before the list is made visible, so it grows from nothing.
                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;
                // Animates the height from 0 to 175 over 250 ms with a 16 ms rate, about 15
                // frames.
                var expandCollapseAnimation = new Animation(d =>
                {
                    if (SaveScrollPosition != null)
                        SaveScrollPosition(this, new EventArgs());
                    BankListView.HeightRequest = d;
                }, 0, 175);
                expandCollapseAnimation.Commit(this, "expand", 16, 250, Easing.Linear, (till, success) =>
                {
                    if (cantScroll == true)
                    {
                        // -1 clears the height request so the list takes its natural size.
                        BankListView.HeightRequest = -1;
                    }
                    IsBankListExpanded = true;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
        }

        private async void CollapseBankList()
        {
            try
            {
                // Guard against collapsing a list that is not expanded.
                if (!IsBankListExpanded)
                    return;

                bool cantScroll = Device.RuntimePlatform == Device.Android &&
                                    Convert.ToInt32(BrasaRex.SAL.DeviceInfo.Current.OSVersionCode) < 21;

                var expandCollapseAnimation = new Animation(d =>
                {
                    if (SaveScrollPosition != null)
                        SaveScrollPosition(this, new EventArgs());
                    BankListView.HeightRequest = d;
                }, 175, 0);
                // Runs the expand animation in reverse, then hides the list and clears the flag
                // once it finishes.
                expandCollapseAnimation.Commit(this, "collapse", 16, 250, Easing.Linear, (till, success) =>
                {
                    if (SaveScrollPosition != null)
                        SaveScrollPosition(this, new EventArgs());
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                });

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
        }
    }
}
