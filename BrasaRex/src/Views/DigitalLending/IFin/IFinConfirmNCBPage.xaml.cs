/*
 * Shows the applicant's Thai name, citizen ID, birth date and phone from the shared draft model,
 * and asks the user to agree or disagree to an NCB consent disclosure. The constructor builds the
 * status bar and binds the page to itself. On the first appearance, Loading runs on a background
 * task and fills the labels through the main thread. Both buttons are enabled by OnScrolled once
 * the user nears the bottom of the text. Agreeing runs the NCB reference and OTP requests in the
 * background, guarded by process; disagreeing confirms, saves a drop lead and navigates away.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending.IFin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IFinConfirmNCBPage : ContentPage
    {
        private bool _isIndicatorRunning;
        private bool _isFirstLoad = true;
        private string _firstName;
        private string _lastName;
        private DateTime? _dob;
        private string _citizenID;
        private string _phoneNo;
        private DateTime? _NCBstampDate;
        private string ncbReferenceNo;
        private bool _NCBconsentStatus;
        private bool thaiOnly = true;
        private ResultEntity _ncbReferenceData;
        /// <summary>
        /// True while the Agree request chain is running, so repeated taps are ignored until the
        /// finally block clears it.
        /// </summary>
        private bool process;

        private string ncbTimeStamp;
        private bool isVisibleNCBRefAndDate;
        /// <summary>
        /// Built in the constructor and added to STStatusBar, which exists only after
        /// InitializeComponent has run.
        /// </summary>
        private CustomStatusBar StatusBar;

        /// <summary>
        /// Each setter below raises OnPropertyChanged with the property's name so bound XAML
        /// elements refresh, since BindingContext is the page itself.
        /// </summary>
        public bool IsVisibleNCBRefAndDate
        {
            get { return isVisibleNCBRefAndDate; }
            set
            {
                isVisibleNCBRefAndDate = value;
                OnPropertyChanged("IsVisibleNCBRefAndDate");
            }
        }
        public string NCBReferenceNo
        {
            get { return ncbReferenceNo; }
            set
            {
                ncbReferenceNo = value;
                OnPropertyChanged("NCBReferenceNo");
            }
        }

        public string NCBTimeStamp
        {
            get { return ncbTimeStamp; }
            set
            {
                ncbTimeStamp = value;
                OnPropertyChanged("NCBTimeStamp");
            }
        }       

        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }

        public IFinConfirmNCBPage()
        {
            StatusBar = new CustomStatusBar(4, IFinModel.Instance.StatusBarText, 3, false);
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
            STStatusBar.Children.Add(StatusBar);
        }

        protected override void OnAppearing()
        {
            try
            {
                // Clears any waiting sign still shown from earlier work before the page is
                // displayed again.
                FullWaitingSign.RemoveWaitingSign(this);
                base.OnAppearing();
                PrinoMex.Current.PostPageView("AcceptConsentInformationDisclosure", "ApplyIFin");
                // _isFirstLoad is set false only inside Loading, after the labels are filled, so
                // later appearances do not reload the layout.
                if (_isFirstLoad == true)
                {
                    // The task is not awaited; Loading catches and reports its own exceptions.
                    var task = Task.Run(Loading);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        async Task Loading()
        {
            try
            {   
                // Loading runs on a thread-pool thread, so the bound indicator property is set
                // through the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign.ShowWaitingSign(this);

                if (_isFirstLoad==true)
                {
                    SetLayoutInitial();
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        this.BindingContext = this;
                        IsIndicatorRunning = false;
                    });
                    _isFirstLoad = false;
                }
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        private void SetLayoutInitial()
        {
            string titleName;
            try
            {
                // The full title is swapped for its short form; any other title is used as stored.
                if (IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name == "นางสาว")
                {
                    titleName = "น.ส.";
                }
                else
                {
                    titleName = IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Title_Name;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Title and first name are joined with no space, then a space before the last
                    // name, e.g. "นาย", "A", "B" gives "นายA B".
                    LabelFullName.Text = titleName + IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name + " " + IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name;
                    LabelCitizenID.Text = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.saveAllPageDataModel.Id_No);
                    LabelDOB.Text = IFinSaveDraftModel.Instance.saveAllPageDataModel.Birth_Date.ToDateStringFormatDisplayOnlyThaiBE();
                    LabelPhoneNumber.Text = Helper.FormatMobile(IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone);
                });

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Marks consent, then on a background task fetches the NCB reference and, when that
        /// succeeds, requests the enhancement OTP (GetNCBReferenceAndSendOTP and
        /// req_enhancementOTP clear process on failure).
        /// </summary>
        public void AgreeButton_Clicked(object sender, EventArgs e)
        {
            // Blocks a second tap while an earlier request chain is still running.
            if (process)
            {
                return;
            }
            PrinoMex.Current.PostEvent("ApplyIFin", "AcceptConsentInformationDisclosureNext", "Y");
            FullWaitingSign.ShowWaitingSign(this);
            // Set on the UI thread before the task starts, so a tap that arrives right after is
            // already rejected.
            process = true;
            this._NCBconsentStatus = true;
            Task.Run(async () =>
            {
                try
                {
                    await GetNCBReferenceAndSendOTP();
                    // The OTP request runs only if fetching the reference did not clear process.
                    if (process)
                    {
                        await req_enhancementOTP();
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                }
                finally
                {
                    // Runs on success, failure or exception, so the page is usable again and the
                    // waiting sign goes away.
                    process = false;
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                }
            });
        }

        public async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyIFin", "DisAgreeConsentInformationDisclosureNext", "Y");
                // DisplayAlert returns true when the accept button is pressed and false when
                // cancel is pressed.
                bool confirmEvent = await DisplayAlert(IFinResources.ifinconfirminformation_disclosure_title, IFinResources.ifinconfirminformation_disclosure_message, IFinResources.ifinconfirminformation_disclosure_accept, IFinResources.ifin_canceltext);
                // Consent is marked as not given whichever button the user chose.
                this._NCBconsentStatus = false;
                // The waiting sign is shown even when the user cancels, and is removed again after
                // the inner try.
                FullWaitingSign.ShowWaitingSign(this);

                try
                {
                    if (confirmEvent == true)
                    {

                        // Saves the draft as a drop lead of type NOTNCB, passing the draft id,
                        // Thai names, phone numbers and email from the shared models.
                        ResultEntity saveDropLeadResult = await PrinoMex.Current.Connection.IFinSaveDropLead(IFinModel.Instance.DraftId,
                            IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_First_Name,
                            IFinSaveDraftModel.Instance.saveAllPageDataModel.Th_Last_Name,
                            IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone,
                            IFinSaveDraftModel.Instance.saveAllPageDataModel.Phone_Other,
                            IFinSaveDraftModel.Instance.saveAllPageDataModel.Email,
                            IFinDropLeadType.NOTNCB.ObjToStr());

                        // Dialogs and navigation touch the UI, so the result is handled on the
                        // main thread.
                        Device.BeginInvokeOnMainThread(async() =>
                        {

                            if (saveDropLeadResult.IsError())
                            {
                                // An error that asks for the unsuccess page replaces the
                                // navigation stack with IFinSuccessPage in Unsuccess mode; any
                                // other error only shows a dialog and the user stays on this page.
                                if (saveDropLeadResult.IsUnsuccessPage == true)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(this,
                                        new IFinSuccessPage(
                                        IFinSuccessPage.Mode.Unsuccess,
                                        saveDropLeadResult.ErrorMessage,
                                        IFinResources.errorsystem,
                                        false,
                                        true,
                                        IFinResources.ifin_alertcancel)
                                        , 1);
                                    return;
                                }
                                await ErrorUtils.ShowErrorDialog(this, saveDropLeadResult);
                            }
                            else
                            {
                                // A successful save replaces the stack with the submit-success
                                // page for the disagree flow.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinSubmitAppSuccessPage(IFinSubmitAppSuccessPage.IFinFlowName.IFinDisageeNCB),1);
                            }

                        });

                    }
                }
                catch (Exception ex) { }

                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollView = sender as ScrollView;
            // Remaining distance is content height minus viewport height minus scroll offset; with
            // content 1000, view 600 and ScrollY 375 it is 25, which enables the buttons, while
            // ScrollY 360 leaves 40 and does not.
            if (scrollView.ContentSize.Height - scrollView.Height - e.ScrollY < 30)
            {
                // Nothing here disables the buttons again, so once enabled they stay enabled.
                DisagreeButton.IsEnabled = true;
                AgreeButton.IsEnabled = true;
            }
        }
    }
}
