/*
 * Shows the e-signature application review screen: the loan, account-opening and FATCA details
 * held in the IFinSaveDraftModel singleton, a consent checkbox and a cross-selling term. The
 * draft's customer type and payment type decide which review panels are visible. OnAppearing does
 * the one-time setup behind isLoaded, and scrolling near the bottom enables the next button.
 * Confirming runs a chain of awaited server calls: submit consent, save the draft, write two
 * summary logs and, if the term is ticked, download its image. Each step runs only if the previous
 * one returned true, and any failure leaves the user on this page.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.SAL.MasterConnection;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using static BrasaRex.Views.DigitalLending.Custom.DglAppReview;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureApplicationReviewPage : ContentPage
    {
        #region "Properties"
        /// <summary>
        /// Save point passed to IFinHelper.IFinSaveDraft when the user confirms on this page.
        /// </summary>
        private int lastSavePoint = 10;
        /// <summary>
        /// Builds a new list on every read, so bound views see the draft values as they are at that
        /// moment. "AUTO" as Payment_Type_Des maps to a fixed Thai label and any other value to the
        /// self-payment resource text. A due-date value equal to the special literal is shown
        /// unchanged, and any other value is wrapped as a day number, e.g. "15" becomes "วันที่ 15
        /// ของทุกเดือน".
        /// </summary>
        public List<DataModel> LoanInfoManualPayment
        {
            get => new List<DataModel>
            {
                new DataModel{
                    // The "#,#" invariant format groups thousands with commas, so 50000 shows as
                    // "50,000". Because "#" prints no digit for zero, an amount of 0 gives an
                    // empty string before the suffix.
                    Subject = IFinResources.ifinconfirminformation_limit,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture)+" บาท",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_repayment_period,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term.ToString() + " เดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_interest,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest.ToString() + "% ต่อปี",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_installmentpermonth,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาทต่อเดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_banktoreceivemoney,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Des,
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_accounttoreceivemoney,
                    Detail =  Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number),
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_replayment_method,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des =="AUTO" ? "หักผ่านบัญชี" :  IFinResources.ifinpersonalinfopage5_bankaccount_bymyself_radio,
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_paymentduedate,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month =="ทุกสิ้นเดือน" ? "ทุกสิ้นเดือน": "วันที่ " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month + " ของทุกเดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_mailingaddress,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des,
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                }
            };
        }

        /// <summary>
        /// Holds the first four rows and the mailing address of LoanInfoManualPayment, without the
        /// bank, account, repayment-method and due-date rows. It is also rebuilt on every read.
        /// </summary>
        public List<DataModel> OpenAccountLoanInfo
        {
            get => new List<DataModel>
            {
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_limit,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture)+" บาท",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_repayment_period,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term.ToString() + " เดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.ifinconfirminformation_interest,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest.ToString() + "% ต่อปี",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_installmentpermonth,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", System.Globalization.CultureInfo.InvariantCulture) + " บาทต่อเดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = IFinResources.esig_mailingaddress,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des,
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                }
            };
        }

        /// <summary>
        /// Fixed Thai labels for the account-opening summary; only the due date and mailing address
        /// come from the draft. Unlike LoanInfoManualPayment, the due date is always wrapped as a
        /// day number, with no check for the special literal.
        /// </summary>
        public List<DataModel> OpenAccountInfo
        {
            get => new List<DataModel>
            {
                new DataModel{
                    Subject = "ประเภทบัญชี",
                    Detail = "จัดให้ว้าว",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = "วัตถุประสงค์ของการเปิดบัญชี",
                    Detail = "รับและชำระเงินสินเชื่อ",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = "วันที่กำหนดตัดบัญชีชำระเงินสินเชื่อ",
                    Detail = "วันที่ "+IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month+" ของทุกเดือน",
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                },
                new DataModel{
                    Subject = "ที่อยู่จัดส่งเอกสารบัญชีออมทรัพย์",
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des,
                    SubjectLineBreakMode = LineBreakMode.WordWrap,
                }

            };
        }
        /// <summary>
        /// Identity rows for the FATCA review. A Nationality of "TH" shows the Thai word for Thai,
        /// and every other code shows an empty string. Birth_Date is rendered by the
        /// ToDateStringFullFormatDisplayOnlyThaiBE extension.
        /// </summary>
        public List<DataModel> FatcaInfo
        {
            get => new List<DataModel>
            {
                new DataModel {
                    Subject = IFinResources.ifinconfirmncb_full_name,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name+" "+ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name,
                },
                new DataModel {
                    Subject = IFinResources.esig_fullnameen,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name+" "+ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name,
                },
                new DataModel {
                    Subject = IFinResources.esig_idcardnumber,
                    Detail = Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No),
                },
                new DataModel {
                    Subject = IFinResources.ifinconfirmncb_date_of_birth,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE(),
                },
                new DataModel {
                    Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality,
                    Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH"  ? "ไทย" : string.Empty,
                },
            };

        }
        #endregion
        #region "Page life cycle events"
        /// <summary>
        /// Sets up the page once: XAML components, a hidden navigation bar, the progress bar and
        /// two MessagingCenter subscriptions keyed to this page instance.
        /// </summary>
        public ESignatureApplicationReviewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Six steps with step 4 as the current one, so steps 1 to 4 are drawn active.
            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

            // Each time an ESignatureTermCheckedBox sends this message, ConsentAutoDebit is tagged
            // as "Y"; the message body is not read.
            MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
            {
                IFinHelper.TagPostElement("ConsentAutoDebit", "Y");
            });

            MessagingCenter.Subscribe<ESignatureTermCheckedBox>(this, "esignature-openterm-action", (sender) =>
            {
            });
        }

        /// <summary>
        /// Builds one StepBarControl entry per step and adds it to StackStatusBar, followed by a
        /// 10-unit spacer. Calling it again appends a second bar rather than replacing the first.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> listData = new List<StepBarControl.DataModel>();
            string title = IFinResources.ifinconfirminformation_regis_confirm_button;
            // With totalStep 6 and iActive 4, entries 1 to 4 get IsActive, only entry 4 gets
            // IsCurrentStep, and DisplayNumber is "1" to "6". Every entry shares the same title.
            for (int i = 1; i <= totalStep; i++)
            {
                listData.Add(new StepBarControl.DataModel()
                {
                    IsActive = i <= iActive,
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = title
                });
            }

            StackStatusBar.Children.Add(new StepBarControl(listData, styleX));
            StackStatusBar.Children.Add(new BoxView() { HeightRequest = 10 });
        }
        /// <summary>
        /// Chooses the review layout from the draft's customer type. Both handled types set the
        /// open-account flag and pick the loan panel by Payment_Type.
        /// </summary>
        private void ShowDataByCustomerMetrix()
        {
            switch (IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix)
            {
                case ESigCustomerType.E1A_AC_CASA:
                    DglAppReview1.IsVisible = true;
                    DglAppReview2.IsVisible = false;
                    DglAppReview3.IsVisible = false;
                    IsShowOpenAccountInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag;
                    // Payment_Type "2" shows the standard loan panel and "1" the manual-payment
                    // panel. Any other value hides both.
                    DglAppReviewLoanInfo.IsVisible = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "2";

                    DglAppReviewLoanInfoPayManual.IsVisible = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "1";
                    break;
                case ESigCustomerType.E1B_AC_CASA:
                    // Only E1B builds the FATCA answer grid, before switching to panel 2.
                    ShowFatcaInfo();
                    DglAppReview1.IsVisible = false;
                    DglAppReview2.IsVisible = true;
                    DglAppReview3.IsVisible = false;
                    IsShowOpenAccountInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag;
                    DglAppReviewLoanInfo.IsVisible = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "2";

                    DglAppReviewLoanInfoPayManual.IsVisible = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type == "1";
                    break;
                // Any other customer type leaves every panel at its XAML default visibility.
                default:
                    break;
            }
        }
        /// <summary>
        /// Renders each stored FATCA answer as one grid row: the 1-based numbered question on the
        /// left and a yes/no label on the right. The whole grid is appended to
        /// StackLayoutFatcaAnswer, so it must run only once per page, which the isLoaded guard in
        /// OnAppearing ensures.
        /// </summary>
        private void ShowFatcaInfo()
        {
            Grid subGrid = new Grid() { RowSpacing = 40 };
            subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            subGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

            int rowIndex = 0;
            // Row indexes start at 0, and a row definition is added before its labels, e.g. the
            // third answer goes in row 2 with the text "3. " plus the question.
            foreach (var item in IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas)
            {
                subGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                IFinHelper.AddChild(subGrid, new Label
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Text = $"{rowIndex + 1}. " + item.QuestionDesc,
                    Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                }, rowIndex, 0, 1, 1);
                // Answer is read through .Value, so every stored answer must hold a value here;
                // true shows "ใช่" and false "ไม่ใช่".
                IFinHelper.AddChild(subGrid, new Label
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Text = item.Answer.Value ? "ใช่" : "ไม่ใช่",
                    Style = (Style)Application.Current.Resources["Style-Label-Fatca-Answer"],
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                }, rowIndex, 1, 1, 1);
                rowIndex += 1;
            }

            StackLayoutFatcaAnswer.Children.Add(subGrid);
        }
        /// <summary>
        /// Sends the consent to the server and returns true only on a non-error result. Only the
        /// cross-selling flag from Term71 and the transaction identifiers are sent; all other
        /// consent arguments are null.
        /// </summary>
        private async Task<bool> SubmitConsentTerm()
        {
            try
            {
                var customerId = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID;
                var guid = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID;
                var isCrossSellingTerm = Term71.Checked;
                // Transaction_ID is passed in the customer-id position. The GUID comes from the
                // same draft model.
                var submitConsentTermResult = (await PrinoMex.Current.Connection.IFinESigSubmitConsent(
                    customerId,
                    guid,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    isCrossSellingTerm,
                    null,
                    null));
                // On error a page view is posted, then the user is sent to the unsuccess page
                // (removing one page from the stack) or shown an alert. Both run through
                // BeginInvokeOnMainThread, so the method returns false before the UI changes.
                if (submitConsentTermResult.IsError())
                {
                    await PrinoMex.Current.PostPageView("SubmitConsentTerm", "SubmitConsentTerm");
                    if (submitConsentTermResult.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () => { await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitConsentTermResult,null), 1); });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this,submitConsentTermResult,false); });
                    }
                    return false;
                }
                else
                {
                    // The flag is stored only after the server accepts it, and
                    // OnLoadSaveTermAndCon reads it back on a later visit.
                    IFinSaveDraftModel.Instance.ESigSaveTerm.CrossSellingTerm = isCrossSellingTerm;
                    return true;
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the connection call, is reported to the caller
                // as failure with no message to the user.
                return false;
            }
        }

        /// <summary>
        /// Writes one summary log entry for the draft's transaction with the given code and flag
        /// ("Y" unless stated). Errors use the same unsuccess-page or alert handling as
        /// SubmitConsentTerm.
        /// </summary>
        private async Task<bool> InsertLogSummary(string idCode, string flag = "Y")
        {
            ResultEntity result = new ResultEntity();
            try
            {
                result = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, idCode, flag);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Compared with == true, so a null IsUnsuccessPage falls through to the
                        // alert.
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result,null), 1);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result,false);
                        }
                    });
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                var pageName = this.GetType().Name;
                return false;
            }
        }
        /// <summary>
        /// Recomputes the next button state. It does nothing until the first OnAppearing setup has
        /// run, and after that it enables the button only once the content has been scrolled to the
        /// end.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                if (!isLoaded)
                {
                    return;
                }
                IsNextButtonEnabled = false;
                var checkInitial = true;
                if (checkInitial)
                {
                    // OnScrolled never resets isEndScrolled, so once the end has been reached the
                    // button stays enabled.
                    checkInitial = isEndScrolled;
                }
                if (checkInitial)
                {
                    IsNextButtonEnabled = checkInitial;
                }
            }
            catch (Exception)
            {
                var pageName = this.GetType().Name;
            }
        }
        /// <summary>
        /// Copies the saved consent flag into the checkbox. It runs only on the first appearance,
        /// so later visits keep whatever the user changed.
        /// </summary>
        private void PrefillData()
        {
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent)
                CheckBoxConsent.IsChecked = true;
            else CheckBoxConsent.IsChecked = false;
        }
        /// <summary>
        /// The title uses the open-account wording when the draft's OpenAccountFlag is set.
        /// </summary>
        private void InitialTitleText()
        {
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag)
            {
                TitleText = IFinResources.esig_confirmifinapplicationopenaccount;
            }
            else
            {
                TitleText = IFinResources.esig_confirmifinapplication;
            }
        }

        /// <summary>
        /// Writes the checkbox state back to the draft model. ConfirmButton_Clicked calls it before
        /// IFinSaveDraft so the saved draft includes it.
        /// </summary>
        private void SaveData()
        {
            try
            {
                if (CheckBoxConsent.IsChecked)
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent = true;
                }
                else
                {
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent = false;
                }
            }
            catch (Exception)
            {
                var pageName = this.GetType().Name;
            }
        }

        /// <summary>
        /// Restores the cross-selling tick that a previous successful SubmitConsentTerm stored.
        /// </summary>
        private void OnLoadSaveTermAndCon()
        {
            Term71.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.CrossSellingTerm;
        }
        /// <summary>
        /// Tags a page view on every appearance but runs the setup only once. Returning from a
        /// pushed page therefore neither rebuilds the FATCA grid nor overwrites the user's checkbox
        /// choices.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                Title = "AppReview";
                IFinHelper.TagPostPageView(this);
                // The order matters: panels and prefill must be in place before isLoaded turns
                // true, because CheckEnableButton is ignored until then.
                if (!isLoaded)
                {
                    InitialTitleText();
                    ShowDataByCustomerMetrix();
                    PrefillData();
                    OnLoadSaveTermAndCon();
                    isLoaded = true;
                }
                // Runs on every appearance so the button reflects isEndScrolled after the first
                // load.
                CheckEnableButton();
            }
            catch (Exception)
            {
                var pageName = this.GetType().Name;
            }
        }
        /// <summary>
        /// Returning true consumes the hardware back button, so the only way back is
        /// BackButton_Clicked.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #endregion
        #region "Page button events"
        /// <summary>
        /// Decides where "back" goes from the page directly below this one in the stack, so the
        /// stack must hold at least two pages. isProcess lets only the first matching branch act.
        /// </summary>
        async void BackButton_Clicked(System.Object sender, System.EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            var isProcess = true;
            // If the previous page is the FATCA questions or account info page, a plain pop is
            // enough.
            if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureFatcaQAPage)
            {
                isProcess = false;
                await NavigationUtils.PopPage(this);
            }
            if (isProcess && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2] is ESignatureAccountInfoPage)
            {
                isProcess = false;
                await NavigationUtils.PopPage(this);
            }
            // Otherwise the matching previous page is rebuilt from DoFatcaFlag and pushed with the
            // NavigationUtils argument 0. Exactly one of these two branches runs because they test
            // opposite flag values.
            if (isProcess && IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
            {
                isProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureFatcaQAPage(), 0);
            }
            if (isProcess && !IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
            {
                isProcess = false;
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureAccountInfoPage(), 0);
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }
        /// <summary>
        /// Runs the confirm chain behind a waiting sign. Each step runs only if the previous one
        /// returned true, and the sign is removed on the main thread on every path, including
        /// exceptions.
        /// </summary>
        private async void ConfirmButton_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The consent value is copied into the draft first so the following save includes
                // it.
                SaveData();
                var isSuccess = true;
                if (isSuccess)
                {
                    isSuccess = await SubmitConsentTerm();
                }
                if (isSuccess)
                {
                    // Saves the whole draft under the current draft id with lastSavePoint 10.
                    isSuccess = await IFinHelper.IFinSaveDraft(this,true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }
                if (isSuccess)
                {
                    // EIFIN007 is always logged with the default flag "Y", and EIFIN010 then
                    // records whether the cross-selling term is ticked ("Y" or "N").
                    isSuccess = await InsertLogSummary("EIFIN007");
                }
                if (isSuccess) 
                {
                    isSuccess = await InsertLogSummary("EIFIN010", Term71.Checked ? "Y" : "N");
                }
                //save cross selling term
                if (isSuccess && Term71.Checked && !saveToPhotoAlbum1 && !saveToPhotoAlbum1)
                {
                    // Downloads the term image with the fixed arguments shown. A successful result
                    // is kept in saveToPhotoAlbum1, so confirming again after a later failure
                    // skips the download.
                    var result = await IFinHelper.DownloadTermAndCon(6, 71, PrinoMex.Current.Language, 1024, "jpg", 100);
                    saveToPhotoAlbum1 = result;
                    isSuccess = saveToPhotoAlbum1;
                }

                // On success the waiting sign is removed only after the push to
                // ESignatureConfirmNCBPage completes.
                if (isSuccess) {
                    Device.BeginInvokeOnMainThread(async () => {
                        await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureConfirmNCBPage());
                        FullWaitingSign.RemoveWaitingSign(this);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                }
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                
            }
        }
        /// <summary>
        /// Marks the content as read once the distance left to scroll drops below 21, then
        /// re-checks the button.
        /// </summary>
        private void OnScrolled(object sender, ScrolledEventArgs e)
        {
            ScrollView scrollView = sender as ScrollView;
            // Remaining distance is ContentSize.Height - Height - ScrollY. For example, with
            // content 2000, viewport 800 and ScrollY 1185 it is 15, which counts as the end; at
            // ScrollY 1100 it is 100, which does not.
            if (scrollView.ContentSize.Height - (scrollView.Height) - e.ScrollY < 21)
            {
                isEndScrolled = true;
            }
            CheckEnableButton();
        }
        private void CheckBoxConsent_Checked(object sender, EventArgs e)
        {
            if (CheckBoxConsent.IsChecked)
                CheckBoxConsent.IsChecked = true;
            else CheckBoxConsent.IsChecked = false;
        }
        private void LbDetails_Tapped(object sender, EventArgs e)
        {
        }
        #endregion
    }


}
