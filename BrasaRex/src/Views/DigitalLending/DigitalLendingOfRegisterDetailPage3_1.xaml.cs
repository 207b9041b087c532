/*
 * Shows one product row per chosen product (one to four) and keeps their entries in the shared
 * RegisterDetailModel.Current.Page3_1 across visits. The constructor builds four
 * ProductUsedInfoView rows, each owning a DataModel with a zero-based Index. The product-count
 * picker hides every row whose Index is at or beyond the chosen count and resets that row's data.
 * On first appearance, Loading restores the picker and the rows from the stored model. Next
 * validates the visible rows and copies them into the model, then captures the screen, sends it
 * with the draft and navigates according to the server's answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailPage3_1 : ContentPage
    {
        /// <summary>
        /// Setter raises PropertyChanged so bindings refresh; the page is its own BindingContext,
        /// so bindings on this page can read it.
        /// </summary>
        bool _isIndicatorRunning = false;
        public bool IsIndicatorRunning
        {
            get
            {
                return _isIndicatorRunning;
            }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        /// <summary>
        /// Stays true until Loading's main-thread block finishes, so the stored model is restored
        /// into the rows only once and later appearances keep what the user typed.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;
        /// <summary>
        /// Each value yields one row whose DataModel.Index is the value minus one, giving indexes 0
        /// to 3.
        /// </summary>
        public List<int> NumberProduct { get; set; } = new List<int>() { 1, 2, 3, 4 };

        /// <summary>
        /// Per-row state held by a ProductUsedInfoView and, after Next, stored by reference in
        /// Page3_1.Products. A new instance starts as a credit card with the apply status set.
        /// </summary>
        public class DataModel
        {
            public int Index { get; set; }
            public BankEntity SelectedBank { get; set; }
            public string ApprovalLimit { get; set; }
            public bool IsStatusOfApproved { get; set; }
            public DigitalLendingType ProductType { get; set; } = DigitalLendingType.CreditCard;
            public bool IsStatusOfApply { get; set; } = true;
        }


        public DigitalLendingOfRegisterDetailPage3_1()
        {
            try
            {
                // CreateDataList must run after InitializeComponent because it fills the testlist
                // layout declared in XAML.
                InitializeComponent();
                CreateDataList();
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on a background task started from OnAppearing, so every change to bound properties
        /// and controls is posted to the main thread.
        /// </summary>
        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Hides and resets the rows beyond the picker's current selection before
                    // SetLayoutInitial fills the remaining rows from the stored model.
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
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Only the first appearance loads, which keeps returns from later pages from
                // overwriting edited rows.
                if (IsFristLoad)
                {
                    Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Clears the rows first, so calling it again replaces every row with a fresh DataModel and
        /// discards the entered data.
        /// </summary>
        public void CreateDataList()
        {
            try
            {
                testlist.Children.Clear();

                foreach (int i in NumberProduct)
                {
                    var data = new DataModel() { Index = i - 1 };
                    testlist.Children.Add(new Custom.ProductUsedInfoView(data));
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds Page3_1 from the screen: the picker text becomes the option's key, value and
        /// both names. Then only the rows inside the count are stored. For example, picker "2"
        /// stores the DataModels with Index 0 and 1 and drops 2 and 3.
        /// </summary>
        private void SetRegisterModel()
        {
            try
            {
                var num = Helper.ObjToStr(picker_numberproduct.SelectedItem);
                RegisterDetailModel.Current.Page3_1.NumberOfProductsOption = new SelectOptionModel() { Key = num, Value = num, NameTh = num, NameEn = num };
                // Cleared before refilling so rows hidden since the last save do not remain in the
                // list.
                RegisterDetailModel.Current.Page3_1.Products.Clear();

                int productCount = Helper.ObjToInt(RegisterDetailModel.Current.Page3_1.NumberOfProductsOption.Value);
                var events = testlist.Children.OfType<Custom.ProductUsedInfoView>();
                foreach (var result in events)
                {
                    if (result.DataModel.Index < productCount)
                    {
                        RegisterDetailModel.Current.Page3_1.Products.Add(result.DataModel);
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Restores the picker from the stored option, then, for each row inside the stored count,
        /// looks up the stored product with the same Index. It adopts that object as the row's
        /// DataModel and pushes its bank, limit, status and type into the row's controls. With an
        /// empty Products list only the picker is set.
        /// </summary>
        private void SetLayoutInitial()
        {
            try
            {
                picker_numberproduct.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(picker_numberproduct.ctrPicker.Items, RegisterDetailModel.Current.Page3_1.NumberOfProductsOption, 0);
                int length = Helper.ObjToInt(RegisterDetailModel.Current.Page3_1.NumberOfProductsOption.Value);

                if (RegisterDetailModel.Current.Page3_1.Products.Count > 0)
                {
                    var events = testlist.Children.OfType<Custom.ProductUsedInfoView>();
                    foreach (var controlView in events)
                    {
                        if (controlView.DataModel.Index < length)
                        {
                            var data = RegisterDetailModel.Current.Page3_1.Products.FirstOrDefault(o => o.Index == controlView.DataModel.Index);
                            if (data != null)
                            {
                                controlView.DataModel = data;
                                controlView.SelectedBank = data.SelectedBank;
                                controlView.SetBankPicker();
                                controlView.SetValue(data.ApprovalLimit);
                                controlView.SetUI_SelectStatusOf();
                                controlView.SetUI_SelectProductType();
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
        /// Also used by Loading with null arguments. For example, choosing 2 shows rows 0 and 1 and
        /// hides rows 2 and 3, resetting their data to the same defaults a new DataModel has.
        /// </summary>
        public void OnChangePickerProductNumber(object sender, EventArgs e)
        {
            try
            {
                int length = Helper.ObjToInt(picker_numberproduct.SelectedItem);

                var events = testlist.Children.OfType<Custom.ProductUsedInfoView>();
                foreach (var controlView in events)
                {
                    // A per-row try lets one failing row be logged without stopping the remaining
                    // rows from being updated.
                    try
                    {
                        controlView.IsVisible = controlView.DataModel.Index < length;
                        if (!controlView.IsVisible)
                        {
                            controlView.SelectedBank = null;
                            controlView.DataModel.SelectedBank = null;
                            controlView.DataModel.ProductType = DigitalLendingType.CreditCard;

                            controlView.DataModel.ApprovalLimit = "";
                            controlView.DataModel.IsStatusOfApproved = false;
                            controlView.DataModel.IsStatusOfApply = true;

                            controlView.SetBankPicker();
                            controlView.SetValue(controlView.DataModel.ApprovalLimit);
                            controlView.SetUI_SelectStatusOf();
                            controlView.SetUI_SelectProductType();
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);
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
        /// Checks only the visible rows, in order. A bank is always required, but an approval limit
        /// only when the row is marked approved. The first failure shows an alert and returns
        /// before anything is saved.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                int length = Helper.ObjToInt(picker_numberproduct.SelectedItem);

                var events = testlist.Children.OfType<Custom.ProductUsedInfoView>();
                foreach (var controlView in events)
                {
                    if (controlView.DataModel.Index < length)
                    {
                        if (!controlView.ValidateBankPicker())
                        {
                            await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_3_1_bankx_owner_product_header, DigitalLendingResources.accept);
                            return;
                        }
                        if (controlView.DataModel.IsStatusOfApproved)
                        {
                            if (!controlView.ValidateEntryLimitApprove())
                            {
                                await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_3_1_limit_approve_header, DigitalLendingResources.accept);
                                return;
                            }
                        }
                    }
                }

                // The validation returns also pass through the finally block, so RemoveWaitingSign
                // runs on every path out of this method.
                FullWaitingSign.ShowWaitingSign(this);

                SetRegisterModel();

                // The capture is taken after SetRegisterModel, and the same image data is both
                // saved to the album and uploaded with the draft.
                var imageView = DependencyService.Get<ICaptureService>().ToImageData(this.CaptureScreen);
                try
                {
                    // An album failure is only logged, so the draft upload continues without it.
                    await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(imageView, "Dalviro");
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                // Save point 6 is recorded before the request and sent with it.
                RegisterDetailModel.Current.LatestSavePoint = 6;

                /// SaveDraft
                var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId,
                    RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId,
                    imageView, 1, "PLNECDG001D0016");
                if (result.IsError())
                {
                    // On this specific error code the save point is set back to 3 and the draft is
                    // saved locally. The user is then told the documents are incomplete and sent
                    // to the document request page.
                    if (result.ErrorCode == "M0361")
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                        await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage(), 2);
                    }
                    else
                        await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    // The result value is split on '|': the first token is the draft id and the
                    // second a page id. Missing tokens give empty strings, for example "A7" gives
                    // draftId "A7" and pageId "".
                    var tokens = Helper.Trim(result.ResultValue).Split('|');
                    var draftId = (tokens?.Length > 0) ? Helper.Trim(tokens[0]) : "";
                    var pageId = (tokens?.Length > 1) ? Helper.Trim(tokens[1]) : "";

                    // An existing draft id is kept; the returned one is only taken when none is
                    // stored yet.
                    if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                    {
                        RegisterDetailModel.Current.DraftId = draftId;
                    }
                    // The local draft is saved after the draft id is settled, so it includes the
                    // id returned by the server.
                    RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage4());
                }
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
    }
}
