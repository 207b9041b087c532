/*
 * Mutual fund risk assessment page that shows a profile summary and lets the user continue to the
 * transfer step or leave the flow. Agreeing opens the transfer page with the same fund and drops
 * this page from the stack. Disagreeing or closing broadcasts a close message and removes the
 * page. Once shown, the page listens for that close message from several other flow pages and
 * removes itself when any of them sends it.
 */
using BrasaRex.DTO;
using System;
using System.Diagnostics;
using Xamarin.Forms;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundRiskAssesment : ContentPage
    {
        /// <summary>
        /// Key for both sending and subscribing; a close sent under any other key would not reach
        /// the handlers registered below.
        /// </summary>
        private const string MSG_Close = "CLOSE_MF_FLOW";


        public string unitHolderNoVal { get; set; }
        public string customerNameVal { get; set; }
        public string totalScoreVal { get; set; }
        public string maxRiskLevelVal { get; set; }
        public string investorTypeVal { get; set; }

        /// <summary>
        /// Fund received by the constructor and passed unchanged to the transfer page on agree.
        /// </summary>
        public MutualFundInfoEntity funEntity { get; set; }

        public MutualFundRiskAssesment(MutualFundInfoEntity mf)
        {
            funEntity = mf;

            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // The properties are filled before the binding context is set, so the bindings read
            // them on assignment; the setters raise no change notification, so later assignments
            // would not refresh the view.
            BindData();

            BindingContext = this;
        }

        void BindData()
        {
            try
            {
                Debug.WriteLine("---- BIND DATA MutualFundComparativeSelect ----");

                unitHolderNoVal = "0000000000";

                customerNameVal = "Sample Customer";

                totalScoreVal = "30";

                maxRiskLevelVal = "7 High Risk";

                investorTypeVal = "D";

            }
            catch (Exception ex)
            {
                Debug.WriteLine("[EXCEPTION_MutualFundComparativeSelect(BindData)]: " + ex.Message);
            }
        }

        public async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            Debug.WriteLine("----AgreeButton_Clicked----");


            // The transfer page is pushed first and this page removed afterwards, so going back
            // from transfer skips the risk assessment.
            await Navigation.PushAsync(new MutualFundTransfer(funEntity));
            Navigation.RemovePage(this);

        }

        public void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            SendMessagingCenterClose();
        }

        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            Debug.WriteLine("----CloseButton_Clicked----");

            SendMessagingCenterClose();
        }

        public async void OnImage_Click(object sender, EventArgs e)
        {

            try
            {
                Debug.WriteLine("---- OnImage_Click ----");

                await DisplayAlert("TODO", "PopUp WebView", "OK");
            }
            catch (Exception ex)
            {
                Debug.WriteLine("[EXCEPTION_MutualFundComparativeSelect(OnImage_Click)]: " + ex.Message);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Debug.WriteLine("----OnAppearing MutualFundComparativeSelect----");

            SubscribeMessagingCenterClose();
        }

        #region MessagingCenter

        private void SendMessagingCenterClose()
        {
            // Unsubscribing from its own type before sending keeps this page's handler from also
            // calling RemovePage on itself.
            MessagingCenter.Unsubscribe<MutualFundRiskAssesment>(this, MSG_Close);
            MessagingCenter.Send(this, MSG_Close);
            Navigation.RemovePage(this);
        }

        private void SubscribeMessagingCenterClose()
        {
            // Each of these subscriptions removes this page when its sender type broadcasts the
            // close message, so closing from a later page also clears this one.
            MessagingCenter.Subscribe<TransferPage>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });

            MessagingCenter.Subscribe<WebViewPage>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });

            MessagingCenter.Subscribe<MutualFundTransfer>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });

            MessagingCenter.Subscribe<MutualFundResult>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });

            MessagingCenter.Subscribe<MutualFundRedemptionBy>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });

            MessagingCenter.Subscribe<MutualFundRiskAssesment>(this, MSG_Close, (s) =>
            {
                Navigation.RemovePage(this);
            });
        }
        #endregion
    }
}
