/*
 * Shows the failure screen when an existing customer's account application fails, using the
 * returned entity's error text as its message. On appearing, it logs a page view and clears the
 * shared JHWExisting model. The hardware Back button is swallowed, so Done is the only way out.
 * Done resets the language, logs the failure message as an event, and clears the stored JHW data
 * and any deferred deep-link data. It then returns to the root page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingUnsuccessPage : ContentPage
    {
        public String ResultTitle { get; set; }
        public String ResultMessage { get; set; }
        public JHWExistingUnsuccessPage(BaseEntity result)
        {
            ResultTitle = BrasaRex.Resources.JHWResources.unsuccess_title ?? "";
            ResultMessage = result.ErrorMessage;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageViewJadhai("ApplyNewAccountFail", "DSavingAccountApplyNewAccount");
            JHWExistingModel.Instance.ClearInstance();
        }

        protected override bool OnBackButtonPressed() => true;

        void Done_Clicked(object sender, EventArgs eventArgs)
        {            
            BrasaRex.Views.OpenAccOnline.New.JHWUtils.ResetLanguage();
            PrinoMex.Current.PostEvent("DSavingAccountApplyNewAccount", "ApplyNewAccountFail", ResultMessage); 
            PrinoMex.Current.ClearJHWData();
            if (PrinoMex.Current.IsDeferredDeepLink)
            {
                Login.DeferredDeeplink.ClearDeepLinkData();
            }
            Navigation.PopToRootAsync();
        }
    }
}
