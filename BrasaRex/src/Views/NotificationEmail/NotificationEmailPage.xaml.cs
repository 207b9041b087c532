/*
 * Shows four email notification switches (a master switch plus login, financial transaction and
 * app setting) and saves each user change to the server. The constructor fills the switch values
 * and captions from the status object passed in, before the XAML is built, then binds the page to
 * itself. Four guard flags let each Toggled handler tell a user flip from one caused by code: a
 * handler whose flag is false sets it back to true and returns without saving. The master handler
 * copies its value to the children, each child handler syncs the master when all three agree, and
 * a failed save shows an error and pops the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NotificationEmail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationEmailPage : ContentPage
    {
        SyrorelConnection connection = PrinoMex.Current.Connection;
        string _Page_Email_Notification;
        string _menu_App_Setting;
        string _menu_Allow_All_Notification;
        string _menu_desc_Allow_All_Notification_Email;
        string _menu_Financial_Transaction;
        string _menu_login;
        bool _IsAllowAll;
        bool _Islogin;
        bool _IsFinancialTransaction;
        bool _IsAppSetting;
        /// <summary>
        /// Guard flags, one per switch. False means the next Toggled event of that switch is
        /// expected to come from code (the initial binding or another handler) and must be
        /// consumed; the handler sets the flag back to true and returns without a server call.
        /// </summary>
        bool checkTogggleAll;
        bool checkTogggleLogin;
        bool checkTogggleFinancailTransaction ;
        bool checkTogggleAppSetting ;
        /// <summary>
        /// Notification status passed in by the caller and read only during construction, by
        /// SetToggle.
        /// </summary>
        private RequestStatusNotiAndMask response;
        public NotificationEmailPage(RequestStatusNotiAndMask _response)
        {
            // Must be stored before BeforeInitialForms, because SetToggle reads it there.
            response = _response;
            // Runs before InitializeComponent so the backing fields and captions already hold
            // their values when the XAML bindings are created.
            this.BeforeInitialForms();
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding source; the switch properties raise no PropertyChanged,
            // so the switches get the values from SetToggle only through this first binding.
            this.BindingContext = this;
        }

        private void CloseButton_Clicked(object sender, EventArgs e)
        {
           
            // Takes the page off the navigation stack directly instead of popping it.
            Navigation.RemovePage(this);
        }

        /// <summary>
        /// Override chính xác OnAppearing
        /// Được gọi ngay khi Page hiển thị, trong .NET tương đương với Activity.onStart
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Re-arms all four guards once the page is shown, so from here on each Toggled event
            // counts as a user action unless a handler clears a flag again. A flag SetToggle
            // cleared is reset here even if its switch never raised the event.
            checkTogggleAll = true;
            checkTogggleLogin = true;
            checkTogggleFinancailTransaction = true;
            checkTogggleAppSetting = true;
        }

        /// <summary>
        /// Override chính xác OnDisappearing
        /// Được gọi ngay khi Page sắp biến mất.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            
        }

        #region Binding properties
        public string Page_Email_Notification
        {
            get { return _Page_Email_Notification; }
            set
            {
                _Page_Email_Notification = value;
                OnPropertyChanged("Page_Email_Notification");
            }
        }

        public string Menu_App_Setting
        {
            get { return _menu_App_Setting; }
            set
            {
                _menu_App_Setting = value;
                OnPropertyChanged("Menu_App_Setting");
            }
        }

        public string Menu_Allow_All_Notification
        {
            get { return _menu_Allow_All_Notification; }
            set
            {
                _menu_Allow_All_Notification = value;
                OnPropertyChanged("Menu_Allow_All_Notification");
            }
        }

        public string Menu_desc_Allow_All_Notification_Email
        {
            get { return _menu_desc_Allow_All_Notification_Email; }
            set
            {
                _menu_desc_Allow_All_Notification_Email = value;
                OnPropertyChanged("Menu_desc_Allow_All_Notification_Email");
            }
        }

        public string Menu_Financial_Transaction
        {
            get { return _menu_Financial_Transaction; }
            set
            {
                _menu_Financial_Transaction = value;
                OnPropertyChanged("Menu_Financial_Transaction");
            }
        }

        public string Menu_login
        {
            get { return _menu_login; }
            set
            {
                _menu_login = value;
                OnPropertyChanged("Menu_login");
            }
        }

        /// <summary>
        /// The four switch properties only store the value and raise no PropertyChanged; the
        /// Toggled handlers call OnPropertyChanged themselves after setting them.
        /// </summary>
        public bool IsAllowAll
        {
            get { return _IsAllowAll; }
            set
            {
                _IsAllowAll = value;
            }
        }

        public bool Islogin
        {
            get { return _Islogin; }
            set
            {
                _Islogin = value;
            }
        }
        public bool IsFinancialTransaction
        {
            get { return _IsFinancialTransaction; }
            set
            {
                _IsFinancialTransaction = value;
            }
        }
        public bool IsAppSetting
        {
            get { return _IsAppSetting; }
            set
            {
                _IsAppSetting = value;
            }
        }
        #endregion

        /// <summary>
        /// SetToggle runs before SetTextCaption; an exception from either is swallowed, and if
        /// SetToggle throws, the captions are never set.
        /// </summary>
        private void BeforeInitialForms()
        {
            try
            {
                SetToggle();
                SetTextCaption();
                
            }
            catch (Exception ex)
            {
            }
        }

        private void AfterInitialForms()
        {
        }

        public async void SetToggle()
        {
            // Only ErrorCode "0000" counts as success; a null response or any other code takes the
            // error branch.
            if(response != null && response.ErrorCode == "0000")
            {
                // A true value moves its switch from off when the binding is applied, which raises
                // Toggled; clearing the guard makes that handler consume the event instead of
                // saving. Example: NotiLogin true clears checkTogggleLogin, the binding turns the
                // login switch on, and Islogin_OnToggled only resets the flag.
                if (Convert.ToBoolean(response.NotiAll))
                {
                    checkTogggleAll = false;
                }
                if (Convert.ToBoolean(response.NotiLogin))
                {
                    checkTogggleLogin = false;
                }
                if (Convert.ToBoolean(response.NotiTransaction))
                {
                    checkTogggleFinancailTransaction = false;
                }
                if (Convert.ToBoolean(response.NotiSetting))
                {
                    checkTogggleAppSetting = false;
                }
                // Set without notifications; the values are read when BindingContext is assigned
                // in the constructor.
                IsAllowAll = Convert.ToBoolean(response.NotiAll);
                Islogin = Convert.ToBoolean(response.NotiLogin);
                IsFinancialTransaction = Convert.ToBoolean(response.NotiTransaction);
                IsAppSetting = Convert.ToBoolean(response.NotiSetting);
            }
            else
            {
                // The alert and the pop are queued on the main thread, so they run after the
                // constructor returns and the page has been pushed.
                Device.BeginInvokeOnMainThread( async () =>
                {
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    await Navigation.PopAsync();
                });
            }
        }
        /// <summary>
        /// Loads the localized captions, each setter raising PropertyChanged; the page title comes
        /// from UserProfileResources and the menu texts from NotificationEmailResources.
        /// </summary>
        private void SetTextCaption()
        {
            //Lang
            Page_Email_Notification = UserProfileResources.NotificationEmail_page_Notification_Email;
            Menu_App_Setting = NotificationEmailResources.NotificationEmail_menu_App_Setting ;
            Menu_Allow_All_Notification = NotificationEmailResources.NotificationEmail_menu_Allow_All_Notification_Email;
            Menu_desc_Allow_All_Notification_Email = NotificationEmailResources.NotificationEmail_menu_desc_Allow_All_Notification_Email;
            Menu_Financial_Transaction = NotificationEmailResources.NotificationEmail_menu_Financial_Transaction;
            Menu_login = NotificationEmailResources.NotificationEmail_menu_login;

            
        }

        private async void IsAllowAll_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                // A cleared guard means code moved this switch (a child handler or the initial
                // binding); consume the event once and save nothing.
                if(checkTogggleAll == false)
                {
                    checkTogggleAll = true;
                    return;
                }
                // Show WaitingSign
                FullWaitingSign.ShowWaitingSign(this);
                // Disable nav
                NavigationUtils.SetMainTabBarEnabled(false);
                // A child guard is cleared only when that child's value will change, because only
                // then will its switch raise Toggled. Example: login off, transaction on, user
                // turns All on: checkTogggleLogin becomes false, while
                // checkTogggleFinancailTransaction stays true since that switch will not move.
                checkTogggleLogin = Islogin == e.Value;
                checkTogggleFinancailTransaction = IsFinancialTransaction == e.Value;
                checkTogggleAppSetting = IsAppSetting == e.Value;

                // Each OnPropertyChanged pushes the value to its switch; a child switch that flips
                // raises its own Toggled, which its cleared guard swallows.
                Islogin = e.Value;
                OnPropertyChanged("Islogin");
                IsFinancialTransaction = e.Value;
                OnPropertyChanged("IsFinancialTransaction");
                IsAppSetting = e.Value;
                OnPropertyChanged("IsAppSetting");
                IsAllowAll = e.Value;
                OnPropertyChanged("IsAllowAll");

                // Still true here, since the child handlers triggered above return early without
                // touching this flag.
                if (checkTogggleAll == true)
                {
                    // Sends the new master value and the three child values, each as 1 or 0.
                    NotiEntity _response_all = await PrinoMex.Current.Connection.UpdateNotificationAll(CovertToInt(e.Value), CovertToInt(Islogin), CovertToInt(IsFinancialTransaction), CovertToInt(IsAppSetting));
                    // The alert is queued on the main thread while the pop is awaited here, so the
                    // two are not chained.
                    if(_response_all == null || _response_all.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                        });
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Here the alert and the pop run in one queued block, the pop after the alert is
                // dismissed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    await Navigation.PopAsync();
                });
            }
            finally
            {
                // Runs on every exit, including the early return of a consumed event, where no
                // waiting sign was shown.
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Handles a user flip of the login switch and saves the three child values; the financial
        /// transaction and app setting handlers below follow the same steps.
        /// </summary>
        private async void Islogin_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (checkTogggleLogin == false)
                {
                    checkTogggleLogin = true;
                    return;
                }
                // Show WaitingSign
                FullWaitingSign.ShowWaitingSign(this);
                // Disable nav
                NavigationUtils.SetMainTabBarEnabled(false);


                Islogin = e.Value;
                OnPropertyChanged("Islogin");

                // The master switch follows the children only when all three agree; otherwise it
                // keeps its value. The guard is cleared first so that, if the master switch flips,
                // IsAllowAll_OnToggled consumes the event instead of overwriting the children.
                // Example: transaction and app setting off, user turns login off: all three are
                // false, so All is set off.
                if (Islogin == IsFinancialTransaction && IsAppSetting == IsFinancialTransaction)
                {
                    checkTogggleAll = false;
                    IsAllowAll = Islogin;
                    OnPropertyChanged("IsAllowAll");
                }

                // Still true here, since IsAllowAll_OnToggled, if raised above, returns early on
                // its cleared guard without changing this flag.
                if (checkTogggleLogin == true)
                {
                    // Passes -1 as the first argument where the master handler passes its own
                    // value; the three child values follow as 1 or 0.
                    NotiEntity _response_all = await PrinoMex.Current.Connection.UpdateNotificationAll(-1, CovertToInt(Islogin), CovertToInt(IsFinancialTransaction), CovertToInt(IsAppSetting));
                    if (_response_all == null || _response_all.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                        });
                        await Navigation.PopAsync();
                    }
                }
                // Re-arms the master guard, which stays cleared when the master switch already
                // held the synced value and so never raised Toggled.
                checkTogggleAll = true;
            }
            catch (Exception ex)
            {
                // Re-arms the master guard here too, since the exception may come after it was
                // cleared above.
                checkTogggleAll = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    await Navigation.PopAsync();
                });
            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Same steps as Islogin_OnToggled for the financial transaction switch: consume a guarded
        /// event, sync the master when all three agree, save with -1 first, re-arm the master
        /// guard.
        /// </summary>
        private async void IsFinancialTransaction_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (checkTogggleFinancailTransaction == false)
                {
                    checkTogggleFinancailTransaction = true;
                    return;
                }
                // Show WaitingSign
                FullWaitingSign.ShowWaitingSign(this);
                // Disable nav
                NavigationUtils.SetMainTabBarEnabled(false);

                IsFinancialTransaction = e.Value;
                OnPropertyChanged("IsFinancialTransaction");

                // Same agreement check as in the login handler; the master guard is cleared before
                // IsAllowAll is pushed so its handler consumes any flip.
                if (Islogin == IsFinancialTransaction && IsAppSetting == IsFinancialTransaction)
                {
                    checkTogggleAll = false;
                    IsAllowAll = Islogin;
                    OnPropertyChanged("IsAllowAll");
                }

                if (checkTogggleFinancailTransaction == true)
                {
                    NotiEntity _response_all = await PrinoMex.Current.Connection.UpdateNotificationAll(-1,CovertToInt(Islogin), CovertToInt(IsFinancialTransaction), CovertToInt(IsAppSetting));
                    if (_response_all == null || _response_all.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                        });
                        // As in the other handlers, the pop is awaited while the alert is still
                        // queued.
                        await Navigation.PopAsync();
                    }
                }
                checkTogggleAll = true;
            }
            catch (Exception ex)
            {
                checkTogggleAll = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    await Navigation.PopAsync();
                });
            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Same steps as Islogin_OnToggled for the app setting switch.
        /// </summary>
        private async void IsAppSetting_OnToggled(object sender, ToggledEventArgs e)
        {
            try
            {
                if (checkTogggleAppSetting == false)
                {
                    checkTogggleAppSetting = true;
                    return;
                }
                // Show WaitingSign
                FullWaitingSign.ShowWaitingSign(this);
                // Disable nav
                NavigationUtils.SetMainTabBarEnabled(false);

                IsAppSetting = e.Value;
                OnPropertyChanged("IsAppSetting");

                // Example: login and transaction on, user turns app setting on: all three are
                // true, so All is turned on and its Toggled event is consumed.
                if (Islogin == IsFinancialTransaction && IsAppSetting == IsFinancialTransaction)
                {
                    checkTogggleAll = false;
                    IsAllowAll = Islogin;
                    OnPropertyChanged("IsAllowAll");
                }

                if (checkTogggleAppSetting == true)
                {
                    NotiEntity _response_all = await PrinoMex.Current.Connection.UpdateNotificationAll(-1, CovertToInt(Islogin), CovertToInt(IsFinancialTransaction), CovertToInt(IsAppSetting));
                    if (_response_all == null || _response_all.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                        });
                        await Navigation.PopAsync();
                    }
                }
                // Re-arms the master guard whether or not the master switch moved.
                checkTogggleAll = true;
            }
            catch (Exception ex)
            {
                checkTogggleAll = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert("", UserProfileResources.ErrorMessage, "OK");
                    await Navigation.PopAsync();
                });
            }
            finally
            {
                NavigationUtils.SetMainTabBarEnabled(true);
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Maps a switch state to the 1 or 0 the update call takes.
        /// </summary>
        private int CovertToInt(bool eventToggled)
        {
            if(eventToggled == true)
            {
                return 1;
            }
            return 0;
        }
    }
}
