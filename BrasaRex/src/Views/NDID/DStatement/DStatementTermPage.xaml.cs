/*
 * Shows a consent screen for one identity request, taken from DStatementUtils.IDPEntity. The
 * constructor fills the XAML spans with the requester, date, services and message, and builds a
 * grid of customer details under CustInfoStack. OnAppearing can instead load the request list in
 * the background, pick the entity whose reference_number matches _idpRefNo, and redraw on the main
 * thread. Agree sends an "accept" consent and hands off to DStatementUtils.ConsentdStatement.
 * Disagree sends "denied", asks for an OTP and compares request_ial, request_aAl and customer_ial
 * to pick a selfie page, a PIN page or an error. The nested MyOTPCallback verifies the code and
 * reads IDPUtils.StatusPage, shared with the button handlers, to choose the status sent and the
 * result page.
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
using BrasaRex.Views.NDID.IDP;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementTermPage : ContentPage
    {
        #region Property/Variable

        /// <summary>
        /// Reference number that LoadData matches against each returned entity. OnAppearing only
        /// starts a load when this is non-null.
        /// </summary>
        string _idpRefNo;
        /// <summary>
        /// The request being shown. It starts as DStatementUtils.IDPEntity and is replaced by
        /// LoadData when a matching entity is found. UpdateDisplay reads it without a null check,
        /// so it must be non-null whenever that method runs, and every button handler reads its
        /// reference_number.
        /// </summary>
        IDPEntity _idpEntity;
        /// <summary>
        /// Set once a list load has been handled, so later OnAppearing calls do not fetch again. It
        /// is set even when no entity matched.
        /// </summary>
        bool _dataLoaded;

        bool _isActivityIndicatorRunning;
        /// <summary>
        /// Bound through the page's own binding context. The setter raises change notification so a
        /// bound spinner shows or hides as the value changes.
        /// </summary>
        public bool IsActivityIndicatorRunning
        {
            get
            {
                return _isActivityIndicatorRunning;
            }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }
        #endregion

        #region Property/Variable binding
        /// <summary>
        /// Request message for binding. It is a plain auto property with no notification, so
        /// UpdateDisplay raises OnPropertyChanged itself after assigning it.
        /// </summary>
        public string RPMessage { get; set; }

        /// <summary>
        /// Title for the message block: the idp_term_rp_message resource followed directly by the
        /// entity's BankName.
        /// </summary>
        public string RPMessageTitle { get; set; }
        #endregion

        #region ContractuctorPage Methods
        /// <summary>
        /// Builds the page from the shared entity. The order matters: the entity is read first,
        /// InitializeComponent then creates the named spans and CustInfoStack, and only after that
        /// can the two display methods fill them.
        /// </summary>
        public DStatementTermPage()
        {
            // Takes whatever entity DStatementUtils currently holds. If it is null, UpdateDisplay
            // below throws when it dereferences it.
            _idpEntity = DStatementUtils.IDPEntity;
            InitializeComponent();

            // Hides the navigation bar. Together with OnBackButtonPressed, this leaves the page's
            // own buttons as the way out.
            NavigationPage.SetHasNavigationBar(this, false);
            // The page binds to itself, so IsActivityIndicatorRunning, RPMessage and
            // RPMessageTitle resolve against this instance.
            BindingContext = this;

            // UpdateDisplay dereferences _idpEntity directly, while UpdateCustInfoDisplay checks
            // for null first and does nothing if it finds it.
            UpdateDisplay();
            UpdateCustInfoDisplay();
        }
        #endregion

        #region ContentPage Methods
        /// <summary>
        /// Starts a background load when one is needed and calls UpdateLoginBy on every appearance.
        /// Any exception raised here is caught and ignored.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // All three conditions must hold: a reference number is known, no entity is held
                // yet, and no earlier load has finished. Example: _idpRefNo set, _idpEntity null
                // and _dataLoaded false turns the spinner on and starts LoadData. On a later
                // appearance after that load, _dataLoaded is true, so nothing is fetched.
                if (_idpRefNo != null
                    && _idpEntity == null
                    && !_dataLoaded)
                {
                    IsActivityIndicatorRunning = true;
                    // Starts LoadData on a pool thread without awaiting it, so OnAppearing returns
                    // at once. LoadData posts its page work back with BeginInvokeOnMainThread.
                    Task.Run(LoadData);
                }
                // Runs on every appearance, whether or not a load was started.
                UpdateLoginBy();
            }
            catch(Exception){

            }
        }
        #endregion

        /// <summary>
        /// Calls UpdateBeforConsent on the shared connection. The call is not awaited and any
        /// result is discarded.
        /// </summary>
        protected void UpdateLoginBy()
        {
            PrinoMex.Current.Connection.UpdateBeforConsent();
        }
        /// <summary>
        /// Fetches the status list for _idpRefNo and handles the response on the main thread. It
        /// either shows an error or selects the matching entity and redraws the page. Exceptions
        /// from the request and from the page work are both caught and dropped, and the spinner is
        /// turned off on every path.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                // Awaited on the pool thread started by OnAppearing, not on the UI thread.
                IDPList response = await PrinoMex.Current.Connection.DStatementRequestStatusList(_idpRefNo);

                // Navigation, dialogs and span updates must run on the UI thread, so the whole
                // response is handled inside this posted callback.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (response.IsError())
                        {
                            // IsUnsuccessPage is a nullable flag. Only an explicit true replaces
                            // this page with IDPUnsuccessPage; null or false shows an error dialog
                            // and leaves the page in place.
                            if (response.IsUnsuccessPage != null
                                && (bool)response.IsUnsuccessPage)
                            {
                                // Replaces this page rather than stacking on top of it. The button
                                // handlers use the same call with count 1 for their failures.
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(response), 1);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            }
                        }
                        else
                        {
                            // Linear search by exact string equality on reference_number. The
                            // first match wins and any later duplicate is ignored.
                            foreach (IDPEntity entity in response.Result)
                            {
                                if (entity.reference_number == _idpRefNo)
                                {
                                    _idpEntity = entity;
                                    // Redraws in the same order as the constructor.
                                    // UpdateCustInfoDisplay appends new views, so the details grid
                                    // is added again on top of any built earlier.
                                    UpdateDisplay();
                                    UpdateCustInfoDisplay();
                                    break;
                                }
                            }
                            // Reached when no entity matched and none was held before. The page is
                            // replaced by an unsuccess page that carries a not-found message in a
                            // BaseEntity.
                            if (_idpEntity == null)
                            {
                                BaseEntity responseData = new BaseEntity { ErrorMessage = NDIDResources.idp_term_error_data_not_found };
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(responseData), 1);
                            }
                            // Set even after the not-found navigation, so OnAppearing will not
                            // retry this reference.
                            _dataLoaded = true;

                            IsActivityIndicatorRunning = false;

                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Clears the spinner also after the error branch or a swallowed exception
                    // inside the callback.
                    IsActivityIndicatorRunning = false;
                });
            }
            catch(Exception)
            {
            }

            // Runs right after the callback is posted, so the spinner can turn off before the
            // callback has handled the response.
            IsActivityIndicatorRunning = false;
        }

        /// <summary>
        /// Copies request fields into the named spans and applies platform fonts. Values use the
        /// bold face at size 13. Labels use the regular face, at size 12 for the name, ID and date
        /// labels and at 13 for the rest.
        /// </summary>
        private void UpdateDisplay()
        {
            double textFont = 13;
            double labelFont = 12;
            string regularText;
            string boldText;
            // Custom fonts are referenced differently per platform. iOS takes the bare family
            // name, while the other branch uses an asset path followed by "#" and the family name.
            if (Device.RuntimePlatform == Device.iOS)
            {
                regularText = "DalviroCondensed";
                boldText = "DalviroCondensedBold";
            }
            else
            {
                regularText = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                boldText = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
            }

            NameSpan.Text = _idpEntity.request_name;
            NameSpan.FontFamily = boldText;
            NameSpan.FontSize = textFont;

            CIDSpan.Text = _idpEntity.request_identifier;
            CIDSpan.FontSize = textFont;
            CIDSpan.FontFamily = boldText;

            DateSpan.Text = _idpEntity.RequestDate.ToDateTimeStringFormat(true, false, 0);
            DateSpan.FontSize = textFont;
            DateSpan.FontFamily = boldText;
            // IDPNameSpan only gets font settings here; its text is not set in this method.
            IDPNameSpan.FontSize = textFont;
            IDPNameSpan.FontFamily = boldText;
            // Joins the service messages with ", ". For example, ["A", "B"] becomes "A, B", and an
            // empty list gives an empty string.
            ListSpan.Text = string.Join(", ", _idpEntity.ServiceMessageList);
            ListSpan.FontSize = textFont;
            ListSpan.FontFamily = boldText;
            RPNameSpan.Text = _idpEntity.BankName;
            RPNameSpan.FontSize = textFont;
            RPNameSpan.FontFamily = boldText;
            // Auto properties do not notify, so each bound property is followed by an explicit
            // OnPropertyChanged with its exact name. A misspelled name would leave the view
            // showing the old text.
            RPMessage = _idpEntity.request_message;
            OnPropertyChanged("RPMessage");
            // Plain concatenation with no separator added here, so any space between the title and
            // BankName must come from the resource string.
            RPMessageTitle = NDIDResources.idp_term_rp_message + _idpEntity.BankName;
            OnPropertyChanged("RPMessageTitle");
            NameLabelSpan.FontSize = labelFont;
            NameLabelSpan.FontFamily = regularText;

            CIDLabelSpan.FontSize = labelFont;
            CIDLabelSpan.FontFamily = regularText;
            DateLabelSpan.FontSize = labelFont;
            DateLabelSpan.FontFamily = regularText;

            IDPLabelSpan.FontSize = textFont;
            IDPLabelSpan.FontFamily = regularText;
            ListLabelSpan.FontSize = textFont;
            ListLabelSpan.FontFamily = regularText;
            RPLabelSpan.FontSize = textFont;
            RPLabelSpan.FontFamily = regularText;
            FinalLabelSpan.FontSize = textFont;
            FinalLabelSpan.FontFamily = regularText;
        }

        /// <summary>
        /// Shows the full-screen waiting sign, replaces this page with IDPMenuPage, then removes
        /// the sign once navigation completes.
        /// </summary>
        private async void Cancel_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPMenuPage(), 1);
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Rejection path. After the user confirms, it records a "denied" consent, requests an OTP,
        /// and chooses the next page from otpResult.ConfirmFlow, CheckLogin and the entity's level
        /// values.
        /// </summary>
        private async void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            // Thresholds for the level checks below: ial is 2.3 and aal is 2.2.
            // Convert.ToDecimal(double) rounds to 15 significant digits, so 2.3 becomes exactly
            // 2.3m and the decimal comparisons below are exact.
            double String = 2.3;
            var ial = Convert.ToDecimal(String);
            var aal = Convert.ToDecimal("2.2");

            // The alert body is DataCustInfo's ErrorMessage, or null when DataCustInfo is null.
            // userResponse is true when the first (accept) button is pressed.
            bool userResponse = await DisplayAlert(NDIDResources.idp_term_disagree_alert, _idpEntity.DataCustInfo?.ErrorMessage, NDIDResources.idp_term_disagree_alert_ok, NDIDResources.idp_term_disagree_alert_cancle);

            // Acts only when a DStatementTermPage is the top page and the user confirmed.
            // Otherwise the method ends with no request sent.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is DStatementTermPage && userResponse == true)
            {
                FullWaitingSign.ShowWaitingSign(this);
                // Records the consent as denied first. The OTP request below only runs if this
                // call succeeds.
                ResultEntity result = await PrinoMex.Current.Connection.IDPAcceptConsent(_idpEntity.reference_number,
                "denied");

                FullWaitingSign.RemoveWaitingSign(this);
                if (result.IsError())
                {
                    if (result.IsUnsuccessPage != null
                        && (bool)result.IsUnsuccessPage)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                }
                else
                {
                    // Requests an OTP for the same reference number. Its ResultID is later given
                    // to the PIN page as the OTP reference.
                    ResultEntity otpResult = await PrinoMex.Current.Connection.IDPRequestOTP(_idpEntity.reference_number);
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (otpResult.IsError())
                    {
                        if (otpResult.IsUnsuccessPage != null
                            && (bool)otpResult.IsUnsuccessPage)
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
                        // A null ConfirmFlow counts as 0. Only -1 skips the level checks and goes
                        // straight to the selfie page.
                        if ((otpResult.ConfirmFlow ?? 0) == (-1))
                        {
                            // StatusPage is set to RejectIDP in both branches. MyOTPCallback reads
                            // it later to send "denied" and to open the reject page.
                            IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.RejectIDP;
                            await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                        }
                        else
                        {
                            IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.RejectIDP;
                            // The callback holds this entity, so verification and the status
                            // update use its reference number and level values.
                            MyOTPCallback otpCB = new MyOTPCallback(_idpEntity);
                            var OTPTitle = StringResources.OTPPage_header_page;
                            SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                            // Case 1: request_ial and customer_ial are both 2.3 and request_aAl is
                            // 2.2; the last test always holds when both ial values are equal.
                            // Example: 2.3 / 2.2 / 2.3 passes. CheckLogin then picks PIN entry
                            // when its ConfirmFlow is 1, and the selfie page for any other value,
                            // including null.
                            if (Convert.ToDecimal(_idpEntity.request_ial) == ial && Convert.ToDecimal(_idpEntity.customer_ial) == ial && Convert.ToDecimal(_idpEntity.request_aAl) == aal && Convert.ToDecimal(_idpEntity.customer_ial) >= Convert.ToDecimal(_idpEntity.request_ial))
                            {
                                // CheckLogin is called only in this case.
                                var checkLogin = await PrinoMex.Current.Connection.CheckLogin();
                                if ((checkLogin.ConfirmFlow ?? 0) == 1)
                                {
                                    otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                    OTPTitle = StringResources.OTPBox_Pin;
                                    ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, OTPTitle, otpResult.ResultID, otpCB, otpFlow);
                                    await Navigation.PushAsync(otpPage);
                                }
                                else
                                {
                                    await Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                                }
                            }
                            else if (Convert.ToDecimal(_idpEntity.request_ial) <= ial && Convert.ToDecimal(_idpEntity.request_aAl) < aal && Convert.ToDecimal(_idpEntity.customer_ial) >= Convert.ToDecimal(_idpEntity.request_ial))
                            {
                                // Case 2, reached when case 1 fails: request_ial is at most 2.3,
                                // request_aAl is below 2.2, and customer_ial is at least
                                // request_ial. Example: 2.1 / 2.1 / 2.3 opens PIN entry. By
                                // contrast, 2.3 / 2.2 / 2.1 fails both cases and falls to the
                                // error below.
                                otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                                OTPTitle = StringResources.OTPBox_Pin;
                                ConfirmOTPNewPage otpPage = new ConfirmOTPNewPage(StringResources.button_back, OTPTitle, otpResult.ResultID, otpCB, otpFlow);
                                await Navigation.PushAsync(otpPage);
                            }
                            else
                            {
                                // Any other combination stores a fixed literal message in the
                                // entity's ErrorMessage and shows it in a dialog; nothing else
                                // happens.
                                _idpEntity.ErrorMessage = "ท่านไม่สามารถทำรายการยืนยันตัวตนได้";
                                await ErrorUtils.ShowErrorDialog(this, _idpEntity);
                            }

                        }
                    }
                }
            }
        }
        /// <summary>
        /// Approval path. It sets StatusPage to ApproveIDP, sends the consent, and on success
        /// awaits DStatementUtils.ConsentdStatement with the current ReferenceID.
        /// </summary>
        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            // Same top-of-stack guard as DisagreeButton_Clicked, but with no confirmation alert.
            if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is DStatementTermPage)
            {
                FullWaitingSign.ShowWaitingSign(this);
                IDPUtils.StatusPage = IDPUtils.NDIDServiceStatusPage.ApproveIDP;
                // StatusPage was set on the line above, so status is always "accept" here.
                var status = IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP ? "accept" : "denied";
                ResultEntity result = await PrinoMex.Current.Connection.IDPAcceptConsent(_idpEntity.reference_number,
                    status);

                if (result.IsError())
                {
                    // The waiting sign is removed only on this error path in this method. On
                    // success it stays in place while ConsentdStatement runs.
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (result.IsUnsuccessPage != null
                        && (bool)result.IsUnsuccessPage)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                }
                else
                {
                    // Passes PrinoMex.Current.ReferenceID, not the entity's reference_number that
                    // was sent in the consent call.
                    await DStatementUtils.ConsentdStatement(PrinoMex.Current.ReferenceID);
                }

            }
        }
        /// <summary>
        /// Returning true marks the hardware back press as handled, so the back button does nothing
        /// on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;//stop  
        }
        /// <summary>
        /// Removes existing dashes, then inserts new ones from the highest index down so earlier
        /// inserts do not shift later positions. Example: "1234567890123" gets dashes at 12, 10, 5
        /// and 1, giving "1-2345-67890-12-3". Shorter input only gets the dashes whose positions
        /// fit, so "123456" becomes "1-2345-6".
        /// </summary>
        private string CitizenID(string citizenID)
        {
            string citizennID = citizenID.Replace("-", "");
            if (citizennID.Length > 12)
            {
                citizennID = citizennID.Insert(12, "-");
            }
            if (citizennID.Length > 10)
            {
                citizennID = citizennID.Insert(10, "-");
            }
            if (citizennID.Length > 5)
            {
                citizennID = citizennID.Insert(5, "-");
            }
            if (citizennID.Length > 1)
            {
                citizennID = citizennID.Insert(1, "-");
            }

            return citizennID;
        }

        /// <summary>
        /// Adds a header label and a two-column grid to CustInfoStack. The grid has an auto-width
        /// label column and a star-width value column, with one row for each filled field in a
        /// fixed order. Nothing is added when the entity or DataCustInfo is null or DataCustInfo
        /// reports an error. Each call appends new views without clearing older ones.
        /// </summary>
        private void UpdateCustInfoDisplay()
        {
            if (_idpEntity != null
                && _idpEntity.DataCustInfo != null
                && !_idpEntity.DataCustInfo.IsError())
            {
                var children = CustInfoStack.Children;

                Label custInfoHeaderText = new Label();
                // Styles and colours are looked up by key in the application resources. The casts
                // throw if a key is missing or holds another type.
                custInfoHeaderText.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBodyBold"];
                custInfoHeaderText.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                // The header text is a fixed literal, not a resource.
                custInfoHeaderText.Text = "ข้อมูลส่วนตัว";

                children.Add(custInfoHeaderText);

                Grid custInfoGird = new Grid
                {
                    ColumnSpacing = 5
                };
                // Creates fourteen auto-height rows up front, one for each of the fourteen field
                // blocks below. Fields are packed from row 0, so skipped fields leave empty rows
                // at the end rather than gaps.
                for (int i = 1; i <= 14; i++)
                {
                    custInfoGird.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                custInfoGird.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                custInfoGird.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Next free row. Each shown field uses it and then increments it. Example: if only
                // the Thai name and the citizen ID are present, they land in rows 0 and 1.
                int currentGridRow = 0;
                // The name row appears only when title, first name and last name are all
                // non-empty. The three parts are joined with single spaces.
                if (!_idpEntity.DataCustInfo.TitleTH.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.FirstNameTH.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.LastNameTH.IsNullOrEmpty())
                {
                    Label custInfoTHLabel = new Label();
                    custInfoTHLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoTHLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoTHLabel.Text = NDIDResources.openaccountcusinfopage_fullname;

                    Label custInfoTHValue = new Label();
                    custInfoTHValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoTHValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoTHValue.Text = _idpEntity.DataCustInfo.TitleTH + " " + _idpEntity.DataCustInfo.FirstNameTH + " " + _idpEntity.DataCustInfo.LastNameTH;

                    // The label goes in column 0 and the value in column 1 of the same row.
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoTHLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoTHValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                // Same rule as the Thai name, applied to the English title and names.
                if (!_idpEntity.DataCustInfo.TitleEN.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.FirstNameEN.IsNullOrEmpty()
                    && !_idpEntity.DataCustInfo.LastNameEN.IsNullOrEmpty())
                {
                    Label custInfoENLabel = new Label();
                    custInfoENLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoENLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoENLabel.Text = NDIDResources.reviewopenaccountform_fullname_en;

                    Label custInfoENValue = new Label();
                    custInfoENValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoENValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoENValue.Text = _idpEntity.DataCustInfo.TitleEN + " " + _idpEntity.DataCustInfo.FirstNameEN + " " + _idpEntity.DataCustInfo.LastNameEN;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoENLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoENValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                // DOB is only checked for null, not for an empty or default value.
                if (_idpEntity.DataCustInfo.DOB != null)
                {
                    Label custInfoDOBLabel = new Label();
                    custInfoDOBLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoDOBLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoDOBLabel.Text = NDIDResources.reviewopenaccountform_birthday;

                    var _DOB = _idpEntity.DataCustInfo.DOB.ToDateTimeStringFormat(false, false, 0);

                    Label custInfoDOBValue = new Label();
                    custInfoDOBValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoDOBValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // Keeps the formatted date minus its last five characters. For example, a
                    // 15-character string keeps its first 10.
                    custInfoDOBValue.Text = _DOB.Remove(_DOB.Length - 5);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoDOBLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoDOBValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }
                if (!_idpEntity.DataCustInfo.CitizenID.IsNullOrEmpty())
                {
                    Label custInfoCitizenLabel = new Label();
                    custInfoCitizenLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoCitizenLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoCitizenLabel.Text = NDIDResources.reviewopenaccountform_citizenid;

                    Label custInfoCitizenValue = new Label();
                    custInfoCitizenValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoCitizenValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // Shown with dashes added by CitizenID.
                    custInfoCitizenValue.Text = CitizenID(_idpEntity.DataCustInfo.CitizenID);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoCitizenLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoCitizenValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.GenderText.IsNullOrEmpty())
                {
                    Label custInfoGenderLabel = new Label();
                    custInfoGenderLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoGenderLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoGenderLabel.Text = NDIDResources.reviewopenaccountform_sex;

                    Label custInfoGenderValue = new Label();
                    custInfoGenderValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoGenderValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // Gender, marital status and occupation codes are turned into display text
                    // through IDPUtils.MappingLOVData, each with its own list name.
                    custInfoGenderValue.Text = IDPUtils.MappingLOVData("GENDER", _idpEntity.DataCustInfo.GenderText);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoGenderLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoGenderValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.MaritalStatusText.IsNullOrEmpty())
                {
                    Label custInfoMaritalStatusLabel = new Label();
                    custInfoMaritalStatusLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoMaritalStatusLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoMaritalStatusLabel.Text = NDIDResources.reviewopenaccountform_maritalstatus;

                    Label custInfoMaritalStatusValue = new Label();
                    custInfoMaritalStatusValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoMaritalStatusValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoMaritalStatusValue.Text = IDPUtils.MappingLOVData("MARITAL_STATUS", _idpEntity.DataCustInfo.MaritalStatusText);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoMaritalStatusLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoMaritalStatusValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.IncomeRangeText.IsNullOrEmpty())
                {
                    Label custInfoSalaryLabel = new Label();
                    custInfoSalaryLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoSalaryLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoSalaryLabel.Text = NDIDResources.reviewopenaccountform_salary;

                    Label custInfoSalaryValue = new Label();
                    custInfoSalaryValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoSalaryValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // A "0" is prefixed before the lookup, so the code "3" is looked up as "03".
                    custInfoSalaryValue.Text = IDPUtils.MappingLOVData("INCOME", "0" + _idpEntity.DataCustInfo.IncomeRangeText);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoSalaryLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoSalaryValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }


                if (!_idpEntity.DataCustInfo.OccupationText.IsNullOrEmpty())
                {
                    Label custInfoOccupationLabel = new Label();
                    custInfoOccupationLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOccupationLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoOccupationLabel.Text = NDIDResources.reviewopenaccountform_job;

                    Label custInfoOccupationValue = new Label();
                    custInfoOccupationValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOccupationValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoOccupationValue.Text = IDPUtils.MappingLOVData("OCCUPATION", _idpEntity.DataCustInfo.OccupationText);

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOccupationLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOccupationValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.Nationality.IsNullOrEmpty())
                {
                    Label custInfoNationalityLabel = new Label();
                    custInfoNationalityLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoNationalityLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoNationalityLabel.Text = NDIDResources.reviewopenaccountform_nationality;

                    Label custInfoNationalityValue = new Label();
                    custInfoNationalityValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoNationalityValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // Upper-cases the code before comparing it. "th" or "TH" shows a fixed literal
                    // label; any other code is shown upper-cased, so "jp" becomes "JP".
                    custInfoNationalityValue.Text = (_idpEntity.DataCustInfo.Nationality.ToUpper() == "TH") ? "ไทย" : _idpEntity.DataCustInfo.Nationality.ToUpper();

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoNationalityLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoNationalityValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.MobileNo.IsNullOrEmpty())
                {
                    Label custInfoMobileNoLabel = new Label();
                    custInfoMobileNoLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoMobileNoLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoMobileNoLabel.Text = NDIDResources.reviewopenaccountform_tel;

                    Label custInfoMobileNoValue = new Label();
                    custInfoMobileNoValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoMobileNoValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoMobileNoValue.Text = _idpEntity.DataCustInfo.MobileNo;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoMobileNoLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoMobileNoValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.IDCardAddressFull.IsNullOrEmpty())
                {
                    Label custInfoIDCardAddressLabel = new Label();
                    custInfoIDCardAddressLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoIDCardAddressLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoIDCardAddressLabel.Text = NDIDResources.openaccountform_identityaddress;

                    Label custInfoIDCardAddressValue = new Label();
                    custInfoIDCardAddressValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoIDCardAddressValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoIDCardAddressValue.Text = _idpEntity.DataCustInfo.IDCardAddressFull;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoIDCardAddressLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoIDCardAddressValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.ContactAddressFull.IsNullOrEmpty())
                {
                    Label custInfoContactAddressLabel = new Label();
                    custInfoContactAddressLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoContactAddressLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoContactAddressLabel.Text = NDIDResources.openaccountform_currentaddress;

                    Label custInfoContactAddressValue = new Label();
                    custInfoContactAddressValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoContactAddressValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoContactAddressValue.Text = _idpEntity.DataCustInfo.ContactAddressFull;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoContactAddressLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoContactAddressValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.OfficeAddressFull.IsNullOrEmpty())
                {
                    Label custInfoOfficeAddressLabel = new Label();
                    custInfoOfficeAddressLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOfficeAddressLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoOfficeAddressLabel.Text = NDIDResources.openaccountform_officeaddress;

                    Label custInfoOfficeAddressValue = new Label();
                    custInfoOfficeAddressValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOfficeAddressValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoOfficeAddressValue.Text = _idpEntity.DataCustInfo.OfficeAddressFull;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOfficeAddressLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOfficeAddressValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                if (!_idpEntity.DataCustInfo.OptionText.IsNullOrEmpty())
                {
                    Label custInfoOptionLabel = new Label();
                    custInfoOptionLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOptionLabel.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    custInfoOptionLabel.Text = NDIDResources.idp_term_custinfo_bio_title;

                    Label custInfoOptionValue = new Label();
                    custInfoOptionValue.Style = (Style)Xamarin.Forms.Application.Current.Resources["Style-Label-SubBody"];
                    custInfoOptionValue.TextColor = (Color)Xamarin.Forms.Application.Current.Resources["BrownishGrayColor"];
                    // Only the exact value "Y" selects idp_term_custinfo_bio_data. Any other
                    // non-empty value, including "y", selects idp_term_custinfo_bio_no_data.
                    custInfoOptionValue.Text = (_idpEntity.DataCustInfo.OptionText == "Y") ? NDIDResources.idp_term_custinfo_bio_data : NDIDResources.idp_term_custinfo_bio_no_data;

                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOptionLabel, currentGridRow, 0, 1, 1);
                    NDIDAddChildGridHelper.AddChild(custInfoGird, custInfoOptionValue, currentGridRow, 1, 1, 1);
                    currentGridRow++;
                }

                // The grid is added after the header, so the header sits above it in the stack.
                CustInfoStack.Children.Add(custInfoGird);
            }
        }


        #region TermPage Event
        /// <summary>
        /// Callback for ConfirmOTPNewPage. It keeps the entity, verifies the entered code, and then
        /// opens the selfie page or posts the status update and shows a result page. It returns
        /// true on paths that navigate away. It returns false where an error dialog is shown and
        /// the input is cleared, or where no level case matches.
        /// </summary>
        private class MyOTPCallback : ConfirmOTPCallbackNew
        {
            IDPEntity _idpEntity;
            public MyOTPCallback(IDPEntity idpEntity)
            {
                _idpEntity = idpEntity;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // Back from the OTP page pops it, which returns to the page below it on the stack.
                // The pop is not awaited.
                page.Navigation.PopAsync();
            }

            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, String otpReferenceNo, String otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                // Verifies using the entity's reference number together with the OTP reference and
                // the code entered on the page.
                ResultEntity response = await PrinoMex.Current.Connection.IDPVerifyOTP(_idpEntity.reference_number,
                    otpReferenceNo,
                    otpPasword);
                FullWaitingSign.RemoveWaitingSign(page);
            if (response.IsError())
                {
                    if (response.IsUnsuccessPage != null
                        && (bool)response.IsUnsuccessPage)
                    {
                        // Page work is posted to the main thread and not awaited, so the bool is
                        // returned before the navigation or dialog has finished.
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
                    // The same level cases as DisagreeButton_Clicked, but compared as doubles
                    // against literals. The 2.3 / 2.2 / 2.3 case opens the selfie page.
                    if (_idpEntity.request_ial == 2.3
                        && _idpEntity.request_aAl == 2.2
                        && _idpEntity.customer_ial == 2.3
                        && (_idpEntity.customer_ial >= _idpEntity.request_ial))
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await page.Navigation.PushAsync(new IDPSelfiePage(_idpEntity));
                            // The OTP page is removed after the push, so going back from the
                            // selfie page does not return to it.
                            page.Navigation.RemovePage(page);
                        });

                        return true;
                    }
                    else if ((_idpEntity.request_ial <= 2.3
                        && _idpEntity.request_aAl < 2.2
                        && _idpEntity.customer_ial >= _idpEntity.request_ial))
                    {
                        // On the path from DisagreeButton_Clicked, StatusPage is RejectIDP, so the
                        // status sent is "denied".
                        var status = IDPUtils.StatusPage == IDPUtils.NDIDServiceStatusPage.ApproveIDP ? "accept" : "denied";

                        // The levels are sent as strings produced by Convert.ToString of the
                        // stored values, which uses the current culture's number format.
                        response = await PrinoMex.Current.Connection.UpdateStatus(_idpEntity.reference_number,
                            Convert.ToString(_idpEntity.request_ial),
                            Convert.ToString(_idpEntity.request_aAl),
                            status);

                        if (response.IsError())
                        {
                            if (response.IsUnsuccessPage != null
                                && (bool)response.IsUnsuccessPage)
                            {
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
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The result page follows StatusPage: ApproveIDP shows
                                // IDPSuccessPage, and any other value shows
                                // IDPIdentificationRejectPage.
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
                        // No level case matched, so it returns false with no dialog and no
                        // navigation.
                        return false;
                    }
                }
            }

        }
        #endregion

    }

}
