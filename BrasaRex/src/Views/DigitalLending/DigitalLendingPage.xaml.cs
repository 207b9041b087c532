/*
 * Drives the digital lending menu page. Each time the page appears, it loads saved drafts, system
 * configuration and the user's applications on a background task, drops stale drafts, then builds
 * three list rows on the main thread. Picking a row clears the shared RegisterDetailModel.Current
 * state, sets its apply type, and pushes the product, draft-list or status page. Static helpers
 * load and group company products for other pages and trim the app-wide navigation stack back to a
 * kept set of page types. Private helpers prefill the shared singletons
 * RegisterDetailModel.Current and RegisterStatusDetailModel.Current with server and fixed data and
 * jump straight to later pages of the lending flow.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.CreditCard;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingPage : ContentPage
    {
        /// <summary>
        /// Number of days a draft stays listed when the DRAFT_DISPLAY_PERIOD_LOAN config entry is
        /// missing or converts to zero or less.
        /// </summary>
        private const int DEFAULT_DRAFT_PERIOD = 60;
        private const bool HasCreditCard = true;

        private string _textTitle;
        private bool _isIndicatorRunning;

        /// <summary>
        /// Cleared and refilled in place by CreateChoice and then given to listView as its
        /// ItemsSource. OnSelection receives these DataModel instances back as the selected items.
        /// </summary>
        private List<DataModel> DataList { get; set; } = new List<DataModel>();

        /// <summary>
        /// The XAML binds to this property because BindingContext is the page itself. The setter
        /// raises the change notification so the bound title refreshes.
        /// </summary>
        public string TextTitle
        {
            get { return _textTitle; }
            set
            {
                _textTitle = value;
                OnPropertyChanged("TextTitle");
            }
        }

        /// <summary>
        /// Set true when Loading starts and false after the rows are rebuilt. Loading runs on a
        /// thread-pool task, so both assignments are queued to the main thread before the bound
        /// indicator reacts.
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

        /// <summary>
        /// Builds the XAML, hides the navigation bar, sets the title and binds the page to itself.
        /// Any exception is only logged, so the page object is still returned even if a step failed
        /// part way.
        /// </summary>
        public DigitalLendingPage()
        {
            try
            {
                BrasaRex.SAL.DeviceInfo deviceInfo = BrasaRex.SAL.DeviceInfo.Current;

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
        /// Refreshes the menu data. It is started from OnAppearing on a thread-pool task and is not
        /// awaited. The work has three stages with separate error handling: fetch data, prune old
        /// drafts, rebuild rows. A failure in either of the first two stages is only logged, so the
        /// menu is still rebuilt from whatever state the singletons hold. The outer catch shows an
        /// error dialog, and the finally block always removes the waiting sign.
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

                try
                {
                    // If the helper returns no draft list, an empty DraftDataModel takes its
                    // place, so the pruning step and CreateChoice (which reads Total) have an
                    // object to work on.
                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                    RegisterDetailModel.Current.ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList ?? new RegisterDraftHelper.DraftDataModel();

                    // The system configuration is fetched only when nothing with at least one
                    // entry is cached yet. Later appearances of the page reuse the cached list.
                    if (RegisterDetailModel.Current.MySystemConfigList == null || RegisterDetailModel.Current.MySystemConfigList.Configs == null || RegisterDetailModel.Current.MySystemConfigList.Configs.Count <= 0)
                    {
                        RegisterDetailModel.Current.MySystemConfigList = await PrinoMex.Current.Connection.DigitalLending_ListSystemConfig();
                    }

                    // Applications are ordered newest first by UpdatedDate, with ties broken by
                    // CreatedDate and then ApplyDate. A null response, or one with no Application
                    // list, yields an empty list.
                    DGLApplicationList response = await PrinoMex.Current.Connection.ListUserApplication(null);
                    RegisterStatusDetailModel.Current.ApplicationList = (response?.Application != null) ?
                          (response.Application.OrderByDescending(o => o.UpdatedDate).ThenByDescending(o => o.CreatedDate).ThenByDescending(o => o.ApplyDate).ToList())
                          :
                          new List<DGLApplicationEntity>();

                    // A second guard, so CreateChoice can always read ApplicationList.Count.
                    RegisterStatusDetailModel.Current.ApplicationList = RegisterStatusDetailModel.Current.ApplicationList ?? new List<DGLApplicationEntity>();
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                try
                {
                    // Worked example: a config value of 30 keeps drafts for 30 days. A missing
                    // entry, or a value that ObjToInt turns into 0 or a negative number, falls
                    // back to 60 days. If the configuration list itself is still null because its
                    // fetch failed, this lookup throws, the catch below logs it, and no pruning
                    // happens on this pass.
                    int draftPeriod = 0;
                    var config = RegisterDetailModel.Current.MySystemConfigList.Configs.FirstOrDefault(o => "DRAFT_DISPLAY_PERIOD_LOAN".Equals(o.ConfigName, StringComparison.OrdinalIgnoreCase));
                    if (config != null)
                    {
                        draftPeriod = Helper.ObjToInt(config.ConfigValue);
                    }
                    draftPeriod = (draftPeriod <= 0) ? DEFAULT_DRAFT_PERIOD : draftPeriod;

                    // The cutoff is now minus the period. With 60 days, a draft saved 61 days ago
                    // is older than minDateTime and is selected for deletion.
                    DateTime? minDateTime = DateTime.Now.AddDays(-draftPeriod);

                    // Selects drafts saved before the cutoff, plus drafts whose DraftId compares
                    // equal to the empty string after GetValueOrDefault(""). Drafts with no
                    // SaveDateTime are kept unless their id matches that test.
                    var deleteDraftList = RegisterDetailModel.Current.ResponseDraftDataList.DataList.Where(o => (o.SaveDateTime != null && o.SaveDateTime.Value < minDateTime.Value) || ("".Equals(o.DraftId.GetValueOrDefault(""))) ).ToList();
                    // The draft list is reloaded below only when at least one draft was selected,
                    // so an ordinary visit with no stale drafts does no extra read.
                    if (deleteDraftList != null && deleteDraftList.Count > 0)
                    {
                        foreach (var draft in deleteDraftList)
                        {
                            // Each draft has its own catch, so one failed delete does not stop the
                            // rest of the loop.
                            try
                            {
                                // Drafts without an id exist only in the helper's list, so they
                                // are removed there without a server call. Other drafts are
                                // deleted on the server first and then removed from the list. If
                                // the server call throws, the local removal is skipped and the
                                // draft stays selected for the next appearance.
                                if (Helper.IsNoValue(draft.DraftId))
                                {
                                    RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draft);
                                    continue;
                                }
                                await PrinoMex.Current.Connection.DigitalLending_DeleteDraft(draft.DraftId);

                                RegisterDraftHelper.DeleteDraftList(RegisterDetailModel.Current.ResponseDraftDataList, draft);
                            }
                            catch (Exception)
                            {

                            }
                        }
                        // The list is reread from RegisterDraftHelper after deleting rather than
                        // trusting the in-memory edits, so the count shown by CreateChoice matches
                        // what the helper now holds.
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDraftHelper.GetDraftList();
                        RegisterDetailModel.Current.ResponseDraftDataList = RegisterDetailModel.Current.ResponseDraftDataList ?? new RegisterDraftHelper.DraftDataModel();
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                }

                // CreateChoice touches listView, so it must run on the main thread. The indicator
                // is turned off only after the rows are in place.
                Device.BeginInvokeOnMainThread(() =>
                {
                    CreateChoice();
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
                // This runs on every exit path, including after the error dialog, so the waiting
                // sign shown at the start never stays on screen.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Runs on every appearance, including when the user returns from a pushed page. It records
        /// the page view, then starts Loading on the thread pool without awaiting it, so the draft
        /// and application counts refresh each time. This catch covers only the synchronous part;
        /// Loading handles its own errors.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                BrasaRex.Views.DigitalLending.IFin.IFinHelper.TagPostPageView("iFinMenuOption");

                Task.Run(this.Loading);
            }
            catch(Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Handler for listView item selection. It returns early on a null item, which also happens
        /// when selection is reset to null further down and the event fires again.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                DataModel model = e.SelectedItem as DataModel;
                if (model == null) return;

                FullWaitingSign.ShowWaitingSign(this);
                // Every row, including the draft and status rows, clears the shared registration
                // state before its page opens. The draft and status rows therefore set ApplyType
                // to DigitalLendingType.None.
                RegisterDetailModel.Current.Clear();
                RegisterDetailModel.Current.ApplyType = model.ProductType;

                if (model.TypeX == DataModelType.Product)
                {
                    // When Helper.IsFixTestMyDeviceGUID is false, this condition is always true.
                    // When it is true, only rows whose UnsuccessType and TestType are both zero go
                    // on. CreateChoice never sets either field, so they keep the enum default of 0
                    // and the check passes.
                    if ((!Helper.IsFixTestMyDeviceGUID || ((int)model.UnsuccessType) == 0) && (!Helper.IsFixTestMyDeviceGUID || ((int)model.TestType) == 0))
                    {
                        // LoadCompanyList returns an empty collection after it has already shown
                        // an error, and in that case nothing is pushed. Loan products open the
                        // product page; any other type opens the company group page, which is
                        // where the single CreditCard row from CreateChoice leads.
                        ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> companyList = await LoadCompanyList(this, model.ProductType);
                        if (companyList.Count > 0)
                        {
                            if (model.ProductType == DigitalLendingType.Loan)
                            {
                                IFin.IFinHelper.TagPostEvent("ClickApplyForPersonalLoan", "Y");
                                await Navigation.PushAsync(new DigitalLendingOfProductPage(companyList));
                            }
                            else
                            {
                                await Navigation.PushAsync(new DigitalLendingOfCompanyGroupPage(companyList));
                            }
                        }
                    }
                }
                else if (model.TypeX == DataModelType.RegisterDraft)
                {
                    IFin.IFinHelper.TagPostEvent("ClickContinueOnDraftIFin", "Y");
                    await Navigation.PushAsync(new DigitalLendingOfDraftListPage());
                }
                else if (model.TypeX == DataModelType.RegisteredStatus)
                {
                    IFin.IFinHelper.TagPostEvent("ClickTrackIFinApplication", "Y");
                    await Navigation.PushAsync(new PersonalLoan.ProductListPage());
                }
                // Clearing the selection lets the same row be tapped again. It re-raises the
                // selection event with null, which the early return above absorbs.
                listView.SelectedItem = null;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Tells OnSelection which page a row opens. Its values are numbered starting at 1.
        /// </summary>
        public enum DataModelType
        {
            Product = 1,
            RegisterDraft = 2,
            RegisteredStatus = 3,
        }

        /// <summary>
        /// One menu row. Title and Image are shown by the list template. ProductType becomes
        /// RegisterDetailModel.Current.ApplyType when the row is picked. UnsuccessType and TestType
        /// are read only by the gate in OnSelection.
        /// </summary>
        public class DataModel
        {
            public DigitalLendingType ProductType { get; set; }
            public string Title { get; set; }
            public ImageSource Image { get; set; }
            public DataModelType TypeX { get; set; }
            public DigitalLendingUnsuccessType UnsuccessType { get; set; }
            public DigitalLendingTestType TestType { get; set; }
        }

        /// <summary>
        /// Called once from the constructor. It sets the title through the property so the binding
        /// is notified.
        /// </summary>
        private void SetTitle()
        {
            TextTitle = DigitalLendingResources.digital_lending_home_for_creditcard_title;
        }

        /// <summary>
        /// Rebuilds the three rows in a fixed order: the credit card product, saved drafts with a
        /// count, and submitted applications with a count. It reads ResponseDraftDataList.Total and
        /// ApplicationList.Count, which Loading replaces with empty objects when null before
        /// calling this. It sets listView.ItemsSource, so it must run on the main thread.
        /// </summary>
        private void CreateChoice()
        {
            DataList?.Clear();

            DataList?.Add(new DataModel()
            {
                ProductType = DigitalLendingType.CreditCard,
                Title = DigitalLendingResources.digital_lending_for_creditcard_product,
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_product_creditcard.png"),
                TypeX = DataModelType.Product
            });

            // The draft count comes from the list after pruning, because Loading calls this only
            // after the delete step.
            int registerDraftTotal = RegisterDetailModel.Current.ResponseDraftDataList.Total;
            DataList?.Add(new DataModel()
            {
                ProductType = DigitalLendingType.None,
                Title = SetChoiceText(DigitalLendingResources.digital_lending_for_loan_product_registered, registerDraftTotal),
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_draft.png"),
                TypeX = DataModelType.RegisterDraft
            });


            int registerStatusTotal = RegisterStatusDetailModel.Current.ApplicationList.Count;
            DataList?.Add(new DataModel()
            {
                ProductType = DigitalLendingType.None,
                Title = SetChoiceText(DigitalLendingResources.digital_lending_for_loan_product_registered_status, registerStatusTotal),
                Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.menu_register_status.png"),
                TypeX = DataModelType.RegisteredStatus
            });

            // DataList is the same List instance every time and raises no change events. Setting
            // the source to null first makes the ListView read it again.
            listView.ItemsSource = null;
            listView.ItemsSource = DataList;
        }

        /// <summary>
        /// Worked example: a total of 0 or less returns the text unchanged. A total of 3 gives
        /// "text (3)". A total of 1234 gives "text (1,234)" under a culture whose group separator
        /// is a comma, since N0 formats with the current culture and no decimals.
        /// </summary>
        private string SetChoiceText(string txt, int total)
        {
            if (total <= 0)
            {
                return txt;
            }
            return txt + " (" + total.ToString("N0") + ")";
        }

        /// <summary>
        /// Builds a collection with one group headed by the company-group title. The group holds
        /// one DataDetailModel per company, in server order. An error response shows a dialog and
        /// returns the empty collection. An exception is logged and shown, and the collection is
        /// still empty because the group is added only at the end. Callers check Count before using
        /// the result, or index [0][0] directly and so need a non-empty result.
        /// </summary>
        public static async Task<ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel>> LoadCompanyList(Page page, DigitalLendingType productType)
        {
            ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> companyList = new ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel>();
            try
            {
                // The product type's enum value is sent as an int to pick which products the
                // server lists.
                DGLProductCompanyList response = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct((int)productType);
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(page, response);
                    return companyList;
                }

                var item0 = new DigitalLendingOfCompanyGroupPage.DataModel()
                {
                    GroupHeader = DigitalLendingResources.digital_lending_for_companygroup_title
                };

                foreach (var z in response.ProductCompany)
                {
                    if (z.Products != null && z.Products.Product != null)
                    {
                        foreach (var product in z.Products.Product)
                        {
                            // Each product gets its company's names copied onto it, so later pages
                            // that hold only a product can still display the company.
                            product.CompanyNameTh = z.CompanyNameTh;
                            product.CompanyNameEn = z.CompanyNameEn;
                        }
                    }

                    // Both default image names come from the company. The plain one is loaded as
                    // an embedded resource, and the native one is passed with DGLCompanyImg to
                    // build the web-view image source.
                    string defaultImage = Helper.GetDefaultCompanyImage(z);
                    string defaultImageNative = Helper.GetDefaultCompanyImageNative(z);
                    item0.Add(new DigitalLendingOfCompanyGroupPage.DataDetailModel()
                    {
                        ApplyType = Helper.ConvertToDigitalLendingType(z),
                        Title = z.DisplayNameThEn,
                        Companny = z,
                        Image = ImageSource.FromResource(defaultImage),
                        WebViewSourceImage = Helper.GetWebViewSourceImage(z.DGLCompanyImg, defaultImageNative)
                    });
                }

                // The single group is added only after every company has been processed, so a
                // failure part way leaves the returned collection empty.
                companyList.Add(item0);
            }
            catch (Exception ex)
            {
                Helper.DebugError(page, ex);
                await ErrorUtils.ShowErrorDialog(page, ex);
            }

            return companyList;
        }

        /// <summary>
        /// Fills ConfirmProfileData from the current model, runs the profile validation on it, then
        /// opens the confirm-profile error page for the given type with an empty header and title.
        /// </summary>
        private async Task Test_DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType type)
        {
            RegisterDetailModel.Current.ConfirmProfileData = RegisterDetailModel.ConvertToConfirmProfileDataModel(RegisterDetailModel.Current);
            RegisterDetailModel.IsValidCustomerProfile(RegisterDetailModel.Current);

            string errorHeader = "";
            string errorTitle = "";

            await Navigation.PushAsync(new DigitalLendingOfConfirmProfileErrorPage(type, errorHeader, errorTitle));
        }

        /// <summary>
        /// Prepares the shared model and opens an NCB consent page chosen by type. It takes the
        /// first product of the first company from LoadCompanyList, so that list must be non-empty.
        /// It then loads the customer profile for that product and derives ConfirmProfileData
        /// before branching.
        /// </summary>
        private async Task Test_NCBPage(DigitalLendingTestType type)
        {
            ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> companyList = await LoadCompanyList(this, RegisterDetailModel.Current.ApplyType);
            RegisterDetailModel.Current.Product = companyList[0][0].Companny.Products.Product[0];
            RegisterDetailModel.Current.CustomerProfile = await PrinoMex.Current.Connection.DigitalLending_GetCustomerProfile((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.Product.CardFaceId);

            RegisterDetailModel.Current.ConfirmProfileData = RegisterDetailModel.ConvertToConfirmProfileDataModel(RegisterDetailModel.Current);

            // Both variants fetch NCB data. On success they store the reference time, running id
            // and terms, and preload the terms. The capture variant sets the three consent flags
            // (only e-consent accepted) and opens the waiting page modally. The other variant
            // opens the NCB confirm page.
            if (type == DigitalLendingTestType.Test_NCB_PLOAN || type == DigitalLendingTestType.Test_NCB_PLOAN_CAPTURE)
            {
                var response = await PrinoMex.Current.Connection.DigitalLending_GetNCBData();
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                }
                else
                {
                    RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                    RegisterDetailModel.Current.NCBRefNo = response.NCBRunningID;
                    RegisterDetailModel.Current.NCBTerms = response.NCBTerms;
                    await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.NCBTerms, 5);
                    if (type == DigitalLendingTestType.Test_NCB_PLOAN_CAPTURE)
                    {
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCrossSellFlg = false;
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCreditScoringFlg = false;
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = true;
                        await Navigation.PushModalAsync(new DigitalLendingOfWaitingPage());
                    }
                    else
                    {
                        await Navigation.PushModalAsync(new DigitalLendingOfRegisterDetailConfirmNCBPage());
                    }
                }
            }
            else if (type == DigitalLendingTestType.Test_NCB_ZENVARO_CAPTURE_ALL)
            {
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCrossSellFlg = false;
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCreditScoringFlg = false;
                RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = true;
                RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate = DateTime.Now.AddYears(-20);
                RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo = "1234567890891";
                RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP = "0800000000";
                RegisterDetailModel.Current.ConfirmProfileData.DataNameTh = "ทดสอบ ระบบ";

                foreach (var companyGroup in companyList)
                {
                    foreach (var companyItem in companyGroup.ToList())
                    {
                        try
                        {
                            // If Product is null, the lifted comparison is false, so the code goes
                            // on to index the list. Any exception for one company is logged and
                            // the loop moves to the next.
                            if (companyItem.Companny.Products.Product?.Count <= 0)
                            {
                                continue;
                            }

                            var product = companyItem.Companny.Products.Product[0];

                            RegisterDetailModel.Current.Product = product;

                            // The group key is trimmed, stripped of spaces and lower-cased, so a
                            // ProductGroup of "Group 3" becomes "group3". It picks both the header
                            // image and the consent folder below.
                            var group = Helper.Trim(product.ProductGroup).Replace(" ", "").ToLower();

                            var path = "https://uat.lending.example/App.SIT8/Main.Service/resource/ncb_consent";

                            List<string> zenvaro = new List<string>();
                            zenvaro.Add("group1");
                            zenvaro.Add("group2");
                            zenvaro.Add("group13");
                            zenvaro.Add("group14");

                            List<string> dalvirocard = new List<string>();
                            dalvirocard.Add("group3");
                            dalvirocard.Add("group4");
                            dalvirocard.Add("group5");
                            dalvirocard.Add("group6");
                            dalvirocard.Add("group7");
                            dalvirocard.Add("group8");

                            List<string> gcs = new List<string>();
                            gcs.Add("group9");
                            gcs.Add("group10");

                            List<string> tesco = new List<string>();
                            tesco.Add("group11");
                            tesco.Add("group12");

                            string p_fn = "";

                            // The four lists are checked in turn, and the names in them do not
                            // overlap, so at most one check assigns a file name. A group found in
                            // none of them leaves p_fn as it was first set.
                            if (zenvaro.Exists(o => o.Equals(group, StringComparison.OrdinalIgnoreCase)))
                            {
                                p_fn = "header_zenvaro.jpg";
                            }
                            if (dalvirocard.Exists(o => o.Equals(group, StringComparison.OrdinalIgnoreCase)))
                            {
                                p_fn = "header_dalvirocard.jpg";
                            }
                            if (gcs.Exists(o => o.Equals(group, StringComparison.OrdinalIgnoreCase)))
                            {
                                p_fn = "header_gcs.jpg";
                            }
                            if (tesco.Exists(o => o.Equals(group, StringComparison.OrdinalIgnoreCase)))
                            {
                                p_fn = "header_tesco.jpg";
                            }

                            // The header image, both consent pages and the terms all come from the
                            // same base path and the normalized group key.
                            RegisterDetailModel.Current.Product.URLHeaderReview = $"{path}/BuildImageNCB.aspx?fn={p_fn}";

                            RegisterDetailModel.Current.Product.NCBEconsentTh = $"{path}/{group}/NCB_E_CONSENT_TH.htm";
                            RegisterDetailModel.Current.Product.NCBEconsentEn = $"{path}/{group}/NCB_E_CONSENT_EN.htm";

                            RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                            // Worked example: a CompanyCode of "ab" with a ProductGroup of
                            // "group3" gives the reference "AB-GROUP3".
                            RegisterDetailModel.Current.NCBRefNo = (product.CompanyCode + "-" + product.ProductGroup).ToUpper();
                            RegisterDetailModel.Current.NCBTerms = $"{path}/{group}/APPLICATION_CONSENT_TH.htm";
                            await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5);
                            await Navigation.PushModalAsync(new DigitalLendingOfCreditCardWaitingPage());
                            // The wait gives each product's page ten seconds on screen before the
                            // pop, and the next company follows only after the pop.
                            await Task.Delay(10 * 1000);
                            await Navigation.PopModalAsync();
                        }
                        catch (Exception ex)
                        {
                            Helper.DebugError(this, ex);
                        }
                    }
                }
            }
            else if (type == DigitalLendingTestType.Test_NCB_ZENVARO || type == DigitalLendingTestType.Test_NCB_ZENVARO_CAPTURE)
            {
                // Uses the other NCB data call. The reference time and id come from the response,
                // but the header, consent pages and terms are then replaced with fixed locations,
                // so the response's NCBTerms is overwritten. Product is the one set at the top of
                // this method.
                var response = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();

                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                }
                else
                {
                    RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                    RegisterDetailModel.Current.NCBRefNo = response.NCBRunningID;
                    RegisterDetailModel.Current.NCBTerms = response.NCBTerms;
                    RegisterDetailModel.Current.Product.URLHeaderReview = "https://uat.lending.example/App.SIT8/Main.Service/resource/ncb_consent/BuildImageNCB.aspx?fn=header_zenvaro.jpg";
                    RegisterDetailModel.Current.Product.NCBEconsentTh = "https://uat.lending.example/App.SIT8/Main.Service/resource/ncb_consent/group1/NCB_E_CONSENT_TH.htm";
                    RegisterDetailModel.Current.Product.NCBEconsentEn = "https://uat.lending.example/App.SIT8/Main.Service/resource/ncb_consent/group1/NCB_E_CONSENT_EN.htm";
                    RegisterDetailModel.Current.NCBTerms = "https://uat.lending.example/App.SIT8/Main.Service/resource/ncb_consent/group1/APPLICATION_CONSENT_TH.htm";
                    await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5);
                    // The capture variant sets the same three consent flags as the other capture
                    // paths and opens the credit card waiting page. Otherwise the credit card NCB
                    // confirm page opens with a null argument.
                    if (type == DigitalLendingTestType.Test_NCB_ZENVARO_CAPTURE)
                    {
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCrossSellFlg = false;
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfConsentCreditScoringFlg = false;
                        RegisterDetailModel.Current.IsCreditCardAcceptTermOfEConsentFlg = true;
                        await Navigation.PushModalAsync(new DigitalLendingOfCreditCardWaitingPage());
                    }
                    else
                    {
                        await Navigation.PushModalAsync(new DigitalLendingOfCreditCardRegisterDetailConfirmNCBPage(null));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the Product already on RegisterDetailModel.Current, so a product must have been set
        /// earlier. It loads the customer profile and the required documents for ApplyType, merges
        /// those documents into Page0, adds empty image slots for Employee documents, and opens the
        /// confirm page.
        /// </summary>
        private async Task Test_DigitalLendingOfRegisterDetailConfirmPage()
        {
            RegisterDetailModel.Current.CustomerProfile = await PrinoMex.Current.Connection.DigitalLending_GetCustomerProfile((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.Product.CardFaceId);

            var Items = await PrinoMex.Current.Connection.DigitalLending_ListDGLRequireDoc((int)RegisterDetailModel.Current.ApplyType);

            RegisterDetailModel.Current.Page0.RequestDocumentList = RegisterDetailModel.Current.Page0.RequestDocumentList ?? new List<RequestDocumentModel>();

            if (Items?.Documents != null)
            {
                foreach (var obj in Items.Documents)
                {
                    // The first document is added unconditionally. Later ones are added only when
                    // no entry has the same DocMapId. Worked example: incoming ids 5, 5, 7 leave
                    // entries for 5 and 7.
                    if (RegisterDetailModel.Current.Page0.RequestDocumentList.Count <= 0)
                    {
                        RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel()
                        {
                            RequireDocument = obj
                        });
                    }
                    else if (!RegisterDetailModel.Current.Page0.RequestDocumentList.Exists(o => o.RequireDocument.DocMapId.Equals(obj.DocMapId)))
                    {
                        RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel()
                        {
                            RequireDocument = obj
                        });
                    }
                }
            }

            // The ApplicantType comparison ignores case. The id list is cleared first, so it holds
            // only this call's Employee document ids.
            var itemsEmployeeSelf = Items?.Documents?.Where(o => o.ApplicantType.Equals("Employee", StringComparison.OrdinalIgnoreCase)).ToList();
            RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Clear();

            foreach (var obj in itemsEmployeeSelf)
            {
                RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Add(obj.DocMapId.Value);
            }

            // Each Employee document id gives every matching entry two image slots, with Sequence
            // 1 and 2 and an empty file name. Images is not cleared here, so each call appends two
            // more slots.
            foreach (var docMapId in RegisterDetailModel.Current.Page0.RequestDocumentMapIdList)
            {
                foreach (var doc in RegisterDetailModel.Current.Page0.RequestDocumentList)
                {
                    if (doc.RequireDocument.DocMapId.Value == docMapId)
                    {
                        doc.Images.Add(new RequestDocumentModelOfImages()
                        {
                            Sequence = 1,
                            Filename = ""
                        });
                        doc.Images.Add(new RequestDocumentModelOfImages()
                        {
                            Sequence = 2,
                            Filename = ""
                        });
                    }
                }
            }

            await Navigation.PushAsync(new DigitalLendingOfRegisterDetailConfirmPage());
        }

        /// <summary>
        /// Does the same preparation as the confirm-page helper above. It first picks the first
        /// product of the first company from LoadCompanyList, so that list must be non-empty. It
        /// ends by opening the first registration detail page modally instead of pushing the
        /// confirm page.
        /// </summary>
        private async Task Test_DigitalLendingOfRegisterDetailPage1(DataModelType typeX)
        {
            ObservableCollection<DigitalLendingOfCompanyGroupPage.DataModel> companyList = await LoadCompanyList(this, RegisterDetailModel.Current.ApplyType);
            RegisterDetailModel.Current.Product = companyList[0][0].Companny.Products.Product[0];
            RegisterDetailModel.Current.CustomerProfile = await PrinoMex.Current.Connection.DigitalLending_GetCustomerProfile((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.Product.CardFaceId);

            var Items = await PrinoMex.Current.Connection.DigitalLending_ListDGLRequireDoc((int)RegisterDetailModel.Current.ApplyType);

            RegisterDetailModel.Current.Page0.RequestDocumentList = RegisterDetailModel.Current.Page0.RequestDocumentList ?? new List<RequestDocumentModel>();

            if (Items?.Documents != null)
            {
                foreach (var obj in Items.Documents)
                {
                    if (RegisterDetailModel.Current.Page0.RequestDocumentList.Count <= 0)
                    {
                        RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel()
                        {
                            RequireDocument = obj
                        });
                    }
                    else if (!RegisterDetailModel.Current.Page0.RequestDocumentList.Exists(o => o.RequireDocument.DocMapId.Equals(obj.DocMapId)))
                    {
                        RegisterDetailModel.Current.Page0.RequestDocumentList.Add(new RequestDocumentModel()
                        {
                            RequireDocument = obj
                        });
                    }
                }
            }

            var itemsEmployeeSelf = Items?.Documents?.Where(o => o.ApplicantType.Equals("Employee", StringComparison.OrdinalIgnoreCase)).ToList();
            RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Clear();

            foreach (var obj in itemsEmployeeSelf)
            {
                RegisterDetailModel.Current.Page0.RequestDocumentMapIdList.Add(obj.DocMapId.Value);
            }

            foreach (var docMapId in RegisterDetailModel.Current.Page0.RequestDocumentMapIdList)
            {
                foreach (var doc in RegisterDetailModel.Current.Page0.RequestDocumentList)
                {
                    if (doc.RequireDocument.DocMapId.Value == docMapId)
                    {
                        doc.Images.Add(new RequestDocumentModelOfImages()
                        {
                            Sequence = 1,
                            Filename = ""
                        });
                        doc.Images.Add(new RequestDocumentModelOfImages()
                        {
                            Sequence = 2,
                            Filename = ""
                        });
                    }
                }
            }


            // This page is opened modally, unlike the confirm page above, which is pushed onto the
            // navigation stack.
            Page page = new DigitalLendingOfRegisterDetailPage1();
            await Navigation.PushModalAsync(page);
        }

        /// <summary>
        /// Sets up the shared model up to OTP entry. It takes the first product of the first
        /// company straight from the product list response, loads the customer profile, and makes
        /// sure CIFID has a value by trimming it or substituting a fixed one. It then fetches NCB
        /// data and requests an OTP. An error at either call shows a dialog and stops there.
        /// </summary>
        private async Task Test_DigitalLendingOfRegisterDetailConfirmPage_Submit()
        {
            DGLProductCompanyList productResponse = await PrinoMex.Current.Connection.DigitalLending_ListAllProduct((int)RegisterDetailModel.Current.ApplyType);
            RegisterDetailModel.Current.Product = productResponse.ProductCompany[0].Products.Product[0];
            RegisterDetailModel.Current.CustomerProfile = await PrinoMex.Current.Connection.DigitalLending_GetCustomerProfile((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.Product.CardFaceId);
            RegisterDetailModel.Current.CustomerProfile.CustInfoBus.CIFID = !Helper.IsNoValue(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.CIFID) ? Helper.Trim(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.CIFID) : "00000000123456";

            NCBEntity ncbResponse = await PrinoMex.Current.Connection.DigitalLending_GetNCBData();
            if (ncbResponse.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, ncbResponse);
            }
            else
            {
                RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                RegisterDetailModel.Current.NCBRefNo = ncbResponse.NCBRunningID;
                RegisterDetailModel.Current.NCBTerms = ncbResponse.NCBTerms;

                ResultEntity otpResponse = await PrinoMex.Current.Connection.DigitalLending_GetOTP((int)RegisterDetailModel.Current.ApplyType);
                if (otpResponse.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, otpResponse);
                }
                else
                {
                    // On success the OTP reference is stored and any earlier password is cleared
                    // before the OTP page is built with the NCB confirm page's callback.
                    RegisterDetailModel.Current.OTPRefNo = otpResponse.ResultValue;
                    RegisterDetailModel.Current.OTPPassword = "";

                    var otpCallback = new DigitalLendingOfRegisterDetailConfirmNCBPage.MyOTPCallback();
                    string headerText = StringResources.OTPPage_header_page;
                    SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                    var otpPage = new ConfirmOTPNewPage(StringResources.button_back, headerText, RegisterDetailModel.Current.OTPRefNo, otpCallback, otpFlow, null, null, false, false, false);

                    // The push is queued to the main thread, so it runs on the UI thread whatever
                    // thread this method continues on after the awaits.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithTabBar(this, otpPage);
                    });
                }
            }
        }


        /// <summary>
        /// Removes the first page of type T found in the given page's own navigation stack. At most
        /// one page is removed, and nothing happens if none matches. Exceptions are swallowed, so
        /// callers get no sign of failure.
        /// </summary>
        public static void RemovePage<T>(Page page)
        {
            try
            {
                var x = page.Navigation.NavigationStack.FirstOrDefault(o => o is T);
                if (x != null)
                {
                    page.Navigation.RemovePage(x);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Removes each listed page from Application.Current.MainPage's navigation. Each removal
        /// has its own catch, so one page that cannot be removed does not stop the rest.
        /// </summary>
        public static void RemovePage(List<Page> removeList)
        {
            try
            {
                foreach (var page in removeList)
                {
                    try
                    {
                        Application.Current.MainPage.Navigation.RemovePage(page);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Trims the main navigation stack down to TabbedPage and Overview.MainPage instances.
        /// Every other page is collected first and removed afterwards, so the stack is not changed
        /// while it is being enumerated.
        /// </summary>
        public static void GoToOverviewPage(Page pageX)
        {
            try
            {
                var clearPages = new List<Page>();
                if (Application.Current.MainPage.Navigation.NavigationStack != null)
                {
                    foreach (var page in Application.Current.MainPage.Navigation.NavigationStack)
                    {
                        if (page is TabbedPage || page is Overview.MainPage)
                        {

                        }
                        else
                        {
                            clearPages.Add(page);
                        }
                    }
                }
                RemovePage(clearPages);
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
        }

        /// <summary>
        /// Works like GoToOverviewPage but also keeps any DigitalLendingPage and
        /// DigitalLendingHomePage, returning the stack to the lending menu.
        /// </summary>
        public static void GoToDigitalLendingPage(Page pageX)
        {
            try
            {
                var clearPages = new List<Page>();
                if (Application.Current.MainPage.Navigation.NavigationStack != null)
                {
                    foreach (var page in Application.Current.MainPage.Navigation.NavigationStack)
                    {
                        if (page is TabbedPage || page is Overview.MainPage || page is DigitalLendingPage || page is DigitalLendingHomePage)
                        {

                        }
                        else
                        {
                            clearPages.Add(page);
                        }
                    }
                }
                RemovePage(clearPages);
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
        }

        /// <summary>
        /// Keeps the lending menu pages plus the company group, product, draft list, register and
        /// request document pages. Everything else on the main stack is removed, so the user lands
        /// back in the registration flow.
        /// </summary>
        public static void GoToDigitalLendingOfRegisterDetailPage1(Page pageX)
        {
            try
            {
                var clearPages = new List<Page>();
                if (Application.Current.MainPage.Navigation.NavigationStack != null)
                {
                    foreach (var page in Application.Current.MainPage.Navigation.NavigationStack)
                    {
                        if (page is TabbedPage
                            || page is Overview.MainPage
                            || page is DigitalLendingPage
                            || page is DigitalLendingHomePage
                            || page is DigitalLendingOfCompanyGroupPage
                            || page is DigitalLendingOfProductPage
                            || page is DigitalLendingOfDraftListPage
                            || page is DigitalLendingOfRegisterPage
                            || page is DigitalLendingOfRequestDocumentPage
                            )
                        {

                        }
                        else
                        {
                            clearPages.Add(page);
                        }
                    }
                }
                RemovePage(clearPages);
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
        }

        /// <summary>
        /// Works like GoToDigitalLendingOfRegisterDetailPage1, except that it keeps the credit card
        /// request document page instead of the general one.
        /// </summary>
        public static void GoToDigitalLendingOfCreditCardRegisterDetailPage1(Page pageX)
        {
            try
            {
                var clearPages = new List<Page>();
                if (Application.Current.MainPage.Navigation.NavigationStack != null)
                {
                    foreach (var page in Application.Current.MainPage.Navigation.NavigationStack)
                    {
                        if (
                            page is TabbedPage
                            || page is Overview.MainPage
                            || page is DigitalLendingPage
                            || page is DigitalLendingHomePage
                            || page is DigitalLendingOfCompanyGroupPage
                            || page is DigitalLendingOfProductPage
                            || page is DigitalLendingOfDraftListPage
                            || page is DigitalLendingOfRegisterPage
                            || page is DigitalLendingOfCreditCardRequestDocumentPage
                            )
                        {

                        }
                        else
                        {
                            clearPages.Add(page);
                        }
                    }
                }
                RemovePage(clearPages);
            }
            catch (Exception ex)
            {
                Helper.DebugError(null, ex);
            }
        }
    }
}
