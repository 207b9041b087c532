/*
 * Shows a read-only review of an open-account application and lets the user go back to edit it or
 * confirm it. On first appearance the page fetches the review data for the transaction IDs held on
 * PrinoMex.Current. A failed fetch routes to an unsuccessful-result page or an error dialog;
 * otherwise loadData fills the labels, card images and FATCA answer rows. The dataLoaded flag
 * blocks a second fetch on later appearances and keeps Confirm inert until a fill succeeds.
 * Confirming leads to the selfie step, either directly or after a PIN check in the nested
 * MyOTPCallback, which on success removes both the PIN page and this page from the stack.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDReviewOpenAccountFormPage : ContentPage
    {
        /// <summary>
        /// Result of GetReviewApp: Item1 holds the applicant's details and ConfirmFlow, Item2 the
        /// FATCA question list. It is kept as a field so loadData can read it after the await.
        /// </summary>
        NDIDGetReviewAppEntity getReviewApp;
        /// <summary>
        /// Defaults to 0, which sends Confirm through the PIN page. Only a server ConfirmFlow of 1
        /// skips the PIN, and the field stays at 0 when the server sends none.
        /// </summary>
        int confirmFlow = 0;
        /// <summary>
        /// Set only at the end of a loadData run that threw nothing, so a page returning from the
        /// PIN screen is not fetched and refilled again.
        /// </summary>
        bool dataLoaded = false;

        public NDIDReviewOpenAccountFormPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A failed fetch leaves dataLoaded false, so the next appearance of the page fetches
        /// again.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (dataLoaded)
                return;

            // The waiting sign covers only the network call and is removed before any navigation
            // or dialog starts.
            FullWaitingSign.ShowWaitingSign(this);
            getReviewApp = await PrinoMex.Current.Connection.GetReviewApp(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            FullWaitingSign.RemoveWaitingSign(this);
            if (getReviewApp.IsError())
            {
                // An error flagged IsUnsuccessPage ends the flow on NDIDUnsuccessPage. Any other
                // error shows a dialog and leaves the user on the unfilled form.
                if (getReviewApp.IsUnsuccessPage == true)
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(getReviewApp), 0);
                else
                    await ErrorUtils.ShowErrorDialog(this, getReviewApp);
                return;
            }
            loadData();
        }

        async void EditButton_Clicked(object sender, EventArgs e)
        {
            // Edit only pops this page; nothing here saves or discards the reviewed data.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// As on the existing-customer form (NDIDExistingOpenAccountCusInfoPage): confirmFlow 1 goes
        /// straight to the selfie step, any other value asks for the PIN first (MyOTPCallback).
        /// </summary>
        async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            if (!dataLoaded)
                return;

            if (confirmFlow == 1)
            {
                // MockSelfie is used only in a non-production build with NDIDUtils.IsMockTest on.
                // The PIN success path in MyOTPCallback makes the same choice.
                if (!PrinoMex.IsProductionBuild && NDIDUtils.IsMockTest)
                    await Navigation.PushAsync(new MockSelfie(false));
                else
                    await Navigation.PushAsync(new NDIDOpenAccountSelfiePage());
            }
            else
            {
                // The PIN page gets a callback holding this page, so the callback can remove it
                // from the stack once the PIN is verified.
                ConfirmOTPNewPage confirmPage = new ConfirmOTPNewPage(StringResources.button_back, StringResources.OTPBox_LoginPin, "", new MyOTPCallback(this), SyrorelOTPBox.OTPFlow.PIN);
                confirmPage.BackgroundColor = Color.White;
                await Navigation.PushAsync(confirmPage);
            }
        }

        /// <summary>
        /// Any exception thrown here, such as a null dataList or fatcaList, is caught and shown as
        /// an error dialog. Fields set before the failure stay filled, but dataLoaded stays false,
        /// so Confirm does nothing.
        /// </summary>
        async void loadData()
        {
            try
            {
                var dataList = getReviewApp.Item1;
                OpenAccountFatcaList fatcaList = getReviewApp.Item2;

                // ConfirmFlow is nullable; when it has no value the field keeps its default.
                if (dataList.ConfirmFlow.HasValue)
                    confirmFlow = dataList.ConfirmFlow.Value;

                //NameTh
                if (!String.IsNullOrEmpty(dataList.MiddleNameTH))
                {
                    // The middle name gets a slot only when present, so a missing one leaves no
                    // double space. For example, title "Mr", first "A" and last "B" give "Mr A B".
                    this.FullNameTH.Text = String.Format("{0} {1} {2} {3}",
                        dataList.TitleTH,
                        dataList.FirstNameTH,
                        dataList.MiddleNameTH,
                        dataList.LastNameTH);
                }
                else
                {
                    this.FullNameTH.Text = String.Format("{0} {1} {2}",
                        dataList.TitleTH,
                        dataList.FirstNameTH,
                        dataList.LastNameTH);
                }

                //NameEn
                if (!String.IsNullOrEmpty(dataList.MiddleNameEN))
                {
                    this.FullNameEN.Text = String.Format("{0} {1} {2} {3}",
                        dataList.TitleEN,
                        dataList.FirstNameEN,
                        dataList.MiddleNameEN,
                        dataList.LastNameEN);
                }
                else
                {
                    this.FullNameEN.Text = String.Format("{0} {1} {2}",
                        dataList.TitleEN,
                        dataList.FirstNameEN,
                        dataList.LastNameEN);
                }

                // Helper reformats the citizen ID and mobile number for display; the other fields
                // are server text shown as is.
                this.CitizenID.Text = Helper.FormatCitizenID(dataList.CitizenID);
                this.DateOfBirth.Text = dataList.DateOfBirth.ToDateString_FullMonthFormat();
                this.Nationality.Text = dataList.Nationality;
                this.MobileNo.Text = Helper.FormatMobile(dataList.MobileNo);
                this.Gender.Text = dataList.GenderText;
                this.MaritalStatus.Text = dataList.MaritalStatusText;
                this.Job.Text = dataList.OccupationText;
                this.SourceOfIncome.Text = dataList.SourceOfIncomeText;
                this.Income.Text = dataList.IncomeRangeText;
                this.ObjectiveOfOpenAcc.Text = dataList.OpenObjectiveText;
                this.SourceOfDeposite.Text = dataList.SourceOfDepositeText;
                this.Email.Text = dataList.Email;
                this.IDCardAddressFull.Text = dataList.IDCardAddressFull;
                // Contact and office addresses use the ...2 variants of the server's full-address
                // strings.
                this.ContactAddressFull.Text = dataList.ContactAddressFull2;
                this.OfficeFullAddress.Text = dataList.OfficeAddressFull2;
                this.SendDocAddress.Text = dataList.SendDocumentAddressText;
                this.ProductNameTH.Text = dataList.ProductName;
                this.Branch.Text = dataList.BranchName;
                this.RefNo.Text = dataList.RefNo;
                this.OptionText.Text = dataList.OptionText;
                // A null, empty or whitespace-only value leaves IDCardImage without a source.
                if (!string.IsNullOrEmpty(dataList.ImageCardDisplay) && !string.IsNullOrWhiteSpace(dataList.ImageCardDisplay))
                {
                    // A leading "~" marks a server-relative path. The tilde is dropped and
                    // ServerUrl plus NDIDServicePath is put in front, so "~/img/a.jpg" becomes
                    // ServerUrl + NDIDServicePath + "/img/a.jpg". The result is written back into
                    // dataList.
                    if (dataList.ImageCardDisplay.StartsWith("~", StringComparison.Ordinal))
                    {
                        dataList.ImageCardDisplay =
                            PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + dataList.ImageCardDisplay.Substring(1);
                    }
                    // Caching is turned off so the card image is fetched fresh each time. A string
                    // that is not an absolute URI makes new Uri throw, which ends loadData with the
                    // error dialog before dataLoaded is set.
                    ImageSource imgSourceIdCard = new UriImageSource { Uri = new Uri(dataList.ImageCardDisplay), CachingEnabled = false };
                    this.IDCardImage.Source = imgSourceIdCard;
                }
                // The second card is optional. Its grid stays hidden and OptionText2 stays unset
                // unless ImageCardDisplay2 is non-empty. Unlike the first image, the resolved URL
                // goes into a local variable, so dataList keeps the "~" form.
                if (!string.IsNullOrEmpty(dataList.ImageCardDisplay2))
                {
                    this.OptionText2.Text = dataList.OptionText2;
                    var ImageCardDisplay2 = dataList.ImageCardDisplay2;
                    if (ImageCardDisplay2.StartsWith("~", StringComparison.Ordinal))
                    {
                        ImageCardDisplay2 =
                            PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.NDIDServicePath + ImageCardDisplay2.Substring(1);
                    }
                    ImageSource imgSourceIdCard2 = new UriImageSource { Uri = new Uri(ImageCardDisplay2), CachingEnabled = false };
                    this.IDCardImage2.Source = imgSourceIdCard2;
                    this.IDCardGrid2.IsVisible = true;
                }

                //StepOne
                this.FatcaFullNameTH.Text = this.FullNameTH.Text;
                this.FatcaFullNameEN.Text = this.FullNameEN.Text;
                this.FatcaCitizenID.Text = Helper.FormatCitizenID(dataList.CitizenID);
                this.FatcaDateOfBirth.Text = dataList.DateOfBirth.ToDateString_FullMonthFormat();
                this.FatcaNationality.Text = dataList.Nationality;
                // Each section has its own counter, so numbering in each list starts at 1. For
                // example, question types "1", "2", "1" become "1. " and "2. " in StepOneInfo and
                // "1. " in StepMoreInfo.
                int stepOneNo = 0;
                int stepMoreNo = 0;
                for (int i = 0; i < fatcaList.Fatcas.Count; i++)
                {
                    // Status is the negation of the stored answer, so a false answer gives Status
                    // true. StatusText is the "no" resource string whatever the answer is.
                    NDIDReviewFatca fatca = new NDIDReviewFatca()
                    {
                        Text = fatcaList.Fatcas[i].QuestionDesc,
                        Status = !fatcaList.Fatcas[i].Answer.Value,
                        StatusText = NDIDResources.fatcaqa_no
                    };

                    // Only QuestionType "1" goes to step one. Any other value, null included, goes
                    // to the StepMoreInfo list.
                    if (fatcaList.Fatcas[i].QuestionType == "1")
                    {
                        fatca.No = (++stepOneNo).ToString() + ". ";
                        StepOneInfo.Children.Add(fatca);
                    }
                    else
                    {
                        fatca.No = (++stepMoreNo).ToString() + ". ";
                        StepMoreInfo.Children.Add(fatca);
                    }
                }

                dataLoaded = true;
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// The constructor reports one "ConfirmOtp" page view whose label depends on
        /// NDIDAltTrustSource, CurrentFlowName and CurrentFlowNameALTTS. Combinations not matched
        /// below post nothing.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            /// <summary>
            /// The review page that opened the PIN page, removed from the stack after a successful
            /// PIN check.
            /// </summary>
            ContentPage existingAppPage;
            public MyOTPCallback(ContentPage existingAppPage)
            {
                // Without an alternative trust source, flows 1 and 2 always post a view: ALTTS 6
                // picks the ExistingNDID label and any other value the plain one. With an
                // alternative source, only ALTTS 3, 4 and 5 have labels.
                if (!PrinoMex.Current.NDIDAltTrustSource)
                {
                    if (PrinoMex.Current.CurrentFlowName == 1)
                    {
                        if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        {
                            PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccountWithExistingNDID");
                        }
                        else
                        {
                            PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccountWithNdid");
                        }
                    }
                    else if (PrinoMex.Current.CurrentFlowName == 2)
                    {
                        if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                        {
                            PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewUserWithExistingNDID");
                        }
                        else
                        {
                            PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewUser");
                        }
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccountWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccountWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewAccountWithExistingDipChip");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewUserWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewUserWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ConfirmOtp", "ApplyNewUserWithExistingDipChip");
                    }
                }
                this.existingAppPage = existingAppPage;
            }

            public override void OnBackNaviagePage(ConfirmOTPNewPage page)
            {
                // PopAsync is not awaited, so this returns before the pop finishes.
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Returns false after a rejected PIN and true after an accepted one. In both cases
            /// navigation is posted to the main thread and runs after the return. The waiting sign
            /// is removed only inside that posted work, once the dialog or push has finished.
            /// </summary>
            public override async Task<bool> OnConfirmOTP(ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                FullWaitingSign.ShowWaitingSign(page);
                ResultEntity result = await PrinoMex.Current.Connection.VerifyPIN(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, otpPasword);
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (result.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDUnsuccessPage(result), 1);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(page, result);
                            FullWaitingSign.RemoveWaitingSign(page);
                        }
                    });
                    // The box is cleared at once, before the posted dialog or redirect runs.
                    page.ClearOTP();
                    return false;
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Same choice as ConfirmButton_Clicked: a production build always gets the
                        // real selfie page, and other builds follow NDIDUtils.IsMockTest.
                        if (PrinoMex.IsProductionBuild)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDOpenAccountSelfiePage(), 1);
                        }
                        else
                        {
                            if (NDIDUtils.IsMockTest)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new MockSelfie(false), 1);
                            }
                            else
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(page, new NDIDOpenAccountSelfiePage(), 1);
                            }
                        }

                        FullWaitingSign.RemoveWaitingSign(page);
                        // After the selfie page is pushed, both the PIN page and the review page
                        // are removed, so neither stays beneath the selfie step.
                        page.Navigation.RemovePage(page);
                        existingAppPage.Navigation.RemovePage(existingAppPage);
                    });

                    return true;
                }
            }

            string mobileNo = null;

            public override void OnLoadPage(ConfirmOTPNewPage page, SyrorelOTPBox otpBox, SyrorelBackNavigationBar NavBack, Label lblMobileNo)
            {
                base.OnLoadPage(page, otpBox, NavBack, lblMobileNo);
                // The number is masked only when it has exactly nine characters, and only the last
                // three are shown. For example, "812345678" displays as "xxx-xxx-678". Otherwise
                // the label keeps whatever the base OnLoadPage set.
                if (mobileNo != null && mobileNo.Length == 9)
                {
                    lblMobileNo.Text = "xxx-xxx-" + mobileNo.Substring(6);
                }
            }
        }
    }
}
