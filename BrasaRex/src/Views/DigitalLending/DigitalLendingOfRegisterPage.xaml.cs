/*
 * Drives the first step of a digital-lending application for a selected loan or credit-card
 * product. When the page appears, it shows a placeholder image and then loads the product's detail
 * image. When the user taps submit, it calls the service to validate the customer profile and
 * sends the user to an error page, a resumed draft, a consent page or a profile-confirmation page.
 * Most state moves through the shared RegisterDetailModel.Current, which this page fills in and
 * the next pages read. The constructor must run before anything else, because SetTitle and the
 * submit handler rely on _selectModel and thaiOnly.
 */
using System.Collections.Generic;
using System.Linq;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterPage : ContentPage
    {

        /// <summary>
        /// Backing field for IsIndicatorRunning, which raises a change notification so a XAML
        /// binding can show or hide a busy indicator.
        /// </summary>
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }


        /// <summary>
        /// Product chosen on the previous page. The constructor sets it and nothing changes it
        /// afterwards; SetTitle and CreateContent read its Product.
        /// </summary>
        private readonly DigitalLendingOfProductPage.DataDetailModel _selectModel;
        /// <summary>
        /// True only for a credit card whose product CompanyCode is "ZENVARO". It switches the
        /// button, back-link and draft-prompt texts to their _thaionly resources.
        /// </summary>
        private bool thaiOnly = false;

        /// <summary>
        /// thaiOnly is set before InitializeComponent and SetTitle because SetTitle reads it to
        /// pick texts. Any exception is logged and swallowed, so the page can still be pushed with
        /// controls partly set up.
        /// </summary>
        public DigitalLendingOfRegisterPage(DigitalLendingOfProductPage.DataDetailModel model)
        {
            try
            {
                _selectModel = model;
                // This test reads the passed model's ApplyType, while SetTitle and the submit
                // handler switch on RegisterDetailModel.Current.ApplyType.
                thaiOnly = model.ApplyType == DigitalLendingType.CreditCard && model.Product?.CompanyCode == "ZENVARO";

                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                SetTitle();

                // Shows a default product placeholder until CreateContent replaces it with the
                // real image URL after the page appears.
                WebViewImageProduct.Source = Helper.GetWebViewSourceDefaulNative(Helper.ImageDefaultNativeUrlType.Product);

                BindingContext = this;

            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Posts two actions to the main thread, so the indicator turns on before content loading
        /// starts. The returned task is already complete and does not wait for CreateContent or for
        /// the indicator to turn off.
        /// </summary>
        private System.Threading.Tasks.Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsIndicatorRunning = true;
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                await CreateContent();
                BindingContext = this;
                IsIndicatorRunning = false;
            });
            return System.Threading.Tasks.Task.FromResult(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                BrasaRex.SAL.PrinoMex.Current.PostPageView("iFinProductDetail", "ApplyIFin");
                // Runs Loading on a thread-pool thread, so this method returns at once. Loading
                // then marshals its work back to the UI thread, and it runs again each time the
                // page reappears.
                System.Threading.Tasks.Task.Run(Loading);
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Replaces the placeholder with the product's detail image URL. A missing Product throws,
        /// and the exception is logged, so the placeholder stays. The work is synchronous and the
        /// method returns a task that is already complete.
        /// </summary>
        private System.Threading.Tasks.Task CreateContent()
        {
            try
            {
                string imgUrl = _selectModel.Product.ProductDetailImg;
                WebViewImageProduct.Source = imgUrl;
            }
            catch (System.Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            return System.Threading.Tasks.Task.FromResult(true);
        }

        /// <summary>
        /// Loan and any other type share the loan button text. A credit card hides the title label
        /// and also sets the back-button text, using the _thaionly variants when thaiOnly is true.
        /// </summary>
        private void SetTitle()
        {
            LbTxtTitle.Text = _selectModel.Product.NameDisplay;

            switch (RegisterDetailModel.Current.ApplyType)
            {
                case DigitalLendingType.Loan:
                    {
                        BtnSubmit.Text = BrasaRex.Resources.DigitalLendingResources.btn_register_loan;
                        break;
                    }
                case DigitalLendingType.CreditCard:
                    {
                        LbTxtTitle.IsVisible = false;
                        BtnSubmit.Text = thaiOnly ? BrasaRex.Resources.DigitalLendingCreditCardResources.btn_register_creditcard_thaionly : BrasaRex.Resources.DigitalLendingCreditCardResources.btn_register_creditcard;
                        BtnBack.Text = thaiOnly ? BrasaRex.Resources.DigitalLendingCreditCardResources.back_thaionly : BrasaRex.Resources.DigitalLendingCreditCardResources.back;
                        break;
                    }
                default:
                    {
                        BtnSubmit.Text = BrasaRex.Resources.DigitalLendingResources.btn_register_loan;
                        break;
                    }
            }
        }

        /// <summary>
        /// async void handler. The waiting sign shown first is always removed in the finally block,
        /// including after each early return. Exceptions from any call are logged and shown in an
        /// error dialog instead of crashing.
        /// </summary>
        public async void BtnSubmit_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The value list is fetched and stored on the shared model before any check, so
                // later pages have it even if this flow ends on an error page.
                RegisterDetailModel.Current.ResponseDataLovList = await SAL.PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
                // A credit card whose product says it cannot be applied for stops here with the
                // duplicate error page, without calling profile validation.
                if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard && !RegisterDetailModel.Current.Product.IsCanApply)
                {
                    await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardDuplicate, "", ""));
                    return;
                }

                // CardFaceId goes along for loans too. The result becomes the shared
                // CustomerProfile and drives every branch below.
                var responseData = await SAL.PrinoMex.Current.Connection.DigitalLending_ValidateUserProfileAll((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.CardFaceId);

                RegisterDetailModel.Current.CustomerProfile = responseData;

                Helper.PrintDebugJSON("", responseData);

                string companyDisplayName = "";
                string companyCallCenterContact = "";
                // Set when the KYC company's ApplyType is 2. It only chooses between the two
                // credit-card detail pages when a draft is resumed.
                bool dataFormCreditCard = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity != null && RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.ApplyType == 2;
                // Works out the name and call-centre contact passed to error pages. This runs
                // before the error check, so error pages other than DGL001, DGL005 and DGL006
                // receive these values.
                if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity != null)
                {
                    companyDisplayName = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.DisplayName;
                    DTO.DigitalLending.DGLProductEntity selectedProduct = null;
                    if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products != null && RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.Count > 0)
                    {
                        // Prefers the KYC product whose ProductId matches the chosen product, then
                        // the first KYC product, then the chosen product itself, so
                        // selectedProduct is not null after this block.
                        selectedProduct = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product.FirstOrDefault(o => o.ProductId == RegisterDetailModel.Current.Product.ProductId);
                        selectedProduct = selectedProduct ?? RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Products.Product[0];
                    }
                    selectedProduct = selectedProduct ?? RegisterDetailModel.Current.Product;

                    // The final name is the product's NameDisplay, which overwrites the company
                    // DisplayName assigned just above.
                    companyDisplayName = selectedProduct.NameDisplay;

                    if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account != null)
                    {
                        companyCallCenterContact = RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity.Account.CallCenterContact;
                    }

                    // Falls back to the KccAccount contact only when the company account gave no
                    // value.
                    if (Helper.IsNoValue(companyCallCenterContact))
                    {
                        if (RegisterDetailModel.Current.CustomerProfile.KccAccount != null)
                        {
                            companyCallCenterContact = RegisterDetailModel.Current.CustomerProfile.KccAccount.CallCenterContact;
                        }
                    }
                }

                if (responseData.IsError())
                {
                    // Trimming and upper-casing make a code such as " dgl002 " match "DGL002". A
                    // code not listed here falls through to the checks below instead of stopping
                    // the flow.
                    var code = Helper.Trim(responseData.ErrorCode).ToUpper();
                    switch (code)
                    {
                        case "DGL001":
                            // No-saving, no-loan-account and no-credit-card-account errors clear
                            // the name and contact before building the error page.
                            companyDisplayName = "";
                            companyCallCenterContact = "";
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoSaving, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL002":
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanLowerAge20, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL003":
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanOverAge60, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL004":
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardLowerAge20, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL005":
                            companyDisplayName = "";
                            companyCallCenterContact = "";
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoAccount, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL006":
                            companyDisplayName = "";
                            companyCallCenterContact = "";
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardNoAccount, companyDisplayName, companyCallCenterContact));
                            return;

                        case "DGL008":
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidIDType, companyDisplayName, companyCallCenterContact));
                            return;

                        case "M0481":
                            // Only credit cards get the nationality error page. Other types show
                            // the IFin unsuccess page, and PushAndRemoveNavigationStack is given 1
                            // as its count argument.
                            if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                            {
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromNationalityInvalid, companyDisplayName, companyCallCenterContact));
                            }
                            else
                            {
                                await this.PushAndRemoveNavigationStack(new IFinSuccessPage(IFinSuccessPage.Mode.Unsuccess, BrasaRex.Resources.IFinResources.ifin_calculation2_success1, BrasaRex.Resources.IFinResources.ifinsuccesspage_applyunsuccess_title, false, true, BrasaRex.Resources.IFinResources.homebutton, false, null), 1);
                            }
                            return;
                    }

                }

                // No KYC company means no company to apply through. Each type gets its own
                // no-company page, opened without the tab bar and with empty name and contact.
                if (RegisterDetailModel.Current.CustomerProfile.KycCompanyEntity == null)
                {
                    if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        await this.PushPageWithoutTabBar(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardNoCompany, "", ""));
                    }
                    else
                    {
                        await this.PushPageWithoutTabBar(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanNoCompany, "", ""));
                    }
                    return;

                }

                // The confirm-profile data is built from the shared model before validation, so it
                // exists even when validation fails.
                RegisterDetailModel.Current.ConfirmProfileData = RegisterDetailModel.ConvertToConfirmProfileDataModel(RegisterDetailModel.Current);
                Helper.PrintDebugJSON("", RegisterDetailModel.Current);

                // Invalid profile data ends the flow on a type-specific invalid-data page that
                // still shows the resolved name and contact.
                if (!RegisterDetailModel.IsValidCustomerProfile(RegisterDetailModel.Current))
                {
                    if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        await this.PushPageWithoutTabBar(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromCreditCardInvalidData, companyDisplayName, companyCallCenterContact));
                    }
                    else
                    {
                        await this.PushPageWithoutTabBar(new DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType.FromLoanInvalidData, companyDisplayName, companyCallCenterContact));
                    }
                    return;

                }


                // isCheckUsedDraftData becomes true only when a matching draft exists and the user
                // agrees to reuse it. draftObj is non-null whenever it is true.
                bool isCheckUsedDraftData = false;
                RegisterDraftHelper.DraftDetailModelJSON draftObj = null;
                if (RegisterDetailModel.Current.ResponseDraftDataList != null && RegisterDetailModel.Current.ResponseDraftDataList.DataList != null && RegisterDetailModel.Current.ResponseDraftDataList.DataList != null && RegisterDetailModel.Current.ResponseDraftDataList.DataList.Count > 0)
                {
                    // Keeps drafts with the same apply type and product id, newest SaveDateTime
                    // first. For example, drafts saved at 10:00 and 11:00 for this product put the
                    // 11:00 one at index 0.
                    var findDraftId = RegisterDetailModel.Current.ResponseDraftDataList.DataList.Where(o => o.ApplyType == RegisterDetailModel.Current.ApplyType && o.Product != null && o.Product.ProductId == RegisterDetailModel.Current.Product.ProductId)?.OrderByDescending(o => o.SaveDateTime)?.ToList();
                    if (findDraftId != null && findDraftId.Count > 0)
                    {
                        draftObj = findDraftId[0];
                        // The prompt uses the submit button text as its title. Its boolean answer
                        // decides between resuming the draft and discarding it.
                        var alertResponse = await CustomActionAlert.DisplayAlert(BtnSubmit.Text, thaiOnly ? BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_message_thaionly : BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_message, thaiOnly ? BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_btn_yes_thaionly : BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_btn_yes, thaiOnly ? BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_btn_cancel_thaionly : BrasaRex.Resources.DigitalLendingResources.uesd_draft_info_confirm_btn_cancel, true, DestructionPosition.Left, true, true);
                        isCheckUsedDraftData = alertResponse;
                        if (!isCheckUsedDraftData)
                        {
                            try
                            {
                                // When Helper.IsFixTestMyDeviceGUID is set, the draft is neither
                                // deleted on the server nor removed from the list, but the reset
                                // in finally still runs.
                                if(!Helper.IsFixTestMyDeviceGUID)
                                {
                                    await SAL.PrinoMex.Current.Connection.DigitalLending_DeleteDraft(draftObj.DraftId);
                                    RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draftObj);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                Helper.DebugError(this, ex);
                            }
                            finally
                            {
                                // Runs whether or not the delete succeeded. It reloads the draft
                                // list from RegisterDraftHelper, falling back to an empty model so
                                // later null checks pass, then clears case and unsaved data and
                                // the document lists for both the loan and credit-card flows, so
                                // nothing from the discarded draft carries over.
                                RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                                RegisterDetailModel.Current.ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList ?? new RegisterDraftHelper.DraftDataModel();
                                RegisterDetailModel.Current.ClearByCase(RegisterDetailModel.Current.ApplyType);
                                RegisterDetailModel.Current.ClearNoSave();
                                RegisterDetailModel.Current.Page0.RequestDocumentList = new List<RequestDocumentModel>();
                                RegisterDetailModel.Current.Page0.RequestDocumentMapIdList = new List<int>();
                                RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList = new List<RequestDocumentModel>();
                                RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentMapIdList = new List<int>();
                            }
                        }
                    }
                }

                // Resumes a draft by merging its converted data into the shared model, then calls
                // ClearByCase after the merge.
                if (isCheckUsedDraftData)
                {
                    var usedModel = RegisterDraftHelper.ConvertToRegisterDetailModel(draftObj);
                    RegisterDraftHelper.ConvertDraftToRegisterDetailModel(RegisterDetailModel.Current, usedModel);
                    RegisterDetailModel.Current.ClearByCase(RegisterDetailModel.Current.ApplyType);
                    // A save point above 3 skips document upload and reopens the first detail
                    // page. For example, 4 opens detail page 1, while 3 or less opens the
                    // request-document page. Credit cards pick the _New detail page when
                    // dataFormCreditCard is set.
                    var latestSavePoint = RegisterDetailModel.Current.LatestSavePoint;
                    if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        if (latestSavePoint > 3)
                        {
                            if (dataFormCreditCard)
                            {
                                await Navigation.PushAsync(new CreditCard.DigitalLendingOfCreditCardRegisterDetailPage1_New());
                            }
                            else
                            {
                                await Navigation.PushAsync(new CreditCard.DigitalLendingOfCreditCardRegisterDetailPage1());
                            }
                        }
                        else
                        {
                            await Navigation.PushAsync(new CreditCard.DigitalLendingOfCreditCardRequestDocumentPage());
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
                else
                {
                    // Fresh application. CrossCompanyFlag goes through ObjToBoolean, and when it
                    // is true the applying and KYC companies are passed on to the terms or consent
                    // pages.
                    if (Helper.ObjToBoolean(responseData.CrossCompanyFlag))
                    {
                        if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                        {
                            // Products with this flag skip the consent lookup and go straight to
                            // the terms page.
                            if(RegisterDetailModel.Current.Product.IsTescoFlag)
                            {
                                await Navigation.PushAsync(new DigitalLendingOfTermsProductPage(responseData.ApplyCompanyEntity, responseData.KycCompanyEntity));
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            // Consent is fetched per product. If the response is null, nothing is
                            // pushed and the flow ends when finally removes the waiting sign.
                            var agreeConsentResponse = await SAL.PrinoMex.Current.Connection.GetPDPAConsentCC(RegisterDetailModel.Current.Product.ProductId);
                            if (agreeConsentResponse != null)
                            {
                                // A true ConsentResult with at least one consent group opens the
                                // consent page. The callback page given to it carries the
                                // companies and thaiOnly so the flow can continue after consent.
                                if (agreeConsentResponse.ConsentResult == true &&
                                    agreeConsentResponse.ConsentGroup != null && agreeConsentResponse.ConsentGroup.Count > 0)
                                {
                                    var newPage = new CreditCard.DigitalLendingOfCreditCardPDPAConsentCallback(responseData.ApplyCompanyEntity, responseData.KycCompanyEntity, thaiOnly);
                                    await this.PushPageWithoutTabBar(new OpenAccOnline.JHWPDPAConsentPage(agreeConsentResponse, newPage, thaiOnly));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    return;
                                }
                                else
                                {
                                    // Error C003 goes on to the terms page as if no consent were
                                    // needed. Any other error shows the result error page with the
                                    // server message, and PushAndRemoveNavigationStack is given 1
                                    // as its count argument.
                                    if (agreeConsentResponse.ErrorCode == "C003")
                                    {
                                        await Navigation.PushAsync(new DigitalLendingOfTermsProductPage(responseData.ApplyCompanyEntity, responseData.KycCompanyEntity));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        return;
                                    }
                                    else
                                    {
                                        await this.PushAndRemoveNavigationStack(new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, agreeConsentResponse.ErrorMessage), 1);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        return;
                                    }

                                }
                            }
                        }
                        else
                        {
                            // Loans in the cross-company case go straight to the terms page
                            // without a consent lookup.
                            await Navigation.PushAsync(new DigitalLendingOfTermsProductPage(responseData.ApplyCompanyEntity, responseData.KycCompanyEntity));
                            return;
                        }

                    }
                    else
                    {
                        // Same-company path. It follows the cross-company consent logic, but its
                        // destination is the confirm-profile page, and it uses the
                        // existing-customer consent callback, which receives only thaiOnly.
                        if (RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                        {
                            if (RegisterDetailModel.Current.Product.IsTescoFlag)
                            {
                                await Navigation.PushAsync(new DigitalLendingOfConfirmProfilePage());
                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }
                            var agreeConsentResponse = await SAL.PrinoMex.Current.Connection.GetPDPAConsentCC(RegisterDetailModel.Current.Product.ProductId);
                            if (agreeConsentResponse != null)
                            {
                                if (agreeConsentResponse.ConsentResult == true &&
                                    agreeConsentResponse.ConsentGroup != null && agreeConsentResponse.ConsentGroup.Count > 0)
                                {

                                    var newPage = new CreditCard.DigitalLendingOfCreditCardExistingPDPAConsentCallback(thaiOnly);
                                    await this.PushPageWithoutTabBar(new OpenAccOnline.JHWPDPAConsentPage(agreeConsentResponse, newPage, thaiOnly));
                                    FullWaitingSign.RemoveWaitingSign(this);
                                    return;
                                }
                                else
                                {
                                    if (agreeConsentResponse.ErrorCode == "C003")
                                    {
                                        await Navigation.PushAsync(new DigitalLendingOfConfirmProfilePage());
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        return;
                                    }
                                    else
                                    {
                                        await this.PushAndRemoveNavigationStack(new DigitalLendingOfRegisterResultPage(DigitalLendingOfRegisterResult.Error, agreeConsentResponse.ErrorMessage), 1);
                                        FullWaitingSign.RemoveWaitingSign(this);
                                        return;
                                    }

                                }
                            }
                        }
                        else
                        {
                            // Loans with the same company go straight to profile confirmation.
                            await Navigation.PushAsync(new DigitalLendingOfConfirmProfilePage());
                            return;
                        }

                    }
                }

            }
            catch (System.Exception ex)
            {
                // Any failure in the service calls or navigation above ends here. The user sees an
                // error dialog, and finally still removes the waiting sign.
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
