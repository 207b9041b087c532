/*
 * Shows the failure screen for an existing-account NDID flow, taking its message and error code
 * from the given result entity. On appearing it logs a page view and clears the shared
 * NDIDExistingModel instance. The navigation bar is hidden and back presses are swallowed, so Done
 * is the way out: it logs the failure, clears NDID and any deferred deep link data, opens the app
 * store for two error codes, then pops to root.
 */
using System;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.NDID;
using BrasaRex.Views.NDIDExisting;
using BrasaRex.Models;
using BrasaRex.Views.ApplyNewAccount;
using BrasaRex.Views.Login;
using BrasaRex.SAL;

namespace BrasaRex.Views.NDIDExistingCasa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingUnsuccessPage : ContentPage
    {
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string ErrorCode { get; set; }

        public NDIDExistingUnsuccessPage(BaseEntity result)
        {
            // Falls back to an empty title when the resource lookup yields null.
            ResultTitle = NDIDResources.unsuccess_title ?? "";
            ResultMessage = result.ErrorMessage;
            ErrorCode = result.ErrorCode;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("ApplyNewAccountFail", "ApplyNewAccount");
            NDIDExistingModel.Instance.ClearInstance();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so it does not leave the page.
            return true;
        }

        private void Done_Clicked(object sender, EventArgs eventArgs)
        {
            NDIDUtils.ResetLanguage(this); // Reset ภาษาป้องกันภาษาเพี้ยน กรณีเปลี่ยนภาษาระว่างการ์ด และไม่ส่งข้อมูล หรือ ระหว่างรับค่าการ์ด แต่ไม่ส่งข้อมูล

            PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountFail", ResultMessage);
            PrinoMex.Current.ClearNDIDData();
            if (PrinoMex.Current.IsDeferredDeepLink)
            {
                DeferredDeeplink.ClearDeepLinkData();
            }

            // The store is opened, yet the pop to root below still runs for these codes.
            if (ErrorCode == "M0363" || ErrorCode == "M0612") //NV สิทธิ์หมดอายุ กลับไปที่ App Store เพื่ออัพเดท
            {
                NavigationUtils.GoToSyrorelAppStore();
            }

            // Not awaited, so the handler returns before the navigation finishes.
            Navigation.PopToRootAsync();
        }
    }
}
