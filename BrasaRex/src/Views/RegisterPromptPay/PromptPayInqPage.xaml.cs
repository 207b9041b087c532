/*
 * Shows the signed-in user's PromptPay accounts as a list of items, or a centered no-data label
 * when there are none. OnAppearing shows a waiting sign and starts LoadData on a background task.
 * LoadData fetches the accounts and builds the list on the main thread. The isLoadFormFinish flag
 * makes later appearances skip the load. Both the on-screen and hardware back buttons pop the
 * page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.SAL;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using BrasaRex.Services;


namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptPayInqPage : ContentPage
    {
        public object SelectedObject { get; set; }

        /// <summary>
        /// Taken from PrinoMex.Current when the page is constructed.
        /// </summary>
        SyrorelConnection connection = PrinoMex.Current.Connection;

        /// <summary>
        /// Set at the end of LoadData unless it throws; once true, OnAppearing only removes the
        /// waiting sign, so MainLayout is not filled a second time.
        /// </summary>
        bool isLoadFormFinish;

        public PromptPayInqPage()
        {
            // Runs before InitializeComponent, so XAML elements such as MainLayout do not exist
            // yet at this point.
            BeforeInitialForms();
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Lets the XAML bind to properties of the page itself.
            this.BindingContext = this;

            AfterInitialForms();
        }

        private void BeforeInitialForms()
        {
            
        }

        private void AfterInitialForms()
        {

        }

        private Task<Page> LogOutAndClose()
        {
            return Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true marks the press as handled, so the default back navigation does not also
        /// run; the page pops itself instead, without awaiting the pop.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LogOutAndClose();
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            FullWaitingSign.ShowWaitingSign(this);

            // The load runs on a thread-pool task so the account request does not block the UI
            // thread.
            Task.Run(() =>
            {
                if (isLoadFormFinish)
                {
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                    return;
                }

                LoadData();
            });

        }

        private async void LoadData()
        {
            try
            {
                var dataList = PrinoMex.Current.Connection.ListPromptPayAccount();

                // With a single task this just waits for it, so reading Result on the next line
                // does not block.
                await Task.WhenAll(dataList);
                var result = dataList.Result;

                // On an error result only the dialog is shown, and MainLayout stays empty.
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // A null result and an empty list both fall through to the no-data label.
                        if (result != null && result.PromptPays != null && result.PromptPays.Count > 0)
                        {
                            foreach (PromptPayEntity item in result.PromptPays)
                            {
                                MainLayout.Children.Add(new PromptPayInqItem(item));
                            }
                        }
                        else
                        {
                            var noDataLabel = new Label()
                            {
                                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                                TextColor = (Color)Application.Current.Resources["BlackColor"],
                                VerticalOptions = LayoutOptions.Center,
                                VerticalTextAlignment = TextAlignment.Center,
                                HorizontalOptions = LayoutOptions.Center,
                                HorizontalTextAlignment = TextAlignment.Center,
                                Text = StringResources.No_Data1
                            };



                            // Centering the layout puts the lone label in the middle of the page.
                            MainLayout.VerticalOptions = LayoutOptions.Center;
                            MainLayout.Children.Add(noDataLabel);
                        }
                    });
                }

                // Reached after either branch, including when an error dialog was queued.
                FullWaitingSign.RemoveWaitingSign(this);
                isLoadFormFinish = true;
            }
            catch (Exception ex)
            {
                // The flag stays false here, so the next appearance of the page tries the load
                // again.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }

        public async void BackButton_Clicked(Object sender, EventArgs e)
        {
            await LogOutAndClose();
        }

        private void Menu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
