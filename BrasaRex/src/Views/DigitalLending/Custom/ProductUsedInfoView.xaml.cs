/*
 * Edits one product entry of a digital-lending registration, held in the DataModel given to the
 * constructor. Tap handlers write the product type (loan or credit card) and the
 * approved-or-applying status into that model, then redraw two pairs of radio images through
 * SetUI_SelectProductType and SetUI_SelectStatusOf. The constructor starts the bank-list fetch,
 * which stores the list on the shared RegisterDetailModel.Current and binds it to BankListView on
 * the main thread. Tapping the bank field animates the list open or closed, and picking an item
 * copies it into both SelectedBank and the model. The public Validate methods return false when no
 * bank is chosen or the approval-limit entry fails its check.
 */
using static BrasaRex.Views.DigitalLending.DigitalLendingOfRegisterDetailPage3_1;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.DigitalLending.Custom
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductUsedInfoView : ContentView
    {
        /// <summary>
        /// _imgyes and _imgno back the product-type pair set by SetUI_SelectProductType; _imgyes1
        /// and _imgno1 back the status pair set by SetUI_SelectStatusOf.
        /// </summary>
        ImageSource _imgyes;
        ImageSource _imgno;
        ImageSource _imgyes1;
        ImageSource _imgno1;
        /// <summary>
        /// PathImgtick marks the chosen option of a pair and PathImgOvel the unchosen one.
        /// </summary>
        const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        string _header { get; set; }
        public string Header { get { return _header; } set { _header = value; OnPropertyChanged(nameof(Header)); } }
        /// <summary>
        /// Set only in the animation-finished callbacks, so while a 250 ms animation runs it still
        /// holds the previous state.
        /// </summary>
        bool IsBankListExpanded;
        public ImageSource imgYes
        {
            get { return _imgyes; }
            set { _imgyes = value; OnPropertyChanged(nameof(imgYes)); }
        }
        public ImageSource imgNo
        {
            get { return _imgno; }
            set { _imgno = value; OnPropertyChanged(nameof(imgNo)); }
        }
        public ImageSource imgYes1
        {
            get { return _imgyes1; }
            set { _imgyes1 = value; OnPropertyChanged(nameof(imgYes1)); }
        }
        public ImageSource imgNo1
        {
            get { return _imgno1; }
            set { _imgno1 = value; OnPropertyChanged(nameof(imgNo1)); }
        }
        /// <summary>
        /// The initializer's instance is replaced by the constructor's argument.
        /// </summary>
        public DataModel DataModel { get; set; } = new DataModel();
        public ProductUsedInfoView(DataModel model)
        {
            DataModel = model;
            // Shows a 1-based position: a model with Index 0 gets the header text followed by "1".
            Header = DigitalLendingResources.register_detail_3_1_product_no_header + Helper.ObjToStr(DataModel.Index + 1);
            InitializeComponent();
            // Loading is started and not awaited, so the constructor returns before the bank list
            // arrives. Its exceptions are caught inside Loading, logged and shown in a dialog.
            Loading().GetAwaiter();
            // Until Loading's main-thread callback applies the model's real values, the view shows
            // Loan and Approved as chosen.
            imgYes = ImageSource.FromResource(PathImgtick);
            imgNo = ImageSource.FromResource(PathImgOvel);
            imgYes1 = ImageSource.FromResource(PathImgtick);
            imgNo1 = ImageSource.FromResource(PathImgOvel);
            // Binds the XAML to this view's own properties, such as Header, the four images and
            // SelectedBank.
            BindingContext = this;
        }
        /// <summary>
        /// DataModel.ApprovalLimit changes only when this handler runs, not when the entry is
        /// written elsewhere.
        /// </summary>
        public void SaveValue(Object sender, EventArgs e)
        {
            DataModel.ApprovalLimit = entry_limit_approve.Text;
        }
        /// <summary>
        /// Writes the entry only; DataModel.ApprovalLimit is not set here.
        /// </summary>
        public void SetValue(string str)
        {
            entry_limit_approve.Text = str;
        }
        /// <summary>
        /// SelectedBank raises no notification itself, so this raises it and shows the placeholder
        /// text when no bank is chosen, or clears the entry text once one is.
        /// </summary>
        public void SetBankPicker()
        {
            if (SelectedBank == null)
            {
                OnPropertyChanged("SelectedBank");
                BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
            }
            else
            {
                OnPropertyChanged("SelectedBank");
                BankEntry.Text = "";
            }
        }
        /// <summary>
        /// Each status handler sets both flags so that exactly one is true, and the finally block
        /// redraws the images even when setting them failed.
        /// </summary>
        public async void LabelIsStatusOfApproved_Tapped(Object sender, EventArgs e)
        {
            try
            {
                DataModel.IsStatusOfApproved = true;
                DataModel.IsStatusOfApply = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
            finally
            {
                SetUI_SelectStatusOf();
            }
        }
        public async void LabelIsStatusOfApply_Tapped(Object sender, EventArgs e)
        {
            try
            {
                DataModel.IsStatusOfApproved = false;
                DataModel.IsStatusOfApply = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
            finally
            {
                SetUI_SelectStatusOf();
            }
        }
        /// <summary>
        /// Approved puts the tick on imgYes1; any other status puts it on imgNo1 and also empties
        /// the approval-limit entry.
        /// </summary>
        public void SetUI_SelectStatusOf()
        {
            if (DataModel.IsStatusOfApproved)
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
            }
            else
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);
                entry_limit_approve.Text = "";
            }
        }
        public async void LabelLoan_Tapped(Object sender, EventArgs e)
        {
            try
            {
                DataModel.ProductType = DigitalLendingType.Loan;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
            finally
            {
                SetUI_SelectProductType();
            }
        }
        public async void LabelCreditCard_Tapped(Object sender, EventArgs e)
        {
            try
            {
                DataModel.ProductType = DigitalLendingType.CreditCard;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
            finally
            {
                SetUI_SelectProductType();
            }
        }
        /// <summary>
        /// Any ProductType other than Loan, including CreditCard, puts the tick on imgNo.
        /// </summary>
        public void SetUI_SelectProductType()
        {
            if (DataModel.ProductType == DigitalLendingType.Loan)
            {
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);
            }
            else
            {
                imgYes = ImageSource.FromResource(PathImgOvel);
                imgNo = ImageSource.FromResource(PathImgtick);
            }
        }
        /// <summary>
        /// Turns the bank entry's line red when no bank is chosen; a later success does not reset
        /// the colour.
        /// </summary>
        public bool ValidateBankPicker()
        {
            if (SelectedBank == null)
            {
                BankEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns whatever Helper.ValidateNotNull reports for the approval-limit entry.
        /// </summary>
        public bool ValidateEntryLimitApprove()
        {
            if (!Helper.ValidateNotNull(entry_limit_approve))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Fetches the bank list, stores it on the shared RegisterDetailModel.Current, then does
        /// all view work inside main-thread callbacks, since the code after the await touches
        /// controls.
        /// </summary>
        async Task Loading()
        {
            try
            {
                RegisterDetailModel model = RegisterDetailModel.Current;
                BankList blist = await PrinoMex.Current.Connection.ListBankPLoan();
                model.MyBankList = blist;

                Device.BeginInvokeOnMainThread(async () =>
                {
                    SetUI_SelectStatusOf();
                    SetUI_SelectProductType();
                    BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
                    // Restores a bank chosen earlier from the model, so a rebuilt view keeps the
                    // previous selection.
                    SelectedBank = DataModel.SelectedBank;

                    // Reads the list back from the shared model rather than the local blist; on an
                    // error result or a null Bank list, a dialog is shown and ItemsSource is left
                    // unset.
                    if (RegisterDetailModel.Current.MyBankList.IsError() || RegisterDetailModel.Current.MyBankList.Bank == null)
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, RegisterDetailModel.Current.MyBankList);
                    }
                    else
                    {
                        BankListView.ItemsSource = RegisterDetailModel.Current.MyBankList.Bank;
                        if (SelectedBank == null)
                        {
                            OnPropertyChanged("SelectedBank");
                            BankEntry.Text = Helper.PleaseSelectOption.NameDisplay;
                        }
                        else
                        {
                            OnPropertyChanged("SelectedBank");
                            BankEntry.Text = "";
                        }
                    }
                    // Reassigns the binding context after the list and selection are set.
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // On failure the images and any saved bank are still restored, and SetBankPicker
                // sets the entry text, before the error dialog appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    SetUI_SelectStatusOf();
                    SetUI_SelectProductType();
                    SelectedBank = DataModel.SelectedBank;
                    SetBankPicker();
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, ex);
                });
            }
        }
        /// <summary>
        /// A plain auto-property with no change notification; every writer here calls
        /// OnPropertyChanged for it by hand.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        public async void Bank_Tapped(Object sender, EventArgs e)
        {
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
                await ErrorUtils.ShowErrorDialog(null, ex);
            }
        }
        /// <summary>
        /// Resetting SelectedItem to null lets the same bank be picked again, and the null check at
        /// the top skips the event that this reset raises.
        /// </summary>
        public async void Bank_Selected(Object sender, EventArgs e)
        {
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    DataModel.SelectedBank = SelectedBank;
                    OnPropertyChanged(nameof(SelectedBank));
                    BankEntry.Text = "";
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
        /// <summary>
        /// Grows the list from height 0 to 175 over 250 ms in 16 ms steps, under the animation name
        /// "expand".
        /// </summary>
        async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded)
                {
                    return;
                }

                // True only on Android with an OS version code below 21; a non-numeric code makes
                // Convert.ToInt32 throw, which the catch below handles.
                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
                // The list is given zero height before it becomes visible, so it starts the
                // animation collapsed.
                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;


                var heightAnimation = new Animation(d => BankListView.HeightRequest = d, 0, 175);
                heightAnimation.Commit(this, "expand", 16, 250, null, (arg1, arg2) =>
                {
                    //workaround for scroll bug in API < 21
                    if (cantScroll)
                    {
                        // -1 drops the height request, letting the list take its natural size
                        // instead of the fixed 175.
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

        async void CollapseBankList()
        {
            try
            {
                if (!IsBankListExpanded)
                {
                    return;
                }

                bool cantScroll = Device.RuntimePlatform == Device.Android && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;

                // Shrinks from 175 to 0, whatever height the list actually has.
                var heightAnimation = new Animation(d => BankListView.HeightRequest = d, 175, 0);
                heightAnimation.Commit(this, "collapse", 16, 250, null, (arg1, arg2) =>
                {
                    // The list is hidden only after the shrink has finished, so the shrink can be
                    // seen.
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
