/*
 * Shows a consent remark page built from a header string and a body string, and handles the
 * buttons of a privacy notice page for a new customer. The constructor gives both strings to
 * PDPAHelper, after turning commas and colons in the body into "<n>" markers. The callback class
 * pops the current page on Back, and on OK replaces it with a product detail page, with one
 * navigation at a time.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA
{
    public partial class ConsentRemarkPage : ContentPage
    {
        public ConsentRemarkPage(string header, string body)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // header
            PDPAHelper.AddContentWithCustomTag(
                headerLayout,
                header,
                PDPAHelper.SpanFontType.Dalviro,
                new Thickness(20, 9, 20, 15),
                "lblHeader");

            // body
            var splitBody = Regex.Split(body, "[,:]");
            // Commas and colons become "<n>". For example, "Note: see No., 5" gives "Note<n> see
            // No.<n> 5".
            string replacedBody = string.Join("<n>", splitBody);
            // A comma or colon right after "o." comes back as a comma, so the example ends as
            // "Note<n> see No., 5".
            replacedBody = Regex.Replace(replacedBody, @"o\.<n>", "o.,");

            PDPAHelper.AddContentWithCustomTag(
                bodyLayout,
                replacedBody,
                PDPAHelper.SpanFontType.ThongTerm,
                new Thickness(20, 0, 20, 15),
                "lblBody");
        }

        protected override void OnAppearing()
        {
            Title = "ConsentRemark";
            IFinHelper.TagPostPageView(this);
        }
    }

    public class NewCustomerPrivacyNoticePageCallback : IPrivacyNoticePageCallback
    {
        public Task OnBackClicked(Page currentPage)
        {
            return ExtentionStaticClass.PopPage(currentPage);
        }

        public Task OnOkClicked(Page currentPage)
        {
            return GoToProductDetailPage(currentPage);
        }

        bool isGoingToProductDetailPage = false;
        /// <summary>
        /// The flag lets only one navigation run at a time, so repeated OK taps push the product
        /// page once. It is reset when the push ends, whether or not it succeeds.
        /// </summary>
        async Task GoToProductDetailPage(Page currentPage)
        {
            // A tap made while a push is still running gets an already finished task and does not
            // navigate.
            if (isGoingToProductDetailPage) return;
            isGoingToProductDetailPage = true;

            try
            {
                FullWaitingSign.ShowWaitingSign(currentPage);
                await Services.NavigationUtils.PushAndRemoveCurrentPage(currentPage, new IFinProductDetailPage(DTO.IFinDropLeadType.NOT_DROPLEAD));
            }
            finally
            {
                // The waiting sign is removed here as well when the push throws, so it does not
                // stay on screen.
                FullWaitingSign.RemoveWaitingSign(currentPage);

                isGoingToProductDetailPage = false;
            }
        }
    }
}
