/*
 * Handles a marketplace banner tap by walking the banner list and, for each entry, picking a
 * language-specific link, asking for location access and looking up the customer's marketplace
 * terms status. Depending on that lookup it opens either a terms page whose callback carries the
 * picked link, or the marketplace view-all page. A full-screen waiting sign stays up across these
 * asynchronous steps, and shared state comes from PrinoMex.Current and SyrorelIdentity.Current.
 */
using System.Collections.Generic;
using System.Dynamic;
using FENLAREX.SYROREL.DTO.Dashboard;
using FENLAREX.SYROREL.DTO.DebentureCustInfo;
using BrasaRex.DTO;
using BrasaRex.DTO.AccountRef2;
using BrasaRex.DTO.AccountSummaryV2;
using BrasaRex.DTO.ATMLocation;
using BrasaRex.DTO.BBLLocation;
using BrasaRex.DTO.BillPayment;
using BrasaRex.DTO.CampaignVoucherDTO;
using BrasaRex.DTO.Domain;
using BrasaRex.DTO.GhoulFood;
using BrasaRex.DTO.IBanking;
using BrasaRex.DTO.ListorderBlock;
using BrasaRex.DTO.Prime;
using BrasaRex.DTO.Setting;
using BrasaRex.DTO.Statement;
using BrasaRex.DTO.TravelCard;
using BrasaRex.GraphQL;
using BrasaRex.GraphQL.OpenHouse;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Tools;
using BrasaRex.Views;
using BrasaRex.Views.AppList;
using BrasaRex.Views.AppSetting;
using BrasaRex.Views.Banners;
using BrasaRex.Views.BAYiCare.Appendix.Others;
using BrasaRex.Views.BayiCare.BayiCare.VoucherCampaign;
using BrasaRex.Views.Business;
using BrasaRex.Views.Business.Menu;
using BrasaRex.Views.Confirmation.ACDC.BillInformationInquiry;
using BrasaRex.Views.Consent;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DebtFree.Final;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.DigitalLending.DalviroExpress.Activation;
using BrasaRex.Views.Donation;
using BrasaRex.Views.Donation.History;
using BrasaRex.Views.DreamLand;
using BrasaRex.Views.eMoneyPoint;
using BrasaRex.Views.eMoneyPoint.Menu;
using BrasaRex.Views.EStatement;
using BrasaRex.Views.eTax;
using BrasaRex.Views.FlexiRateBuy.Summary;
using BrasaRex.Views.Fund;
using BrasaRex.Views.HABNonCash;
using BrasaRex.Views.HoroscopeCalendar;
using BrasaRex.Views.Insurance;
using BrasaRex.Views.Jumbo;
using BrasaRex.Views.SyrorelPocket;
using BrasaRex.Views.KSE.Feature;
using BrasaRex.Views.KSE.Feature.Main.BudgetInformation.FundAllocation;
using BrasaRex.Views.KSE.Feature.Payment;
using BrasaRex.Views.KTB;
using BrasaRex.Views.KTB.BillPayment;
using BrasaRex.Views.KTB.IBanking;
using BrasaRex.Views.KTB.TextOTP;
using BrasaRex.Views.Lato;
using BrasaRex.Views.Main;
using BrasaRex.Views.Main.Home;
using BrasaRex.Views.MarketPlace.RecommendationLaundry.Laundry;
using BrasaRex.Views.MenuPayment;
using BrasaRex.Views.Migrate;
using BrasaRex.Views.MRTARL;
using BrasaRex.Views.MyCoupon.MyCoupon;
using BrasaRex.Views.OpenAccInvest;
using BrasaRex.Views.OpenAccInvest.MemorandumText;
using BrasaRex.Views.QRPayment;
using BrasaRex.Views.QrPaymentEV;
using BrasaRex.Views.RewardProgram;
using BrasaRex.Views.Setting;
using BrasaRex.Views.Travel;
using BrasaRex.Views.Treasury;
using BrasaRex.Views.USecretCode;
using BrasaRex.Views.Web;
using BrasaRex.Views.WorldCup.AgeSelection;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;
using Xamarin.Forms;
using BrasaRex.Views.Confirmation.ACDC.CardBlock;
using FENLAREX.SYROREL.Views.KSE.Feature.Trading.Model;
using BrasaRex.Views.KSE.Feature.Trading;
using BrasaRex.GraphQL.Ghoul;
using BrasaRex.Views.GhoulFood;
using BrasaRex.Views.KPOINT.Sweepstake.SweepstakeSummary.SweepstakeHistory;
using BrasaRex.Views.Passport;

namespace BrasaRex.Services
{
    public partial class MenuUtils
    {

      

        #region clickMarketPlace
           /// <summary>
           /// Declared async void, so a caller cannot await it and the remaining steps run after
           /// the caller regains control; currentPage hosts the waiting sign and is the base for
           /// both navigation pushes.
           /// </summary>
           private async void clickMarketPlace(List<MKPBannerEntity> banners , Page currentPage)
           {
            // The whole sequence below repeats once per banner, so a list of three banners gives
            // three permission checks, three terms lookups and three page pushes in turn.
            for (int i = 0; i < banners.Count; i++)
            {
                // Starts empty so a language other than en or th leaves the link as an empty
                // string; the as cast gives null if the link field holds a non-string value.
                string url = "";
                if (PrinoMex.Current.Language == "en")
                {
                    url = banners[i].LinkToPageEN as string;
                }
                if (PrinoMex.Current.Language == "th")
                {
                    url = banners[i].LinkToPageTH as string;
                }

                FullWaitingSign.ShowWaitingSign(currentPage);
                // The outcome of the permission request is not inspected, so navigation goes ahead
                // whether or not the user grants location access.
                var statusLocation = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (statusLocation != PermissionStatus.Granted)
                {
                    await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
                }
                // The terms status is looked up by the CustIdMd5 value of the current identity.
                var resultTermAndCond = await PrinoMex.Current.Connection.CheckTermAndCondMKP(SyrorelIdentity.Current.CustIdMd5);
                // The terms page is chosen only when the response reports an error and its Result
                // is false; every other combination, including a successful response, falls
                // through to the view-all page.
                if (resultTermAndCond.IsError() && resultTermAndCond.Result == false) //go to term
                {
                    // The link picked above reaches the next screen only through this
                    // MKPTermCallback; the view-all branch does not use it.
                    await NavigationUtils.PushPageWithoutTabBar(currentPage, new BrasaRex.Views.TermandConditions.TermandConditionsPage(SubTypeTermandConditions.MKP, new Views.MarketPlace.MKPTermCallback(null, url),false));
                }
                else
                {
                    BrasaRex.Views.MarketPlace.MKPViewAllPage mkpPage = new Views.MarketPlace.MKPViewAllPage();
                    await NavigationUtilsExtension.PushPageWithoutTabBar(currentPage, mkpPage);
                }
               

                // Runs only after the awaited push above completes, so the sign stays visible
                // through the permission prompt, the terms lookup and the navigation.
                FullWaitingSign.RemoveWaitingSign(currentPage);			
                
            }

        }
        #endregion
    
    }
}
