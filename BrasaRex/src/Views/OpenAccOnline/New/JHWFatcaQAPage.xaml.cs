/*
 * Loads the yes/no tax-status questions for the current account-opening transaction, shows them in
 * two on-screen lists, and saves the answers before moving on to the review page. On first
 * appearance a background task fetches the questions. It then builds one radio control per
 * question on the main thread and keeps the controls in StepListItem in the same order as
 * FatcaList.Fatcas. The Next handler copies each selection back into FatcaList by index. It saves
 * only when no control is selected and no control has ID -1; otherwise it shows a warning. The
 * hardware back button is swallowed, so only the on-screen back button leaves the page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.Wallet;
using BrasaRex.Services;
using BrasaRex.Views.CashTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccount;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;

namespace BrasaRex.Views.OpenAccOnline.New
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWFatcaQAPage : ContentPage
    {
        /// <summary>
        /// Warning text shown when any answer blocks saving.
        /// </summary>
        private string Info = JHWResources.fatcaqa_warningmessage;
        /// <summary>
        /// Makes sure the questions are loaded only once, so that later OnAppearing calls (for
        /// example when returning from the review page) do not add the controls a second time.
        /// </summary>
        private bool _loaded = false;
        private OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
        private List<JHWFatcaYesNoRadio> StepListItem = new List<JHWFatcaYesNoRadio>();

        public JHWFatcaQAPage()
        {
            InitializeComponent();

            //Hide Xam.Forms NavigationBar
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            PrinoMex.Current.PostPageViewJadhai("JHInputFATCA", "JHApplyAccount_NewCust");
            if (!_loaded)
            {
                //Show waiting
                Task.Run(SetLayoutInitial);
                // Set as soon as the task starts, without waiting for the load to finish.
                _loaded = true;
            }
        }


        private async Task SetLayoutInitial()
        {
            FullWaitingSign.ShowWaitingSign(this);
            FatcaList = await PrinoMex.Current.Connection.GetFATCA(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
            FullWaitingSign.RemoveWaitingSign(this);

            // SetLayoutInitial runs through Task.Run, so every change to the layout has to be sent
            // back to the main thread.
            Device.BeginInvokeOnMainThread(async() =>
            {
                if (FatcaList.IsError())
                {
                    // If IsUnsuccessPage is true, the navigation stack is replaced by the
                    // unsuccess page; otherwise a dialog is shown and both lists stay empty.
                    if (FatcaList.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(FatcaList), 0);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, FatcaList);
                    }
                }
                else
                {
                    var stepQuestionCount = 0;
                    var moreQustionCount = 0;
                    for (var i=0;i<FatcaList.Fatcas.Count;i++)
                    {
                        var QA = new JHWFatcaYesNoRadio()
                        {
                            Header = FatcaList.Fatcas[i].QuestionDesc,
                            Info = FatcaList.Fatcas[i].Description,
                            Selected = FatcaList.Fatcas[i].Answer.Value,
                            ID = FatcaList.Fatcas[i].QuestionID,
                            Line = false
                        };

                        if (string.IsNullOrEmpty(QA.Info))
                        {
                            QA.HideInfoIcon();
                        }

                        // Type "1" questions get a separator line and go to CustomerStatusList;
                        // all other types go to MoreStatusList. Each list is numbered on its own,
                        // so types 1, 2, 1 give headers "1.", "1.", "2.".
                        if (FatcaList.Fatcas[i].QuestionType == "1")
                        {
                            QA.Line = true;
                            QA.Header = (++stepQuestionCount) + ". " + QA.Header;
                            StepListItem.Add(QA);
                            CustomerStatusList.Children.Add(QA);
                        }
                        else
                        {
                            QA.Header = (++moreQustionCount) + ". " + QA.Header;
                            StepListItem.Add(QA);
                            MoreStatusList.Children.Add(QA);
                        }
                    }
                }
            });
        }

        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            //Show waiting
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                //Search if one list True
                var NoTrue = true;

                //Set KycID
                if (PrinoMex.Current.JHWKycID != null)
                {
                    // A KycID that is not numeric throws here, and the catch below swallows it
                    // silently.
                    FatcaList.KycID = Convert.ToInt32(PrinoMex.Current.JHWKycID);
                }

                // StepListItem holds one item per question, in the same order as FatcaList.Fatcas.
                for (var i = 0; i < StepListItem.Count; i++)
                {
                    // Answers are matched by position, so this depends on StepListItem being
                    // filled in exactly the order of FatcaList.Fatcas.
                    FatcaList.Fatcas[i].Answer = StepListItem[i].Selected;
                }

                foreach (var list in StepListItem)
                {
                    // A single selected answer, or any item with ID -1, is enough to block saving.
                    if (list.Selected || (list.ID == -1))
                    {
                        NoTrue = false;
                        break;
                    }

                }

                //Check if True
                if (NoTrue)
                {
                    var response = await PrinoMex.Current.Connection.SaveFATCA(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, FatcaList);
                    if (response.IsError())
                    {
                        // Removed before the navigation or dialog so the waiting sign does not
                        // cover it; the finally block removes it again.
                        FullWaitingSign.RemoveWaitingSign(this);
                        if (response.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(response), 0);
                            return;
                        }
                        await ErrorUtils.ShowErrorDialog(this, response);
                        return;
                    }
                    await Navigation.PushAsync(new JHWReviewOpenAccountFormPage());
                }
                else
                {
                    // Reached when the loop above finds a blocking answer, and nothing is saved.
                    await Application.Current.MainPage.DisplayAlert("", Info, StringResources.button_ok);
                }
            }
            catch (Exception)
            {
                //Do nothing cause FAKT fail.
            }
            finally
            {
                // Runs on every path, including a swallowed exception, so the waiting sign never
                // stays on screen.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            await Navigation.PopAsync();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so the page stays open.
            return true;
        }
    }
}
