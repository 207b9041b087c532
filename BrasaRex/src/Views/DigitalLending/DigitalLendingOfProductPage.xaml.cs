/*
 * Shows the lending products a user can apply for, grouped by company, and starts an application
 * when one is tapped. The constructor flattens the company groups passed in into Product, with one
 * DataModel per company holding only products whose IsCanApply is true; companies left with no
 * products are dropped. OnAppearing binds that collection to listView on the main thread.
 * Selecting a row resets the shared RegisterDetailModel.Current for the chosen product. It then
 * either runs the NCB check flow when Helper.IsTestCapture is set, or restores the saved draft
 * from SQLite and opens the register page.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.CreditCard;
using BrasaRex.Views.DigitalLending.IFin;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.DigitalLending.IFin.IFinModel;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfProductPage : ContentPage
    {
        /// <summary>
        /// Grouped items for listView. CreateChoice fills it once in the constructor, before
        /// InitializeComponent, but it becomes ItemsSource only in Loading.
        /// </summary>
        private ObservableCollection<DataModel> Product { get; set; } =
             new ObservableCollection<DataModel>();

        private string _textTitle;
        /// <summary>
        /// Set once the announcement popup is queued, so the popup appears at most once per page
        /// instance even though OnAppearing runs each time the page comes back into view.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Raises OnPropertyChanged so XAML bound through BindingContext = this picks up the title
        /// chosen by SetTitle.
        /// </summary>
        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                OnPropertyChanged("TextTitle");
            }
        }

        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }

        /// <summary>
        /// groupModel is read only during construction. Any exception is logged by
        /// Helper.DebugError and swallowed, so the page is still built, possibly with an empty or
        /// partial list.
        /// </summary>
        public DigitalLendingOfProductPage(ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> groupModel)
        {
            try
            {
                // Can run before InitializeComponent because it touches only Product and no XAML
                // element.
                CreateChoice(groupModel);

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                SetTitle();

                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Started on a background task from OnAppearing and never awaited. Both UI updates are
        /// queued with BeginInvokeOnMainThread rather than run inline. The finally block therefore
        /// removes the waiting sign as soon as they are queued, not after the list is drawn. The
        /// catch only sees errors from the queuing and the waiting-sign calls.
        /// </summary>
        private async Task Loading()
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
                    listView.ItemsSource = Product;

                    BindingContext = this;

                    IsIndicatorRunning = false;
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

        /// <summary>
        /// Reads ApplyType from the shared RegisterDetailModel.Current during construction. Any
        /// value other than CreditCard, including Loan, gets the loan title.
        /// </summary>
        private void SetTitle()
        {
            switch (RegisterDetailModel.Current.ApplyType)
            {
                case DigitalLendingType.Loan:
                    TextTitle = DigitalLendingResources.digital_lending_for_loan_product;
                    break;
                case DigitalLendingType.CreditCard:
                    TextTitle = DigitalLendingResources.digital_lending_for_creditcard_product;
                    break;
                default:
                    TextTitle = DigitalLendingResources.digital_lending_for_loan_product;
                    break;
            }
        }

        /// <summary>
        /// Example: two groups holding three companies, one of which has no product with IsCanApply
        /// true, give Product two DataModel entries. LoadChoice returns an empty group for that
        /// company and the Count check drops it. If an exception occurs part way through, the
        /// groups added so far stay in Product.
        /// </summary>
        private void CreateChoice(ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> groupModel)
        {
            try
            {
                // Cleared first so that a repeat call doesn't append duplicate groups.
                Product.Clear();

                foreach (var item in groupModel)
                {
                    foreach (var detail in item)
                    {
                        var _dat = LoadChoice(detail.Companny);
                        if (_dat.Count > 0)
                        {
                            Product.Add(_dat);
                        }
                    }
                }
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
                // Logs a page view on every appearance, including when returning from a pushed
                // page.
                PrinoMex.Current.PostPageView("iFinProductList", "ApplyIFin");

                // Fire-and-forget, so OnAppearing returns before the list is bound.
                Task.Run(Loading);
                if (PrinoMex.Current.IsAnnouncedIFin && !isLoaded)
                {
                    // The popup push runs on a thread-pool task. isLoaded is set right away
                    // without waiting for it, so a later appearance can't queue a second popup.
                    Task.Run(async () =>
                    {
                        await PopupNavigation.Instance.PushAsync(new DigitalLendingAnnouncementPage(), false);
                    });
                    isLoaded = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// This is an async void event handler, so every path catches its own exceptions. Errors go
        /// to Helper.DebugError and then to an error dialog, shown after the waiting sign is
        /// removed.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Ignores selections that are not product rows, including the null produced when
                // listView.SelectedItem is cleared below.
                if (!(e.SelectedItem is DataDetailModel model))
                    return;

                if (model.ApplyType == DigitalLendingType.Loan)
                    PrinoMex.Current.PostEvent("ApplyIFin", "ClickKrungIFinProduct", "Y");
                // An unappliable credit card product opens the confirm-profile error page with
                // FromCreditCardDuplicate. Because this check comes before the reset below, the
                // shared registration state stays untouched.
                if (model.ApplyType == DigitalLendingType.CreditCard && model.Product.IsCanApply == false)
                {
                    await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardDuplicate, "", ""));
                    return;
                }

                FullWaitingSign.ShowWaitingSign(this);

                // Resets the shared registration state so nothing from an earlier application
                // carries into this one. ClearByCase then runs for the newly set ApplyType, so
                // ApplyType must be assigned before that call.
                RegisterDetailModel.Current.LatestSavePoint = 1;
                RegisterDetailModel.Current.ApplyType = model.ApplyType;
                RegisterDetailModel.Current.Product = model.Product;
                RegisterDetailModel.Current.DraftId = "";
                RegisterDetailModel.Current.CustomerProfile = new DTO.DigitalLending.DGLCustomerProfileEntity();
                RegisterDetailModel.Current.NCBRefNo = "";
                RegisterDetailModel.Current.NCBTerms = "";
                RegisterDetailModel.Current.NCBRefDateTime = null;
                RegisterDetailModel.Current.OTPRefNo = "";
                RegisterDetailModel.Current.OTPPassword = "";
                RegisterDetailModel.Current.ConfirmProfileData = new ConfirmProfileDataModel();
                RegisterDetailModel.Current.DraftFileModel = new RegisterDraftHelper.DraftFileModelJSON();

                RegisterDetailModel.Current.ClearByCase(RegisterDetailModel.Current.ApplyType);
                // The test-capture path skips the draft restore and the register page. It goes
                // straight to the NCB data request and the terms preload, then returns before the
                // normal path.
                if (Helper.IsTestCapture)
                {
                    DTO.NCBEntity _queryData;

                    if(model.ApplyType == DigitalLendingType.CreditCard)
                    {
                        _queryData = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();
                    }
                    else
                    {
                        _queryData = await PrinoMex.Current.Connection.DigitalLending_GetNCBData();
                    }
                    // On an error response the dialog is shown but the flow continues, and
                    // NCBRefNo and NCBTerms keep the empty strings set above.
                    if (_queryData.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, _queryData);
                    }
                    else
                    {
                        RegisterDetailModel.Current.NCBRefNo = Helper.Trim(_queryData.NCBRunningID);
                        RegisterDetailModel.Current.NCBTerms = Helper.Trim(_queryData.NCBTerms);
                    }

                    if(model.ApplyType == DigitalLendingType.CreditCard)
                    {
                        // Credit cards preload the terms from the product's NCBEconsentDisplay,
                        // not from the NCBTerms just fetched. A failed preload replaces the
                        // navigation stack with an error result page.
                        if (!await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5))
                        {
                            // Only a credit card from the company with code "ZENVARO" gets the
                            // thaionly resource strings. Every other company gets the standard
                            // error strings.
                            bool _isThaiBoatOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard
                                && RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                                ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                _isThaiBoatOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title,
                                _isThaiBoatOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                                null,
                                _isThaiBoatOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                                _isThaiBoatOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                                _isThaiBoatOnly ? DigitalLendingResources.register_result_back_to_main_page_thaionly : DigitalLendingResources.register_result_back_to_main_page,
                                false), 1);
                        }
                        else
                        {
                            await Navigation.PushAsync(new DigitalLendingOfCreditCardWaitingPage());
                        }
                    }
                    else
                    {
                        // Loans preload the NCBTerms returned by the query, which is empty if that
                        // query failed. A failed preload shows the result page with the standard
                        // strings only.
                        if (!await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.NCBTerms, 5))
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRegisterResultPage(
                                ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                DigitalLendingResources.register_result_error_title,
                                DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                                null,
                                DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                                DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                                DigitalLendingResources.register_result_back_to_main_page,
                                false), 1);
                        }
                        else
                        {
                            await Navigation.PushAsync(new DigitalLendingOfWaitingPage());
                        }
                    }

                    // Clearing the selection lets the same row be tapped again, since the handler
                    // fires only when the selected item changes.
                    listView.SelectedItem = null;
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                }

                // The draft ID must be stored in IFinModel.Instance before ReadDataFromSQLite
                // runs, because that method filters saved drafts by Instance.DraftId. Its return
                // value isn't used here.
                var getDraftID = IFinHelper.GetDraftIDFromSQLite();
                IFinModel.Instance.DraftId = getDraftID;
                ReadDataFromSQLite();

                await Navigation.PushAsync(new DigitalLendingOfRegisterPage(model));
                listView.SelectedItem = null;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Restores the newest saved draft for IFinModel.Instance.DraftId into
        /// IFinSaveDraftModel.Instance and IFinDraftModel.Current, and returns its save point. It
        /// returns 0 when the table is empty or on any exception. That includes the case where no
        /// row matches the draft ID: saveItem is then null and reading SaveData throws. It returns
        /// 1, restoring nothing, when the checksum of SaveData doesn't equal the stored Code.
        /// </summary>
        int ReadDataFromSQLite()
        {          
            try
            {
                IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
                var access = new IFinDataAccess();
                var draftData = access.ConnectDBGetItems();

                if (draftData.Count() == 0)
                    return 0;
                // Example: rows for the current draft with LastSavePoint 2 and 5 yield the row
                // with 5, because the list is sorted in descending order before filtering.
                var saveItem = draftData.OrderByDescending(a => a.LastSavePoint).Where(a => a.DraftID == Instance.DraftId).ToList().FirstOrDefault();

                var getChecksum = IFinHelper.IFinCalculateChecksum(saveItem.SaveData);
                var GetLastSavePoint = 1;
                // Only data whose checksum matches is deserialized. Its fields are copied one by
                // one into the existing singleton rather than replacing the instance.
                if (getChecksum == saveItem.Code)
                {
                    var resultAll = JsonConvert.DeserializeObject<IFinSaveDraftModel>(saveItem.SaveData);

                    IFinSaveDraftModel.Instance.saveAllPageDataModel = resultAll.saveAllPageDataModel;
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel = resultAll.ESignSaveAllDataModel;
                    IFinSaveDraftModel.Instance.IFInLOV = resultAll.IFInLOV;
                    IFinSaveDraftModel.Instance.ESigLovSEJob = resultAll.ESigLovSEJob;
                    IFinSaveDraftModel.Instance.ESigLovSAJob = resultAll.ESigLovSAJob;
                    IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = resultAll.IFinESignatureCustomerMetrix;
                    // The photo document list is taken from the restored draft's IFinDetailsModel.
                    IFinDraftModel.Current.TakePhotoDocList = resultAll.IFinDetailsModel.TakePhotoDocList;
                    GetLastSavePoint = saveItem.LastSavePoint;
                }
                return GetLastSavePoint;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Wraps one company's applicable products in a group headed by CompanyNameThEn. The group
        /// is empty when none of the company's products can be applied.
        /// </summary>
        private DataModel LoadChoice(DTO.DigitalLending.DGLProductCompanyEntity data)
        {
            DataModel _dat = new DataModel()
            {
                GroupHeader = data.CompanyNameThEn,
            };

            var _genData = RealData(data);

            foreach (var item in _genData)
            {
                _dat.Add(item);
            }

            return _dat;
        }

        /// <summary>
        /// The apply type and default card images are worked out once per company and shared by all
        /// its rows. Products with IsCanApply false are skipped, so they never reach the list.
        /// </summary>
        private List<DataDetailModel> RealData(DTO.DigitalLending.DGLProductCompanyEntity data)
        {
            List<DataDetailModel> _dat = new List<DataDetailModel>();

            string _company = data.CompanyNameThEn;
            DigitalLendingType _applyType = data.ConvertToDigitalLendingType();
            var _defaultCardImage = Helper.GetDefaultCardImage(_applyType);
            var _defaultCardImageNative = Helper.GetDefaultCardImageNative(_applyType);

            foreach (var item in data.Products.Product)
            {
                if (!item.IsCanApply)
                    continue;

                // CompanyName and GroupTitle both hold the company name. WebViewSourceImage comes
                // from Helper.GetWebViewSourceImage, given the product image and the native
                // default image.
                DataDetailModel _dataDetailModel = new DataDetailModel()
                {
                    ApplyType = _applyType,
                    Product = item,
                    CompanyName = data.CompanyNameThEn,
                    GroupTitle = _company,
                    Title = item.NameDisplayThEn,
                    Image = ImageSource.FromResource(_defaultCardImage),
                    WebViewSourceImage = Helper.GetWebViewSourceImage(item.ProductImg, _defaultCardImageNative)
                };

                _dat.Add(_dataDetailModel);
            }

            return _dat;
        }

        /// <summary>
        /// One list group: the collection holds the rows, and GroupHeader holds the company name
        /// shown above them.
        /// </summary>
        public class DataModel : ObservableCollection<DataDetailModel>
        {
            public string GroupHeader { get; set; }
        }

        public class DataDetailModel
        {
            public string CompanyName { get; set; }
            public string GroupTitle { get; set; }
            public string Title { get; set; }
            public string Detail { get; set; }
            public string DetailBold { get; set; }
            public ImageSource Image { get; set; }
            public WebViewSource WebViewSourceImage { get; set; }
            /// <summary>
            /// Defaults to Loan, but RealData sets it to the company's converted apply type for
            /// every row it builds.
            /// </summary>
            public DigitalLendingType ApplyType { get; set; } = DigitalLendingType.Loan;
            public DTO.DigitalLending.DGLProductEntity Product { get; set; }
        }
    }
}
