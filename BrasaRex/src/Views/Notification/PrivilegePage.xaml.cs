/*
 * Builds a privilege-service address from connection settings, customer details, language, version
 * and an optional notification ID or detail string, loads it into a hybrid web view, and watches
 * the addresses that view reports back. OnAppearing runs OnLoadTerms on a background task, which
 * sends every UI change back to the main thread. The view's platform-specific script reports the
 * current location; when that location contains either configured marker,
 * HybridWebView_EvaluateCallback stores any "page" query value on PrinoMex.Current, then closes
 * the modal or returns to login. The isGotoLogin flag keeps that handoff to one run per page
 * instance.
 */
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    /// <summary>
    /// Carries a notification message entity to event handlers through Item, which is set at
    /// construction and can be replaced later.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        internal NotificationEventArgs(DTO.NotificationMessageEntity results)
        {
            this.Item = results;
        }
        public DTO.NotificationMessageEntity Item { get; set; }
    }
    public partial class PrivilegePage : ContentPage
    {

        /// <summary>
        /// Sent to the service as the "pid" query parameter when not null.
        /// </summary>
        private int? __Noti_ID = null;
        /// <summary>
        /// Sent verbatim as the "detail" query parameter when not empty.
        /// </summary>
        private string __Query_String = null;
        /// <summary>
        /// Chooses what the marker callback does: pop this modal when true, or go back to the login
        /// page when false.
        /// </summary>
        private bool __IsPageLogin = false;
        /// <summary>
        /// Set once a marker address is seen, so later callbacks do nothing.
        /// </summary>
        private bool isGotoLogin = false;

        /// <summary>
        /// Only this constructor sets isPageLogin to true.
        /// </summary>
        public PrivilegePage() : this(null, null, true) { }
        public PrivilegePage(int? noti_id) : this(noti_id, null, false) { }
        public PrivilegePage(string queryString) : this(null, queryString, false) { }
        /// <summary>
        /// Passed as the defaults when the configured marker links are read.
        /// </summary>
        private string __defaultURLDetechLogin = "stg-x-callback-url";
        private string __defaultURLDetechLogin2 = "stg-x-callback-url";
        public PrivilegePage(int? noti_id, string queryString, bool isPageLogin)
        {
            this.__Noti_ID = noti_id;
            this.__Query_String = queryString;
            this.__IsPageLogin = isPageLogin;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // On Android the script hands the location to a JavaScript interface function; on
            // other platforms the expression's own value is the location.
            if (Device.RuntimePlatform == "Android")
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
            // The address is built off the UI thread; the waiting sign and the Uri assignment are
            // queued back to the main thread.
            Task.Run(() =>
            {
                OnLoadTerms();
            });
            PrinoMex.Current.SendAnalyticsScreen("Privilege");
            PrinoMex.Current.FirePageView("PriviledgeLanding", "Priviledge", new string[] { "Priviledge" });
        }

        private void OnLoadTerms()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                });
                // Each parameter gets "&" in front of it only when strData already has text.
                // Example: customer ID "C1", no customer type, language "th", no notification ID
                // and no detail give "xid=C1&xlg=TH&vid=" followed by the version.
                string termUrl = "";
                string strData = "";
                if (string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerIDBZB) == false)
                {
                    if (!string.IsNullOrEmpty(strData))
                    {
                        strData += "&";
                    }
                    strData += "xid=" + PrinoMex.Current.Connection.CustomerIDBZB;
                }
                if (string.IsNullOrEmpty(PrinoMex.Current.Connection.CustomerType) == false)
                {
                    if (!string.IsNullOrEmpty(strData))
                    {
                        strData += "&";
                    }
                    strData += "xType=" + PrinoMex.Current.Connection.CustomerType;
                }
                if (!string.IsNullOrEmpty(strData))
                {
                    strData += "&";
                }
                // The language parameter is always added, so every parameter after it is prefixed
                // with "&".
                strData += "xlg=" + PrinoMex.Current.Language.GetValueOrDefault("EN").ToUpper();
                if (__Noti_ID != null)
                {
                    if (!string.IsNullOrEmpty(strData))
                    {
                        strData += "&";
                    }
                    strData += "pid=" + __Noti_ID.Value.ToString();
                }
                if (!string.IsNullOrEmpty(__Query_String))
                {
                    if (!string.IsNullOrEmpty(strData))
                    {
                        strData += "&";
                    }
                    strData += "detail=" + __Query_String;
                }
                if (!string.IsNullOrEmpty(strData))
                {
                    strData += "&";
                }
                strData += "vid=" + PrinoMex.Version;

                termUrl = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServicePrivilege;
                if (!string.IsNullOrEmpty(strData))
                {
                    termUrl += "?" + strData;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    ctlUrlPrivilege.Uri = termUrl;
                });
                // Leaving here still runs finally, so the sign removal is queued after the Uri
                // assignment; after a swallowed exception the sign is removed in the same way.
                return;
            }
            catch (Exception) { }
            finally
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }

        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            // The pop task is started but not awaited.
            this.Navigation.PopModalAsync();
        }

        private async void HybridWebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
            if (e.ResultValue != null)
            {
                // Matches if the reported location contains either of the two marker strings.
                if (e.ResultValue.ToString().Contains(PrinoMex.Current.LinkPrivilegeDetechLogin.GetValueOrDefault("").Trim().
                    GetValueOrDefault(__defaultURLDetechLogin))
                    || e.ResultValue.ToString().Contains(
                    PrinoMex.Current.LinkPrivilegeDetechLogin2.GetValueOrDefault("").Trim().
                    GetValueOrDefault(__defaultURLDetechLogin2)))
                {
                    if (isGotoLogin)
                        return;
                    if (!isGotoLogin)
                    {
                        isGotoLogin = true;
                        // From here on, the parsed address decides where the login flow should
                        // resume.
                        Uri Url = new Uri(e.ResultValue.ToString());

                        Dictionary<string, string> queryParameters = null;
                        if (Url != null && !string.IsNullOrEmpty(Url.PathAndQuery))
                        {
                            // Splits the query on "&" or ";" and each pair on "=". Extra parts are
                            // joined back with "=", and repeated keys are joined with ",".
                            // Example: "?page=a=b&page=c" gives page = "a=b,c", and a bare key
                            // gets "".
                            queryParameters = Url.Query.TrimStart('?')
                           .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                           .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                           .GroupBy(parts => parts[0],
                                    parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1)
                                              : parts.Length > 1 ? parts[1]
                                              : "")
                           .ToDictionary(grouping => grouping.Key,
                                             grouping => string.Join(",", grouping));
                        }
                        string goto_page = "";
                        if (queryParameters != null && queryParameters.Count > 0 && queryParameters.ContainsKey("page") && queryParameters["page"] != null)
                        {
                            goto_page = queryParameters["page"];
                            // Marks a pending privilege redirect and keeps the target page string
                            // for later use.
                            PrinoMex.Current.IsGotoPrivilege = true;
                            PrinoMex.Current.PrivilegeQueryString = goto_page;
                        }

                        this.ctlUrlPrivilege.IsVisible = true;
                        // A page opened with the parameterless constructor only closes itself;
                        // every other page sends the user back to the login page.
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

        private void HybridWebView_LoadingFinish(object sender, EventArgs e)
        {
        }
    }
}
