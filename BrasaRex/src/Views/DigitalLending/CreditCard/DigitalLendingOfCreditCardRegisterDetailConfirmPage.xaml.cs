/*
 * Shows the read-only confirmation screen of a credit card application. It copies applicant, loan
 * and optional additional-card values from the shared RegisterDetailModel.Current into bindable
 * string properties, builds a list of captured document images, and lets the user tick consent
 * checkboxes. The constructor fixes the language mode, fills the profile and the document list,
 * sets the page as its own BindingContext and draws the checkbox images; OnAppearing then
 * refreshes the profile and section visibility on the UI thread. Each consent row pairs a toggle
 * handler, which flips an IsCheckBoxN flag and redraws its image, with a term handler that opens
 * that consent's text in a modal page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using static BrasaRex.Views.DigitalLending.DigitalLendingOfRegisterDetailConfirmPage;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRegisterDetailConfirmPage : ContentPage
    {
        /// <summary>
        /// Header image source set by OnLoadImage from the product's review header URL, with a
        /// default error image URL as fallback.
        /// </summary>
        public WebViewSource WebViewSourceImage { get; set; }

        /// <summary>
        /// Set once in the constructor. It is true only when the application is a credit card one
        /// and the product's company code equals one specific value; a null Product yields false
        /// through the null-conditional. It selects the *_thaionly resource strings and the date
        /// formatting used throughout the page.
        /// </summary>
        private bool thaiOnly = false;

        public ObservableCollection<DigitalLendingOfListPhotoPage.DataModel> PhotoList { get; set; }
        /// <summary>
        /// Rows for the document list view, one per captured image; GetImageDocument clears and
        /// rebuilds it.
        /// </summary>
        public List<Imagedatalist> ShowDocumentList { get; set; }
        /// <summary>
        /// Consent states toggled by the OnCheckBoxClickedN handlers; all of them start unticked.
        /// </summary>
        public bool IsCheckBox1 { get; set; } = false;
        public bool IsCheckBox2 { get; set; } = false;
        public bool IsCheckBox3 { get; set; } = false;
        public bool IsCheckBox4 { get; set; } = false;
        public bool IsCheckBox5 { get; set; } = false;
        public bool IsCheckBox6 { get; set; } = false;
        /// <summary>
        /// Embedded resource that GetImage returns when building the file-backed image source
        /// throws.
        /// </summary>
        private const string PathImgDefault = "BrasaRex.Images.DigitalLending.take_picture_default.png";

        /// <summary>
        /// Display strings bound from the XAML and filled by SetCustomerProfile. As plain
        /// auto-properties they raise no change notice, so new values reach the screen when
        /// BindingContext is assigned again.
        /// </summary>
        public String Fullname { get; set; }
        public String Birthdate { get; set; }
        public String Personalid { get; set; }
        public String Phonenumber { get; set; }
        public String Trancdate { get; set; }
        public String Addressdoc { get; set; }
        public String Producttype { get; set; }
        public String Requestloan { get; set; }
        public String Durationpaydebt { get; set; }

        /// <summary>
        /// Additional-card display strings; they are set only when an additional card is wanted and
        /// not declined, and otherwise stay null.
        /// </summary>
        public String AdditionalcardFullname { get; set; }
        public String AdditionalcardDob { get; set; }
        public String AdditionalcardCitizenid { get; set; }
        public String AdditionalcardRelation { get; set; }
        public String MobilePhoneNumber { get; set; }
        public String AdditionalcardLimit { get; set; }

        public DigitalLendingOfCreditCardRegisterDetailConfirmPage()
        {
            // Computed before SetCustomerProfile and InitializeComponent, because the date
            // formatting, the baht word and every caption override below read it.
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard &&
                RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
            try
            {
                PhotoList = new ObservableCollection<DigitalLendingOfListPhotoPage.DataModel>();
                ShowDocumentList = new List<Imagedatalist>();

                // Stamps the application time as now. SetCustomerProfile reads
                // NCBRefDateTime.Value for Trancdate, so this assignment must come first.
                RegisterDetailModel.Current.NCBRefDateTime = DateTime.Now;
                SetCustomerProfile();

                // Named controls from the XAML exist only after this call, so every caption
                // assignment below has to follow it.
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // LbCheckBox5 may be written up to three times: this default text, then the
                // thaiOnly text, then the fixed-requirement text, which wins when
                // IsCCFixedRequirement is true.
                LbCheckBox5.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox5;

                // In thaiOnly mode every caption, checkbox label and button text is replaced by
                // its *_thaionly resource.
                if (thaiOnly)
                {
                    BackNavigationBar.Text = DigitalLendingCreditCardResources.back_thaionly;
                    title_swap.Text = DigitalLendingCreditCardResources.registerdetail_confirm_main_title_thaionly;
                    subtitle_swap.Text = DigitalLendingCreditCardResources.registerdetail_confirm_register_info_sub_title_thaionly;
                    FullnameLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_fullname_thaionly;
                    DobLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_dob_thaionly;
                    CitizenIdLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_citizenid_thaionly;
                    MobileLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_mobile_phone_number_thaionly;
                    TransactionDateLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_transaction_datetime_thaionly;
                    AddressLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_address_thaionly;
                    ProductLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_product_thaionly;
                    LimitLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_limit_loan_thaionly;
                    InstallmentPeriodLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_Installment_period_thaionly;
                    SubtitleAdditionalcard.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_info_sub_title_thaionly;
                    AdditionalFullNameLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_fullname_thaionly;
                    AdditionalDobLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_dob_thaionly;
                    AdditionalCitizenIdLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_citizenid_thaionly;
                    AdditionalRelationLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_relation_thaionly;
                    AdditionalMobileLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_mobile_phone_number_thaionly;
                    AdditionalLimitLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_additionalcard_limit_thaionly;
                    RequestDocumentLabel.Text = DigitalLendingCreditCardResources.registerdetail_confirm_request_document_thaionly;

                    LbCheckBox2.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox2_thaionly;
                    LbCheckBox3.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox3_thaionly;
                    LbCheckBox4.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox4_thaionly;
                    LbCheckBox5.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox5_thaionly;
                    LbCheckBox6.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox6_thaionly;
                    CheckboxPs.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_ps_thaionly;
                    CheckboxPs2.Text = DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_ps2_thaionly;

                    DisagreeButton.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_confirm_cancel_button_thaionly;
                    AgreeButton.Text = BrasaRex.Resources.DigitalLendingCreditCardResources.registerdetail_confirm_submit_button_thaionly;
                }

                // Picks the ct1 wording for the fifth consent, in the language chosen above.
                if (IsCCFixedRequirement())
                {
                    LbCheckBox5.Text = thaiOnly ?
                        DigitalLendingCreditCardResources.registerdetail_confirm_checkbox5_ct1_thaionly :
                        DigitalLendingCreditCardResources.registerdetail_confirm_checkbox5_ct1;
                }

                // The image list is filled before the height is computed, so the list view is
                // sized to its rows.
                OnLoadImage();
                GetImageDocument();
                // Each row is given 80 units; for example 3 images give a HeightRequest of 240,
                // and an empty list gives 0.
                var totalitem = ShowDocumentList.Count * 80;
                listView.HeightRequest = totalitem;
                //Ref: https://developer.xamarin.com/recipes/xamarin-forms/databinding/simple-data-binding/
                BindingContext = this; //ไม่มีบรรทัดนี้ จะทำ Data Binding ไม่ได้ก็จริง ต้อง　GetImageDocument(); นำข้อมูลขึ้น list ก่อน。เนืื่องจากฟังค์ชั่น๋ ShowDocumentList เป็คแบบ　PUSH เท่านั้น

                // Draws the initial unticked images for the consent boxes. The fourth is drawn
                // only when the same product flag that shows CheckboxTerm4 is set.
                UpdateAgreeButton2();
                UpdateAgreeButton3();
                if (RegisterDetailModel.Current.Product.IsTescoFlag)
                {
                    UpdateAgreeButton4();
                }
                UpdateAgreeButton5();
            }
            catch (Exception ex)
            {
                // Any failure during setup is only logged, so the page can still open partly
                // filled.
                Helper.DebugError(this, ex);
            }

        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Loading runs on a thread-pool thread; its control updates are sent back to the
                // UI thread through Device.BeginInvokeOnMainThread.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Refreshes the profile strings and section visibility whenever OnAppearing runs, which
        /// picks up changes made to RegisterDetailModel.Current while this page was hidden.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Recomputes the bound strings from the shared model before the binding
                    // context is reassigned below.
                    SetCustomerProfile();

                    //เพิ่มบัตร
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard
                        && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                    {
                        // Shown only when an additional card is wanted and not declined, the same
                        // test that SetCustomerProfile uses.
                        AdditionalCardInfo.IsVisible = true;
                    }

                    // Term rows four and five follow product flags; CRCConsentFlag is converted
                    // with Helper.ObjToBoolean first.
                    CheckboxTerm4.IsVisible = RegisterDetailModel.Current.Product.IsTescoFlag;
                    CheckboxTerm5.IsVisible = Helper.ObjToBoolean(RegisterDetailModel.Current.Product.CRCConsentFlag);

                    //Ref: https://developer.xamarin.com/recipes/xamarin-forms/databinding/simple-data-binding/
                    BindingContext = this; //ไม่มีบรรทัดนี้ จะทำ Data Binding ไม่ได้ก็จริง
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // Errors here are both logged and shown to the user in a dialog, whereas the
                // constructor only logs them.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // The waiting sign is removed on every path, including after an error.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Sets WebViewSourceImage from the product's URLHeaderReview, passing a default header
        /// error URL for Helper.GetWebViewSourceImage to use instead.
        /// </summary>
        private void OnLoadImage()
        {
            var defaulturl = Helper.GetDefaultImageNativeUrl(Helper.ImageDefaultNativeUrlType.TabHeaderBarError);
            WebViewSourceImage = Helper.GetWebViewSourceImage(RegisterDetailModel.Current.Product.URLHeaderReview, defaulturl);
        }

        /// <summary>
        /// Copies the current application data into the bound display strings; it is called from
        /// the constructor and again from Loading on the UI thread. The requested limit becomes,
        /// for example, "50000" plus two spaces and the baht word, and a hidden loan section gives
        /// "-"; the installment period also needs MonthyPay. An exception is logged and leaves the
        /// remaining fields at their previous values.
        /// </summary>
        public void SetCustomerProfile()
        {
            try
            {
                Fullname = RegisterDetailModel.Current.ConfirmProfileData.FullNameDisplay;
                // A missing birth date shows an empty string; the date format follows thaiOnly.
                Birthdate = RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.HasValue
                    ? RegisterDetailModel.Current.ConfirmProfileData.Extra_BirthDate.Value.ToDateStringFormat(0, thaiOnly)
                    : "";

                //เลขบัตรปชช.
                Personalid = Helper.FormatCitizenID(RegisterDetailModel.Current.ConfirmProfileData.Extra_IdNo);
                //หมายเลขโทรศัพท์
                Phonenumber = Helper.FormatMobile(RegisterDetailModel.Current.CustomerProfile.CustInfoBus.MobileNoOTP);
                //วันที่ยื่นคำขอ
                Trancdate = RegisterDetailModel.Current.NCBRefDateTime.Value.ToDateTimeStringFormat(true, false, 0, thaiOnly);
                //ที่อยู่สำหรับจัดส่งเอกสาร
                Addressdoc = RegisterDetailModel.GetAddressSendDocumentOfZENVARO(RegisterDetailModel.Current);
                //ประเภทสินเชื่อ
                Producttype = RegisterDetailModel.Current.Product.NameDisplay;
                //ยอดที่ขอ
                Requestloan = RegisterDetailModel.Current.CreditCardPage4.IsLoanInfoSetVisble ?
                    RegisterDetailModel.Current.CreditCardPage4.LimitNeed + "  " + (thaiOnly ? DigitalLendingResources.baht_thaionly : DigitalLendingResources.baht)
                    : "-";
                //ระยะเวลาผ่อนชำระ
                Durationpaydebt = RegisterDetailModel.Current.CreditCardPage4.IsLoanInfoSetVisble
                    && RegisterDetailModel.Current.CreditCardPage4.MonthyPay ? RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber.NameDisplay : "-";

                // The additional-card fields are filled only when a card is wanted and not
                // declined; otherwise they keep their previous values.
                if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard
                    && !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                {
                    // thaiOnly forces the Thai name parts; otherwise Helper.IsEngLanguage chooses
                    // between the English and Thai names.
                    if (thaiOnly)
                    {
                        AdditionalcardFullname = RegisterDetailModel.Current.CreditCardPage5.NameTh + " " + RegisterDetailModel.Current.CreditCardPage5.SurnameTh;
                    }
                    else
                    {
                        AdditionalcardFullname = Helper.IsEngLanguage
                            ? RegisterDetailModel.Current.CreditCardPage5.NameEn + " " + RegisterDetailModel.Current.CreditCardPage5.SurnameEn
                            : RegisterDetailModel.Current.CreditCardPage5.NameTh + " " + RegisterDetailModel.Current.CreditCardPage5.SurnameTh;
                    }
                    AdditionalcardDob = RegisterDetailModel.Current.CreditCardPage5.Dob.ToDateStringFormat(0);
                    AdditionalcardCitizenid = Helper.FormatCitizenID(RegisterDetailModel.Current.CreditCardPage5.CitizenId);
                    // A null or placeholder selection shows "-" instead of its NameDisplay; the
                    // card limit below follows the same rule.
                    AdditionalcardRelation = SelectOptionModel.IsOptionOfNullOrPleaseSelect(
                        RegisterDetailModel.Current.CreditCardPage5.Relation) ? "-" : RegisterDetailModel.Current.CreditCardPage5.Relation.NameDisplay;
                    MobilePhoneNumber = Helper.FormatMobile(RegisterDetailModel.Current.CreditCardPage5.MobilePhoneNumber);
                    AdditionalcardLimit = SelectOptionModel.IsOptionOfNullOrPleaseSelect(
                        RegisterDetailModel.Current.CreditCardPage5.CreditCardLimit) ? "-" : RegisterDetailModel.Current.CreditCardPage5.CreditCardLimit.NameDisplay;
                }


            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds ShowDocumentList in the order of RequestDocumentMapIdList. For each map id it
        /// scans RequestDocumentList and adds one row per image of every matching document. A map
        /// id listed twice adds that document's images twice, and a map id with no match adds
        /// nothing.
        /// </summary>
        public void GetImageDocument()
        {
            ShowDocumentList.Clear();
            //Loop requestDocMapId into requestDoc
            foreach (var requestDocMapId in RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentMapIdList)
            {
                foreach (var requestDoc in RegisterDetailModel.Current.CreditCardRequestDocumentPage.RequestDocumentList)
                {
                    // A document is skipped only when all three hold: no additional card is
                    // wanted, it was declined, and its DocCode is "SID".
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard
                        || !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard
                        || requestDoc.RequireDocument.DocCode != "SID")
                    {
                        if (requestDoc.RequireDocument.DocMapId == requestDocMapId)
                        {
                            var temptitlerequestdoc = requestDoc.RequireDocument.NameDisplay;
                            foreach (var images in requestDoc.Images)
                            {
                                // Each row carries the document name, a sequence label and a
                                // lazily opened image. Sequence 2 gives the sequence word followed
                                // by " 2", and N0 adds group separators for larger values such as
                                // 1200.
                                ShowDocumentList.Add(new Imagedatalist()
                                {
                                    ReqDocType = temptitlerequestdoc,
                                    DisplayName = (thaiOnly ? DigitalLendingResources.list_photo_sequence_thaionly : DigitalLendingResources.list_photo_sequence)
                            + " " + images.Sequence.Value.ToString("N0"),
                                    ImageShow = GetImage(images.Filename)
                                });
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the tapped image in DigitalLendingOfPhotoViewPage together with its document name
        /// and label.
        /// </summary>
        private async void OnSelection(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                if (e.SelectedItem is Imagedatalist selecteditem)
                {
                    var page = new DigitalLendingOfPhotoViewPage(selecteditem.ReqDocType, selecteditem.DisplayName, selecteditem.ImageShow);
                    await Navigation.PushAsync(page);
                }

                // Clearing the selection lets the same row be tapped again; the null selection
                // event this raises fails the type test and only clears again.
                listView.SelectedItem = null;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        /// <summary>
        /// Returns a stream-backed image whose file is opened through the platform IFileService
        /// only when the image is loaded, not when this method runs.
        /// </summary>
        private ImageSource GetImage(string dataFile)
        {
            try
            {
                return ImageSource.FromStream(() =>
                {
                    return DependencyService.Get<IFileService>().OpenFileInput(dataFile);
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // Falls back to the embedded default picture if creating the source throws.
                return ImageSource.FromResource(PathImgDefault);
            }
        }

        /// <summary>
        /// Each toggle handler flips its flag and redraws its box, while the matching
        /// OnTermClickedN shows that consent's text.
        /// </summary>
        private void OnCheckBoxClicked2(object sender, EventArgs e)
        {
            IsCheckBox2 = !IsCheckBox2;
            UpdateAgreeButton2();
        }

        private async void OnTermClicked2(object sender, EventArgs e)
        {
            try
            {
                // Opens the consent text as a modal page, passing this page, a type value naming
                // the checkbox, a title chosen by thaiOnly and the product's
                // ApplicationConsentDisplay text.
                var pageDialog = new DigitalLendingOfRegisterDetailConfirmTermPage(this
                    , DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox2
                    , thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_51_thaionly : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_51
                    , RegisterDetailModel.Current.Product.ApplicationConsentDisplay);
                await Navigation.PushModalAsync(pageDialog);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnCheckBoxClicked3(object sender, EventArgs e)
        {
            IsCheckBox3 = !IsCheckBox3;
            UpdateAgreeButton3();
        }

        private async void OnTermClicked3(object sender, EventArgs e)
        {
            try
            {
                // Same pattern for the third box: the checkbox label text serves as the title, and
                // CreditScoringConsentDisplay is the body.
                var pageDialog = new DigitalLendingOfRegisterDetailConfirmTermPage(this
                    , DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox3
                    , thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox3_thaionly : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox3
                    , RegisterDetailModel.Current.Product.CreditScoringConsentDisplay);
                await Navigation.PushModalAsync(pageDialog);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnCheckBoxClicked4(object sender, EventArgs e)
        {
            IsCheckBox4 = !IsCheckBox4;
            UpdateAgreeButton4();
        }

        private async void OnTermClicked4(object sender, EventArgs e)
        {
            try
            {
                // Fourth box, with CrossSellConsentDisplay as the body.
                var pageDialog = new DigitalLendingOfRegisterDetailConfirmTermPage(this
                    , DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox4
                    , thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_56_thaionly : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_56
                    , RegisterDetailModel.Current.Product.CrossSellConsentDisplay);
                await Navigation.PushModalAsync(pageDialog);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnCheckBoxClicked5(object sender, EventArgs e)
        {
            IsCheckBox5 = !IsCheckBox5;
            UpdateAgreeButton5();
        }

        private async void OnTermClicked5(object sender, EventArgs e)
        {
            try
            {
                // The title defaults to the 57 text and switches to the ct1 text under
                // IsCCFixedRequirement, matching the label set in the constructor; the body is
                // CRCConsentDisplay.
                string title = thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_57_thaionly
                    : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_57;
                if (IsCCFixedRequirement())
                {
                    title = thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_57_ct1_thaionly
                        : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_57_ct1;
                }

                var pageDialog = new DigitalLendingOfRegisterDetailConfirmTermPage(this
                    , DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox5
                    , title
                    , RegisterDetailModel.Current.Product.CRCConsentDisplay);
                await Navigation.PushModalAsync(pageDialog);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void OnCheckBoxClicked6(object sender, EventArgs e)
        {
            IsCheckBox6 = !IsCheckBox6;
            UpdateAgreeButton6();
        }

        private async void OnTermClicked6(object sender, EventArgs e)
        {
            try
            {
                // Sixth box, with ManuConsentDisplay as the body.
                var pageDialog = new DigitalLendingOfRegisterDetailConfirmTermPage(this
                    , DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox6
                    , thaiOnly ? DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_58_thaionly : DigitalLendingCreditCardResources.registerdetail_confirm_checkbox_title_58
                    , RegisterDetailModel.Current.Product.ManuConsentDisplay);
                await Navigation.PushModalAsync(pageDialog);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Shows the ticked or empty checkbox resource for IsCheckBox2, then calls
        /// checkacceptAgreeButton after the redraw.
        /// </summary>
        public void UpdateAgreeButton2()
        {
            BtnCheckBox2.Source = IsCheckBox2 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                   : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }
        /// <summary>
        /// Same redraw for IsCheckBox3, followed by checkacceptAgreeButton.
        /// </summary>
        public void UpdateAgreeButton3()
        {
            BtnCheckBox3.Source = IsCheckBox3 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                   : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }
        /// <summary>
        /// Same redraw for IsCheckBox4; the constructor calls it only when the product flag behind
        /// CheckboxTerm4 is set.
        /// </summary>
        public void UpdateAgreeButton4()
        {
            BtnCheckBox4.Source = IsCheckBox4 ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png")
                   : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            checkacceptAgreeButton();
        }
    }
}
