/*
 * Drives one step of a credit-card lending registration, where the user says how many existing
 * credit products they hold and enters the bank and approval limit for each. The constructor
 * builds one ProductUsedInfoCreditCardView row per numeric picker option, and each row gets a
 * zero-based Index. A row counts as in use when its Index is below the picked count. On first
 * appearance, Loading resets the rows and then restores saved values from the shared
 * RegisterDetailModel.Current. Next validates the rows in use, copies them into that shared model,
 * saves a server draft at save point 7 and picks the next page from the model's flags and the
 * response.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailPage4_1 : ContentPage
    {
        /// <summary>
        /// Data for one product row; the host page and the row view share the same instance, so
        /// edits in the row land here.
        /// </summary>
        public class DataModel
        {
            /// <summary>
            /// Zero-based row position; the picker value "1" makes Index 0, and rows with Index
            /// below the picked count are treated as in use.
            /// </summary>
            public int Index { get; set; }
            public DigitalLendingType ProductType { get; set; } = DigitalLendingType.CreditCard;
            public BankEntity SelectedBank { get; set; }
            public string ApprovalLimit { get; set; }
        }
        private bool _isIndicatorRunning;
        /// <summary>
        /// Raises OnPropertyChanged because the page is its own BindingContext, so bound indicator
        /// controls refresh when Loading toggles it.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }
        /// <summary>
        /// Picker items: a localized "none" label followed by "1", "2" and "3"; CreateDataList
        /// builds rows from the numeric entries.
        /// </summary>
        public List<string> NumberProduct { get; set; }
        /// <summary>
        /// Stays true until the main-thread block queued by Loading runs, so the reset-and-restore
        /// happens only on the first appearance.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;

        bool thaiOnly;
        public DigitalLendingOfCreditCardRegisterDetailPage4_1()
        {
            // True only for credit-card applications whose product has one fixed company code; a
            // null Product gives false through ?. and the default English-or-Thai resources are
            // used.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";

            try
            {
                InitializeComponent();

                // Must be filled before CreateDataList, which iterates it; the "none" text chosen
                // here must match the one CreateDataList skips.
                NumberProduct = new List<string>() { thaiOnly ? DigitalLendingCreditCardResources.registerdetail_page4_1_none_thaionly : DigitalLendingCreditCardResources.registerdetail_page4_1_none , "1", "2", "3" };

                // Rows are created once, here, for indices 0, 1 and 2; later picker changes only
                // show, hide or reset them.
                CreateDataList();

                NavigationPage.SetHasNavigationBar(this, false);

                if(thaiOnly)
                {
                    BackNavigationBar.Text = DigitalLendingCreditCardResources.back_thaionly;
                    TitleLabel.Text = DigitalLendingCreditCardResources.registerdetail_page4_1_main_title_thaionly;
                    DetailLabel.Text = DigitalLendingCreditCardResources.registerdetail_page4_1_main_detail_thaionly;
                    NumberLabel.Text = DigitalLendingCreditCardResources.registerdetail_page4_1_numberproduct_header_thaionly;
                    NextButton.Text = DigitalLendingCreditCardResources.next_thaionly;
                }

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Runs through Task.Run, off the UI thread, so every control change is marshalled with
        /// BeginInvokeOnMainThread.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => { IsIndicatorRunning = true; });

                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Rows are reset with the picker's current value first, and saved values are
                    // restored afterwards, so the reset cannot wipe what SetLayoutInitial
                    // restores.
                    OnChangePickerProductNumber(null, null);

                    SetLayoutInitial();

                    IsFristLoad = false;

                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        #region Common Attributes
        /// <summary>
        /// Number of upcoming Scrolled events during which a jump back to the top is undone;
        /// SaveScrollPosition sets it to 10.
        /// </summary>
        int _scrollingOnLayoutChange = 0;
        /// <summary>
        /// Last scroll offset recorded before a row's layout changed.
        /// </summary>
        double _lastScrollPosY = 0;

        /// <summary>
        /// Wired to every row's SaveScrollPosition event; offsets of 1 or less are ignored, so
        /// being at the top never arms the restore.
        /// </summary>
        public void SaveScrollPosition(object sender, EventArgs e)
        {
            if (ScrollViewPage.ScrollY > 1)
            {
                _lastScrollPosY = ScrollViewPage.ScrollY;
                _scrollingOnLayoutChange = 10;
            }
        }
        #endregion

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Later appearances, such as returning from the next page, skip Loading so rows
                // keep what the user entered.
                if (IsFristLoad)
                {
                    Task.Run(Loading);
                }

                // While the counter is positive, each scroll event uses it up by one; if the view
                // has snapped to the top, it returns to the saved offset without animation. For
                // example, after saving Y=300, the next 10 scroll events are watched.
                ScrollViewPage.Scrolled += (sender, e) =>
                {
                    if (_scrollingOnLayoutChange > 0)
                    {
                        if (Math.Abs(ScrollViewPage.ScrollY) < 1)
                        {
                            ScrollViewPage.ScrollToAsync(0, _lastScrollPosY, false);
                        }
                        _scrollingOnLayoutChange--;
                    }
                };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        public void CreateDataList()
        {
            try
            {
                // Clearing first keeps a repeat call from adding a second set of rows.
                testlist.Children.Clear();

                string none = thaiOnly ? DigitalLendingCreditCardResources.registerdetail_page4_1_none_thaionly : DigitalLendingCreditCardResources.registerdetail_page4_1_none;

                foreach (var item in NumberProduct)
                {
                    // The "none" entry is skipped, matched case-insensitively; each other entry is
                    // turned into an integer and moved to zero-based form.
                    if (!none.Equals(item, StringComparison.OrdinalIgnoreCase))
                    {
                        var index = Helper.ObjToInt(item);
                        var layout = new ProductUsedInfoCreditCardView(new DataModel() { Index = index - 1 });
                        layout.SaveScrollPosition += SaveScrollPosition;
                        testlist.Children.Add(layout);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Stores the picked text as the option (key, value and both names all the same text), then
        /// rebuilds Products from the rows in use. For example, "2" adds the DataModel instances of
        /// rows 0 and 1, not copies of them.
        /// </summary>
        private void SetRegisterModel()
        {
            try
            {
                var value = Helper.ObjToStr(picker_numberproduct.SelectedItem);
                RegisterDetailModel.Current.CreditCardPage4_1.NumberOfProductsOption = new SelectOptionModel { Key = value, Value = value, NameTh = value, NameEn = value };
                // Cleared first so a smaller count, or rows no longer in use, leave no stale
                // entries.
                RegisterDetailModel.Current.CreditCardPage4_1.Products.Clear();
                var value_cnt = Helper.ObjToInt(RegisterDetailModel.Current.CreditCardPage4_1.NumberOfProductsOption.Value);
                foreach (var item in testlist.Children.OfType<ProductUsedInfoCreditCardView>())
                {
                    if (item.DataModel.Index < value_cnt)
                    {
                        RegisterDetailModel.Current.CreditCardPage4_1.Products.Add(item.DataModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Selects the saved option in the picker, falling back to index 0, then fills each in-use
        /// row from the saved product that has the same Index.
        /// </summary>
        private void SetLayoutInitial()
        {
            try
            {
                picker_numberproduct.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_numberproduct.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4_1.NumberOfProductsOption, 0);
                var value_cnt = Helper.ObjToInt(RegisterDetailModel.Current.CreditCardPage4_1.NumberOfProductsOption.Value);
                // With no saved products the rows keep the blank values set by the earlier reset.
                if (RegisterDetailModel.Current.CreditCardPage4_1.Products.Count > 0)
                {
                    foreach (var item in testlist.Children.OfType<ProductUsedInfoCreditCardView>())
                    {
                        if (item.DataModel.Index < value_cnt)
                        {
                            var models = RegisterDetailModel.Current.CreditCardPage4_1.Products.FirstOrDefault(o => o.Index == item.DataModel.Index);
                            if (models != null)
                            {
                                // The row takes the saved instance itself, so later edits go
                                // straight into the shared model's list; then the bank picker and
                                // limit entry are refreshed from it.
                                item.DataModel = models;
                                item.SelectedBank = models.SelectedBank;
                                item.SetBankPicker();
                                item.SetValue(models.ApprovalLimit);
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rows below the picked count are reset (bank cleared, limit emptied, type set back to
        /// CreditCard) and shown, and the others are hidden without being cleared. For example,
        /// picking "2" resets and shows rows 0 and 1 and hides row 2. Any change of count therefore
        /// clears the values in the rows that stay in use.
        /// </summary>
        public void OnChangePickerProductNumber(object sender, EventArgs e)
        {
            try
            {
                var value = Helper.ObjToInt(picker_numberproduct.SelectedItem);

                foreach (var item in testlist.Children.OfType<ProductUsedInfoCreditCardView>())
                {
                    // A per-row try lets one failing row be logged without stopping the rest.
                    try
                    {
                        bool b = item.DataModel.Index < value;

                        if (b)
                        {
                            item.SelectedBank = null;
                            item.DataModel.SelectedBank = null;
                            item.DataModel.ProductType = DigitalLendingType.CreditCard;

                            item.DataModel.ApprovalLimit = "";
                            item.SetBankPicker();
                            item.SetValue(item.DataModel.ApprovalLimit);
                        }

                        item.IsVisible = b;
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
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

        /// <summary>
        /// Validates the in-use rows, saves the page to the shared model, saves a server draft and
        /// navigates on the result.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var value_cnt = Helper.ObjToInt(picker_numberproduct.SelectedItem);
                // Stops at the first invalid row, with the bank checked before the limit; the
                // alert text joins a generic prompt with the field header.
                foreach (var item in testlist.Children.OfType<ProductUsedInfoCreditCardView>())
                {
                    if (item.DataModel.Index < value_cnt)
                    {
                        if (!item.ValidateBankPicker())
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + DigitalLendingCreditCardResources.registerdetail_page4_1_bank_owner_product_header_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                return;
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + DigitalLendingCreditCardResources.registerdetail_page4_1_bank_owner_product_header, DigitalLendingCreditCardResources.accept);
                                return;
                            }
                        }

                        if (!item.ValidateEntryLimitApprove())
                        {
                            if (thaiOnly)
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + DigitalLendingCreditCardResources.registerdetail_page4_1_limit_approve_header_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                                return;
                            }
                            else
                            {
                                await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + DigitalLendingCreditCardResources.registerdetail_page4_1_limit_approve_header, DigitalLendingCreditCardResources.accept);
                                return;
                            }
                        }
                    }
                }

                // The waiting sign is shown only after validation has passed.
                FullWaitingSign.ShowWaitingSign(this);

                // Must run before the draft save so the saved draft contains this page's products.
                SetRegisterModel();

                // Marks this step as save point 7 for the server draft, which is keyed by apply
                // type, product id and draft id.
                RegisterDetailModel.Current.LatestSavePoint = 7;
                var response = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType
                    , RegisterDetailModel.Current.Product.ProductId
                    , RegisterDetailModel.Current.LatestSavePoint
                    , RegisterDetailModel.Current.DraftId, null, 1, null);
                if (response.IsError())
                {
                    // For this one error code, the save point drops to 3, a local draft is kept,
                    // the user is told the documents are incomplete, and the document request page
                    // replaces part of the navigation stack.
                    if (response.ErrorCode == "M0361")
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                        await DisplayAlert(null, thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed
                            , thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, response);
                    return;
                }

                // The result is split on '|', and its first field is the draft id; for example,
                // "D100|x" gives "D100".
                var strdata = Helper.Trim(response.ResultValue).Split(new[] { '|' });
                var draftid = strdata != null && strdata.Length > 0 ? Helper.Trim(strdata[0]) : "";
                if(strdata != null && strdata.Length > 1) Helper.Trim(strdata[1]);

                // An existing draft id is never overwritten; only an empty one takes the server's
                // value.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = draftid;
                }
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                // Page 5 follows only when an additional card was requested and not also declined;
                // otherwise the flow goes to NCB consent.
                if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage5());
                }
                else
                {
                    // NCB reference number and terms are fetched only when the product has no
                    // consent display text; a failed fetch shows the error on the main thread and
                    // stops here.
                    if(string.IsNullOrEmpty(RegisterDetailModel.Current.Product.NCBEconsentDisplay))
                    {
                        var responseData = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();
                        if (responseData.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, responseData);
                            });

                            FullWaitingSign.RemoveWaitingSign(this);
                            return;
                        }

                        RegisterDetailModel.Current.NCBRefNo = Helper.Trim(responseData.NCBRunningID);
                        RegisterDetailModel.Current.NCBTerms = Helper.Trim(responseData.NCBTerms);
                    }

                    // If loading the "ncb" term content with the product's display value and
                    // argument 5 returns false, a result error page replaces the stack; otherwise
                    // the confirm page is pushed.
                    if (!await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5))
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png")
                            , thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title, thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message1, null, thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message3, thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message4, thaiOnly ? DigitalLendingResources.register_result_back_to_main_page_thaionly : DigitalLendingResources.register_result_back_to_main_page, false)
                            , 1);
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailConfirmPage());
                    }
                }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // The waiting sign is removed before the error dialog so the dialog isn't covered
                // by it.
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
