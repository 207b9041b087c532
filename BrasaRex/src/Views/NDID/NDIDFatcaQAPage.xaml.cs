/*
 * Shows a server-supplied list of FATCA questions for the current NDID transaction, lets the user
 * answer them, and saves the answers before moving on to the review form. OnAppearing posts an
 * analytics page view chosen from the flow values. On the first appearance only, it starts
 * SetLayoutInitial, which fetches the questions and builds one radio control per question on the
 * main thread. StepListItem keeps these controls in the same order as FatcaList.Fatcas, and
 * NextButton_OnClicked depends on that order when it copies answers back by index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDFatcaQAPage : ContentPage
    {
        /// <summary>
        /// Set once the fetch has been started, so later appearances do not fetch again or append a
        /// second set of controls.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Warning text shown when any question blocks proceeding.
        /// </summary>
        private string Info = NDIDResources.fatcaqa_warningmessage;
        private OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
        /// <summary>
        /// Holds every question control from both sections in the order of FatcaList.Fatcas, so
        /// index i here matches Fatcas[i].
        /// </summary>
        private List<NDIDFatcaYesNoRadio> StepListItem = new List<NDIDFatcaYesNoRadio>();

        public NDIDFatcaQAPage()
        {
            InitializeComponent();

            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            #region Analytic
            // The page-view name depends on the trust-source flag, CurrentFlowName and
            // CurrentFlowNameALTTS. For example, a flow of 2 with an ALTTS of 4 under an alternate
            // trust source posts ApplyNewUserWith711Fatca. A flow other than 1 or 2, or an
            // unmatched ALTTS under an alternate source, posts nothing.
            if (!PrinoMex.Current.NDIDAltTrustSource)
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingNDIDFatca", "ApplyNewAccountWithExistingNDID");
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithNdidFatca", "ApplyNewAccountWithNdid");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 6)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingNDIDFatca", "ApplyNewUserWithExistingNDID");
                    }
                    else
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserFatca", "ApplyNewUser");
                    }
                }
            }
            else
            {
                if (PrinoMex.Current.CurrentFlowName == 1)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithIConfirmFatca", "ApplyNewAccountWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWith711Fatca", "ApplyNewAccountWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewAccountWithExistingDipChipFatca", "ApplyNewAccountWithExistingDipChip");
                    }
                }
                else if (PrinoMex.Current.CurrentFlowName == 2)
                {
                    if (PrinoMex.Current.CurrentFlowNameALTTS == 3)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithIConfirmFatca", "ApplyNewUserWithIConfirm");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 4)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWith711Fatca", "ApplyNewUserWith711");
                    }
                    else if (PrinoMex.Current.CurrentFlowNameALTTS == 5)
                    {
                        PrinoMex.Current.PostPageView("ApplyNewUserWithExistingDipChipFatca", "ApplyNewUserWithExistingDipChip");
                    }
                }
            }
            #endregion

            if (!_loaded)
            {
                // The task is not awaited, so OnAppearing returns at once. _loaded is set before
                // the fetch completes.
                Task.Run(SetLayoutInitial);
                _loaded = true;
            }
        }

        private async Task SetLayoutInitial()
        {
            Custom.FullWaitingSign.ShowWaitingSign(this);
            // Replaces the empty list from the field initializer with the server result for both
            // transaction IDs.
            FatcaList = await PrinoMex.Current.Connection.GetFATCA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);
            Custom.FullWaitingSign.RemoveWaitingSign(this);

            // SetLayoutInitial runs on a thread-pool task, so all control creation and navigation
            // are marshalled to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (FatcaList.IsError())
                {
                    // Only an explicit true replaces the navigation stack with the unsuccessful
                    // page. Null or false shows an error dialog and leaves the page empty.
                    bool? is_page = FatcaList.IsUnsuccessPage;
                    if (is_page == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(FatcaList), 0);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, FatcaList);
                    }
                }
                else
                {
                    // Each section is numbered separately. For question types "1", "2", "1", step
                    // and mstep produce the headers "1.", "1." and "2.".
                    int step = 0;
                    int mstep = 0;

                    for (int i = 0; i < FatcaList.Fatcas.Count; i++)
                    {
                        NDIDFatcaYesNoRadio ndid_fatcayesno = new NDIDFatcaYesNoRadio
                        {
                            Header = FatcaList.Fatcas[i].QuestionDesc,
                            Info = FatcaList.Fatcas[i].Description,
                            Selected = FatcaList.Fatcas[i].Answer.Value,
                            ID = FatcaList.Fatcas[i].QuestionID,
                            Line = false
                        };

                        // With no description there is nothing to show, so the info icon is
                        // hidden.
                        if (String.IsNullOrEmpty(ndid_fatcayesno.Info))
                        {
                            ndid_fatcayesno.HideInfoIcon();
                        }

                        // Type "1" questions get a separator line and go to CustomerStatusList.
                        // Every other type goes to MoreStatusList. Both kinds still go into
                        // StepListItem so the indexes stay aligned.
                        if (FatcaList.Fatcas[i].QuestionType == "1")
                        {
                            ndid_fatcayesno.Line = true;
                            ndid_fatcayesno.Header = (++step).ToString() + ". " + ndid_fatcayesno.Header;

                            StepListItem.Add(ndid_fatcayesno);
                            CustomerStatusList.Children.Add(ndid_fatcayesno);
                        }
                        else
                        {
                            ndid_fatcayesno.Header = (++mstep).ToString() + ". " + ndid_fatcayesno.Header;
                            
                            StepListItem.Add(ndid_fatcayesno);
                            MoreStatusList.Children.Add(ndid_fatcayesno);
                        }
                    }
                }
            });
        }

        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            Custom.FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // Saving is allowed only if no control has Selected true and none has the ID -1.
                // The first such control stops the scan.
                bool passdata = true;
                if (PrinoMex.Current.NDIDKycID != null)
                {
                    // Convert.ToInt32 throws on a non-numeric ID. Like every exception in this try
                    // block, it is swallowed by the empty catch, and only the waiting sign is
                    // removed.
                    FatcaList.KycID = Convert.ToInt32(PrinoMex.Current.NDIDKycID);
                }

                foreach (var item in StepListItem)
                {
                    if (item.Selected || item.ID == -1)
                    {
                        passdata = false;
                        break;
                    }
                }

                if (passdata)
                {
                    // When passdata holds, every Selected is false, so each Fatcas entry is saved
                    // with the answer false. Index i is valid only because StepListItem was built
                    // one-to-one from Fatcas.
                    for (int i = 0; i < StepListItem.Count; i++)
                    {
                        FatcaList.Fatcas[i].Answer = StepListItem[i].Selected;
                    }

                    ResultEntity rst = await PrinoMex.Current.Connection.SaveFATCA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, FatcaList);
                    if (rst.IsError())
                    {
                        // The sign is removed before navigating or showing the dialog so it does
                        // not cover them. The finally block removes it again after the return.
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        bool? is_page = rst.IsUnsuccessPage;
                        if (is_page == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(rst), 0);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog(this, rst);
                        }
                        return;
                    }

                    // Moves forward only after a successful save. This page stays on the stack
                    // beneath the review page.
                    await Navigation.PushAsync(new NDIDReviewOpenAccountFormPage());
                }
                else
                {
                    // Shown when a control blocked saving. Nothing is sent to the server.
                    await Application.Current.MainPage.DisplayAlert("", Info, StringResources.button_ok);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            // The on-screen back button is the only way back from this page.
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so it never pops the page.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

    }
}
