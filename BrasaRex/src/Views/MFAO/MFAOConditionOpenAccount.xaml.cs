/*
 * Builds a page that marks four numbered requirements with a tick or a cross image, based on the
 * result list passed to the constructor. The page is its own binding context, so its layout reads
 * CheckValue1 to CheckValue4 directly. Each of those setters raises a property change, which lets
 * images set after binding still reach the views. Each time the page appears it records a page
 * view and two analytics events. The back button goes to the overview page and removes this page.
 */
using System;
using BrasaRex.Services;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MFAOConditionOpenAccount : ContentPage
    {
        /// <summary>
        /// Stays null when the result list has no entry with ID "1"; the other three fields follow
        /// the same rule for their own IDs.
        /// </summary>
        ImageSource _checkValue1;
        public ImageSource CheckValue1
        {
            get { return _checkValue1; }
            set
            {
                _checkValue1 = value;
                // The notification is needed because the constructor assigns these values after
                // BindingContext is set.
                OnPropertyChanged("CheckValue1");
            }
        }
        ImageSource _checkValue2;
        public ImageSource CheckValue2
        {
            get { return _checkValue2; }
            set
            {
                _checkValue2 = value;
                OnPropertyChanged("CheckValue2");
            }
        }
        ImageSource _checkValue3;
        public ImageSource CheckValue3
        {
            get { return _checkValue3; }
            set
            {
                _checkValue3 = value;
                OnPropertyChanged("CheckValue3");
            }
        }
        ImageSource _checkValue4;
        public ImageSource CheckValue4
        {
            get { return _checkValue4; }
            set
            {
                _checkValue4 = value;
                OnPropertyChanged("CheckValue4");
            }
        }
        private ResultList checkList;
        public MFAOConditionOpenAccount(ResultList checklist)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding is set before the images are assigned, so each property-changed notification
            // pushes its value to the bound views.
            BindingContext = this;
            checkList = checklist;
            // A missing ID leaves its image null. Otherwise the page shows a tick if any entry
            // with that ID has Result true, and a cross if none does. For example, two "1"
            // entries, one false and one true, give a tick.
            if (checkList.Result.Exists(x => x.ResultID == "1"))
            {
                if (checkList.Result.Exists(x => x.ResultID == "1" && x.Result == true))
                {
                    CheckValue1 = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png");
                }
                else
                {
                    CheckValue1 = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png");
                }
            }
            if (checkList.Result.Exists(x => x.ResultID == "2"))
            {
                if (checkList.Result.Exists(x => x.ResultID == "2" && x.Result == true))
                {
                    CheckValue2 = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png");
                }
                else
                {
                    CheckValue2 = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png");
                }
            }
            if (checkList.Result.Exists(x => x.ResultID == "3"))
            {
                if (checkList.Result.Exists(x => x.ResultID == "3" && x.Result == true))
                {
                    CheckValue3 = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png");
                }
                else
                {
                    CheckValue3 = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png");
                }
            }
            if (checkList.Result.Exists(x => x.ResultID == "4"))
            {
                if (checkList.Result.Exists(x => x.ResultID == "4" && x.Result == true))
                {
                    CheckValue4 = ImageSource.FromResource("BrasaRex.Images.Common.utility_tick.png");
                }
                else
                {
                    CheckValue4 = ImageSource.FromResource("BrasaRex.Images.Common.utility_close.png");
                }
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs on every appearance, so these calls repeat whenever the page is
            // shown again, not only on first load.
            BrasaRex.SAL.PrinoMex.Current.PostPageView("ApplyMfNotPassRequirement", "ApplyMf");
            BrasaRex.SAL.PrinoMex.Current.SendAnalyticsEvent("SYROREL_APPLY_MF", "SYROREL_APPLY_MF_OPEN", "SYROREL_APPLY_MF");
            BrasaRex.SAL.PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_add_payment_info", "SYROREL_APPLY_MF_OPEN", "SYROREL_APPLY_MF");
        }

        private void btnBackToHome_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
            // The page is removed after the navigation call, so it does not remain in the
            // navigation stack behind the overview page.
            Navigation.RemovePage(this);
        }
    }
}
