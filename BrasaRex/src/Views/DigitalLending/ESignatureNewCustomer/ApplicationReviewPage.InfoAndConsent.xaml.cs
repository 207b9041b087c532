/*
 * Builds the review step of an e-signature loan application for a new customer. Read-only
 * properties turn the shared draft in IFinSaveDraftModel.Instance into subject and detail rows.
 * Helper methods decide which sections and FATCA answers are shown, fill the step bar and title,
 * and copy the consent checkbox to and from the draft. The category in
 * IFinModel.Instance.EsigJobCategory picks which review block is visible. Two async calls send
 * data to the server through PrinoMex.Current.Connection; on a server error or exception both
 * return false, and any error screen is queued on the main thread without being awaited.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Content;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Utilities;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.IFin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class ApplicationReviewPage : ContentPage
    {
        /// <summary>
        /// Nine rows, rebuilt from the shared draft on every read, so a binding sees current draft
        /// values each time it reads. Amounts use "#,#" with the invariant culture, so a
        /// Request_Amt of 25000 shows as 25,000 followed by the unit text. Interest is inserted as
        /// stored, followed by a percent sign. Repayment method shows a fixed literal when
        /// Payment_Type_Des is exactly "AUTO" and a resource string otherwise. The due date is
        /// shown as-is when it equals the fixed literal; otherwise it is wrapped in a phrase, so 15
        /// becomes prefix, 15, suffix.
        /// </summary>
        public List<DglAppReview.DataModel> LoanInfoManualPayment
        {
            get
            {
                var model = new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel(){Subject =IFinResources.ifinconfirminformation_limit ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture)} บาท",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirminformation_repayment_period ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term.ToString() } เดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirminformation_interest,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest}% ต่อปี",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_installmentpermonth ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture) } บาทต่อเดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_banktoreceivemoney,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Bank_Des,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_accounttoreceivemoney ,Detail = Helper.GetDisplayAccountNo(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Account_Number),SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirminformation_replayment_method,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Payment_Type_Des == "AUTO" ?   "หักผ่านบัญชี"   : IFinResources.ifinpersonalinfopage5_bankaccount_bymyself_radio ,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject =IFinResources.esig_paymentduedate ,Detail =  IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month == "ทุกสิ้นเดือน" ? "ทุกสิ้นเดือน" :  "วันที่ " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month + " ของทุกเดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_mailingaddress ,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                };
                return model;
            }
        }

        /// <summary>
        /// A five-row subset of LoanInfoManualPayment with the same formatting: amount, term,
        /// interest, installment and mailing address. It leaves out bank, account, repayment method
        /// and due date, and is also rebuilt on every read.
        /// </summary>
        public List<DglAppReview.DataModel> OpenAccountLoanInfo
        {
            get
            {
                var model = new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel(){Subject =IFinResources.ifinconfirminformation_limit ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Amt.ToString("#,#", CultureInfo.InvariantCulture)} บาท",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirminformation_repayment_period ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Term.ToString() } เดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirminformation_interest,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Interest}% ต่อปี",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_installmentpermonth ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Installment.ToString("#,#", CultureInfo.InvariantCulture) } บาทต่อเดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_mailingaddress ,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                };
                return model;
            }
        }

        /// <summary>
        /// Four rows whose first two subjects and details are fixed literals; only the due-date
        /// detail and the address come from the draft. The due-date rule matches
        /// LoanInfoManualPayment, but the address here is Mailing_OpenAccount_Address_Des, not
        /// Mailing_Address_Des.
        /// </summary>
        public List<DglAppReview.DataModel> OpenAccountInfo
        {
            get
            {
                var model = new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel(){Subject = "ประเภทบัญชี" ,Detail = "บัญชีเงินฝากออมทรัพย์ จัดให้ ออนไลน์" ,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = "วัตถุประสงค์ของการเปิดบัญชี" ,Detail = "รับและชำระเงินสินเชื่อ" ,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject =  "วันที่กำหนดตัดบัญชีชำระเงินสินเชื่อ"  ,Detail =  IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month == "ทุกสิ้นเดือน" ? "ทุกสิ้นเดือน" :  "วันที่ " + IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Pay_Due_Date_Month + " ของทุกเดือน",SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                    new DglAppReview.DataModel(){Subject = "ที่อยู่จัดส่งเอกสารบัญชีออมทรัพย์" , Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_OpenAccount_Address_Des,SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                };
                return model;
            }
        }

        /// <summary>
        /// Identity rows for the FATCA section. Each name joins first and last parts with one
        /// space, so a missing part leaves a leading or trailing space. The ID and birth date go
        /// through Helper.FormatCitizenID and ToDateStringFullFormatDisplayOnlyThaiBE. Only the
        /// English-name row sets a line break mode (WordWrap); the other rows keep the DataModel
        /// default.
        /// </summary>
        public List<DglAppReview.DataModel> FatcaInfo
        {
            get
            {
                var model = new List<DglAppReview.DataModel>()
                {
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirmncb_full_name ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} { IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}" },
                    new DglAppReview.DataModel(){SubjectLineBreakMode = LineBreakMode.WordWrap, Subject = IFinResources.esig_fullnameen ,Detail = $"{ IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name} { IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name}"},
                    new DglAppReview.DataModel(){Subject = IFinResources.esig_idcardnumber ,Detail =  Helper.FormatCitizenID(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No)},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinconfirmncb_date_of_birth ,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFullFormatDisplayOnlyThaiBE()},
                    new DglAppReview.DataModel(){Subject = IFinResources.ifinpersonalinfopage1_confirmprofile_nationality ,Detail = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality == "TH" ? "ไทย" : "ไทย" },
                };
                return model;
            }
        }

        /// <summary>
        /// Read-only strings, each fixed at construction with no setter; most hold text equal to
        /// their own property name.
        /// </summary>
        public string PageApplicationReviewPage { get; } = "PageApplicationReviewPage";
        public string BtnNavigationBack { get; } = "BtnNavigationBack";
        public string StkStatusBar { get; } = "StkStatusBar";
        public string ScrollPage { get; } = "ScrollPage";
        public string ImgDalviroBackground { get; } = "ImgDalviroBackground";
        public string ImgDalviro { get; } = "ImgDalviro";
        public string LblTitlePage { get; } = "LblTitlePage";
        public string LblCustomerInfo { get; } = "LblCustomerInfo";
        public string CustomAppReviewCusInfo1 { get; } = "CustomAppReviewCusInfo1";
        public string CustomAppReviewCusInfo2 { get; } = "CustomAppReviewCusInfo2";
        public string CustomAppReviewCusInfo3 { get; } = "CustomAppReviewCusInfo3";
        public string BoxViewSeparateLine1 { get; } = "BoxViewSeparateLine1";
        public string LblCustomerRef { get; } = "LblCustomerRef";
        public string CustomAppReviewCusRef { get; } = "CustomAppReviewCusRef";
        public string BoxViewSeparateLine2 { get; } = "BoxViewSeparateLine2";
        public string LblCustomerAddress { get; } = "LblCustomerAddress";
        public string CustomAppReviewCusAddress { get; } = "CustomAppReviewCusAddress";
        public string BoxViewSeparateLine3 { get; } = "BoxViewSeparateLine2";
        public string LblAccountInfo { get; } = "LblAccountInfo";
        public string CustomAppReviewAccountInfo1 { get; } = "CustomAppReviewAccountInfo1";
        public string CustomAppReviewAccountInfo2 { get; } = "CustomAppReviewAccountInfo2";
        public string CustomAppReviewAccountInfo3 { get; } = "CustomAppReviewAccountInfo3";
        public string BoxViewSeparateLine4 { get; } = "BoxViewSeparateLine4";
        public string LblOpenAccountInfo { get; } = "LblOpenAccountInfo";
        public string CustomAppReviewOpenAccountInfo1 { get; } = "CustomAppReviewOpenAccountInfo1";
        public string BoxViewSeparateLine5 { get; } = "BoxViewSeparateLine5";
        public string LblFATCAInfo { get; } = "LblFATCAInfo";
        public string CustomAppReviewFATCAInfo { get; } = "CustomAppReviewFATCAInfo";
        public string LblFATCAInfoPart1 { get; } = "LblFATCAInfoPart1";
        public string ImgFATCAInfoPart1 { get; } = "ImgFATCAInfoPart1";
        public string BtnFATCAInfoPart1 { get; } = "BtnFATCAInfoPart1";
        public string StkFATCAInfoPart1 { get; } = "StkFATCAInfoPart1";
        public string LblFATCADetailsPart1 { get; } = "LblFATCADetailsPart1";
        public string BoxViewSeparateLine6 { get; } = "BoxViewSeparateLine6";
        public string LblChangeStatusInfoPart2 { get; } = "LblChangeStatusInfoPart2";
        public string ImgChangeStatusInfoPart2 { get; } = "ImgChangeStatusInfoPart2";
        public string BtnChangeStatusInfoPart2 { get; } = "BtnChangeStatusInfoPart2";
        public string StkChangeStatusInfoPart2 { get; } = "StkChangeStatusInfoPart2";
        public string LblChangeStatusDetailsPart2 { get; } = "LblChangeStatusDetailsPart2";
        public string BoxViewSeparateLine7 { get; } = "BoxViewSeparateLine7";
        public string LblDisclosureInfoPart3 { get; } = "LblDisclosureInfoPart3";
        public string ImgDisclosureInfoPart3 { get; } = "ImgDisclosureInfoPart3";
        public string BtnDisclosureInfoPart3 { get; } = "BtnDisclosureInfoPart3";
        public string StkDisclosureInfoPart3 { get; } = "StkDisclosureInfoPart3";
        public string LblDisclosureDetailsPart3 { get; } = "LblDisclosureDetailsPart3";
        public string BoxViewSeparateLine8 { get; } = "BoxViewSeparateLine8";
        public string ChkBoxCrossSelling { get; } = "ChkBoxCrossSelling";
        public string BtnNextPage { get; } = "BtnNextPage";

        int lastSavePoint = 10;

        /// <summary>
        /// InitializeComponent has to run first, because named views such as StackStatusBar are
        /// only set after it. The native navigation bar is hidden, and a six-step bar is added with
        /// step 4 as the current step.
        /// </summary>
        public ApplicationReviewPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            Add_StepBarControl(6, 4, StepBarControl.StyleType.ActiveChecked);

            // Any TermCheckedBox sending "esignature-checkbox-action" posts the tag
            // AutoDebitPayment with value Y. The sender is not inspected, so every checkbox of
            // that type triggers this while the page stays subscribed.
            MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-checkbox-action", (sender) =>
            {
                IFinHelper.TagPostElement("AutoDebitPayment", "Y");
            });

            MessagingCenter.Subscribe<TermCheckedBox>(this, "esignature-openterm-action", (sender) =>
            {
            });
        }

        /// <summary>
        /// Builds totalStep entries that share one title. Steps up to iActive are active, and only
        /// iActive is current: with 6 and 4, steps 1 to 4 are active, 4 is current, and 5 and 6 are
        /// inactive. "{0:#}" prints 1 as "1". The bar and a 10-unit spacer are appended to
        /// StackStatusBar, so each call adds another bar.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StepBarControl.StyleType styleX)
        {
            List<StepBarControl.DataModel> stepLst = new List<StepBarControl.DataModel>();
            string stepTitle = IFinResources.ifinconfirminformation_regis_confirm_button;
            for (int iNumber = 1; iNumber <= totalStep; iNumber++)
            {
                stepLst.Add(new StepBarControl.DataModel()
                {
                    IsActive = iNumber <= iActive,
                    IsCurrentStep = iNumber == iActive,
                    DisplayNumber = string.Format("{0:#}", iNumber),
                    DisplayTitle = stepTitle
                });

            }
            StackStatusBar.Children.Add(new StepBarControl(stepLst, styleX));
            StackStatusBar.Children.Add(new BoxView { HeightRequest = 10 });
        }

        private void ShowFatcaQA()
        {
            // Queued on the main thread so the caller is not held up while the part-1 icon spins a
            // full 360 degrees over 250 ms.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The part is marked visible before the animation starts. RelRotateTo turns the
                // icon 360 degrees from its current rotation, so it ends where it began and each
                // call adds 360 to its Rotation.
                IsShowPart1 = true;
                await ImageFatcaPart1.RelRotateTo(360, 250);
            });
        }
        /// <summary>
        /// Picks one of three review blocks by job category and sets the open-account and FATCA
        /// sections. An individual sees FATCA when DoFatcaFlag is set or FATCA_Status upper-cases
        /// to NV, so "nv" also counts. A juristic applicant sees it only when DoFatcaFlag is set.
        /// Any other category changes no visibility, and DglAppReview3 is hidden in both branches.
        /// </summary>
        private void ShowDataByCustomerMetrix()
        {
            if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Individual)
            {
                DglAppReview1.IsVisible = true;
                DglAppReview2.IsVisible = false;
                DglAppReview3.IsVisible = false;

                IsShowOpenAccountInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag;

                // The || stops at DoFatcaFlag, so FATCA_Status is read only when the flag is
                // false.
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag ||
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.FATCA_Status.ToUpper() == "NV")
                {
                    IsShowFatcaInfo = true;
                    // ShowFatcaInfo appends a new answer grid on each call, so running this method
                    // again lists the answers twice.
                    ShowFatcaInfo();
                    ShowFatcaQA();
                }
                else
                {
                    IsShowFatcaInfo = false; //ไม่ต้องแสดงข้อมุลเกี่ยวกับ Fatca และคำถาม
                }

            }
            else if (IFinModel.Instance.EsigJobCategory == ESignatureJobCategory.Juristic)
            {
                DglAppReview1.IsVisible = false;
                DglAppReview2.IsVisible = true;
                DglAppReview3.IsVisible = false;

                IsShowOpenAccountInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.OpenAccountFlag;

                IsShowFatcaInfo = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag;
                if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.DoFatcaFlag)
                {
                    ShowFatcaInfo();
                    ShowFatcaQA();
                }
            }
        }
        /// <summary>
        /// Lays out the answered FATCA questions in a two-column grid, with the question on the
        /// left, a fixed yes or no literal on the right, and 40 units between rows. Questions whose
        /// Answer is null are skipped without using up a number. For answers null, true and false
        /// the labels read "1." and "2.", because i both numbers and places only the answered
        /// items. If no question is answered, an empty grid is still added.
        /// </summary>
        private void ShowFatcaInfo()
        {
            var grid = new Grid {
                RowSpacing = 40
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50) });
            var i = 0;
            foreach (OpenAccountFatcaEntity item in IFinSaveDraftModel.Instance.FatcaListAnswer.Fatcas)
            {
                if (!item.Answer.HasValue) continue;
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                grid.AddChild(new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Text = $"{i+1}. {item.QuestionDesc}",
                    Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start
                    }, i, 0);

                grid.AddChild(new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Text = item.Answer.Value ? "ใช่" : "ไม่ใช่",
                    Style = (Style)Application.Current.Resources["Style-Label-Fatca-Answer"],
                    HorizontalOptions = LayoutOptions.End,
                    HorizontalTextAlignment = TextAlignment.End
                    }, i, 1);
                i++;
            }

            StackLayoutFatcaAnswer.Children.Add(grid);     
        }

        /// <summary>
        /// Sends the cross-selling checkbox (Term71) with the draft's transaction ID and GUID. On a
        /// server error it posts a page view, queues either the unsuccess page (when
        /// IsUnsuccessPage is true) or an error alert on the main thread, and returns false without
        /// waiting for that UI. On success the choice is stored in ESigSaveTerm.CrossSellingTerm,
        /// the value OnLoadSaveTermAndCon later reads back. Any exception returns false and shows
        /// nothing.
        /// </summary>
        private async Task<bool> SubmitConsentTerm()
        {
            try
            {
                bool? crossSellingTerm = Term71.Checked;
                var result = await PrinoMex.Current.Connection.NewESignatureSubmitConsent(
                     IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                     IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID,
                     crossSellingTerm: crossSellingTerm);

                if (result.IsError())
                {
                    await PrinoMex.Current.PostPageView("iFinESigApplicationReview", "SubmitTerm");
                    if (result.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await this.PushAndRemoveNavigationStack(new ESignatureNDIDUnsuccessPage(result));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        });
                    }

                    return false;
                }
                IFinSaveDraftModel.Instance.ESigSaveTerm.CrossSellingTerm = crossSellingTerm.Value;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Records a log summary code against the draft's transaction ID, with flag Y unless the
        /// caller passes another value. Unlike SubmitConsentTerm, the choice between unsuccess page
        /// and alert is made inside the main-thread callback, and a null IsUnsuccessPage counts as
        /// false, giving the alert. It returns true only when the result is not an error; an
        /// exception returns false with no UI.
        /// </summary>
        private async Task<bool> InsertLogSummary(string logSummaryCode, string flag = "Y")
        {
            try
            {
                var result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(
                                                        IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID,
                                                        logSummaryCode,
                                                        flag);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await this.PushAndRemoveNavigationStack(new ESignatureNDIDUnsuccessPage(result));
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result);
                        }
                    });
                    return false;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                var errorLocate = $"On {GetType().Name}";

                return false;
            }
        }
        /// <summary>
        /// Disables the next button first, then re-enables it only when isEndScrolled is true, so
        /// the button ends up matching isEndScrolled. The flag starts true, and each "if (flag)"
        /// step can only turn it false, never back to true.
        /// </summary>
        private void CheckEnableButton()
        {
            try
            {
                IsNextButtonEnabled = false;

                var flag = true;

                if (flag) flag = isEndScrolled;

                if (flag)
                {
                    IsNextButtonEnabled = flag;
                }
            }
            catch (System.Exception ex)
            {
                var errorLocate = $"On {GetType().Name}";

            }
        }
        /// <summary>
        /// Copies the draft's Content_Consent into CheckBoxConsent; SaveData does the reverse copy,
        /// so calling this after SaveData restores the same checkbox state.
        /// </summary>
        private void PrefillData()
        {
            if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent)
            {
                CheckBoxConsent.IsChecked = true;
            }
            else
            {
                CheckBoxConsent.IsChecked = false;
            }
        }
        /// <summary>
        /// Uses the open-account title when OpenAccountFlag is set and the plain application title
        /// otherwise.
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
        /// Writes the checkbox state back to Content_Consent. Any exception is swallowed, and the
        /// draft then keeps its previous value.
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
            catch (System.Exception ex)
            {
                var errorLocate = $"On {GetType().Name}";

            }
        }

        /// <summary>
        /// Restores Term71 from ESigSaveTerm.CrossSellingTerm, the value SubmitConsentTerm writes
        /// after a successful submit.
        /// </summary>
        private void OnLoadSaveTermAndCon()
        {
            //#1 Consent 7.1
            Term71.Checked = IFinSaveDraftModel.Instance.ESigSaveTerm.CrossSellingTerm;
        }
    }
}
