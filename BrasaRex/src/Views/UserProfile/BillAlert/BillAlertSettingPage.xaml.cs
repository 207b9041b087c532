/*
 * Settings page for the bill alert service. The page takes a result entity whose Result flag says
 * whether the service is active, and uses that flag to set the toggle, enable the biller list menu
 * and pick its text colour. Turning the toggle asks the user to confirm, then calls the connection
 * to activate or deactivate the service. The page's state changes only when that call succeeds,
 * and checkTogggleActivate keeps the last confirmed state. The biller list button fetches the
 * blocked biller list and opens it on a new page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.UserProfile.BillAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillAlertSettingPage : ContentPage
    {
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private string _Page_Bill_Alert;

        public string Page_Bill_Alert
        {
            get { return _Page_Bill_Alert; }
            set
            {
                _Page_Bill_Alert = value;
                OnPropertyChanged("Page_Bill_Alert");
            }
        }
        
        private string _Menu_Active_Bill_Alert_Service;

        public string Menu_Active_Bill_Alert_Service
        {
            get { return _Menu_Active_Bill_Alert_Service; }
            set
            {
                _Menu_Active_Bill_Alert_Service = value;
                OnPropertyChanged("Menu_Active_Bill_Alert_Service");
            }
        }
        
        
        private string _Menu_Biller_List;

        public string Menu_Biller_List
        {
            get { return _Menu_Biller_List; }
            set
            {
                _Menu_Biller_List = value;
                OnPropertyChanged("Menu_Biller_List");
            }
        }
        
        private bool _IsActivate;

        public bool IsActivate
        {
            get { return _IsActivate; }
            set { _IsActivate = value; }
        }

        /// <summary>
        /// Holds the last state the server confirmed. Each toggle event is compared against it to
        /// decide whether to ask for a change.
        /// </summary>
        private bool checkTogggleActivate = false;

        BrasaRex.DTO.ResultEntity response;
        bool _isEnableMenuBillerList;

        public bool IsEnableMenuBillerList
        {
            get => _isEnableMenuBillerList;
            set
            {
                _isEnableMenuBillerList = value;
                OnPropertyChanged("IsEnableMenuBillerList");
            }
        }

        Color _MenuListTextColor;

        public Color MenuListTextColor
        {
            get { return _MenuListTextColor; }
            set
            {
                _MenuListTextColor = value;
                OnPropertyChanged("MenuListTextColor");
            }
        }


        /// <summary>
        /// BeforeInitialForms runs before InitializeComponent, so the captions, the toggle state
        /// and the menu colour already hold values when the XAML bindings are first read.
        /// </summary>
        public BillAlertSettingPage(BrasaRex.DTO.ResultEntity _response)
        {
            response = _response;
            BeforeInitialForms();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Navigation.RemovePage(this);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Any exception from SetToggle or SetTextCaption is swallowed, so the page still builds
        /// with whatever properties were set before the failure.
        /// </summary>
        private void BeforeInitialForms()
        {
            try
            {
                SetToggle();
                SetTextCaption();
            }
            catch (Exception)
            {
            }
        }

        private void AfterInitialForms()
        {
        }

        /// <summary>
        /// One flag drives four values. For example, Result true gives an active toggle, an enabled
        /// biller menu and BlackColor text; false gives BrownishGrayTwoColor text and a disabled
        /// menu.
        /// </summary>
        public void SetToggle()
        {
            checkTogggleActivate = response.Result;
            IsActivate = response.Result;
            IsEnableMenuBillerList = response.Result;
            MenuListTextColor = response.Result
                ? (Color) Application.Current.Resources["BlackColor"]
                : (Color) Application.Current.Resources["BrownishGrayTwoColor"];
        }

        private void SetTextCaption()
        {
            Page_Bill_Alert = BillAlertResources.Setting_menu_Biller_Alert;
            Menu_Active_Bill_Alert_Service = BillAlertResources.Menu_Activate_Bill_Alert_Service;
            Menu_Biller_List = BillAlertResources.Menu_Biller_Lists;
        }

        /// <summary>
        /// A toggle that matches checkTogggleActivate does nothing except show and then remove the
        /// waiting sign.
        /// </summary>
        private async void IsActivate_OnToggled(object sender, ToggledEventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            if (e.Value != checkTogggleActivate)
            {
                if (e.Value)
                {
                    // The backing value is first reset to the previous state, so a cancelled
                    // prompt or a failed call leaves it unchanged.
                    IsActivate = !e.Value;
                    if (await DisplayAlert(BillAlertResources.Header_activate_bill_alert_service,
                        BillAlertResources.Message_activate_bill_alert_service,
                        StringResources.button_ok, StringResources.button_Cancel))
                    {
                        // This local response hides the response field, which still holds the
                        // entity passed to the constructor.
                        var response = await PrinoMex.Current.Connection.ActivateBillAlert();
                        if (response.IsError() == false)
                        {
                            // For example, if the confirmed state is false and the user turns the
                            // toggle on and confirms, then when ActivateBillAlert returns no error
                            // IsActivate and checkTogggleActivate both become true and the menu is
                            // enabled.
                            IsActivate = e.Value;
                            checkTogggleActivate = true;
                            IsEnableMenuBillerList = true;
                            MenuListTextColor = (Color) Application.Current.Resources["BlackColor"];
                        }
                    }
                    // The IsActivate setter raises no change notification, so it is raised here.
                    // Bindings then read the final value: the new one on success, the old one on
                    // cancel or error.
                    OnPropertyChanged("IsActivate");
                }
                else
                {
                    // This branch mirrors the activation path; only a successful
                    // DeactivateBillAlert clears the confirmed state and greys out the menu.
                    IsActivate = !e.Value;
                    if (await DisplayAlert(BillAlertResources.Header_deactivate_bill_alert_service,
                        BillAlertResources.Message_deactivate_bill_alert_service,
                        StringResources.button_ok, StringResources.button_Cancel))
                    {
                        var response = await PrinoMex.Current.Connection.DeactivateBillAlert();
                        if (response.IsError() == false)
                        {
                            IsActivate = e.Value;
                            checkTogggleActivate = false;
                            IsEnableMenuBillerList = false;
                            MenuListTextColor = (Color) Application.Current.Resources["BrownishGrayTwoColor"];
                        }
                    }

                    OnPropertyChanged("IsActivate");
                }
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Maps true to 1 and false to 0.
        /// </summary>
        private int CovertToInt(bool eventToggled)
        {
            if (eventToggled)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// The waiting sign stays up until the list call finishes and the page is either pushed or
        /// the error alert is closed.
        /// </summary>
        private async void BillerLists_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            var data = await PrinoMex.Current.Connection.GetBlockedBillerList();
            if (!data.IsError())
            {
                BillerListsPage page = new BillerListsPage(data);
                await this.PushPageWithoutTabBar(page);
            }
            else
            {
                // The server's error message is shown in an alert with an empty title.
                await DisplayAlert("", data.ErrorMessage, "OK");
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
