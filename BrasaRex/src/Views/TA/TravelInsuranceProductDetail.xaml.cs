/*
 * Shows a travel insurance product page whose web content comes from a landing-page config for the
 * current language, and moves the user on once their account has been checked. The constructor
 * hides the navigation bar, builds the XAML, starts the config lookup without waiting for it, and
 * resets the shared TADetailModel.Current. On Next, the account check decides the route. Either
 * customer data fills a TAInfoEntity and the travel detail page is pushed, or TAAddUnitHolderPage
 * is pushed with an error message. While the page is visible it listens for messages from
 * TravelInsuranceSelectCountry that can take it off the navigation stack.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views;
using BrasaRex.DTO;

namespace BrasaRex.Views.TA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInsuranceProductDetail : ContentPage
    {
        /// <summary>
        /// Message keys shared with TravelInsuranceSelectCountry; sender and subscriber must use
        /// the same strings for the subscriptions to match.
        /// </summary>
        private const string SendCountry = "____SendCountry____";
        private const string PageRemove = "____PageRemove____";
        /// <summary>
        /// Config names looked up under MODULE to get the landing page address for each language.
        /// </summary>
        private const string URL_LANDING_PAGE_EN = "URL_LANDING_PAGE_EN";
        private const string URL_LANDING_PAGE_TH = "URL_LANDING_PAGE_TH";
        private const string MODULE = "TA";

        private SystemConfigEntity URL;
        /// <summary>
        /// Taken from the shared current instance once, when the page is built; every server call
        /// on this page goes through it.
        /// </summary>
        private SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        private Task<ResultList> CheckAccount;
        public TravelInsuranceProductDetail()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // AfterInitialForm is async void, so the constructor may go on before the config
            // lookup completes.
            AfterInitialForm();
            
            // A fresh model for each visit to this page, so RefNoTA and other values from an
            // earlier flow are replaced.
            TADetailModel.Current = new TADetailModel();
        }
        async void AfterInitialForm()
        {
            try
            {
                BindingContext = this;
                string Lang = SAL.PrinoMex.Current.Language;
                URL = new SystemConfigEntity();

                // Only "en" and "th" trigger a lookup; any other language keeps the empty entity
                // created above.
                if (Lang == "en")
                {
                    URL = await connection.GetConfigByConfigName(MODULE, URL_LANDING_PAGE_EN);
                }
                else if (Lang == "th")
                {
                    URL = await connection.GetConfigByConfigName(MODULE, URL_LANDING_PAGE_TH);
                }

                // Surrounding whitespace is trimmed from the stored value before it becomes the
                // web view address; any exception during lookup or assignment is caught and
                // WebContent keeps its current address.
                WebContent.Uri = URL.ConfigValue.GetValueOrDefault(string.Empty).Trim();

            }
            catch (Exception ex)
            {
                
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The select-country page sends these messages. When more than one country is chosen,
            // or the "remove" string is sent, this page removes itself from the navigation stack.
            // Earlier subscriptions are dropped first, so each appearance keeps a single handler.
            UnsubscribeMessages();
            MessagingCenter.Subscribe<TravelInsuranceSelectCountry, TACountryModel[]>(this, SendCountry, (obj,sendValue) =>
            {
                if (sendValue != null && sendValue.Length > 1)
                {
                    UnsubscribeMessages();
                    Navigation.RemovePage(this);
                }
            }, null);
            MessagingCenter.Subscribe<TravelInsuranceSelectCountry, string>(this, PageRemove, (obj,arg) =>
            {
                if(arg == "remove")
                {
                    UnsubscribeMessages();
                    Navigation.RemovePage(this);
                }         
            }, null);
        }
        /// <summary>
        /// Drops both subscriptions for this page; called before subscribing again and just before
        /// the page removes itself.
        /// </summary>
        private void UnsubscribeMessages()
        {
            MessagingCenter.Unsubscribe<TravelInsuranceSelectCountry, TACountryModel[]>(this, SendCountry);
            MessagingCenter.Unsubscribe<TravelInsuranceSelectCountry, string>(this, PageRemove);
        }
        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Each exit path below removes this sign: inside the main-thread callbacks, before
                // the error handling, or in the catch.
                FullWaitingSign.ShowWaitingSign(this);
                
                ResultList ResultTACheckAccount = await connection.TACheckAccount();
                AccountList AccInfo = new AccountList();
                CustInfoBusEntity CustInfo = new CustInfoBusEntity();
                //Check Result
                if (ResultTACheckAccount.Result != null)
                {
                    //if All Result is True
                    if (!ResultTACheckAccount.Result.Exists(x => !x.Result))
                    {
                        // Entry "2" holds the customer details as JSON, "1" the account list as
                        // JSON, and "4" a reference stored below as RefNoTA.
                        var CustInfoJSON = ResultTACheckAccount.Result.Find(x => x.ResultID == "2");
                        if (CustInfoJSON != null)
                        {
                            string json = CustInfoJSON.ResultValue;
                            CustInfo = JsonConvert.DeserializeObject<CustInfoBusEntity>(json);
                        }
                        var UHInfoJSON = ResultTACheckAccount.Result.Find(x => x.ResultID == "1");
                        if (UHInfoJSON != null)
                        {
                            AccInfo = JsonConvert.DeserializeObject<AccountList>(UHInfoJSON.ResultValue);
                        }
                        // Both objects start non-null, so either becomes null only when
                        // deserialization yields null, for example from a JSON value of null; that
                        // case goes to TAAddUnitHolderPage with error_condition.
                        if (CustInfo != null && AccInfo != null)
                        {
                            var TACancelSlotID = ResultTACheckAccount.Result.Find(x => x.ResultID == "4");
                            #region GotoNext

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The master data request is started here and handed to the next
                                // page without being awaited.
                                Task<ResultList> TAMasterDataList = connection.TAMasterDataList();
                                TAInfoEntity TAInfo = new TAInfoEntity();
                                // Each English field is used unless it is empty, in which case the
                                // matching non-EN field is taken.
                                TAInfo.TitleName = CustInfo.PrefixEN.IsNullOrEmpty() ? CustInfo.Prefix : CustInfo.PrefixEN;
                                TAInfo.Name = CustInfo.FirstNameEN.IsNullOrEmpty() ? CustInfo.FirstName : CustInfo.FirstNameEN;
                                TAInfo.Lastname = CustInfo.LastNameEN.IsNullOrEmpty() ? CustInfo.LastName : CustInfo.LastNameEN;
                                TAInfo.DateOfBirth = CustInfo.DOB;
                                TAInfo.Nationality = CustInfo.Nationality;
                                TAInfo.CitizenCard1 = CustInfo.CitizenID;
                                TAInfo.Email1 = CustInfo.Email;
                                TAInfo.Tel1 = CustInfo.MobileNoOTP;
                                // Example: SepAddr "12", Building empty, Soi "5", Road "Main"
                                // gives "12 5 Main"; empty parts add no extra space.
                                string address1 = CustInfo.SepAddr;
                                address1 += CustInfo.Building.IsNullOrEmpty() ? "" : " " + CustInfo.Building;
                                address1 += CustInfo.Group.IsNullOrEmpty() ? "" : " " + CustInfo.Group;
                                address1 += CustInfo.Soi.IsNullOrEmpty() ? "" : " " + CustInfo.Soi;
                                address1 += CustInfo.Road.IsNullOrEmpty() ? "" : " " + CustInfo.Road;
                                TAInfo.Address1 = address1;
                                TAInfo.District1 = CustInfo.Amphur;
                                TAInfo.SubDistrict1 = CustInfo.District;
                                TAInfo.Province1 = CustInfo.ProvinceCode;
                                TAInfo.ZipCode1 = CustInfo.ZipCode;
                                // Empty string when the result has no entry "4".
                                TADetailModel.Current.RefNoTA = TACancelSlotID != null ? TACancelSlotID.ResultValue : "";
                                var TavelDetailPage = new TravelInsuranceProductTravelDetail(TAMasterDataList, TAInfo);
                                await NavigationUtils.PushPageWithoutTabBar(this, TavelDetailPage);
                                FullWaitingSign.RemoveWaitingSign(this);
                            });

                            #endregion

                            return;
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(TAResources.error_condition));
                            });
                            return;
                        }
                    }
                }

                // Reached when Result is null or at least one entry failed.
                FullWaitingSign.RemoveWaitingSign(this);
                string err = string.Empty;

                // For M0612 the server message is shown with OK and Cancel. OK opens the app store
                // and then goes to the overview or login page. Cancel leaves the user here without
                // the error page.
                if (ResultTACheckAccount.ErrorCode == "M0612")
                {
                    var answer = await NavigationUtils.GetCurrentPage().DisplayAlert(null, ResultTACheckAccount.ErrorMessage, StringResources.button_ok, StringResources.button_Cancel);
                    if (answer)
                    {
                        NavigationUtils.GoToSyrorelAppStore();
                        NavigationUtils.GoToOverviewPageOrLoginPage();
                        return;
                    }
                    return;
                }
                else if (ResultTACheckAccount.ErrorMessage.IsNullOrEmpty() || ResultTACheckAccount.ErrorCode == "0000")
                {
                    foreach (var item in ResultTACheckAccount.Result)
                    {
                        if (!item.Result)
                        {
                            err = item.ErrorMessage;
                        }
                    }
                }
                else
                {
                    err = ResultTACheckAccount.ErrorMessage;
                }

                // Every failure other than M0612 ends on TAAddUnitHolderPage with the chosen
                // message, which may be empty.
                await NavigationUtils.PushPageWithoutTabBar(this, new TAAddUnitHolderPage(err));
            }
            catch (Exception ex)
            {
                // An exception only removes the waiting sign, so the user stays on this page.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
