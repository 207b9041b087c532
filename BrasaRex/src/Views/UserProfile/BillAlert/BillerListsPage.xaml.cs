/*
 * Shows each blocked biller from a BillerBlockedList as a row with its name, proxy and a switch,
 * and lets the user block or unblock that biller through the connection service. The constructor
 * stores the list and then calls BeforeInitialForms, which builds the rows and sets the caption
 * before InitializeComponent runs. The row-building work is posted to the main thread instead of
 * running inline, so this order relies on it running after InitializeComponent has created
 * MainLayout. Each switch's Toggled handler asks for confirmation, calls UpdateBlockBiller or
 * UpdateUnBlockBiller, and either keeps the new position or puts the switch back.
 */
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Resources;

namespace BrasaRex.Views.UserProfile.BillAlert
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BillerListsPage : ContentPage
    {
        private string _Page_Biller_List;
        private string _Menu_Active_Bill_Alert_Service;
        private string _Menu_Biller_List;

        public BillerBlockedList response;
        /// <summary>
        /// The response must be set before BeforeInitialForms, because CreateListsBiller reads
        /// response.BlockedBillerList.
        /// </summary>
        public BillerListsPage(BillerBlockedList _response)
        {
            response = _response;
            BeforeInitialForms();
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML bind to the caption properties below, which
            // raise PropertyChanged when they are set.
            this.BindingContext = this;
        }

        void CloseButton_Clicked(object sender, EventArgs e)
        {
            // Takes this page out of the navigation stack directly, wherever it sits in the stack.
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
        /// SetTextCaption assigns this caption; the two menu captions are not assigned anywhere in
        /// this class.
        /// </summary>
        public string Page_Biller_List
        {
            get { return _Page_Biller_List; }
            set
            {
                _Page_Biller_List = value;
                OnPropertyChanged("Page_Biller_List");
            }
        }

        public string Menu_Active_Bill_Alert_Service
        {
            get { return _Menu_Active_Bill_Alert_Service; }
            set
            {
                _Menu_Active_Bill_Alert_Service = value;
                OnPropertyChanged("Menu_Active_Bill_Alert_Service");
            }
        }

        public string Menu_Biller_List
        {
            get { return _Menu_Biller_List; }
            set
            {
                _Menu_Biller_List = value;
                OnPropertyChanged("Menu_Biller_List");
            }
        }

        private void BeforeInitialForms()
        {
            // Any exception from building the rows or setting the caption is caught and discarded,
            // so the constructor still goes on to InitializeComponent.
            try
            {
                CreateListsBiller();
                SetTextCaption();
            }
            catch (Exception)
            {

            }
        }

        private void AfterInitialForms()
        {
            
        }

        public void CreateListsBiller()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Adds one grid per entry, in list order; an empty list leaves MainLayout with no
                // rows.
                foreach (BillerBlockedEntity item in response.BlockedBillerList)
                {
                    MainLayout.Children.Add(BillerListsItem(item));
                }
            });
        }

        private void SetTextCaption()
        {
            Page_Biller_List = BillAlertResources.Page_Biller_List;
        }

        /// <summary>
        /// Returns true unless the service result reports an error, in which case the error message
        /// is shown in an alert with an empty title and false is returned.
        /// </summary>
        public async Task<Boolean> UpdateBlockBiller(string proxyId)
        {
            Boolean process = true;
            var data = await SAL.PrinoMex.Current.Connection.UpdateBlockBiller(proxyId);
            if (data.IsError())
            {
                await DisplayAlert("", data.ErrorMessage, "OK");
                process = false;
            }
            return process;
        }
        /// <summary>
        /// Same flow as UpdateBlockBiller, but calls the unblock operation for the given proxy.
        /// </summary>
        public async Task<Boolean> UpdateUnBlockBiller(string proxyId)
        {
            Boolean process = true;
            var data = await SAL.PrinoMex.Current.Connection.UpdateUnblockBiller(proxyId);
            if (data.IsError())
            {
                await DisplayAlert("", data.ErrorMessage, "OK");
                process = false;
            }
            return process;
        }

        private int CovertToInt(Boolean eventToggled)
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

        public Grid BillerListsItem(BillerBlockedEntity billerItem)
        {
            // Column 0 takes the remaining width and column 1 sizes to the switch. Rows hold the
            // name, the proxy and a separator line.
            Grid content = new Grid
            {
                Margin = new Thickness(20, 22, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition{ Width = GridLength.Auto },
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                }
            };
            Label BillerList = new Label
            {
                Text = billerItem.BlockedNameDisplay,
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            Label BillerList1 = new Label
            {
                Margin = new Thickness(0, 17, 0, 0),
                Text = billerItem.BlockedProxy,
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
            Switch SwitchBiller = new Switch
            {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 51,
                IsToggled = Convert.ToBoolean(!billerItem.IsBlock),
                Margin = new Thickness(20, 0)
            };
            // Holds the last confirmed state of the switch. Any Toggled event whose value equals
            // it is ignored.
            var istoggled = !billerItem.IsBlock;
            SwitchBiller.Toggled += async (sender, e) =>
            {
                // When the handler puts the switch back, the switch raises Toggled again with a
                // value equal to istoggled, so that event is skipped. Example: a blocked biller
                // starts off, so istoggled is false. The user turns it on, which gives e.Value
                // true and prompts to unblock. If the service fails, IsToggled is set to false and
                // the event this raises carries false, which matches istoggled and is ignored.
                if (istoggled != e.Value)
                {
                    // The waiting sign covers the confirmation dialog and the service call until
                    // RemoveWaitingSign runs at the end of this branch.
                    FullWaitingSign.ShowWaitingSign(this);
                    if (e.Value == true)
                    {
                        // The biller's display name replaces the @BillerName placeholder in both
                        // the title and the message.
                        var result = await this.DisplayAlert(BillAlertResources.Header_unblock_biller.Replace("@BillerName", billerItem.BlockedNameDisplay), BillAlertResources.Message_unblock_biller.Replace("@BillerName", billerItem.BlockedNameDisplay), StringResources.button_ok, StringResources.button_Cancel);
                        if (result == true)
                        {
                            Boolean success = await UpdateUnBlockBiller(billerItem.BlockedProxy);
                            if (success == true)
                            {
                                // The switch already holds e.Value, so this assignment does not
                                // change its position; only istoggled records the change.
                                SwitchBiller.IsToggled = e.Value;
                                istoggled = e.Value;
                            }
                            if (success == false)
                            {
                                SwitchBiller.IsToggled = !(e.Value);
                                istoggled = !(e.Value);
                            }
                        }
                        else
                        {
                            // Cancelling reverts the switch. istoggled already holds the old
                            // value, which is why the revert event is skipped.
                            SwitchBiller.IsToggled = !(e.Value);
                            istoggled = !(e.Value);
                        }
                    }
                    else
                    {
                        // Switching off means blocking, so the block texts and UpdateBlockBiller
                        // are used with the same revert rules as the unblock branch.
                        var result = await this.DisplayAlert(BillAlertResources.Header_block_biller.Replace("@BillerName", billerItem.BlockedNameDisplay), BillAlertResources.Message_block_biller.Replace("@BillerName", billerItem.BlockedNameDisplay), StringResources.button_ok, StringResources.button_Cancel);
                        if (result == true)
                        {
                            Boolean success = await UpdateBlockBiller(billerItem.BlockedProxy);
                            if (success == true)
                            {
                                SwitchBiller.IsToggled = e.Value;
                                istoggled = e.Value;
                            }
                            if (success == false)
                            {
                                SwitchBiller.IsToggled = !(e.Value);
                                istoggled = !(e.Value);
                            }
                        }
                        else
                        {
                            SwitchBiller.IsToggled = !(e.Value);
                            istoggled = !(e.Value);
                        }

                    }
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            };
            BoxView boxView = new BoxView
            {
                Color = (Color)Application.Current.Resources["LightGrayColor"],
                HeightRequest = 1,
                Margin = new Thickness(0, 21, 0, 0)
            };
            content.Children.Add(BillerList, 0, 0);
            content.Children.Add(SwitchBiller, 1, 0);
            content.Children.Add(BillerList1, 0, 1);
            content.Children.Add(boxView, 0, 2);
            // The separator spans both columns so the line runs under the switch as well.
            Grid.SetColumnSpan(boxView, 2);
            return content;

        }
    }
}
