/*
 * Shows one pending identity request with agree and disagree buttons, sends the user's decision to
 * the server, and routes them to a PIN page, a selfie page, a result page or an unsuccess page.
 * The page is built either from an IDPEntity, which fills the display at once, or from a reference
 * number, in which case OnAppearing starts LoadData on a background task to find the matching
 * pending entry before anything is shown. Both button handlers call IDPAcceptConsent and then
 * IDPRequestOTP, and choose the next page by comparing request_ial, customer_ial and request_aAl
 * against 2.3 and 2.2. The static IDPUtils.StatusPage carries the approve or reject choice into
 * MyOTPCallback, which verifies the OTP and makes the same comparison to decide between
 * UpdateStatus and the selfie page. UpdateCustInfoDisplay adds a grid with one row for each
 * customer field that DataCustInfo holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPTermPage : ContentPage
    {
        /// <summary>
        /// Set only by the string constructor; OnAppearing treats a non-null value as the sign that
        /// the entity still has to be fetched.
        /// </summary>
        string _idpRefNo;
        /// <summary>
        /// The request being shown, set by the entity constructor or by LoadData when a pending
        /// entry's reference_number matches. UpdateDisplay and both button handlers read it without
        /// a null check, so a null here ends up in their catch blocks or error paths.
        /// </summary>
        IDPEntity _idpEntity;
        /// <summary>
        /// Set after LoadData has handled a successful response; together with _idpEntity it keeps
        /// a later OnAppearing, such as a return from a pushed page, from fetching again.
        /// </summary>
        bool _dataLoaded = false;

        /// <summary>
        /// Backing field for the spinner flag; the setter below raises PropertyChanged so bindings
        /// against this page, which is its own BindingContext, see each change.
        /// </summary>
        bool _isActivityIndicatorRunning = false;
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }

        /// <summary>
        /// An auto-property raises no change event, so UpdateDisplay raises RPMessage by hand after
        /// it sets the value from request_message.
        /// </summary>
        public string RPMessage { set; get; }

        /// <summary>
        /// Filled by UpdateDisplay as a resource prefix followed directly by BankName, and raised
        /// by hand like RPMessage.
        /// </summary>
        public string RPMessageTitle { set; get; }

        /// <summary>
        /// Entity path: everything is known at construction, so the display is filled right away.
        /// The constructor cannot await, so the tasks from the two update calls are dropped;
        /// UpdateDisplay queues its work to the main thread in any case.
        /// </summary>
        public IDPTermPage(IDPEntity idpEntity)
        {
            _idpEntity = idpEntity;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // The page binds to itself so that XAML bindings can reach IsActivityIndicatorRunning,
            // RPMessage and RPMessageTitle.
            BindingContext = this;

            UpdateDisplay();
            UpdateCustInfoDisplay();
        }

        /// <summary>
        /// Reference-number path: the display is left empty here and is filled later by LoadData,
        /// which OnAppearing starts.
        /// </summary>
        public IDPTermPage(String refNo)
        {
            _idpRefNo = refNo;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            BindingContext = this;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The fetch runs only when the page was built from a reference number, no entity
                // has been found yet and no load has finished. The detail section is hidden and
                // the spinner is shown until LoadData's callback shows them again. Task.Run keeps
                // the network call off the UI thread.
                if (_idpRefNo != null && _idpEntity == null && !_dataLoaded)
                {
                    idp_term_detail.IsVisible = false;
                    IsActivityIndicatorRunning = true;
                    Task.Run(this.LoadData);
                }
                // This runs on every appearance, whichever constructor built the page.
                UpdateLoginBy();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// OnAppearing calls this each time the page appears; it fires the connection's
        /// UpdateBeforConsent and neither waits for it nor reads its result.
        /// </summary>
        protected void UpdateLoginBy()
        {
            PrinoMex.Current.Connection.UpdateBeforConsent();
        }

        /// <summary>
        /// Fetches the pending request list with the arguments ("pending", -1, -1) and searches it
        /// for _idpRefNo. The call runs on the thread pool through Task.Run, so all control,
        /// property and navigation work is passed to the main thread.
        /// </summary>
        async Task LoadData()
        {
            try
            {
                var response = await PrinoMex.Current.Connection.IDPRequestStatusList("pending", -1, -1);

                // Everything that touches controls or navigation goes through
                // BeginInvokeOnMainThread, because this method runs on a background thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (response.IsError())
                        {
                            // IsUnsuccessPage is a nullable bool. Only an explicit true replaces
                            // this page with the unsuccess page; null or false shows an error
                            // dialog and keeps the user here with the detail section still hidden.
                            if (response.IsUnsuccessPage != null && response.IsUnsuccessPage.Value)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(response), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            }
                        }
                        else
                        {
                            // Linear search by reference number. The first match wins and the loop
                            // breaks, so any later duplicates are ignored.
                            foreach (var data in response.Result)
                            {
                                if (data.reference_number == _idpRefNo)
                                {
                                    _idpEntity = data;
                                    // The display is filled only after a match, because both
                                    // update methods read _idpEntity.
                                    await UpdateDisplay();
                                    await UpdateCustInfoDisplay();
                                    break;
                                }
                            }

                            // When nothing matches, a new BaseEntity carries a resource message to
                            // the unsuccess page, because no response object describes that case.
                            if (_idpEntity == null)
                            {
                                BaseEntity baseEntity = new BaseEntity();
                                baseEntity.ErrorMessage = NDIDResources.idp_term_error_data_not_found;
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(baseEntity), 1);
                            }

                            // On the success branch the buttons are enabled and the details are
                            // shown after the lookup. On the error branch this code leaves them as
                            // they were.
                            _dataLoaded = true;
                            if(_dataLoaded)
                            {
                                DisagreeButton.IsEnabled = true;
                                AgreeButton.IsEnabled = true;
                                idp_term_detail.IsVisible = true;

                            }
                            IsActivityIndicatorRunning = false;
                        }
                    }
                    catch (Exception ex)
                    {
                    }

                    // This sits after the try, so the spinner also turns off when the callback
                    // throws.
                    IsActivityIndicatorRunning = false;
                });
            }
            catch (Exception ex)
            {
            }
            IsActivityIndicatorRunning = false;
        }

        /// <summary>
        /// Sets the span texts from _idpEntity and gives each span a font family and size. iOS
        /// takes a bare family name, while other platforms take an asset path followed by
        /// "#family". Value spans use the bold family at size 13; caption spans use the regular
        /// family at size 12 or 13. Nothing here is awaited, so the returned task completes once
        /// the work is queued, before it runs.
        /// </summary>
        async Task UpdateDisplay()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Placeholder values only; both branches below overwrite them.
                var labelFontFamilly = '\0'.ToString();
                var labelFontFamillyBold = '\0'.ToString();
                if (Device.RuntimePlatform == Device.iOS)
                {
                    labelFontFamilly = "DalviroCondensed";
                    labelFontFamillyBold = "DalviroCondensedBold";
                }
                else
                {
                    labelFontFamilly = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    labelFontFamillyBold = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                }
                double labelFontSizeBold = 13;
                double labelFontSize = 12;

                // Name, citizen id and date values all use the bold family at size 13. IDPNameSpan
                // gets only its font here, because its text is not set in this method.
                NameSpan.Text = _idpEntity.request_name;
                NameSpan.FontFamily = labelFontFamillyBold;
                NameSpan.FontSize = labelFontSizeBold;

                CIDSpan.Text = _idpEntity.request_identifier;
                CIDSpan.FontSize = labelFontSizeBold;
                CIDSpan.FontFamily = labelFontFamillyBold;

                DateSpan.Text = _idpEntity.RequestDate.ToDateTimeStringFormat(true);
                DateSpan.FontSize = labelFontSizeBold;
                DateSpan.FontFamily = labelFontFamillyBold;

                IDPNameSpan.FontSize = labelFontSizeBold;
                IDPNameSpan.FontFamily = labelFontFamillyBold;

                // The service list is joined with a comma and a space, so ["A", "B"] becomes "A,
                // B".
                ListSpan.Text = String.Join(", ", _idpEntity.ServiceMessageList);
                ListSpan.FontSize = labelFontSizeBold;
                ListSpan.FontFamily = labelFontFamillyBold;

                RPNameSpan.Text = _idpEntity.BankName;
                RPNameSpan.FontSize = labelFontSizeBold;
                RPNameSpan.FontFamily = labelFontFamillyBold;

                RPMessage = _idpEntity.request_message;
                OnPropertyChanged("RPMessage");

                // No separator is added, so the resource text must end with whatever should appear
                // before the bank name.
                RPMessageTitle = NDIDResources.idp_term_rp_message + _idpEntity.BankName;
                OnPropertyChanged("RPMessageTitle");

                // Caption spans for name, id and date use the regular family at the smaller size
                // 12.
                NameLabelSpan.FontSize = labelFontSize;
                NameLabelSpan.FontFamily = labelFontFamilly;

                CIDLabelSpan.FontSize = labelFontSize;
                CIDLabelSpan.FontFamily = labelFontFamilly;

                DateLabelSpan.FontSize = labelFontSize;
                DateLabelSpan.FontFamily = labelFontFamilly;


                // These four caption spans pair the regular family with the bold size of 13.
                IDPLabelSpan.FontSize = labelFontSizeBold;
                IDPLabelSpan.FontFamily = labelFontFamilly;

                ListLabelSpan.FontSize = labelFontSizeBold;
                ListLabelSpan.FontFamily = labelFontFamilly;

                RPLabelSpan.FontSize = labelFontSizeBold;
                RPLabelSpan.FontFamily = labelFontFamilly;

                FinalLabelSpan.FontSize = labelFontSizeBold;
                FinalLabelSpan.FontFamily = labelFontFamilly;
            });
        }

        /// <summary>
        /// Shows the waiting sign while it moves to IDPMenuPage through
        /// PushAndRemoveNavigationStack, then removes the sign.
        /// </summary>
        async void Cancel_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPMenuPage(), 1);
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Rejects the request. After the user confirms, it sends "denied", requests an OTP, and
        /// then picks the PIN page, the selfie page or the unsuccess page with the same three-way
        /// threshold test that the agree path uses. StatusPage is set to RejectIDP before any page
        /// is pushed, so MyOTPCallback later reports "denied".
        /// </summary>
        async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Decimal thresholds: 2.3 is compared against the ial values and 2.2 against the
                // aal value, all with exact equality or ordering.
                decimal ial = (decimal)2.3;
                decimal request_aAl_3 = 2.2m;
                var title = "";
                var dialogtext = "";
                // When DataCustInfo exists, the dialog has a title and shows that object's
                // ErrorMessage. Otherwise it shows the mode1 text with an empty title.
                if (_idpEntity.DataCustInfo != null)
                {
                    title = NDIDResources.idp_term_disagree_alert;
                    dialogtext = _idpEntity.DataCustInfo.ErrorMessage;
                }
                else
                {
                    dialogtext = NDIDResources.idp_term_disagree_alert_mode1;
                }
                var answer = await DisplayAlert(title, dialogtext, NDIDResources.idp_term_disagree_alert_ok, NDIDResources.idp_term_disagree_alert_cancle);
                // DisplayAlert returns true for the accept button. The top-of-stack check stops a
                // second run once another page has been pushed over this one.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is IDPTermPage && answer)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The denial is recorded before the OTP request. On failure the sign is
                    // removed and the handler returns, so no OTP is requested.
                    var statusResult = await PrinoMex.Current.Connection.IDPAcceptConsent(_idpEntity.reference_number, "denied");

                    if (statusResult.IsError())
                    {
                        if (statusResult.IsUnsuccessPage != null && statusResult.IsUnsuccessPage.Value)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(statusResult), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, statusResult);
                        }
                        FullWaitingSign.RemoveWaitingSign(this);
                        return;
                    }
                    var otpResult = await PrinoMex.Current.Connection.IDPRequestOTP(_idpEntity.reference_number);

                    if (otpResult.IsError())
                    {
                        if (otpResult.IsUnsuccessPage != null && otpResult.IsUnsuccessPage.Value)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(otpResult), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, otpResult);
                        }
                    }
                    else
                    {                        
                        // A null ConfirmFlow counts as 0. The value -1 skips the threshold test
                        // and goes straight to the selfie page.
                        if ((otpResult.ConfirmFlow ?? 0) == -1)
                        {
                            IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.RejectIDP;
                            await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                        }
                        else
                        {
                            
                            // The callback keeps the entity so that it can verify the OTP and
                            // choose the follow-up page after the PIN entry page.
                            var callback = new MyOTPCallback(_idpEntity);

                            var header = BrasaRex.Resources.StringResources.OTPPage_header_page;
                            var flow = SyrorelOTPBox.OTPFlow.Normal;
                            // Worked cases: request_ial 2.3, customer_ial 2.3 and request_aAl 2.2
                            // pass the first test. Request_ial 2.1, request_aAl 1.1 and
                            // customer_ial 2.3 pass the second. Request_ial 2.3, request_aAl 1.1
                            // and customer_ial 2.1 fail both, because customer_ial is below
                            // request_ial, and go to the unsuccess page.
                            decimal customerIal = (decimal)_idpEntity.request_ial;
                            decimal customerAal = (decimal)_idpEntity.customer_ial;
                            decimal requestAal = (decimal)_idpEntity.request_aAl;
                            IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.RejectIDP;
                            // In the exact-match case the server's CheckLogin decides: ConfirmFlow
                            // 1 opens the PIN entry page, and any other value goes straight to the
                            // selfie page.
                            if (customerIal == ial && customerAal == ial && requestAal == request_aAl_3 && customerAal >= customerIal)
                            {
                                if ((await PrinoMex.Current.Connection.CheckLogin()).ConfirmFlow == 1)
                                {
                                    flow = SyrorelOTPBox.OTPFlow.PIN;
                                    header = BrasaRex.Resources.StringResources.OTPBox_Pin;

                                    var pinCodePage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back,
                                                                  header,
                                                                  otpResult.ResultID,
                                                                  callback,
                                                                  flow);

                                    await Navigation.PushAsync(pinCodePage);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                                }
                            }
                            else if (customerIal <= ial && requestAal < request_aAl_3 && customerAal >= customerIal)
                            {
                                // Reached when the request level is at most 2.3 and the aal is
                                // below 2.2. This case always uses the PIN flow, without calling
                                // CheckLogin.
                                flow = SyrorelOTPBox.OTPFlow.PIN;
                                header = BrasaRex.Resources.StringResources.OTPBox_Pin;
                                var pinCodePage = new ConfirmOTPNewPage(BrasaRex.Resources.StringResources.button_back,
                                                              header,
                                                              otpResult.ResultID,
                                                              callback,
                                                              flow);

                                await Navigation.PushAsync(pinCodePage);
                            }
                            else
                            {
                                // Neither case applies, so a fixed message is stored on the
                                // entity, which is then passed to the unsuccess page.
                                _idpEntity.ErrorMessage = "ท่านไม่สามารถทำรายการยืนยันตัวตนได้";
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(_idpEntity), 1);
                            }
                        }
                    }

                    // This covers every path after the consent call succeeds; the consent-error
                    // path removes the sign itself before it returns.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler, including one from a null _idpEntity, ends here,
                // and ShowConsentFailure also removes the waiting sign.
                await ShowConsentFailure(ex);
            }
        }

        /// <summary>
        /// Approves the request with no confirmation dialog. It sends "accept", requests an OTP,
        /// and then either updates the status directly, opens the selfie page, or follows the same
        /// threshold test as the disagree path.
        /// </summary>
        async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                decimal ial = (decimal)2.3;
                decimal request_aAl_3 = 2.2m;
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is IDPTermPage)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.ApproveIDP;
                    // StatusPage was set to ApproveIDP on the line above, so idpStatus is always
                    // "accept" in this handler.
                    string idpStatus = IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP ? "accept" : "denied";
                    var statusResult = await PrinoMex.Current.Connection.IDPAcceptConsent(_idpEntity.reference_number, idpStatus);

                    // On this path the sign is removed before the error page or dialog, and the
                    // handler returns without requesting an OTP.
                    if (statusResult.IsError())
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (statusResult.IsUnsuccessPage != null && statusResult.IsUnsuccessPage.Value)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(statusResult), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, statusResult);
                        }
                        return;
                    }
                    var otpResult = await PrinoMex.Current.Connection.IDPRequestOTP(_idpEntity.reference_number);


                    // The sign is removed before branching, so the UpdateStatus and CheckLogin
                    // calls below run without it.
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (otpResult.IsError())
                    {
                        if (otpResult.IsUnsuccessPage != null && otpResult.IsUnsuccessPage.Value)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(otpResult), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, otpResult);
                        }
                        return;
                    }
                    else
                    {
                        // A null ConfirmFlow becomes 0 and so never takes the two -1 branches.
                        int confirmFlow = otpResult.ConfirmFlow ?? 0;
                        decimal requestIal = (decimal)_idpEntity.request_ial;
                        decimal customerIal = (decimal)_idpEntity.customer_ial;
                        decimal requestAal = (decimal)_idpEntity.request_aAl;
                        // Direct path with no OTP. Example: ConfirmFlow -1, request_ial 2.1,
                        // request_aAl 1.1 and customer_ial 2.3 pass every test, so UpdateStatus
                        // receives the two values as strings along with "accept".
                        if (confirmFlow == -1 && requestIal < ial
                            && requestAal < request_aAl_3 && customerIal >= requestIal)
                        {
                            var updateResult = await PrinoMex.Current.Connection.UpdateStatus(_idpEntity.reference_number, Convert.ToString(_idpEntity.request_ial), Convert.ToString(_idpEntity.request_aAl), idpStatus);


                            if (updateResult.IsError())
                            {
                                if (updateResult.IsUnsuccessPage != null && updateResult.IsUnsuccessPage.Value)
                                {
                                    // The navigation and the dialog are queued to the main thread
                                    // and are not awaited, so the handler returns before they run.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(updateResult), 1);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, updateResult);
                                    });
                                }
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    // StatusPage was set to ApproveIDP earlier in this handler, so
                                    // the success page is chosen unless something changes the
                                    // static value in the meantime.
                                    if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPSuccessPage(_idpEntity), 1);
                                    }
                                    else
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPIdentificationRejectPage(), 1);
                                    }
                                });
                            }
                        }
                        else if (confirmFlow == -1 && requestIal == ial && customerIal == ial
                            && requestAal == request_aAl_3 && customerIal >= requestIal)
                        {
                            // ConfirmFlow -1 with the exact values 2.3, 2.3 and 2.2 goes to the
                            // selfie page without CheckLogin.
                            await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                        }
                        else
                        {
                            // Any other combination, including every ConfirmFlow other than -1,
                            // uses the three-way test from the disagree path. Here customerIal
                            // holds customer_ial.
                            var callback = new MyOTPCallback(_idpEntity);

                            var header = StringResources.OTPPage_header_page;
                            var flow = SyrorelOTPBox.OTPFlow.Normal;
                            // Example: ConfirmFlow 0 with request_ial 2.3, customer_ial 2.3 and
                            // request_aAl 2.2 reaches CheckLogin. A result of 1 opens the PIN
                            // entry page; anything else opens the selfie page.
                            if (requestIal == ial && customerIal == ial && requestAal == request_aAl_3 && customerIal >= requestIal)
                            {
                                if ((await PrinoMex.Current.Connection.CheckLogin()).ConfirmFlow == 1)
                                {
                                    flow = SyrorelOTPBox.OTPFlow.PIN;
                                    header = StringResources.OTPBox_Pin;

                                    var pinCodePage = new ConfirmOTPNewPage(StringResources.button_back,
                                                                  header,
                                                                  otpResult.ResultID,
                                                                  callback,
                                                                  flow);

                                    await Navigation.PushAsync(pinCodePage);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                                }
                            }
                            else if (requestIal <= ial && requestAal < request_aAl_3 && customerIal >= requestIal)
                            {
                                // Example: request_ial 2.1, request_aAl 1.1 and customer_ial 2.1
                                // open the PIN entry page directly.
                                flow = SyrorelOTPBox.OTPFlow.PIN;
                                header = StringResources.OTPBox_Pin;
                                var pinCodePage = new ConfirmOTPNewPage(StringResources.button_back,
                                                              header,
                                                              otpResult.ResultID,
                                                              callback,
                                                              flow);

                                await Navigation.PushAsync(pinCodePage);
                            }
                            else
                            {
                                // Example: request_ial 2.5 fails both tests, so the fixed message
                                // is stored on the entity before the unsuccess page.
                                _idpEntity.ErrorMessage = "ท่านไม่สามารถทำรายการยืนยันตัวตนได้";
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(_idpEntity), 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await ShowConsentFailure(ex);
            }
        }

        /// <summary>
        /// The sign is removed before the dialog, so the error does not stay hidden behind it.
        /// </summary>
        private async Task ShowConsentFailure(Exception ex)
        {
            FullWaitingSign.RemoveWaitingSign(this);
            await ErrorUtils.ShowErrorDialog(this, ex);
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the user leaves this page
        /// only through Cancel, Agree or Disagree.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Passed to ConfirmOTPNewPage. It holds the request entity so it can verify the entered
        /// OTP and pick the page that follows, and it keeps no other state.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {

            IDPEntity _idpEntity;

            public MyOTPCallback(IDPEntity idpEntity)
            {
                _idpEntity = idpEntity;
            }

            /// <summary>
            /// Back from the PIN or OTP page simply pops it and returns to this term page; the pop
            /// is not awaited.
            /// </summary>
            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Verifies the OTP against the request's reference number. It returns true on the
            /// paths that navigate away, and false where it shows an error and clears the entry, or
            /// where no case matches.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                var response = await PrinoMex.Current.Connection.IDPVerifyOTP(_idpEntity.reference_number, otpReferenceNo, otpPasword);

                FullWaitingSign.RemoveWaitingSign(page);
                if (response.IsError())
                {
                    if (response.IsUnsuccessPage != null && response.IsUnsuccessPage.Value)
                    {
                        // An explicit unsuccess flag replaces the OTP page. Any other error keeps
                        // the page and clears the entered digits after the dialog closes.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(response), 1);
                        });
                        return true;

                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(page, response);
                            page.ClearOTP();
                        });
                        return false;
                    }
                }
                else
                {
                    // Saved request level that is later passed as a string to UpdateStatus.
                    var idp_ial = _idpEntity.request_ial;
                    // The raw values are checked against the literals 2.3 and 2.2, splitting the
                    // same way as the button handlers. In the exact case the selfie page is pushed
                    // and the OTP page removed, so going back from the selfie page skips it.
                    if (_idpEntity.request_ial == 2.3 && _idpEntity.request_aAl == 2.2 && _idpEntity.customer_ial == 2.3 && _idpEntity.customer_ial >= _idpEntity.request_ial)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                            page.Navigation.RemovePage(page);
                        });
                        return true;
                    }
                    else if (_idpEntity.request_ial <= 2.3 && _idpEntity.request_aAl < 2.2 && _idpEntity.customer_ial >= _idpEntity.request_ial)
                    {
                        // StatusPage tells the two buttons apart: ApproveIDP, set by agree, sends
                        // "accept"; RejectIDP, set by disagree, sends "denied".
                        var idpStatus = IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP ? "accept" : "denied";
                        // Example: request_ial 2.1, request_aAl 1.1 and customer_ial 2.1 send
                        // "2.1" and "1.1" along with the status.
                        var statusResult = await PrinoMex.Current.Connection.UpdateStatus(_idpEntity.reference_number, Convert.ToString(idp_ial), Convert.ToString(_idpEntity.request_aAl), idpStatus);

                        if (statusResult.IsError())
                        {
                            if (statusResult.IsUnsuccessPage != null && statusResult.IsUnsuccessPage.Value)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPUnsuccessPage(statusResult), 1);
                                });
                                return true;
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(page, statusResult);
                                    page.ClearOTP();
                                });
                                return false;
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Chooses between the success page and the reject page with the
                                // same static StatusPage that chose idpStatus above.
                                if (IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP)
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPSuccessPage(_idpEntity), 1);
                                }
                                else
                                {
                                    await NavigationUtils.PushAndRemoveNavigationStack(page, new IDPIdentificationRejectPage(), 1);
                                }
                            });
                            return true;
                        }
                    }
                    else
                    {
                        // The OTP was verified but neither threshold case applies, so it returns
                        // false with no navigation and no message.
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Strips any dashes and inserts new ones from the right so that earlier insertions do not
        /// shift later positions. Example: "1234567890123" becomes "123456789012-3", then
        /// "1234567890-12-3", then "12345-67890-12-3", and finally "1-2345-67890-12-3". A shorter
        /// value such as "123456" becomes "1-2345-6". A null argument throws on Replace.
        /// </summary>
        string CitizenID(string citizenID)
        {
            string citizen = citizenID.Replace("-", "");
            if (citizen.Length > 12)
            {
                citizen = citizen.Insert(12, "-");
            }

            if (citizen.Length > 10)
            {
                citizen = citizen.Insert(10, "-");
            }
            if (citizen.Length > 5)
            {
                citizen = citizen.Insert(5, "-");
            }
            if (citizen.Length > 1)
            {
                citizen = citizen.Insert(1, "-");
            }
            return citizen;
        }


        /// <summary>
        /// Runs only when DataCustInfo exists and is not an error. It appends a heading label and
        /// then a two-column grid to CustInfoStack, adding a caption and a value for each field
        /// that has data.
        /// </summary>
        async Task UpdateCustInfoDisplay()
        {
            if (_idpEntity != null && _idpEntity.DataCustInfo != null && !_idpEntity.DataCustInfo.IsError())
            {

                var children = CustInfoStack.Children;

                var lbTitle = new Label();
                lbTitle.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBodyBold"];
                lbTitle.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];

                // A fixed heading text, written directly instead of taken from resources.
                lbTitle.Text = "ข้อมูลส่วนตัว";
                children.Add(lbTitle);

                var grid = new Grid()
                {
                    ColumnSpacing = 5
                };

                // Fourteen auto-height rows, one for each field block below, so every field that
                // is present has a row.
                for (int i = 1; i <= 14; i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                }

                // The auto column fits the widest caption, and the star column gives the values
                // the remaining width.
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                // The next free row. Each field that is present takes row count and then
                // increments it, so missing fields leave no gaps; for example, no English name
                // puts the date of birth on row 1.
                var count = 0;

                // The Thai name row appears only when the title, first name and last name are all
                // present, and they are joined with single spaces.
                if (!_idpEntity.DataCustInfo.TitleTH.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.FirstNameTH.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.LastNameTH.IsNullOrEmpty())
                {

                    var NameTHLabel = new Label();
                    NameTHLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    NameTHLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    NameTHLabel.Text = NDIDResources.openaccountcusinfopage_fullname;

                    var NameTH = new Label();
                    NameTH.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    NameTH.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    NameTH.Text = _idpEntity.DataCustInfo.TitleTH + " " + _idpEntity.DataCustInfo.FirstNameTH + " " + _idpEntity.DataCustInfo.LastNameTH;

                    NDIDAddChildGridHelper.AddChild(grid, NameTHLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, NameTH, count, 1);

                    count += 1;
                }

                // The English name follows the same rule: all three parts are required.
                if (!_idpEntity.DataCustInfo.TitleEN.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.FirstNameEN.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.LastNameEN.IsNullOrEmpty())
                {

                    var NameENLabel = new Label();
                    NameENLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    NameENLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    NameENLabel.Text = NDIDResources.reviewopenaccountform_fullname_en;

                    var NameEN = new Label();
                    NameEN.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    NameEN.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    NameEN.Text = _idpEntity.DataCustInfo.TitleEN + " " + _idpEntity.DataCustInfo.FirstNameEN + " " + _idpEntity.DataCustInfo.LastNameEN;

                    NDIDAddChildGridHelper.AddChild(grid, NameENLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, NameEN, count, 1);

                    count += 1;
                }

                if (_idpEntity.DataCustInfo.DOB != null)
                {
                    var DOB_Label = new Label();
                    DOB_Label.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    DOB_Label.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    DOB_Label.Text = NDIDResources.reviewopenaccountform_birthday ;

                    var dob = _idpEntity.DataCustInfo.DOB.ToDateTimeStringFormat();
                    var DOB = new Label();
                    DOB.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    DOB.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // The last five characters of the formatted date are dropped; a 16-character
                    // result keeps its first 11. A string shorter than five characters throws.
                    DOB.Text = dob.Remove(dob.Length - 5);

                    NDIDAddChildGridHelper.AddChild(grid, DOB_Label, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, DOB, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.CitizenID.IsNullOrEmpty())
                {

                    var CitizenIDLabel = new Label();
                    CitizenIDLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    CitizenIDLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    CitizenIDLabel.Text = NDIDResources.reviewopenaccountform_citizenid;

                    var CitizenID = new Label();
                    CitizenID.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    CitizenID.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // Shown through CitizenID above, which adds the dashes whether or not the
                    // stored value already had them.
                    CitizenID.Text = this.CitizenID(_idpEntity.DataCustInfo.CitizenID);

                    NDIDAddChildGridHelper.AddChild(grid, CitizenIDLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, CitizenID, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.GenderText.IsNullOrEmpty())
                {
                    var GenderTextLabel = new Label();
                    GenderTextLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    GenderTextLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    GenderTextLabel.Text = NDIDResources.reviewopenaccountform_sex;

                    var GenderText = new Label();
                    GenderText.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    GenderText.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // Gender, marital status and occupation codes are turned into display text by
                    // IDPUtils.MappingLOVData, each looked up under its own category key.
                    GenderText.Text = IDPUtils.MappingLOVData("GENDER", _idpEntity.DataCustInfo.GenderText);

                    NDIDAddChildGridHelper.AddChild(grid, GenderTextLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, GenderText, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.MaritalStatusText.IsNullOrEmpty())
                {
                    var massTextLabel = new Label();
                    massTextLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    massTextLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    massTextLabel.Text = NDIDResources.reviewopenaccountform_maritalstatus;

                    var massText = new Label();
                    massText.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    massText.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    massText.Text =  IDPUtils.MappingLOVData("MARITAL_STATUS", _idpEntity.DataCustInfo.MaritalStatusText);


                    NDIDAddChildGridHelper.AddChild(grid, massTextLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, massText, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.IncomeRangeText.IsNullOrEmpty())
                {

                    var IncomeRangeTextLabel = new Label();
                    IncomeRangeTextLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    IncomeRangeTextLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    IncomeRangeTextLabel.Text = NDIDResources.reviewopenaccountform_salary ;

                    var IncomeRangeText = new Label();
                    IncomeRangeText.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    IncomeRangeText.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // A "0" is added in front of the income code before the lookup, so "3" is
                    // looked up as "03".
                    IncomeRangeText.Text = IDPUtils.MappingLOVData("INCOME","0" + _idpEntity.DataCustInfo.IncomeRangeText);

                    NDIDAddChildGridHelper.AddChild(grid, IncomeRangeTextLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, IncomeRangeText, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.OccupationText.IsNullOrEmpty())
                {

                    var OccupationTextLabel = new Label();
                    OccupationTextLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OccupationTextLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    OccupationTextLabel.Text = NDIDResources.reviewopenaccountform_job;

                    var OccupationText = new Label();
                    OccupationText.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OccupationText.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    OccupationText.Text = IDPUtils.MappingLOVData("OCCUPATION", _idpEntity.DataCustInfo.OccupationText);

                    NDIDAddChildGridHelper.AddChild(grid, OccupationTextLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, OccupationText, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.Nationality.IsNullOrEmpty())
                {

                    var NationalityLabel = new Label();
                    NationalityLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    NationalityLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    NationalityLabel.Text = NDIDResources.reviewopenaccountform_nationality ;

                    var Nationality = new Label();
                    Nationality.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    Nationality.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // The ToUpper on both sides makes the "TH" match ignore case. TH shows a fixed
                    // text, and any other code is shown in upper case, so "us" appears as "US".
                    Nationality.Text = _idpEntity.DataCustInfo.Nationality.ToUpper() == "TH" ? "ไทย" : _idpEntity.DataCustInfo.Nationality.ToUpper();

                    NDIDAddChildGridHelper.AddChild(grid, NationalityLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, Nationality, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.MobileNo.IsNullOrEmpty())
                {
                    var MobileNoLabel = new Label();
                    MobileNoLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    MobileNoLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    MobileNoLabel.Text = NDIDResources.reviewopenaccountform_tel;

                    var MobileNo = new Label();
                    MobileNo.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    MobileNo.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    MobileNo.Text = _idpEntity.DataCustInfo.MobileNo;

                    NDIDAddChildGridHelper.AddChild(grid, MobileNoLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, MobileNo, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.IDCardAddressFull.IsNullOrEmpty())
                {

                    var IDCardAddressLabel = new Label();
                    IDCardAddressLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    IDCardAddressLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    IDCardAddressLabel.Text = NDIDResources.openaccountform_identityaddress ;

                    var IDCardAddress = new Label();
                    IDCardAddress.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    IDCardAddress.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    IDCardAddress.Text = _idpEntity.DataCustInfo.IDCardAddressFull;

                    NDIDAddChildGridHelper.AddChild(grid, IDCardAddressLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, IDCardAddress, count, 1);

                    count += 1;
                }


                if (!_idpEntity.DataCustInfo.ContactAddressFull.IsNullOrEmpty())
                {

                    var ContactAddressLabel = new Label();
                    ContactAddressLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    ContactAddressLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    ContactAddressLabel.Text = NDIDResources.openaccountform_currentaddress;

                    var ContactAddress = new Label();
                    ContactAddress.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    ContactAddress.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    ContactAddress.Text = _idpEntity.DataCustInfo.ContactAddressFull;

                    NDIDAddChildGridHelper.AddChild(grid, ContactAddressLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, ContactAddress, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.OfficeAddressFull.IsNullOrEmpty())
                {
                    var OfficeeAddressLabel = new Label();
                    OfficeeAddressLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OfficeeAddressLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    OfficeeAddressLabel.Text = NDIDResources.openaccountform_officeaddress;

                    var OfficeeAddress = new Label();
                    OfficeeAddress.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OfficeeAddress.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    OfficeeAddress.Text = _idpEntity.DataCustInfo.OfficeAddressFull;

                    NDIDAddChildGridHelper.AddChild(grid, OfficeeAddressLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, OfficeeAddress, count, 1);

                    count += 1;
                }

                if (!_idpEntity.DataCustInfo.OptionText.IsNullOrEmpty())
                {

                    var OptionTextLabel = new Label();
                    OptionTextLabel.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OptionTextLabel.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    OptionTextLabel.Text = NDIDResources.idp_term_custinfo_bio_title;

                    var OptionText = new Label();
                    OptionText.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                    OptionText.TextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    // Only the exact value "Y", which is case-sensitive, shows the data text; any
                    // other non-empty value shows the no-data text.
                    OptionText.Text = _idpEntity.DataCustInfo.OptionText == "Y" ?
                                      NDIDResources.idp_term_custinfo_bio_data : 
                                      NDIDResources.idp_term_custinfo_bio_no_data;

                    NDIDAddChildGridHelper.AddChild(grid, OptionTextLabel, count, 0);
                    NDIDAddChildGridHelper.AddChild(grid, OptionText, count, 1);

                    count += 1;
                }


                // The grid is added after the heading label, so it appears below it in
                // CustInfoStack.
                CustInfoStack.Children.Add(grid);
            }
        }
    }
}
