/*
 * Shows a confirmation page for registering or deregistering the RTP entries passed in, then
 * starts the OTP step once the request is confirmed. The constructor first records the mode and
 * header, then loads the XAML, then fills MainContent with the customer name, the entries marked
 * for sending, the entries marked for receiving, and the creation date. Tapping confirm calls the
 * connection method that matches the mode, off the UI thread. Back on the main thread, it either
 * pushes the OTP page with the returned reference or shows an error dialog.
 */
using BrasaRex.DTO;
using System;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPConfirmRegisterPage : ContentPage
    {
        /// <summary>
        /// Set only in BeforeInitialForms; it picks the confirm call and is passed on to the OTP
        /// callback.
        /// </summary>
        private RTPRequest currentMode;
        /// <summary>
        /// Read through bindings once AfterInitialForms sets BindingContext to this page; it raises
        /// no change notice, so it has to be assigned before that point.
        /// </summary>
        public String Page_Header { get; set; }
        /// <summary>
        /// Its selectSend and selectReceiver flags decide which rows the page lists, and the same
        /// list goes to the OTP callback.
        /// </summary>
        private RTPRegisterInfoList _rtp { get; set; }
        /// <summary>
        /// Taken once when the page is created, from PrinoMex.Current.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        public RTPConfirmRegisterPage(RTPRequest mode, RTPRegisterInfoList rtp)
        {
            _rtp = rtp;
            // Runs before InitializeComponent so the header and mode exist before the XAML and
            // bindings are built.
            BeforeInitialForms(mode);
            InitializeComponent();
            AfterInitialForms();
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            // The whole confirm flow runs on a background thread so the UI stays responsive while
            // the request is in flight.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Stays null if currentMode matches neither case below.
                RTPRegisterInfoList mResult = null;
                switch (currentMode)
                {
                    case RTPRequest.Register:
                        // StartNew with an async lambda yields a Task<Task>; awaiting it returns
                        // the inner task, and WaitAll blocks until the confirm call has finished
                        // and mResult is assigned.
                        var task = await Task.Factory.StartNew(async () =>
                        {
                            mResult = await connection.ConfirmRegisterRTP();
                        });
                        Task.WaitAll(task);
                        break;
                    case RTPRequest.DeRegister:
                        var task2 = await Task.Factory.StartNew(async () =>
                        {
                            mResult = await connection.ConfirmDeRegisterRTP();
                        });
                        Task.WaitAll(task2);
                        break;
                }
                FullWaitingSign.RemoveWaitingSign(this);
                // Navigation and dialogs are marshaled to the main thread because this code is
                // running on a pool thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!mResult.IsError())
                    {
                        String page = StringResources.OTPPage_header_page;
                        SyrorelOTPBox.OTPFlow flow = SyrorelOTPBox.OTPFlow.Normal;
                        var mBackFunction = new RTPOTPCallback(currentMode, _rtp);
                        // The OTP reference from the confirm response links the OTP step to this
                        // request.
                        ConfirmOTPNewPage confirmPage = new ConfirmOTPNewPage(StringResources.button_back, page, mResult.OTPReferenceNo, mBackFunction, flow);
                        await NavigationUtils.PushPageWithTabBar(this, confirmPage);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, mResult);
                    }
                });
            });

        }

        async void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            // The waiting sign stays visible for the duration of the pop.
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        private void BeforeInitialForms(RTPRequest mode)
        {
            // Any exception is caught and dropped; a mode other than the two cases leaves
            // Page_Header unset.
            try
            {
                currentMode = mode;
                switch (mode)
                {
                    case RTPRequest.Register:
                        Page_Header = RTPResources.RTP_ConfirmReg;
                        break;
                    case RTPRequest.DeRegister:
                        Page_Header = RTPResources.RTP_ConfirmDeReg;
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        private void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                // Clears any content placed by the XAML so that only the rows built here are
                // shown.
                MainContent.Children.Clear();

                var nameProfileConfirmView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.icon_name.png"),
                RTPResources.RTP_ConfirmName, PrinoMex.Current.CustomerFullName);
                MainContent.Children.Add(nameProfileConfirmView);

                RTPRegisterInfoList sender = new RTPRegisterInfoList();
                // Keeps only the entries flagged for sending, in their original order.
                sender.RegisterInfo = _rtp.RegisterInfo.FindAll(x => x.selectSend == true);
                if (sender.RegisterInfo != null && sender.RegisterInfo.Count > 0)
                {
                    var labelSend = new CustomLabel() { Text = RTPResources.RTP_Send, IsEllipsize = true, Margin = new Thickness(70, 20, 0, 0), VerticalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
                    labelSend.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation-AzureColor");
                    MainContent.Children.Add(labelSend);

                    // The first row gets a top margin of 0 and each later row gets 15; for
                    // example, three entries get 0, 15 and 15.
                    bool firstTimeInLoop = true;
                    foreach (RTPRegisterInfoEntity mInfo in sender.RegisterInfo)
                    {
                        double topMargin = 0;
                        if (!firstTimeInLoop)
                        {
                            topMargin = 15;
                        }

                        // Each row shows the icon for the proxy ID, the proxy type name, the
                        // formatted value and a reference line.
                        var senderBankView = new SYRORELConfirmView(AccountUtils.GetImagePromptPayDetail(mInfo.ProxyID, false),
                        AccountUtils.GetTypeNamePromptPayRTP(mInfo), AccountUtils.GetFormatPromptPayRTP(mInfo), new string[] { String.Format(RTPResources.RTP_Ref, mInfo.ReferenceNo) }, topMargin);
                        firstTimeInLoop = false;

                        MainContent.Children.Add(senderBankView);
                    }
                }

                RTPRegisterInfoList receiver = new RTPRegisterInfoList();
                // This is an independent filter, so an entry flagged both ways appears under both
                // headings.
                receiver.RegisterInfo = _rtp.RegisterInfo.FindAll(x => x.selectReceiver == true);

                if (receiver.RegisterInfo != null && receiver.RegisterInfo.Count > 0)
                {
                    var labelSend = new CustomLabel() { Text = RTPResources.RTP_Receive, IsEllipsize = true, Margin = new Thickness(70, 20, 0, 0), VerticalTextAlignment = TextAlignment.End, VerticalOptions = LayoutOptions.End };
                    labelSend.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation-AzureColor");
                    MainContent.Children.Add(labelSend);

                    bool firstTimeInLoop = true;
                    foreach (RTPRegisterInfoEntity mInfo in receiver.RegisterInfo)
                    {
                        double topMargin = 0;
                        if (!firstTimeInLoop)
                        {
                            topMargin = 15;
                        }
                        var receiverBankView = new SYRORELConfirmView(AccountUtils.GetImagePromptPayDetail(mInfo.ProxyID, false),
                       AccountUtils.GetTypeNamePromptPayRTP(mInfo), AccountUtils.GetFormatPromptPayRTP(mInfo), new string[] { String.Format(RTPResources.RTP_Ref, mInfo.ReferenceNo) }, topMargin);
                        firstTimeInLoop = false;
                        MainContent.Children.Add(receiverBankView);
                    }
                }
                // The date row is added even when no entries are selected, and it uses a margin of
                // 15.
                var TimeMemoView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                TransferResources.history_detail_transaction_dete, _rtp.CreatedDate.ToDateTimeStringFormat(true), null, 15);
                MainContent.Children.Add(TimeMemoView);
            }
            catch (Exception)
            {
            }
        }

        void ButtonCancel_Clicked(object sender, EventArgs e)
        {
            // Leaves the flow without calling the connection.
            NavigationUtils.GoToOverviewPage();
        }
    }
}
