/*
 * Callback for a terms WebViewPage: OnLoadForm receives the page, its source data and its
 * controls, while agree and disagree are settable delegates.
 */
using Newtonsoft.Json.Linq;
using System;
using BrasaRex.DTO;
using BrasaRex.DTO.request;
using BrasaRex.DTO.response;
using Newtonsoft.Json;
using Xamarin.Forms;
using BrasaRex.Custom;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.MutualFund
{
    public interface WebViewPageCallback
    {
        /// <summary>
        /// These delegate properties stay null until set, and invoking a null Action throws
        /// NullReferenceException, so callers need a null check or ?.Invoke.
        /// </summary>
        Action<WebViewPage, object> OnAgreeClick { get; set; }
        Action<WebViewPage> OnDisagreeClick { get; set; }
        void OnLoadForm(WebViewPage page, Object sourceData, Grid checkBox, CustomWebView term_conds, CustomWebView remark, Label titleHeader, SyrorelBackNavigationBar backNav, SyrorelCloseNavigationBar closeNav, Button agree);
    }
}
