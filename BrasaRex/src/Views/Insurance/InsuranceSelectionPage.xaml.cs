/*
 * Shows the insurance product choices: two product entries whose visibility follows server
 * switches, a travel insurance entry, and a strip of tappable banners loaded from the server. The
 * constructor starts the banner download, and CreateBanner later turns the downloaded list into
 * images. OnAppearing reads two switches from the server config on every appearance and publishes
 * them through IsCovidActive and IsAagiActive. The two switch-gated product taps first run
 * CheckBlackList; on a listing they open UnsuccessPage instead. Otherwise they store "tip" or
 * "aagi" in the shared PrinoMex.Current.MKP_NextPage before pushing MKPViewAllPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Insurance.Banner;
using BrasaRex.Views.MarketPlace;
using BrasaRex.Views.TA;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Insurance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceSelectionPage : ContentPage
    {
        bool isSendTagAnalytic = false;
        bool isCovidActive = false;
        bool isAagiActive = false;
        /// <summary>
        /// Raises a property change on set so bindings on this page can show or hide the product
        /// entry.
        /// </summary>
        public bool IsCovidActive
        {
            get
            {
                return this.isCovidActive;
            }
            set
            {
                this.isCovidActive = value;
                this.OnPropertyChanged("IsCovidActive");
            }
        }
        public bool IsAagiActive
        {
            get
            {
                return this.isAagiActive;
            }
            set
            {
                this.isAagiActive = value;
                this.OnPropertyChanged("IsAagiActive");
            }
        }
        /// <summary>
        /// One banner as received from the server, keeping the fields CreateBanner needs to filter,
        /// order, draw and tag it.
        /// </summary>
        public class bannerDataModel
        {
            public ImageSource Bannerimage { get; set; }
            public int productID { get; set; }
            public int bannerOrder { get; set; }
            public bool isActive { get; set; }
            public string tagMsg { get; set; }
        }
        List<bannerDataModel> bannerList = new List<bannerDataModel>();

        private ObservableCollection<bannerDataModel> insuranceProduct { get; set; } = new ObservableCollection<bannerDataModel>();
        /// <summary>
        /// setupInsuranceBanner is async void and is not awaited, so the constructor continues to
        /// InitializeComponent while the download runs; CreateBanner later adds images to
        /// InsuranceBannerList, which InitializeComponent creates.
        /// </summary>
        public InsuranceSelectionPage()
        {
            this.setupInsuranceBanner();
            InitializeComponent();
        }
        /// <summary>
        /// Runs on every appearance, so the two switches are fetched again each time the page comes
        /// back into view.
        /// </summary>
        protected async override void OnAppearing()
        {
            PrinoMex.Current.PostPageView("InsuranceProductList", "ApplyInsurance");
            bool tipIsProceed = true;
            bool aagiIsProceed = true;
            FullWaitingSign.ShowWaitingSign(this);
            
            try
            {
                Task sendTagAnalytics = null;
                FullWaitingSign.ShowWaitingSign(this);

                // Both config requests are started before either is awaited, so they run
                // concurrently and are joined by Task.WhenAll.
                Task<SystemConfigEntity> getTipIsActiveConfig = PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "MKP_TIP_IS_ACTIVE");
                Task<SystemConfigEntity> getAagiIsActiveConfig = PrinoMex.Current.Connection.GetConfigByConfigName("MKP", "MKP_AAGI_IS_ACTIVE");
                if (!this.isSendTagAnalytic)
                {
                    sendTagAnalytics = PrinoMex.Current.PostPageView("InsuranceProductList", "ApplyInsurance");
                }
                await Task.WhenAll(getTipIsActiveConfig, getAagiIsActiveConfig, sendTagAnalytics);
                FullWaitingSign.RemoveWaitingSign(this);

                SystemConfigEntity tipConfig = getTipIsActiveConfig.Result;
                SystemConfigEntity aagiConfig = getAagiIsActiveConfig.Result;

                // check if null response
                if (tipConfig == null )
                {
                    tipIsProceed = false;
                    await this.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                }
                if (aagiConfig == null )
                {
                    aagiIsProceed = false;
                    await this.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                }

                // check if error
                if (tipIsProceed && tipConfig.IsError())
                {
                    tipIsProceed = false;
                    await ErrorUtils.ShowErrorDialog(this, tipConfig);
                }
                if (aagiIsProceed && aagiConfig.IsError())
                {
                    aagiIsProceed = false;
                    await ErrorUtils.ShowErrorDialog(this, aagiConfig);
                }

                if (tipIsProceed && string.IsNullOrEmpty(tipConfig.ConfigValue))
                {
                    tipIsProceed = false;
                    await this.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                }

                if (aagiIsProceed && string.IsNullOrEmpty(aagiConfig.ConfigValue))
                {
                    aagiIsProceed = false;
                    await this.DisplayAlert(StringResources.error_title, StringResources.error_message_unexpected, StringResources.error_button_ok);
                }

                if (tipIsProceed)
                {
                    // Boolean.TryParse ignores case, so "TRUE" enables the product, while any
                    // value it cannot parse, such as "1" or "yes", is treated as false.
                    tipIsProceed = Boolean.TryParse(tipConfig.ConfigValue, out bool enableTip) ? enableTip : false;
                }

                if (aagiIsProceed)
                {
                    aagiIsProceed = Boolean.TryParse(aagiConfig.ConfigValue, out bool enableAagi) ? enableAagi : false;
                }

                // Every failure path above leaves its flag false, so an error always hides the
                // product rather than showing it.
                IsCovidActive = tipIsProceed;
                IsAagiActive = aagiIsProceed;

            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Also removes the waiting sign when an exception skips the removal inside the try
                // block.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// The outer catch only covers scheduling the work; exceptions inside the dispatched lambda
        /// are handled by its own catch.
        /// </summary>
        private void Covid_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                    bool callContinue = await this.CheckBlackList();
                    if (callContinue == false)
                    {
                        return;
                    }

                    // The target section is passed through the shared PrinoMex.Current instance,
                    // not as a constructor argument, so it must be set before the page is pushed.
                    PrinoMex.Current.MKP_NextPage = "tip";
                    await NavigationUtils.PushPageWithoutTabBar(this, new MKPViewAllPage());
                    }
                    catch (Exception exc)
                    {
                        await ErrorUtils.ShowErrorDialog(this, exc);
                    }

                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }
        /// <summary>
        /// Unlike the two other product taps, this one runs no blacklist check.
        /// </summary>
        private async void TA_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyInsurance", "ClickTravelInsuranceApply", "Y");
            await NavigationUtils.PushPageWithoutTabBar(this, new TravelInsuranceProductDetail());
        }

        private void AAGI_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The click event is posted before the blacklist check, so it is recorded even
                // when the customer is then stopped.
                PrinoMex.Current.PostEvent("ApplyInsurance", "ClickPAPlusApply", "Y");
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                    bool callContinue = await this.CheckBlackList();
                    if (callContinue == false)
                    {
                        return;
                    }

                    PrinoMex.Current.MKP_NextPage = "aagi";
                    await NavigationUtils.PushPageWithoutTabBar(this, new MKPViewAllPage());
                    }
                    catch (Exception exc)
                    {
                        await ErrorUtils.ShowErrorDialog(this, exc);
                    }

                });
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }
        /// <summary>
        /// Returns true when the blacklist service reports no error; on an error it navigates to
        /// the unsuccess page and returns false, so callers must stop when they get false.
        /// </summary>
        private async Task<bool> CheckBlackList()
        {
            try
            {

                UnsuccessParam param = new UnsuccessParam()
                {
                    IsShowBackButton = false,
                    ResultTitle = UserProfileResources.RevokeBioResultPage_unsuccess_title,
                    ButtonTitle = RoboResources.Robo_ContactUs_Result_btn
                };


                FullWaitingSign.ShowWaitingSign(this);
                // The check is made with the Thai first and last name and the citizen ID from the
                // current customer profile.
                string firstName = PrinoMex.Current.CustomerProfile.FirstNameTH;
                string lastName = PrinoMex.Current.CustomerProfile.LastNameTH;
                string PID = PrinoMex.Current.CustomerProfile.CitizenID;
                ResultEntity blackListResult = await PrinoMex.Current.Connection.TipCheckBlackList(firstName, lastName, PID);
                FullWaitingSign.RemoveWaitingSign(this);

                // A null result throws here; the catch below removes the waiting sign and passes
                // the exception to the tap handler, which shows an error dialog.
                if (blackListResult.IsError())
                {
                    // go to display error.
                    await this.SetUnsuccessPage(blackListResult.ErrorMessage, param);
                    return false;
                }

                return true;

            }
            catch (Exception exc)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                throw exc;
            }
        }

        /// <summary>
        /// The submit handler is added to the param passed in; CheckBlackList builds a new param on
        /// each call, so each param gets exactly one handler.
        /// </summary>
        private async Task SetUnsuccessPage(string unsuccessBodyText, UnsuccessParam param)
        {
            try
            {
                param.ResultMessage = unsuccessBodyText;
                param.SubmitButtonClicked += (param_sender1, param_e) =>
                {
                    NavigationUtils.GoToOverviewPage();
                };
                await NavigationUtils.NavigateToAsync<UnsuccessPage, UnsuccessViewModel>(param, false, false);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        /// <summary>
        /// Adds each banner with an image path to bannerList, then calls CreateBanner.
        /// </summary>
        private async void setupInsuranceBanner()
        {
            try
            {
            InsuranceBannerListEntity insuranceBanner = await PrinoMex.Current.Connection.GetInsuranceBanner();
            if (insuranceBanner != null)
            {
                if (!insuranceBanner.IsError())
                {
                    //insurance Product detail
                    foreach (InsuranceBannerEntity i in insuranceBanner.InsuranceBannerList)
                    {
                        // Entries without an image path are skipped because no image URI could be
                        // built for them.
                        if (!ExtentionStaticClass.IsNullOrEmpty(i.imagePath))
                        {
                            bannerDataModel banner = new bannerDataModel();
                            banner.productID = i.insuranceID;
                            // Backslashes become forward slashes, so an image path
                            // "img\banner1.png" gives ServerUrl + "/img/banner1.png".
                            var uriSource = new Uri(PrinoMex.Current.Connection.ServerUrl + "/" + i.imagePath.Replace("\\", "/"));
                            banner.Bannerimage = ImageSource.FromUri(uriSource);
                            banner.bannerOrder = i.bannerOrder;
                            banner.isActive = i.activeStatus;
                            banner.tagMsg = i.tagMessage;
                            bannerList.Add(banner);
                        }
                    }
                }

                // Also reached when the response is an error; bannerList is then empty and
                // CreateBanner adds nothing.
                this.CreateBanner();
            }
            }
            catch (Exception exc)
            {
                await ErrorUtils.ShowErrorDialog(this, exc);
            }
        }

        /// <summary>
        /// Builds one 340 by 130 image per active banner, in ascending bannerOrder.
        /// </summary>
        private void CreateBanner()
        {
            try
            {
                // OrderBy is stable, so banners with the same bannerOrder keep the order the
                // server sent them in.
                foreach (bannerDataModel banner in bannerList.Where(o => o.isActive).OrderBy(o => o.bannerOrder).ToList())
                {

                    Image img = new Image
                    {
                        Source = banner.Bannerimage,
                        HeightRequest = 130,
                        WidthRequest = 340
                    };
                    TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                    // Since C# 5 each foreach iteration has its own loop variable, so each handler
                    // opens the product of the banner it was attached to.
                    tapGestureRecognizer.Tapped += (s, e) =>
                    {
                        try
                        {
                            bannerDataModel b = new bannerDataModel();
                            b = banner;
                            // The event name joins a fixed prefix with the banner's tag, so tagMsg
                            // "Home" is posted as "ClickInsuranceHome".
                            PrinoMex.Current.PostEvent("ApplyInsurance", "ClickInsurance" + b.tagMsg, "Y");
                            // The detail page receives the banner's productID and a second
                            // argument of 0.
                            NavigationUtils.PushPageWithoutTabBar(this, new InsuranceBannerProductDetail(banner.productID, 0));
                        }
                        catch (Exception exc)
                        {

                            ErrorUtils.ShowErrorDialog(this, exc);
                        }
                    };
                    img.GestureRecognizers.Add(tapGestureRecognizer);
                    // An exception while building any banner ends the loop and is ignored, so
                    // banners added before it stay on screen.
                    InsuranceBannerList.Children.Add(img);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
