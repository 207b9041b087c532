/*
 * Shows a small animated loader image by loading an inline HTML page into a transparent WebView.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelImageAnimetion : WebView
    {
        #region Content
        private string localContent;
        private string _defaultLocalContent =
"<html><body style='margin:0px;padding:0px;'><img src='Images/loader.gif' width='18' height='18' style='margin:10px 0px 0px 0px;padding:0px;overflow-y:hidden;overflow:hidden;'/></body></html>";

        /// <summary>
        /// Returns the stored HTML when it is non-empty and the built-in loader page otherwise, so
        /// both null and "" fall back to the default.
        /// </summary>
        public string LocalContent
        {
            get
            {
                if (!String.IsNullOrEmpty(localContent))
                {
                    return localContent;
                }
                else
                {
                    return _defaultLocalContent;
                }
            }
            set
            {
                localContent = value;
            }
        }
        #endregion
        public SyrorelImageAnimetion()
        {
            this.Margin = new Thickness(0);
            // The HTML is read only once here, so assigning LocalContent later leaves Source
            // unchanged until Source is set again.
            this.Source = new HtmlWebViewSource { Html = LocalContent };
            this.BackgroundColor = Color.Transparent;
        }
    }
}
