/*
 * Shows the Robo welcome text and, on Next, fetches the customer's question list off the UI thread
 * while a waiting sign is shown. It then shows an error dialog or pushes RoboQuestionPage with
 * that list. Close removes the page from the navigation stack.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboWelcomePage : ContentPage
    {
        public ImageSource ImgResult { get; set; }
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string Button_Cancel { get; set; }
        public RoboWelcomePage()
        {
            ResultTitle = BrasaRex.Resources.RoboResources.Robo_Welcome_Detail1;
            ResultMessage = BrasaRex.Resources.RoboResources.Robo_Welcome_Detail2;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // These setters raise no change notification, so the text must be assigned before the
            // page becomes its own binding context.
            this.BindingContext = this;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from RemovePage is caught and ignored.
                Navigation.RemovePage(this);
            }
            catch (Exception ex)
            {
            }
        }
        private void ButtonNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.EvdemexEvent("sadv.interest", "Smart Advisor", "", "Click next on product info page", DateTime.Now);
                QuestionList _quList = new QuestionList();
                // The click handler returns at once, and UI work inside is sent through
                // Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    BrasaRex.Views.Custom.FullWaitingSign.ShowWaitingSign(this);
                    try
                    {
                        // StartNew with an async lambda returns a task that wraps the inner task.
                        // Awaiting it yields that inner Task, and WaitAll then blocks until
                        // _quList is assigned.
                        Task taskQuestion = await Task.Factory.StartNew(async () =>
                        {
                            _quList = await PrinoMex.Current.Connection.GetSMAQuestion(PrinoMex.Current.CustomerProfile.CustomerID);
                        });
                        Task.WaitAll(taskQuestion);
                        // If IsError is true, the list object itself is passed to the error
                        // dialog.
                        if (_quList.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                                await ErrorUtils.ShowErrorDialog(this, _quList);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboQuestionPage(_quList, "1", false));
                            });
                        }
                        // Runs while either branch is only queued, so it can run before the queued
                        // work; the error branch also removes the sign itself.
                        BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception error)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
                            await ErrorUtils.ShowErrorDialog(this, error);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before the background task starts, such as from the event
                // call, land here.
                BrasaRex.Views.Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}
