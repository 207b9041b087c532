/*
 * Shows the detail page of an insurance banner product, looked up by menu ID or by product ID.
 * Each time the page appears, SetData fetches the detail from the shared server connection and
 * fills the image, labels and two bullet lists. In English it falls back to Thai text wherever the
 * English field is empty; otherwise it uses Thai only. SetData also stores the popup texts,
 * redirect link and tag in private properties, and btnNext_Clicked reads them later, so those
 * values only hold content once a load has succeeded.
 */
using System;
using System.Collections.ObjectModel;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Insurance.Banner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceBannerProductDetail : ContentPage
    {
        public int ProductID { get; set; }
        public int MenuID { get; set; }
        public bool isExpandDetail1 { get; set; }
        public bool isExpandDetail2 { get; set; }
        private bool isShowPopup { get; set; }
        private string popupDetail { get; set; }
        private string popupButton { get; set; }
        private string redirectUrl { get; set; }
        private string flowName { get; set; }
        public ObservableCollection<string> ListItemsDetail1 { get; set; } = new ObservableCollection<string>();
        public ObservableCollection<string> ListItemsDetail2 { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Taken from the shared PrinoMex instance when the page is built, so this page and
        /// btnNext_Clicked use the same connection object as the rest of the app.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public InsuranceBannerProductDetail(int? productID, int? menuID)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            // Both arguments must be non-null: reading Value on an empty nullable throws
            // InvalidOperationException before InitializeComponent runs.
            ProductID = productID.Value;
            MenuID = menuID.Value;
            InitializeComponent();


        }
        #region''''''
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page loads again and fills both
            // lists afresh.
            ListItemsDetail1.Clear();
            ListItemsDetail2.Clear();
            SetData();
        }
        #endregion
        private async void SetData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // A positive MenuID wins. With MenuID 5 and ProductID 12 the call is (5, true);
                // with MenuID 0 it is (12, false).
                var result = await connection.GetInsuranceBannerDetail(MenuID > 0 ? MenuID : ProductID, MenuID > 0);
                // The waiting sign is removed as soon as the call returns, so it is gone before
                // any alert. The catch removes it too, for failures inside the call.
                FullWaitingSign.RemoveWaitingSign(this);
                string detail2 = "";
                if (result != null && !result.IsError())
                {
                    if (!string.IsNullOrEmpty(result.tagMessage))
                    {
                        // Page view and event names are built from the tag. A tag of "Car" gives
                        // the page "InsuranceCarDetail" and the event "OpenInsuranceCarDetail",
                        // labelled "DeepLink" when the page was opened by menu ID.
                        PrinoMex.Current.PostPageView("Insurance" + result.tagMessage + "Detail", "Insurance" + result.tagMessage);
                        PrinoMex.Current.PostEvent("Insurance" + result.tagMessage, "OpenInsurance" + result.tagMessage + "Detail", MenuID > 0 ? "DeepLink" : "SYROREL");
                    }
                    // The image path's backslashes become slashes and the path is appended to the
                    // server URL. A path of "img\a.png" yields ServerUrl + "/img/a.png".
                    var uriIcon = new Uri(PrinoMex.Current.Connection.ServerUrl + "/" + result.productDetailImage.Replace(@"\", "/"));
                    Images.Source = ImageSource.FromUri(uriIcon);
                    _ = Images.Height;
                    _ = Images.Width;
                    Images.HeightRequest = 230;
                    Images.WidthRequest = 375;
                    // Only the value 1 counts as true. Any other number leaves the flag false.
                    isShowPopup = result.isProductDetailPopUp == 1;
                    redirectUrl = result.linkInsure;
                    flowName = result.tagMessage;
                    if (PrinoMex.Current.Language.ToUpper() == "EN")
                    {
                        // Each English field falls back to its Thai counterpart when it is null or
                        // empty.
                        Main.Text = string.IsNullOrEmpty(result.productNameEN) ? result.productNameTH : result.productNameEN;
                        Box1.Text = string.IsNullOrEmpty(result.box1DetailEN) ? result.box1DetailTH : result.box1DetailEN;
                        Box2.Text = string.IsNullOrEmpty(result.box2DetailEN) ? result.box2DetailTH : result.box2DetailEN;
                        Box3.Text = string.IsNullOrEmpty(result.box3DetailEN) ? result.box3DetailTH : result.box3DetailEN;
                        Box4.Text = string.IsNullOrEmpty(result.box4DetailEN) ? result.box4DetailTH : result.box4DetailEN;
                        HeadTopic1.Text = string.IsNullOrEmpty(result.headerDetailEN1) ? result.headerDetailTH1 : result.headerDetailEN1;
                        // Literal backslash-n pairs in the text become real newlines. A null Thai
                        // text becomes an empty string, so the Split below always has a string to
                        // work on.
                        string detail1 = string.IsNullOrEmpty(result.detailEN1) ? (result.detailTH1 ?? "").Replace(@"\n","\n") : result.detailEN1.Replace(@"\n", "\n");
                        HeadTopic2.Text = string.IsNullOrEmpty(result.headerDetailEN2) ? result.headerDetailTH2 : result.headerDetailEN2;
                        detail2 = string.IsNullOrEmpty(result.detailEN2) ? (result.detailTH2 ?? "").Replace(@"\n", "\n") : result.detailEN2.Replace(@"\n", "\n");
                        Detail2.IsVisible = false;
                        Remark.Text = string.IsNullOrEmpty(result.remarkDetailEN) ? result.remarkDetailTH : result.remarkDetailEN;
                        Remark.IsVisible = false;
                        submitButton.Text = string.IsNullOrEmpty(result.buttonDetailEN) ? result.buttonDetailTH : result.buttonDetailEN;
                        popupDetail = string.IsNullOrEmpty(result.popupDetailEN) ? result.popupDetailTH : result.popupDetailEN;
                        popupButton = string.IsNullOrEmpty(result.buttonPopupDetailEN) ? result.buttonPopupDetailTH : result.buttonPopupDetailEN;
                        // Items are split on '|', so "A|B" adds "A" and "B". An empty detail still
                        // adds one empty item, because splitting "" returns a single empty string.
                        foreach (string item in detail1.Split(new char[] { '|' }))
                        {
                            ListItemsDetail1.Add(item);
                        }
                        // The second list is filled only when the Thai second detail is non-empty,
                        // even in English where detail2 may hold the English text.
                        if(!string.IsNullOrEmpty(result.detailTH2))
                        {
                            foreach (string item in detail2.Split(new char[] { '|' }))
                            {
                                ListItemsDetail2.Add(item);
                            }
                        }
                    }
                    else
                    {
                        Main.Text = result.productNameTH;
                        Box1.Text = result.box1DetailTH;
                        Box2.Text = result.box2DetailTH;
                        Box3.Text = result.box3DetailTH;
                        Box4.Text = result.box4DetailTH;
                        HeadTopic1.Text = result.headerDetailTH1;
                        string detail1 = (result.detailTH1 ?? "").Replace(@"\n", "\n");
                        HeadTopic2.Text = result.headerDetailTH2;
                        detail2 = (result.detailTH2 ?? "").Replace(@"\n", "\n");
                        Detail2.IsVisible = false;
                        Remark.Text = result.remarkDetailTH;
                        Remark.IsVisible = false;
                        submitButton.Text = result.buttonDetailTH;
                        popupDetail = result.popupDetailTH;
                        popupButton = result.buttonPopupDetailTH;
                        foreach (string item in detail1.Split(new char[] { '|' }))
                        {
                            ListItemsDetail1.Add(item);
                        }
                        if (!string.IsNullOrEmpty(result.detailTH2))
                        {
                            foreach (string item in detail2.Split(new char[] { '|' }))
                            {
                                ListItemsDetail2.Add(item);
                            }
                        }
                    }
                }
                else
                {
                    // Reached also when result is null, so the alert reads ErrorMessage only when a
                    // result exists before returning to the main page.
                    await Application.Current.MainPage.DisplayAlert("", result?.ErrorMessage, StringResources.error_button_ok);
                    NavigationUtils.GoToMainPage();
                }
                // Set after the lists and labels are filled, so the XAML bindings read this page's
                // properties, including the two collections. This line also runs on the error path
                // after navigation is requested.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void btnBack_Clicked(object sender, EventArgs e)
        {
            // Returns to the previous page on the navigation stack.
            await Navigation.PopAsync();
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Posted before the confirmation, so every tap is counted whatever the user
                // answers.
                PrinoMex.Current.PostEvent("Insurance" + flowName, "Click" + flowName + "Interest", "Y");
                // The popup text and button label saved by SetData are used here. The last
                // argument is the cancel button text, and the alert returns true only when the
                // accept button is chosen.
                bool isNext = await Application.Current.MainPage.DisplayAlert("", popupDetail, popupButton, "ยกเลิก");
                if (isNext)
                {
                    // The server submit is awaited before the browser opens. An exception from any
                    // step ends the handler with no dialog, so a failed submit also keeps the
                    // browser from opening.
                    await connection.SubmitInsuranceBanner(redirectUrl);
                    PrinoMex.Current.PostEvent("Insurance" + flowName, "Click" + flowName + "RedirectSubmit", "Y");
                    // The saved redirect link opens in the device's external browser, outside the
                    // app.
                    await Browser.OpenAsync(redirectUrl, BrowserLaunchMode.External);
                }
                else
                    PrinoMex.Current.PostEvent("Insurance" + flowName, "Click" + flowName + "RedirectClose", "Y");
            }
            catch (Exception)
            {
            }
        }
    }
}
