/*
 * Shows a terms agreement line as a checkbox beside a web view of language-specific HTML, and
 * exposes the tick as a two-way bindable IsChecked. The HTML is built at construction, again on
 * each "setting-change-language" message, and on RefreshView. A checkbox change updates IsChecked
 * and raises Checked. Navigation inside the web view is relayed through WebNavigating.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermAgreementRow : Grid
    {
        /// <summary>
        /// Defaults to false and binds two-way, so ticks made in the row flow back to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(
            nameof(IsChecked),
            typeof(bool),
            typeof(TermAgreementRow),
            false,
            BindingMode.TwoWay,
            propertyChanged: OnIsCheckedChanged);

        /// <summary>
        /// Runs when the value changes and mirrors it onto the inner checkbox. This keeps the
        /// control in step when IsChecked is set through a binding or from code.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            TermAgreementRow termAgreementRow = bindable as TermAgreementRow;
            termAgreementRow.IsChecked = (bool)newvalue;
            termAgreementRow.checkBox.IsChecked = termAgreementRow.IsChecked;
        }

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
        public Page ParentPage;
        private string _termAndConditionText;
        public string TermAndConditionText
        {
            get { return _termAndConditionText; }
            set
            {
                _termAndConditionText = value;
                OnPropertyChanged(nameof(TermAndConditionText));
            }
        }
        public bool _isLoaded;
        private HtmlWebViewSource htmlSource = new HtmlWebViewSource();
        public TermAgreementRow()
        {
            InitializeComponent();
            // Any sender type is accepted, and the row itself is the subscriber. Each message
            // rebuilds the HTML for the language selected at that moment.
            MessagingCenter.Subscribe<Object>(this, "setting-change-language", (page) =>
            {
                this.createView();
            });
            createView();
        }

        private void createView()
        {
            // The base URL from IBaseUrl is what the relative Fonts/ paths in the style sheet
            // resolve against.
            htmlSource.BaseUrl = DependencyService.Get<IBaseUrl>().Get();
            // Only "en" gets the English text. Any other language value, including null, takes the
            // else branch.
            if (SAL.PrinoMex.Current.Language == "en")
            {
                htmlSource.Html = "<html><head>" +
                   "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                   "<style type=\"text/css\">" +
                  "@font-face {" +
                  "font-family: DalviroCondense;" +
                  "src: url('Fonts/DalviroCondensed.ttf')" +
                  "}" +
                  "type =\"text/css\">" +
                  "@font-face {" +
                  "font-family: DalviroCondenseBold;" +
                  "src: url('Fonts/DalviroCondensedBold.ttf')" +
                  "}" +
                  "p {" +
                  "font-family: DalviroCondense;" +
                  "font-size: 12;" +
                  "}" +
                  "a{" +
                  "font-family: DalviroCondenseBold;" +
                  "font-size: 12;" +
                  "color: black;" +
                  "}" +
                  "body{" +
                  "background-color: #F9CD00;" +
                  "}" +
                  "</style></head>" +
                  "<body>" +
                  "<p>Thes user has read and understood all the" +
                  " <a href=\"\">Terms and conditions</a> completely and agreed to be bounder in all respects</p>" +
                  "</body></html>";
            }
            else
            {
                htmlSource.Html = "<html><head>" +
                   "<meta name=\"viewport\" content=\"width=device-width,initial-scale=1,maximum-scale=1\" >" +
                   "<style type=\"text/css\">" +
                  "@font-face {" +
                  "font-family: DalviroCondense;" +
                  "src: url('Fonts/DalviroCondensed.ttf')" +
                  "}" +
                  "type =\"text/css\">" +
                  "@font-face {" +
                  "font-family: DalviroCondenseBold;" +
                  "src: url('Fonts/DalviroCondensedBold.ttf')" +
                  "}" +
                  "p {" +
                  "font-family: DalviroCondense;" +
                  "font-size: 12;" +
                  "}" +
                  "a{" +
                  "font-family: DalviroCondenseBold;" +
                  "font-size: 12;" +
                  "color: black;" +
                  "}" +
                  "body{" +
                  "background-color: #F9CD00;" +
                  "}" +
                  "</style></head>" +
                  "<body>" +
                  "<p>ผู้ใช้ได้อ่านและทำความเข้าใจ" +
                  "<a href=\"\">ข้อกำหนดและเงื่อนไข</a>ทั้งหมดอย่างสมบูรณ์และตกลงข้อเสนอทุกประการ</p>" +
                  "</body></html>";
            }
            webview.Source = htmlSource;
        }

        public void RefreshView()
        {
            // A new source object is built and assigned, so webview.Source receives a different
            // instance from the one already shown.
            htmlSource = new HtmlWebViewSource();
            createView();
        }

        public event EventHandler Checked;
        public event EventHandler WebNavigating;
        private void webview_Navigating(object sender, WebNavigatingEventArgs e)
        {
            // The WebNavigatingEventArgs is passed through unchanged. Handlers can cast it to read
            // the target URL or set Cancel.
            WebNavigating?.Invoke(this, e);
        }

        private void checkBox_Checked(object sender, EventArgs e)
        {
            // IsChecked is copied from the checkbox before Checked is raised. Handlers can
            // therefore read the new value from the row, which is passed as the sender.
            IsChecked = checkBox.IsChecked;
            Checked?.Invoke(this, e);
        }
    }
}
