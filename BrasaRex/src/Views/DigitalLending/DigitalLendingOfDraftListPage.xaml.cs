/*
 * Lists the user's saved digital-lending application drafts and lets the user resume or delete
 * one. Each time the page appears, Loading fetches the drafts from RegisterDraftHelper into the
 * shared RegisterDetailModel.Current, and CreateChoice turns each draft into a DataDetailModel row
 * bound to listView. Selecting a row replaces RegisterDetailModel.Current with a model built from
 * that draft. It then looks the product up again, first in the mobile product list and then in the
 * web list, validates the customer profile with the server, and pushes either an error page or the
 * next registration step. Deleting removes the draft locally, or on the server first when it has a
 * DraftId, then reloads and rebuilds the list the same way. The static RegisterDetailModel.Current
 * carries the state that the pages this one pushes read afterwards.
 */
using BrasaRex.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models;
using BrasaRex.SAL;
using BrasaRex.DTO;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.CreditCard;
using BrasaRex.Views.Custom;
using SkiaSharp.Views.Forms;
using static BrasaRex.Views.DigitalLending.RegisterDraftHelper;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfDraftListPage : ContentPage
    {
        /// <summary>
        /// Backing field for the page title. The setter raises PropertyChanged because the page is
        /// its own BindingContext, so the XAML binding refreshes.
        /// </summary>
        private string _textTitle;
        public string TextTitle
        {
            set
            {
                _textTitle = value;
                OnPropertyChanged("TextTitle");
            }
            get
            {
                return _textTitle;
            }
        }

        /// <summary>
        /// Bound flag for the activity indicator. Loading sets it to true when it starts and back
        /// to false on the main thread once the list has been rebuilt.
        /// </summary>
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
            get
            {
                return _isIndicatorRunning;
            }
        }

        /// <summary>
        /// One row of the draft list. It keeps the source draft in DraftDetailModel, so OnSelection
        /// and Delete_Clicked can get from the tapped row back to the raw draft.
        /// </summary>
        public class DataDetailModel
        {
            public string Title { set; get; }
            public string Detail { set; get; }
            public string DetailBold { set; get; }
            public ImageSource Image { set; get; }
            public WebViewSource WebViewSourceImage { set; get; }
            public DraftDetailModelJSON DraftDetailModel { set; get; }
        }

        /// <summary>
        /// A single collection instance is reused for the page's lifetime. CreateChoice clears and
        /// refills it and does not replace it.
        /// </summary>
        private ObservableCollection<DataDetailModel> DraftList { set; get; } = new ObservableCollection<DataDetailModel>();

        /// <summary>
        /// Hides the navigation bar and sets the title and back-button text before any data loads.
        /// Failures here are only logged and never shown to the user.
        /// </summary>
        public DigitalLendingOfDraftListPage()
        {
            try
            {
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // SetTitle reads RegisterDetailModel.Current.ApplyType, so the shared model is
                // expected to exist when this page is constructed. If it is missing, the exception
                // is only logged.
                SetTitle();

                // Binds the XAML to this page's own TextTitle and IsIndicatorRunning properties.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Runs on a thread-pool task started by OnAppearing, so every UI change is marshalled to
        /// the main thread. BeginInvokeOnMainThread only queues its work, so the finally block can
        /// remove the waiting sign before the queued reload and CreateChoice have run.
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

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The fetched list is stored on the shared model rather than locally.
                    // CreateChoice reads it from there, and Delete_Clicked later passes the same
                    // list to DeleteDraftList.
                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();

                    await CreateChoice();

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
        /// The title is always the same resource string. Only the back-button label changes:
        /// credit-card applications get the credit-card resource, and every other apply type gets
        /// the general one.
        /// </summary>
        private void SetTitle()
        {
            TextTitle = BrasaRex.Resources.DigitalLendingResources.digital_lending_for_loan_product_registered;

            if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
            {
                BackButton.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.back;
            }
            else
            {
                BackButton.Text = BrasaRex.Resources.DigitalLendingResources.back2lang;
            }
        }

        /// <summary>
        /// Rebuilds DraftList from RegisterDetailModel.Current.ResponseDraftDataList.DataList. Each
        /// row takes its title from the product display name. Its detail is "Saved " plus the
        /// formatted save time, or an empty string when SaveDateTime is null; for example, a draft
        /// never saved with a time shows no detail line. The row image is the embedded default card
        /// image for the draft's apply type. The web-view image comes from the product image, with
        /// the native default passed as its fallback.
        /// </summary>
        private async Task CreateChoice()
        {
            DraftList?.Clear();

            try
            {
                // If DataList is null, the foreach throws. The catch then shows an error dialog
                // and skips updating NoDataLabel, while the finally still binds whatever rows were
                // added.
                foreach (DraftDetailModelJSON draft in RegisterDetailModel.Current.ResponseDraftDataList.DataList)
                {
                    string defaultCardImage = Helper.GetDefaultCardImage(draft.ApplyType);
                    string defaultCardImageNative = Helper.GetDefaultCardImageNative(draft.ApplyType);

                    DraftList?.Add(new DataDetailModel()
                    {
                        DraftDetailModel = draft,

                        Title = draft.Product.NameDisplayThEn,

                        Detail = (draft.SaveDateTime == null) ? "" : ("Saved " + draft.SaveDateTime.Value.ToDateTimeStringFormat()),

                        Image = ImageSource.FromResource(defaultCardImage),

                        WebViewSourceImage = Helper.GetWebViewSourceImage(draft.Product.ProductImg, defaultCardImageNative),
                    });
                }

                // The "no data" label shows only when no row was added. Example: zero drafts gives
                // Count 0, so the label is visible.
                NoDataLabel.IsVisible = DraftList?.Count == 0;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);

                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Setting ItemsSource to null and then back to the same collection forces the
                // ListView to re-read every row, even though the instance has not changed.
                listView.ItemsSource = null;
                listView.ItemsSource = DraftList;
            }
        }

        /// <summary>
        /// Runs every time the page becomes visible, including when the user comes back from a page
        /// pushed by OnSelection. This way the list reflects drafts saved or removed elsewhere.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Loading is started without being awaited, so the page appears at once. Loading
                // handles its own exceptions in its try/catch.
                _ = Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Resumes the tapped draft. It rebuilds the shared registration model from the draft,
        /// re-resolves the product, and validates the customer profile on the server. It then
        /// pushes either an error page or the registration step chosen from the apply type and the
        /// saved progress. Clearing SelectedItem in the finally block fires this handler again with
        /// a null item, which the type check skips, and lets the same row be tapped again.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is DataDetailModel model)
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    // The shared model is replaced by one built from the draft, then cleared
                    // according to its own ApplyType. Every later step and every page pushed from
                    // here reads this instance.
                    RegisterDetailModel.Current = RegisterDraftHelper.ConvertToRegisterDetailModel(model.DraftDetailModel);
                    RegisterDetailModel.Current.ClearByCase(RegisterDetailModel.Current.ApplyType);

                    // Only loan drafts get a pre-check. If the breaker menu list contains an entry
                    // with ID "41", the closed-menu message is shown and the handler stops.
                    // SingleOrDefault throws if more than one entry has that ID, and the outer
                    // catch then only logs the error.
                    switch (RegisterDetailModel.Current.ApplyType)
                    {
                        case DigitalLendingType.Loan:

                            if (PrinoMex.Current.BreakerMenuList?.BreakerMenus?.SingleOrDefault(m => m.ID == "41") != null)
                            {
                                // The alert is queued on the main thread and not awaited, so the
                                // waiting sign is removed and the handler returns straight away.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert("", PrinoMex.Current.IFinMessageCloseMenu, BrasaRex.Resources.DigitalLendingResources.accept);
                                });

                                FullWaitingSign.RemoveWaitingSign(this);

                                return;
                            }

                            break;
                    }

                    try
                    {
                        // The product is looked up again instead of trusting the draft's copy. The
                        // lookup finds the company whose DGLCompanyCode matches the draft's
                        // CompanyCode, ignoring case, and then a product with the same ProductId
                        // that has IsCanApply set. Any exception during a lookup, such as a null
                        // list, is swallowed and leaves product null.
                        DGLProductEntity product = null;

                        try
                        {
                            DGLProductCompanyList dglProductCompanyList = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct(UserEnum.Mobile);
                            product = dglProductCompanyList.ProductCompany.FirstOrDefault(o => o.DGLCompanyCode.Equals(RegisterDetailModel.Current.Product.CompanyCode, StringComparison.OrdinalIgnoreCase))?.Products?.Product.FirstOrDefault(o => o.IsCanApply && o.ProductId == RegisterDetailModel.Current.Product.ProductId);

                            if (product != null)
                            {
                                // Finds the owning company again so its Thai and English names can
                                // be copied onto the product entity.
                                var p = dglProductCompanyList.ProductCompany.FirstOrDefault(o => o.DGLCompanyCode.Equals(product.CompanyCode, StringComparison.OrdinalIgnoreCase));

                                if (p != null)
                                {
                                    product.CompanyNameTh = p.CompanyNameTh;
                                    product.CompanyNameEn = p.CompanyNameEn;
                                }
                            }
                        }
                        catch
                        {
                        }

                        // Falls back to the web product listing only when the mobile listing gave
                        // no match. The matching rules are the same.
                        if (product == null)
                        {
                            try
                            {
                                DGLProductCompanyList dglProductCompanyList = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct(UserEnum.Web);
                                product = dglProductCompanyList.ProductCompany.FirstOrDefault(o => o.DGLCompanyCode.Equals(RegisterDetailModel.Current.Product.CompanyCode, StringComparison.OrdinalIgnoreCase))?.Products?.Product.FirstOrDefault(o => o.IsCanApply && o.ProductId == RegisterDetailModel.Current.Product.ProductId);

                                if (product != null)
                                {
                                    var p = dglProductCompanyList.ProductCompany.FirstOrDefault(o => o.DGLCompanyCode.Equals(product.CompanyCode, StringComparison.OrdinalIgnoreCase));

                                    if (p != null)
                                    {
                                        product.CompanyNameTh = p.CompanyNameTh;
                                        product.CompanyNameEn = p.CompanyNameEn;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }

                        // The draft's product is overwritten with the looked-up one, which may be
                        // null.
                        RegisterDetailModel.Current.Product = product;

                        // A null product means neither listing had an applicable match. The
                        // invalid-product page is pushed and the flow stops here.
                        if (RegisterDetailModel.Current.Product == null)
                        {
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.InvalidProductData));
                            return;
                        }
                        else if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && !RegisterDetailModel.Current.Product.IsCanApply)
                        {
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardDuplicate));
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Helper.DebugError(this, ex);

                        await ErrorUtils.ShowErrorDialog(this, ex);

                        await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.InvalidProductData));
                        return;
                    }

                    // The apply type is sent as its integer value together with the resolved
                    // product's CardFaceId. The response is kept on the shared model for
                    // validation and for the pages that follow. If it is null, reading
                    // KycCompanyEntity throws, and the outer catch only logs the error.
                    var customerProfileEntity = await PrinoMex.Current.Connection.DigitalLending_ValidateUserProfileAll((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.CardFaceId);

                    RegisterDetailModel.Current.CustomerProfile = customerProfileEntity;

                    Helper.PrintDebugJSON("", customerProfileEntity);

                    // These values are gathered before the error code is checked, so error pages
                    // can show the customer's existing company name and call-center contact.
                    bool isOldCompany = false;
                    string oldCompany_DisplayName = "";
                    string oldCompany_CallCenter = "";

                    if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity != null)
                    {
                        // isOldCompany is true when the KYC company's ApplyType equals
                        // UserRegisterTypeEnum.OnWeb. It is used only to pick between the two
                        // credit-card detail pages.
                        isOldCompany = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.ApplyType == (int)UserRegisterTypeEnum.OnWeb;

                        oldCompany_DisplayName = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.DisplayName;

                        DGLProductEntity productData = null;

                        // Chooses which product name to show. It prefers the KYC company's product
                        // with the current ProductId, then the first KYC product, then the
                        // resolved product. Example: KYC products [A, B] with current B gives B;
                        // with current C it gives A; with no KYC products it gives the resolved
                        // product. The Count > 0 check guarantees index 0 exists.
                        if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products != null && RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.Count > 0)
                        {
                            productData = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.FirstOrDefault(o => o.ProductId == RegisterDetailModel.Current.Product.ProductId);
                            productData = productData ?? RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product[0];
                        }

                        // The resolved product is non-null here because a null product has already
                        // returned, so productData always has a value at the next line.
                        productData = productData ?? RegisterDetailModel.Current.Product;

                        oldCompany_DisplayName = productData.NameDisplay;

                        // The call-center contact comes from the KYC company's account first.
                        // KccAccount is used only when that gives no value.
                        if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account != null)
                        {
                            oldCompany_CallCenter = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account.CallCenterContact;
                        }

                        if (Helper.IsNoValue(oldCompany_CallCenter))
                        {
                            if (RegisterDetailModel.Current.CustomerProfile.KccAccount != null)
                            {
                                oldCompany_CallCenter = RegisterDetailModel.Current.CustomerProfile.KccAccount.CallCenterContact;
                            }
                        }
                    }

                    // The server's error code is passed through Helper.Trim and upper-cased before
                    // matching, so a lower-case "dgl002" selects the same case as "DGL002".
                    if (customerProfileEntity.IsError())
                    {
                        switch (Helper.Trim(customerProfileEntity.ErrorCode).ToUpper())
                        {
                            // DGL001, DGL005 and DGL006 clear the company name and call-center
                            // contact first, so those error pages receive empty strings. The other
                            // listed codes pass along the values gathered above.
                            case "DGL001":

                                oldCompany_DisplayName = "";
                                oldCompany_CallCenter = "";

                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoSaving, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL002":
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanLowerAge20, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL003":
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanOverAge60, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL004":
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardLowerAge20, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL005":

                                oldCompany_DisplayName = "";
                                oldCompany_CallCenter = "";

                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoAccount, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL006":

                                oldCompany_DisplayName = "";
                                oldCompany_CallCenter = "";

                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardNoAccount, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            case "DGL008":
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidIDType, oldCompany_DisplayName, oldCompany_CallCenter));
                                break;
                            // M0481 sends credit-card applications to the invalid-nationality
                            // page. Every other apply type gets an unsuccessful IFinSuccessPage,
                            // pushed through NavigationUtils.PushAndRemoveNavigationStack with
                            // fromIndex 1.
                            case "M0481":
                                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                {
                                    await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromNationalityInvalid, oldCompany_DisplayName, oldCompany_CallCenter));
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, BrasaRex.Resources.IFinResources.ifin_calculation2_success1, BrasaRex.Resources.IFinResources.ifinsuccesspage_applyunsuccess_title, false, true, BrasaRex.Resources.IFinResources.homebutton), fromIndex: 1);
                                }
                                break;
                            // Repeats the steps of the no-error branch below. Any error code not
                            // listed above leads to the same company check, profile validation and
                            // step routing.
                            default:

                                // With no KYC company, an apply-type-specific "no company" error
                                // page is pushed without a company name or call-center contact.
                                if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity == null)
                                {
                                    if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardNoCompany));
                                    }
                                    else
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoCompany));
                                    }
                                }
                                else
                                {
                                    // The confirm-profile data is built from the shared model
                                    // before validation and stays on it for the registration
                                    // pages.
                                    RegisterDetailModel.Current.ConfirmProfileData = RegisterDetailModel.ConvertToConfirmProfileDataModel(RegisterDetailModel.Current);

                                    Helper.PrintDebugJSON("", RegisterDetailModel.Current);

                                    if (!RegisterDetailModel.IsValidCustomerProfile(RegisterDetailModel.Current))
                                    {
                                        if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidData, oldCompany_DisplayName, oldCompany_CallCenter));
                                        }
                                        else
                                        {
                                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanInvalidData, oldCompany_DisplayName, oldCompany_CallCenter));
                                        }
                                    }
                                    else
                                    {
                                        // Routing depends on saved progress. A save point above 3
                                        // resumes at the first detail page, and 3 or below
                                        // restarts at document upload. Example: a credit card at
                                        // save point 4 with isOldCompany true opens
                                        // DigitalLendingOfCreditCardRegisterDetailPage1_New; at
                                        // save point 3 it opens
                                        // DigitalLendingOfCreditCardRequestDocumentPage. Loan
                                        // routing ignores isOldCompany.
                                        int latestSavePoint = RegisterDetailModel.Current.LatestSavePoint;

                                        if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                        {
                                            if (latestSavePoint > 3)
                                            {
                                                if (isOldCompany)
                                                {
                                                    await Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailPage1_New());
                                                }
                                                else
                                                {
                                                    await Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailPage1());
                                                }
                                            }
                                            else
                                            {
                                                await Navigation.PushAsync(new DigitalLendingOfCreditCardRequestDocumentPage());
                                            }
                                        }
                                        else
                                        {
                                            if (latestSavePoint > 3)
                                            {
                                                await Navigation.PushAsync(new DigitalLendingOfRegisterDetailPage1());
                                            }
                                            else
                                            {
                                                await Navigation.PushAsync(new DigitalLendingOfRequestDocumentPage());
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }
                    else
                    {
                        // The success branch. It runs the same company check, profile validation
                        // and save-point routing as the default error case above.
                        if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity == null)
                        {
                            if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardNoCompany));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoCompany));
                            }
                        }
                        else
                        {
                            RegisterDetailModel.Current.ConfirmProfileData = RegisterDetailModel.ConvertToConfirmProfileDataModel(RegisterDetailModel.Current);

                            Helper.PrintDebugJSON("", RegisterDetailModel.Current);

                            if (!RegisterDetailModel.IsValidCustomerProfile(RegisterDetailModel.Current))
                            {
                                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidData, oldCompany_DisplayName, oldCompany_CallCenter));
                                }
                                else
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanInvalidData, oldCompany_DisplayName, oldCompany_CallCenter));
                                }
                            }
                            else
                            {
                                // Same threshold as above: a save point greater than 3 resumes at
                                // detail page 1, and anything lower goes to document upload.
                                int latestSavePoint = RegisterDetailModel.Current.LatestSavePoint;

                                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                                {
                                    if (latestSavePoint > 3)
                                    {
                                        if (isOldCompany)
                                        {
                                            await Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailPage1_New());
                                        }
                                        else
                                        {
                                            await Navigation.PushAsync(new DigitalLendingOfCreditCardRegisterDetailPage1());
                                        }
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new DigitalLendingOfCreditCardRequestDocumentPage());
                                    }
                                }
                                else
                                {
                                    if (latestSavePoint > 3)
                                    {
                                        await Navigation.PushAsync(new DigitalLendingOfRegisterDetailPage1());
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new DigitalLendingOfRequestDocumentPage());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                listView.SelectedItem = null;
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Handles the destructive context action on a row. After the user confirms in the custom
        /// alert, whose destructive button sits on the left, a draft whose DraftId has no value is
        /// removed with DeleteDraftList only, without any server call. A draft that has an id is
        /// first deleted on the server. It is removed from the local list only when the result is
        /// neither null nor an error; otherwise the result is shown in an error dialog.
        /// </summary>
        private async void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is MenuItem mi)
                {
                    // Only a destructive menu item whose CommandParameter is a DataDetailModel row
                    // leads to a deletion. Any other sender is ignored.
                    if (mi.IsDestructive)
                    {
                        DataDetailModel model = mi.CommandParameter as DataDetailModel;

                        if (model != null)
                        {
                            bool isYes = await CustomActionAlert.DisplayAlert(
                                    BrasaRex.Resources.DigitalLendingResources.photo_document_draft_delete_confirm_title,
                                    BrasaRex.Resources.DigitalLendingResources.photo_document_draft_delete_confirm_message,
                                    BrasaRex.Resources.DigitalLendingResources.photo_document_draft_delete_confirm_btn_yes,
                                    BrasaRex.Resources.DigitalLendingResources.photo_document_draft_delete_confirm_btn_cancel,
                                    isDestruction: true,
                                    destructionPosition: DestructionPosition.Left);

                            if (isYes)
                            {
                                try
                                {
                                    FullWaitingSign.ShowWaitingSign(this);

                                    if (Helper.IsNoValue(model.DraftDetailModel.DraftId))
                                    {
                                        DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, model.DraftDetailModel);
                                    }
                                    else
                                    {
                                        var deleteDraftResult = await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(model.DraftDetailModel.DraftId);

                                        if (deleteDraftResult == null || deleteDraftResult.IsError())
                                        {
                                            await ErrorUtils.ShowErrorDialog(this, deleteDraftResult);
                                        }
                                        else
                                        {
                                            DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, model.DraftDetailModel);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Helper.DebugError(this, ex);

                                    await ErrorUtils.ShowErrorDialog(this, ex);
                                }
                                finally
                                {
                                    // The reload runs in the finally block, so the list is
                                    // refetched and rebuilt after success, server failure or an
                                    // exception alike, and always shows what GetDraftList
                                    // currently returns.
                                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();

                                    await CreateChoice();

                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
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
    }
}
