/*
 * Builds a review page in code that lists the applicant's name, citizen ID, current address and
 * chosen account, each read from the objects passed to the constructor. The confirm button locks
 * itself, shows a waiting sign and requests an OTP reference for MFAOInfo.MFAODetail on a
 * background task. Back on the main thread it unlocks the button, then either pushes the OTP
 * confirmation page with a callback holding MFAOInfo and ShowAccName, or shows the returned error.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO.MFFlip
{
    /// <summary>
    /// Last step of the flip registration: the customer reviews the data entered in the earlier
    /// steps and confirms; confirming requests an OTP (FlipGetOTPRefByUsername) and opens the OTP
    /// page with FlipRegisterConfirmOTPCallback, which submits the registration. (Written for this
    /// build in the way of MFAOSummaryAccountOpening and MFAORiskAssessment.CallOTP; the project
    /// had no source for this page.)
    /// </summary>
    public class FlipRegisterPage11Review : ContentPage
    {
        /// <summary>
        /// Kept so the OTP request and the callback both receive the same object filled in by the
        /// earlier steps.
        /// </summary>
        private readonly FlipInfoEntity MFAOInfo;
        private readonly string ShowAccName;
        private readonly Button btnNext;

        public FlipRegisterPage11Review(FlipInfoEntity MFAOInfo, MasterDataList LOVData, MFAOFullAddress FullAddress, string ShowAccName)
        {
            this.MFAOInfo = MFAOInfo;
            this.ShowAccName = ShowAccName;
            // The system bar is hidden because backBar stands in for it.
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = MFAOResources.MFBack, AutomationId = "btn_back_mutualfund" };
            backBar.Clicked += async (s, e) => await NavigationUtils.PopPage(this);

            var rows = new StackLayout { Margin = new Thickness(18, 0, 18, 10), Spacing = 10 };
            rows.Children.Add(new Label { Text = MFAOResources.SummaryAccountOpening, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] });
            var detail = MFAOInfo?.MFAODetail;
            // With no detail, null reaches AddRow and the row shows "-". With Name "A" and
            // Lastname "B", the row shows "A B".
            AddRow(rows, MFAOResources.Name_Surname, detail == null ? null : detail.Name + " " + detail.Lastname);
            AddRow(rows, MFAOResources.txtPersonalCitizenId, detail?.CitizenID);
            AddRow(rows, MFAOResources.Address_Home, FullAddress?.FullAddressCurrent);
            AddRow(rows, MFAOResources.Account, ShowAccName);

            btnNext = new Button
            {
                Margin = new Thickness(20, 10, 20, 20),
                Text = MFAOResources.Confirm,
                Style = (Style)Application.Current.Resources["Style-Button-Primary"],
                AutomationId = "btn_done_mutualfund",
            };
            // Attached once in the constructor, so each tap runs Next_Clicked a single time.
            btnNext.Clicked += Next_Clicked;

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    backBar,
                    new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand, Content = rows },
                    btnNext,
                }
            };
        }

        private static void AddRow(StackLayout rows, string caption, string value)
        {
            rows.Children.Add(new Label { Text = caption, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] });
            // Null or empty values show "-", but a value made only of spaces is shown as it is.
            rows.Children.Add(new Label { Text = string.IsNullOrEmpty(value) ? "-" : value, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] });
        }

        /// <summary>
        /// As MFAORiskAssessment.CallOTP: the OTP reference is requested off the UI thread, then the
        /// OTP page opens; a failed request shows the returned error.
        /// </summary>
        private void Next_Clicked(object sender, EventArgs e)
        {
            // Disabling the button before the request stops a second tap from starting another
            // request. Both result branches enable it again.
            btnNext.IsEnabled = false;
            FullWaitingSign.ShowWaitingSign(this);
            Task.Run(async () =>
            {
                ResultEntity OTPResult = await PrinoMex.Current.Connection.FlipGetOTPRefByUsername(MFAOInfo.MFAODetail);
                // The waiting sign, the button state and navigation are UI work, so they are
                // posted back to the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    btnNext.IsEnabled = true;
                    if (OTPResult.Result)
                    {
                        var callback = new FlipRegisterConfirmOTPCallback(MFAOInfo, ShowAccName);
                        // ResultValue from the OTP request becomes the reference shown on the OTP
                        // page.
                        await Navigation.PushAsync(new MFConfirmOTPNewPage(MFAOResources.btnBack, MFAOResources.txtOTP, OTPResult.ResultValue, callback, MFOTPBox.OTPFlow.MutaulFundAccountOpening));
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, OTPResult);
                    }
                });
            });
        }
    }
}
