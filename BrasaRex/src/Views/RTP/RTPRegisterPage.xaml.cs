/*
 * Builds a page from a list of register entries in one of two modes, showing each entry as a row
 * under a send section and a receive section. BindData fills both sections from the shared _rtp
 * list. Tapping a row flips that entry's flags in _rtp through SelectedSend or SelectedReceive,
 * and ChangeColorButton then enables Next if any entry is marked for send or receive. Next sends
 * _rtp to the connection's pre-register or pre-deregister call, copies the returned reference
 * numbers and created date back into _rtp, and opens the confirm page with it. Going back
 * broadcasts a close message before popping the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPRegisterPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor; decides which rows BindData shows and which connection call
        /// Next makes.
        /// </summary>
        private RTPRequest currentMode;
        /// <summary>
        /// Shared by Collapse and Expand, so a tap on either section during a running 250 ms
        /// animation is ignored; the animation's finish callback sets it back to false.
        /// </summary>
        private bool animating;

        public ImageSource dropdownSend { get; set; }
        public string selectType { get; set; }

        /// <summary>
        /// The same list instance is edited by the row handlers, sent on Next and handed to the
        /// confirm page, so selections carry forward without copying.
        /// </summary>
        private RTPRegisterInfoList _rtp { get; set; }

        public string Page_Header { get; set; }
        public ImageSource dropdownReceive { get; set; }
        public ImageSource favCitizen { get; set; }
        public ImageSource circle { get; set; }
        public ImageSource circleSend { get; set; }

        /// <summary>
        /// Taken from the current PrinoMex instance when the page is created.
        /// </summary>
        private SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        /// <summary>
        /// Message name broadcast with MessagingCenter when the user backs out.
        /// </summary>
        private string MSG_Close = "RTPTERM";

        /// <summary>
        /// Track whether each section is expanded; both start true to match the up-arrow images set
        /// in the constructor.
        /// </summary>
        bool isShow = true;
        bool isShowre = true;

        public RTPRegisterPage(RTPRequest mode, RTPRegisterInfoList rtpList)
        {
            InitializeComponent();

            currentMode = mode;
            // Any mode other than these two leaves Page_Header null.
            switch (mode)
            {
                case RTPRequest.Register:
                    Page_Header = RTPResources.Menu1_Detail;
                    break;
                case RTPRequest.DeRegister:
                    Page_Header = RTPResources.Menu6_Detail;
                    break;
            }
            _rtp = rtpList;
            dropdownSend = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdownup.png");
            dropdownReceive = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdownup.png");
             
            NavigationPage.SetHasNavigationBar(this, false);
            // Binding to the page itself lets the XAML read Page_Header and the dropdown images;
            // changes to the images are raised by hand in the tap handlers.
            BindingContext = this;

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Errors thrown while binding are swallowed, and the waiting sign is still
                // removed.
                FullWaitingSign.ShowWaitingSign(this);

                BindData();

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception )
            {
                FullWaitingSign.RemoveWaitingSign(this);
                
            }
        }

        public void BindData()
        {
            // With no entries the sections keep whatever rows they held, but ChangeColorButton
            // still runs below.
            if (_rtp != null && _rtp.RegisterInfo != null && _rtp.RegisterInfo.Count > 0)
            {
                // Clearing first keeps rows from doubling each time the page reappears.
                mainSendReq.Children.Clear();
                mainReceiveReq.Children.Clear();

                foreach (var item in _rtp.RegisterInfo)
                {
                    bool isShow = false;
                    bool isSelect = true;
                    // In deregister mode only entries already marked requester default are listed,
                    // all with isSelect true. In register mode every entry is listed, with
                    // isSelect true only when it is not already default. Example: an entry with
                    // RequesterDefault true is listed with isSelect false when registering and
                    // true when deregistering; with it false, it is hidden when deregistering.
                    if (currentMode == RTPRequest.DeRegister)
                    {
                        if (item.RequesterDefault)
                        {
                            isShow = true;
                            isSelect = true;
                        }
                    }
                    else
                    {
                        isShow = true;
                        isSelect = !item.RequesterDefault;
                    }

                    if (isShow)
                    {
                        // The second argument is the entry's Requester flag, with null read as
                        // false.
                        var row = new RTPRow(item,item.Requester.GetValueOrDefault(false),isSelect);
                        // The handler captures this loop's item, so each row reports its own
                        // entry.
                        row.Selected += (sender, e) => SelectedSend(this, new RTPEventArgs(item));
                        mainSendReq.Children.Add(row);
                    }
                }
                // Same rules as the send loop, applied to the receiver fields.
                foreach (var item in _rtp.RegisterInfo)
                {
                    bool isShow = false;
                    bool isSelect = true;
                    if (currentMode == RTPRequest.DeRegister)
                    {
                        if (item.ReceiverDefault)
                        {
                            isShow = true;
                            isSelect = true;
                        }
                    }
                    else
                    {
                        isShow = true;
                        isSelect = !item.ReceiverDefault;
                    }

                    if (isShow)
                    {
                        var row = new RTPRow(item, item.Receiver.GetValueOrDefault(false), isSelect);
                        row.Selected += (sender, e) => SelectedReceive(this, new RTPEventArgs(item));
                        mainReceiveReq.Children.Add(row);
                    }
                }

                // A section with no rows hides both its stack and its header, for example in
                // deregister mode when no entry is receiver default.
                bool Sendbitbool = true;
                if (mainSendReq.Children.Count == 0)
                {
                    Sendbitbool = false;
                }

                mainSendReq.IsVisible = Sendbitbool;
                headerSendReq.IsVisible = Sendbitbool;


                bool recbitbool = true;
                if (mainReceiveReq.Children.Count==0)
                {
                    recbitbool = false;
                }

                mainReceiveReq.IsVisible = recbitbool;
                headerReceiveReq.IsVisible = recbitbool;
            }

            ChangeColorButton();
        }

        private void TapGestureRecognizerSend_Tapped(object sender, EventArgs e)
        {
            // Flipped first, so true now means the section is being opened; the arrow shows up
            // when open and down when closed.
            isShow = !isShow;
            if (isShow)
            {
                dropdownSend = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdownup.png");

                Expand(mainSendReq);
            }
            else
            {
                dropdownSend = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png");

                Collapse(mainSendReq);
            }
            // dropdownSend is a plain auto-property, so the binding only sees the new image after
            // this call.
            OnPropertyChanged("dropdownSend");
        }

        private void TapGestureRecognizerReceive_Tapped(object sender, EventArgs e)
        {
            // Same toggle as the send section, with its own state in isShowre.
            isShowre = !isShowre;
            if (isShowre)
            {
                dropdownReceive = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdownup.png");

                Expand(mainReceiveReq);
            }
            else
            {
                dropdownReceive = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png");

                Collapse(mainReceiveReq);
            }
            OnPropertyChanged("dropdownReceive");

        }

        private async void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            // MessagingCenter.Send runs its subscribers before the pop starts, so listeners hear
            // the message while this page is still on the stack.
            SendMessagingCenterClose();

            await NavigationUtils.PopPage(this);
        }

        private void Collapse(StackLayout stack)
        {
            if (animating) return;
            animating = true;

            // Animates HeightRequest from the current rendered height down to 0 while fading
            // opacity from 1 to 0, both across the full 250 ms at 16 ms frames.
            if (stack.Children.Count > 0)
            {
                Animation height = new Animation(v => stack.HeightRequest = v, stack.Height, 0);
                Animation opacityOut = new Animation(d => stack.Opacity = (1 - d), 0, 1);

                Animation wrapperAnimation = new Animation();

                wrapperAnimation.Add(0, 1, height);
                wrapperAnimation.Add(0, 1, opacityOut);

                wrapperAnimation.Commit(stack, "collapse", 16, 250, Easing.Linear, (v, c) =>
                {
                    animating = false;
                });
            }
        }

        private void Expand(StackLayout stack)
        {
            if (animating) return;
            animating = true;
            if (stack.Children.Count > 0)
            {
                // The target height assumes every row is as tall as the first: a first row of 40.3
                // rounds up to 41, so three rows expand to 123, or to 126 with EnlargeFont on.
                double height = Math.Ceiling(stack.Children.First().Height);
                if (SAL.PrinoMex.Current.EnlargeFont) height = height + 1; // fix problem font size small with the heigh request for label

                Animation heightIn = new Animation(v => stack.HeightRequest = v, 0, height * (stack.Children.Count));
                Animation opacityIn = new Animation(d => stack.Opacity = d, 0, 1);

                Animation wrapperAnimation = new Animation();

                wrapperAnimation.Add(0, 1, heightIn);
                wrapperAnimation.Add(0, 1, opacityIn);

                wrapperAnimation.Commit(stack, "collapse", 16, 250, Easing.Linear, (v, c) =>
                {
                    animating = false;
                });
            }
        }

        /// <summary>
        /// Called from each send row's Selected event with that row's entry wrapped in
        /// RTPEventArgs.
        /// </summary>
        public void SelectedSend(object sender, EventArgs e)
        {

            FullWaitingSign.ShowWaitingSign(this);


            var list = (e as RTPEventArgs).Account;

            if (_rtp != null && _rtp.RegisterInfo != null && list != null)
            {
                // Entries are matched by ProxyID, not by reference, so every entry sharing that
                // ProxyID flips both Requester and selectSend; a null Requester counts as false
                // and so becomes true.
                foreach (var item in _rtp.RegisterInfo)
                {
                    if (item.ProxyID == list.ProxyID)
                    {
                        item.Requester = !item.Requester.GetValueOrDefault(false);
                        item.selectSend = !item.selectSend;
                    }
                }
            }

         
            // Re-evaluated after every toggle so Next tracks the current selections.
            ChangeColorButton();

            FullWaitingSign.RemoveWaitingSign(this);

        }
        /// <summary>
        /// Receive counterpart of SelectedSend, flipping Receiver and selectReceiver.
        /// </summary>
        public void SelectedReceive(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);


            var list = (e as RTPEventArgs).Account;

            if (_rtp != null && _rtp.RegisterInfo != null && list != null)
            {
                foreach (var item in _rtp.RegisterInfo)
                {
                    if (item.ProxyID == list.ProxyID)
                    {
                        item.Receiver = !item.Receiver.GetValueOrDefault(false);
                        item.selectReceiver = !item.selectReceiver;
                    }
                }
            }


            ChangeColorButton();

            FullWaitingSign.RemoveWaitingSign(this);

        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // The work runs on a thread-pool task, so the click handler returns at once.
            Task.Run(async () =>
            {
                FullWaitingSign.ShowWaitingSign(this);
                RTPRegisterInfoList temp = null;
                switch (currentMode)
                {
                    case RTPRequest.Register:
                        // StartNew with an async lambda yields a Task of Task; awaiting it gives
                        // the inner task, and WaitAll then blocks the pool thread until the
                        // connection call has set temp.
                        Task registerTask = await Task.Factory.StartNew(async () =>
                        {  
                            temp = await connection.PreRegisterRTP(_rtp);
                        });
                        Task.WaitAll(registerTask);
                        break;
                    case RTPRequest.DeRegister:
                        Task deRegisterTask = await Task.Factory.StartNew(async () =>
                        {
                            temp = await connection.PreDeRegisterRTP(_rtp);
                        });

                        Task.WaitAll(deRegisterTask);
                        break;
                }

                FullWaitingSign.RemoveWaitingSign(this);
                 
                // Result handling and navigation go back to the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!temp.IsError())
                    {
                        // Only ReferenceNo is copied from the response, onto the local entry with
                        // the same ProxyID; response entries with no local match are skipped, and
                        // the local selections are kept.
                        foreach (var item in temp.RegisterInfo)
                        {
                            if (item != null)
                            {
                                var value = _rtp.RegisterInfo.Find(x => x.ProxyID == item.ProxyID);

                                if (value != null)
                                {
                                    value.ReferenceNo = item.ReferenceNo;
                                }
                            }
                        }

                        // The updated _rtp, not the response, is what the confirm page receives.
                        _rtp.CreatedDate = temp.CreatedDate;

                        await this.PushPageWithoutTabBar(new RTPConfirmRegisterPage(currentMode, _rtp));
                        
                       
                    }
                    else
                    {
                        await this.ShowErrorDialog(temp);
                    }
                });
            });
        }

        private void SendMessagingCenterClose()
        {
            // Sent with this page as the sender and no payload.
            MessagingCenter.Send<object>(this, MSG_Close);
        }

        private void ChangeColorButton()
        {

            bool isValidate = false;
            // A missing _rtp or RegisterInfo leaves Next disabled, including when BindData is
            // called without data.
            if (_rtp != null && _rtp.RegisterInfo != null)
            foreach (var item in _rtp.RegisterInfo)
            {
                // One entry marked for send or receive is enough to enable Next.
                if (item.selectSend ||  item.selectReceiver)
                {
                    isValidate = true;
                }
            }

            btnNext.IsEnabled = (isValidate);

        }
    }
}
