/*
 * Loads the FATCA yes/no questions for the current NDID transaction, shows them as radio views
 * split across two lists, and saves the answers before moving to the customer info page.
 * SetLayoutInitial builds one view per question and keeps the views in StepListItem in the same
 * order as FatcaList.Fatcas. NextButton_OnClicked copies each view's Selected value back into
 * FatcaList by index, so it relies on that shared order. It submits only when no question is
 * answered Yes and no view has ID -1.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.DTO.NDID;
using System.Collections.Generic;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingFatcaQAPage : ContentPage
    {
        /// <summary>
        /// Makes OnAppearing fetch the questions and add their views only the first time, not again
        /// when the page reappears after a later page is popped.
        /// </summary>
        bool _loaded;

        string Info = NDIDResources.fatcaqa_warningmessage;
        OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
        /// <summary>
        /// Views are kept in the same order as FatcaList.Fatcas so NextButton_OnClicked can write
        /// answers back by position.
        /// </summary>
        List<NDIDExistingFatcaYesNoRadioPage> StepListItem = new List<NDIDExistingFatcaYesNoRadioPage>();

        public NDIDExistingFatcaQAPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnAppearing()
        {
            if (!_loaded)
            {
                async Task Action() => await SetLayoutInitial();
                // The task is discarded, so OnAppearing returns at once and posts the page view
                // without waiting for the load to finish.
                _ = Action();

                _loaded = true;
            }

            PrinoMex.Current.PostPageView("ApplyNewAccountFatca", "ApplyNewAccount");
        }

        async Task SetLayoutInitial()
        {
            var customerProfile = PrinoMex.Current.CustomerProfile;

            var ndidKycID = Convert.ToInt32(PrinoMex.Current.NDIDKycID);

            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                // The fetch runs on a worker thread, and the views are built inside
                // BeginInvokeOnMainThread because they are added to on-screen layouts.
                await Task.Run(async () =>
                {
                    FatcaList = await PrinoMex.Current.Connection.GetFatcaExistingCASA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (FatcaList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, FatcaList);
                        }
                        else
                        {
                            // Each list has its own counter, so both number from 1. For example,
                            // question types "1", "2", "1" give headers "1.", "1." and "2.", with
                            // the first and third in CustomerStatusList.
                            int step1 = 0, step2 = 0;

                            for (int i = 0; i < FatcaList.Fatcas.Count; i++)
                            {
                                var page = new NDIDExistingFatcaYesNoRadioPage
                                {
                                    Header = FatcaList.Fatcas[i].QuestionDesc,
                                    Info = FatcaList.Fatcas[i].Description,
                                    Selected = FatcaList.Fatcas[i].Answer.Value,
                                    ID = FatcaList.Fatcas[i].QuestionID,
                                    Line = false
                                };

                                // Questions with no description get no info icon.
                                if (string.IsNullOrEmpty(page.Info))
                                    page.HideInfoIcon();

                                // Type "1" questions go to CustomerStatusList with a separator
                                // line; every other type goes to MoreStatusList without one.
                                if (FatcaList.Fatcas[i].QuestionType == "1")
                                {
                                    page.Line = true;
                                    page.Header = ++step1 + ". " + page.Header;
                                    StepListItem.Add(page);
                                    CustomerStatusList.Children.Add(page);
                                }
                                else
                                {
                                    page.Header = ++step2 + ". " + page.Header;
                                    StepListItem.Add(page);
                                    MoreStatusList.Children.Add(page);
                                }
                            }
                        }

                    });
                });
            }
            catch (Exception e)
            {
            }

            // Runs after the load finishes or throws, since the catch above swallows any
            // exception.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        async void NextButton_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                var isFATCANoSelected = true;

                // KycID is overwritten only when the session holds one; otherwise the value from
                // the loaded list is kept.
                if (PrinoMex.Current.NDIDKycID != null)
                    FatcaList.KycID = Convert.ToInt32(PrinoMex.Current.NDIDKycID);

                // Position i in StepListItem matches Fatcas[i] because both were filled by the
                // same loop in SetLayoutInitial.
                for (int i = 0; i < StepListItem.Count; i++)
                    FatcaList.Fatcas[i].Answer = StepListItem[i].Selected;

                // Any Yes answer, or any view with ID -1, clears the flag. For example, answers
                // No, No, Yes stop at the third view, and the warning alert is shown instead of
                // saving.
                foreach (var item in StepListItem)
                {
                    if (!item.Selected && item.ID != -1)
                        continue;

                    isFATCANoSelected = false;
                    break;
                }

                if (isFATCANoSelected)
                {
                    // The analytics event is posted before the save, whether or not the save then
                    // succeeds.
                    PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountFatcaSubmit", "Y");

                    await Task.Run(async () => {

                        ResultEntity eNext = await PrinoMex.Current.Connection.SaveFatcaExistingCASA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, FatcaList);

                        if (eNext.IsError())
                        {
                            // On error the waiting sign is removed and the error dialog shown, and
                            // the page stays open.
                            Device.BeginInvokeOnMainThread(async () => {
                                FullWaitingSign.RemoveWaitingSign(this);
                                await ErrorUtils.ShowErrorDialog(this, eNext);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () => {
                                await Navigation.PushAsync(new NDIDExistingOpenAccountCusInfoPage());
                            });
                        }
                    
                    });
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", Info, StringResources.button_ok);
                }   
            }
            catch (Exception)
            { }
            finally
            {
                // Removes the waiting sign on every path, including after the warning alert.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back press, so the user leaves the page only
            // through BackButton_Clicked.
            return true;
        }
    }
}
