/*
 * Shows a privilege page in a hybrid web view and sends the user back to login when that page
 * reaches a callback address. On appearing, a background task gathers customer, language,
 * notification, query and version values. It passes them to the connection's AuthenPrivilege and
 * loads the returned string into the web view's HtmlSource on the main thread, with a waiting sign
 * covering the page meanwhile. The web view runs a platform-specific script that reads the current
 * location, and the evaluate callback checks that value for a login marker. On the first match it
 * parses the query string, records any page value on the shared PrinoMex state, and then either
 * pops this modal page or returns to the login page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.SAL;
using System.Threading.Tasks;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenPrivilegePage : ContentPage
    {

        /// <summary>
        /// Notification id sent to AuthenPrivilege as text; null is sent as an empty string.
        /// </summary>
        private int? __Noti_ID = null;

        private string __Query_String = null;

        /// <summary>
        /// True only through the parameterless constructor; when set, a login match pops this modal
        /// page instead of calling LoginLogoutUtils.BackToLoginPage.
        /// </summary>
        private bool __IsPageLogin = false;

        /// <summary>
        /// Marker substring used when PrinoMex.Current.LinkPrivilegeDetechLogin is blank; the
        /// second field plays the same role for LinkPrivilegeDetechLogin2.
        /// </summary>
        private readonly string __defaultURLDetechLogin = "stg-x-callback-url";

        private readonly string __defaultURLDetechLogin2 = "stg-x-callback-url";


        public AuthenPrivilegePage() : this(null, null, true)
        {

        }

        public AuthenPrivilegePage(int? noti_id) : this(noti_id, null, false)
        {

        }
        public AuthenPrivilegePage(string queryString) : this(null, queryString, false)
        {

        }

        /// <summary>
        /// Set on the first login match and never cleared, so repeated callbacks on the same page
        /// instance cannot start a second navigation.
        /// </summary>
        private bool isGotoLogin = false; //Flag de prevent go login page many more one

        public AuthenPrivilegePage(int? noti_id, string queryString, bool isPageLogin)
        {
            this.__Noti_ID = noti_id;
            this.__Query_String = queryString;
            this.__IsPageLogin = isPageLogin;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Android reports the location through the window.AndroidFunction.getResult bridge,
            // while other platforms take the value of the expression window.location.href
            // directly.
            if (Device.RuntimePlatform == Device.Android)
            {
                ctlUrlPrivilege.EvaluateJavascript = "javascript:window.AndroidFunction.getResult(window.location.href);";
            }
            else
            {
                ctlUrlPrivilege.EvaluateJavascript = "window.location.href;";
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnLoadTerms runs on a worker thread, so each UI change inside it is sent back with
            // Device.BeginInvokeOnMainThread; the load repeats every time the page appears.
            Task.Run(() =>
            {
                OnLoadTerms();
            });
            PrinoMex.Current.SendAnalyticsScreen("Privilege");

            PrinoMex.Current.FirePageView("PriviledgeLanding", "Priviledge", new string[] { "Priviledge" });
        }

        /// <summary>
        /// Load UI Privilege
        /// </summary>
        private async void OnLoadTerms()
        {
            try
            {

                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                });

                // Every parameter starts as an empty string, so a missing customer id, customer
                // type, notification id or query string is sent as empty rather than null.
                var termUrl = string.Empty;
                var customer_id_bzb = "";
                var customer_type = "";
                var language = "";
                var notiId = "";
                var queryString = "";
                var version = "";

                //lay info user
                if (!string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerIDBZB))
                {
                    customer_id_bzb = PrinoMex.Current.Connection.CustomerIDBZB;
                }

                if (!string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerType))
                {
                    customer_type = PrinoMex.Current.Connection.CustomerType;
                }

                //Lấy ngôn ngữ hiện tại của ứng dụng
                language = PrinoMex.Current.Language.GetValueOrDefault("EN").ToUpper();

                if (__Noti_ID.HasValue)
                {
                    notiId = __Noti_ID.ToString();
                }

                if (!string.IsNullOrEmpty(__Query_String))
                {
                    queryString = __Query_String;
                }

                version = PrinoMex.Version;

                // If the call returns null or empty, termUrl stays empty and the web view is still
                // given an empty HtmlSource.
                var df = await PrinoMex.Current.Connection.AuthenPrivilege(customer_id_bzb, customer_type, language, notiId, queryString, version);
                if (!string.IsNullOrEmpty(df))
                {
                    termUrl = df;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ctlUrlPrivilege.HtmlSource = termUrl;
                });
            }
            catch (Exception) // Phát sinh lỗi không kiểm tra url privilege => bỏ qua ko xử lý
            {

            }
            finally
            {
                // Runs even after a swallowed failure, so the waiting sign shown at the start is
                // always removed.
                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }

           
           

        }

        /// <summary>
        /// Closes the page by popping the top modal page; the returned task is not awaited.
        /// </summary>
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Tự động detech khi loadding lại page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void HybridWebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {            
            // A result counts as a login callback when its text contains either marker, each read
            // from PrinoMex.Current, trimmed, and given its default through GetValueOrDefault.
            if(e.ResultValue!=null)
            {
                //Check get url login
                if ((e.ResultValue.ToString().Contains(PrinoMex.Current.LinkPrivilegeDetechLogin.GetValueOrDefault("").Trim().GetValueOrDefault(__defaultURLDetechLogin))) || (e.ResultValue.ToString().Contains(PrinoMex.Current.LinkPrivilegeDetechLogin2.GetValueOrDefault("").Trim().GetValueOrDefault(__defaultURLDetechLogin2))))
                {
                    if (isGotoLogin)
                    {
                        return;
                    }
                    if (!isGotoLogin)
                    {
                        isGotoLogin = true;
                        var uri = new Uri(e.ResultValue.ToString());
                        var queryDictionary = new Dictionary<string, string>();
                        if (uri != null)
                        {
                            if (!string.IsNullOrEmpty(uri.PathAndQuery))
                            {
                                // The query is split on & and ;, then each pair on =, with empty
                                // pieces dropped. For ?page=a&page=b&x=1=2 this gives page as a,b,
                                // because duplicate keys are joined by commas, and x as 1=2,
                                // because extra = parts are rejoined. A bare key such as ?flag
                                // maps to an empty string.
                                queryDictionary = uri.Query.TrimStart('?')
                                                .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                                                .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                                                .GroupBy(parts => parts[0],
                                                         parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) :
                                                                                     parts.Length > 1 ? parts[1] : "")
                                                .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping));
                            }
                        }

                        var page = "";
                        if (queryDictionary != null && queryDictionary.Count > 0)
                        {
                            if (queryDictionary.ContainsKey("page") && queryDictionary["page"] != null)
                            {
                                page = queryDictionary["page"];
                                // The page value is kept on the shared PrinoMex.Current object, so
                                // it is still available after this page is closed.
                                PrinoMex.Current.IsGotoPrivilege = true;
                                PrinoMex.Current.PrivilegeQueryString = page;
                            }
                        }
                        ctlUrlPrivilege.IsVisible = true;
                        // A page opened through the parameterless constructor returns by popping
                        // itself; the other constructors lead to LoginLogoutUtils.BackToLoginPage.
                        if (__IsPageLogin)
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

        /// <summary>
        /// Event bắt lỗi load Html
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HybridWebView_LoadingFinish(object sender, EventArgs e)
        {
        }
    }
}
