/*
 * Shows the outcome of a register or deregister request for a list of entries. The constructor
 * first runs SetDisplayResult. It sets each selected entry's Status and picks the header text and
 * result image from the mix of successes and errors. Then the XAML is built. Last,
 * AfterInitialForms binds the page to itself, fills in the name and date, and adds one ResultRow
 * per selected entry, send entries first and receiver entries after. Statuses are written into the
 * shared entry objects, so they must be set before the rows are created.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Dialog;
using BrasaRex.SAL;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPResultRegisterPage : ContentPage
    {
        string _name;
        string _trandate;

        /// <summary>
        /// The setter raises PropertyChanged so the bound view updates, because this value is
        /// assigned after BindingContext is set in AfterInitialForms.
        /// </summary>
        public string name
        {
            set
            {

                _name = value;
                OnPropertyChanged(nameof(name));
            }
            get
            {

                return _name;
            }
        }

        public string trandate
        {
            set
            {

                _trandate = value;
                OnPropertyChanged(nameof(trandate));
            }
            get
            {

                return _trandate;
            }
        }

        /// <summary>
        /// Page_Header and imgResult raise no change notification. They reach the UI only because
        /// SetDisplayResult assigns them before BindingContext is set, so the binding reads their
        /// final values when it first attaches.
        /// </summary>
        public string Page_Header { get; set; }
        public ImageSource imgResult { get; set; }

        RTPRequest currentMode;
        RTPRegisterInfoList _rtp { get; set; }

        public RTPResultRegisterPage(RTPRequest mode ,RTPRegisterInfoList rtp)
        {
            currentMode = mode;
            _rtp = rtp;
            // Runs before InitializeComponent, so the header, the image and each entry's Status
            // are ready before bindings attach and before result rows are built.
            BeforeInitialForms();
            InitializeComponent();
            AfterInitialForms(); 
        }
        void BeforeInitialForms()
        {
            try
            {
                SetDisplayResult();
            }
            catch (Exception ex)
            {

            }
        }
        void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                name = PrinoMex.Current.CustomerFullName;
                trandate = _rtp.CreatedDate.ToDateTimeStringFormat();

                //มอบอำนาจให้ผู้อื่น
                RTPRegisterInfoList RTPSend = new RTPRegisterInfoList();
                // An entry marked for both send and receive matches both filters and gets a row in
                // each group.
                RTPSend.RegisterInfo = _rtp.RegisterInfo.FindAll(x => x.selectSend == true);
                if (RTPSend.RegisterInfo != null && RTPSend.RegisterInfo.Count > 0)
                {
                    // Only the first row of each group is created with header true, so the group
                    // title appears once above its entries.
                    var _header = true;
                    foreach (var item in RTPSend.RegisterInfo)
                    {
                        SendContent.Children.Add(new ResultRow(_header, RTPResources.RTP_Send, item));
                        _header = false;
                    }
                }

                //ได้รับมอบอำนาจจากผู้อื่น
                RTPRegisterInfoList RTPReceive = new RTPRegisterInfoList();
                RTPReceive.RegisterInfo = _rtp.RegisterInfo.FindAll(x => x.selectReceiver == true);
                if (RTPReceive.RegisterInfo != null && RTPReceive.RegisterInfo.Count > 0)
                {
                    var rcvheader = true;
                    foreach (var item in RTPReceive.RegisterInfo)
                    {
                        SendContent.Children.Add(new ResultRow(rcvheader, RTPResources.RTP_Receive, item));
                        rcvheader = false;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            NavigationUtils.GoToOverviewPage();
        }    
        public void SetDisplayResult()
        {
            try
            {
                bool success = false;
                bool error = false;

                // Only entries selected to send or receive are counted. Unselected entries keep
                // whatever Status they already had.
                foreach(var item in _rtp.RegisterInfo)
                {
                    if(item.selectReceiver == true || item.selectSend == true)
                    {
                        if(item.IsError() == true)
                        {
                            error = true;
                            item.Status = RTPResources.RTP_StatusUnsuccess;
                        }
                        else
                        {
                            success = true;
                            item.Status = RTPResources.RTP_StatusSuccess;
                        }
                    }
                }

                //set display - mode
                if (currentMode == RTPRequest.DeRegister)
                {
                    if(success == true && error == false)
                    {
                        Page_Header = RTPResources.RTP_DeRegisterResult;
                        imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
                        return;
                    }

                    if(success == true && error == true)
                    {
                        Page_Header = RTPResources.RTP_DeRegisterResult;
                        imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigTIDDis.png");
                        return;
                    }
                                         
                    Page_Header = RTPResources.RTP_DeRegisterResult;
                    imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                    return;
                }
                else
                {
                    // Any mode other than DeRegister uses the register header, with the same three
                    // image choices in the same order.
                    if (success == true && error == false)
                    {
                        Page_Header = RTPResources.RTP_RegisterResult;
                        imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
                        return;
                    }

                    if (success == true && error == true)
                    {
                        Page_Header = RTPResources.RTP_RegisterResult;
                        imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigTIDDis.png");
                        return;
                    }

                    Page_Header = RTPResources.RTP_RegisterResult;
                    imgResult = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
                    return;
                }

            }
            catch (Exception ex)
            {
            }
        }
    }
}
