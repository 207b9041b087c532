/*
 * Hosts a hybrid web view for the monthly privilege page and watches where the web content
 * navigates. Each time the page appears, it builds a request from the customer ID, customer type,
 * language, notification ID, query string and app version, asks the connection's AuthenPrivilege
 * for a URL, and loads it in the web view while a waiting sign is shown. If fetching the URL
 * throws, the page is replaced by an error final screen. The web view evaluates a
 * platform-specific script and reports the current location to EvaluateCallback. On the first
 * location containing either login-detect link, that handler stores any "page" query value on the
 * shared PrinoMex state and leaves for login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MonthlyPrivilegePage : ContentPage
    {
        /// <summary>
        /// When set, these are sent to AuthenPrivilege; a null ID or an empty query string is sent
        /// as an empty string.
        /// </summary>
        int? __Noti_ID = null;
        string __Query_String = null;
        /// <summary>
        /// Chooses how the callback leaves for login: true pops this page as a modal, false goes
        /// through LoginLogoutUtils.BackToLoginPage.
        /// </summary>
        bool __IsPageLogin = false;
        /// <summary>
        /// Set on the first login-detect match so that later callbacks return early and navigation
        /// is not started twice; nothing in this class resets it.
        /// </summary>
        bool isGotoLogin = false;
        /// <summary>
        /// These act as the defaults passed to GetValueOrDefault with the configured
        /// LinkPrivilegeDetechLogin and LinkPrivilegeDetechLogin2 links.
        /// </summary>
        string __defaultURLDetechLogin = "stg-x-callback-url";
        string __defaultURLDetechLogin2 = "stg-x-callback-url";
        public MonthlyPrivilegePage()
        {
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
            // The script reads the page's location back from the web view: on Android it passes
            // document.location to a window.AndroidFunction bridge, and on other platforms the
            // expression's value is the href itself.
            if (Device.RuntimePlatform == Device.Android)
            {
                ctlUrlPrivilege.EvaluateJavascript = "javascript:window.AndroidFunction.getResult(document.location);";
            }
            else
            {
                ctlUrlPrivilege.EvaluateJavascript = "document.location.href;";
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnLoadTerms runs on a pool thread, which is why its UI work is wrapped in
            // BeginInvokeOnMainThread; it runs on every appearance, so the URL is fetched again
            // each time.
            Task.Run(() => 
            {
                this.OnLoadTerms();
            });
            PrinoMex.Current.SendAnalyticsScreen("Privilege");
            PrinoMex.Current.FirePageView("PriviledgeLanding", "Priviledge", new[] { "Priviledge" });
        }
        /// <summary>
        /// Being async void, the caller cannot await it; failures from AuthenPrivilege are handled
        /// only by the try below.
        /// </summary>
        async void OnLoadTerms()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                });

                string termUrl = "";
                string CusID = "";
                string CusType = "";
                string lang = "";
                string notiID = "";
                string queryString = "";
                string Version = "";

                // 1.ดึงข้อมูล Url Term จาก Web
                if (!String.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerIDBZB))
                {
                    CusID = PrinoMex.Current.Connection.CustomerIDBZB;
                }

                if (!string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerType))
                {
                    CusType = PrinoMex.Current.Connection.CustomerType;
                }

                // The language is upper-cased before sending, so "th" is sent as "TH".
                lang = ExtentionStaticClass.GetValueOrDefault(PrinoMex.Current.Language, "EN").ToUpper();

                if (this.__Noti_ID != null)
                {
                    notiID = this.__Noti_ID.ToString();
                }

                if (!String.IsNullOrEmpty(this.__Query_String))
                {
                    queryString = this.__Query_String;
                }

                Version = PrinoMex.Version;

                var authenKse = await PrinoMex.Current.Connection.AuthenPrivilege(CusID, CusType, lang, notiID, queryString, Version);

                // If AuthenPrivilege returns null or an empty string, termUrl stays "" and the web
                // view is given an empty source rather than the error screen.
                if (!String.IsNullOrEmpty(authenKse))
                {
                    termUrl = authenKse;
                }

                // 2.สั่งให้โหลด Web ตาม URL
                Device.BeginInvokeOnMainThread(() =>
                {
                    ctlUrlPrivilege.HtmlSource = termUrl;
                });

            }
            catch (Exception)
            {
                // Navigate to __final page with errors
                NavigationUtils.PushAndRemoveNavigationStack(this, new KSEFinalScreen(Mode.RED, KSEResources.kse_privilegePage_monthly, KSEResources.kse_finalpage_information_not_ready_header, KSEResources.kse_error_message, KSEResources.kse_done, null), 1);
            }
            finally
            {
                // In finally, so the waiting sign is removed after both success and the error
                // navigation.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                });
            }

        }

        private async void HybridWebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
            if (e.ResultValue != null)
            {
                // Substring match: any location that contains either detect link counts, wherever
                // the link appears in it.
                if (e.ResultValue.ToString().Contains(ExtentionStaticClass.GetValueOrDefault(ExtentionStaticClass.GetValueOrDefault(PrinoMex.Current.LinkPrivilegeDetechLogin, "").Trim(), __defaultURLDetechLogin))
                    || e.ResultValue.ToString().Contains(ExtentionStaticClass.GetValueOrDefault(ExtentionStaticClass.GetValueOrDefault(PrinoMex.Current.LinkPrivilegeDetechLogin2, "").Trim(), __defaultURLDetechLogin2)))
                {
                    if (isGotoLogin == true)
                    {
                        return;
                    }
                    else
                    {
                        if (isGotoLogin == false)
                        {
                            isGotoLogin = true;
                            var uriRES = new Uri(e.ResultValue.ToString());
                            Dictionary<string, string> query = null;
                            if (uriRES != null && !string.IsNullOrEmpty(uriRES.PathAndQuery))
                            {
                                // Parses the query by hand: "?page=a=b&x=1&x=2&flag" gives page
                                // "a=b" (extra parts rejoined with "="), x "1,2" (duplicate keys
                                // joined with commas) and flag "".
                                query = uriRES.Query
                               .TrimStart('?')
                               .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                               .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                               .GroupBy(parts => parts[0], parts => parts.Length > 2 ? String.Join("=", parts, 1, parts.Length - 1) : (parts.Length > 1 ? parts[1] : ""))
                               .ToDictionary(grouping => grouping.Key, grouping => String.Join(",", grouping));
                            }


                            string page = "";
                            //Get Page
                            if (query != null && query.Count > 0 && query.ContainsKey("page") && query["page"] != null)
                            {
                                page = query["page"].ToString();
                                // Without a "page" key, neither IsGotoPrivilege nor
                                // PrivilegeQueryString is changed here.
                                PrinoMex.Current.IsGotoPrivilege = true;
                                PrinoMex.Current.PrivilegeQueryString = page;
                            }

                            this.ctlUrlPrivilege.IsVisible = true;


                            if (__IsPageLogin == true)
                            {
                                await Navigation.PopModalAsync();
                            }
                            else
                            {
                                await LoginLogoutUtils.BackToLoginPage();
                            }
                        }
                    }
                }
            }
        }

        private void HybridWebView_LoadingFinish(object sender, EventArgs e)
        {
        }

    }
}
