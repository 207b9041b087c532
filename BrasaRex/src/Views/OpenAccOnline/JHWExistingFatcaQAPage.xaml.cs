/*
 * Loads the FATCA questions for the current transaction, shows one yes/no radio item per question
 * and saves the answers before moving on to the customer-info page. SetLayoutInitial fetches the
 * list off the UI thread, then builds the items on the main thread, putting type "1" questions in
 * CustomerStatusList and all others in MoreStatusList. StepListItem keeps every item in server
 * order, so NextButton_OnClicked can copy answers back into FatcaList by index. The form is
 * submitted only when every answer is false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.OpenAccOnline
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JHWExistingFatcaQAPage : ContentPage
    {
        /// <summary>
        /// Shown when the answer check in NextButton_OnClicked fails.
        /// </summary>
        private string Info = JHWResources.fatcaqa_warningmessage;
        /// <summary>
        /// Replaced by the server result on load, then filled with answers and sent back as the
        /// save payload.
        /// </summary>
        private OpenAccountFatcaList FatcaList = new OpenAccountFatcaList();
        /// <summary>
        /// Holds items in the same order as FatcaList.Fatcas, whichever container each item is
        /// shown in.
        /// </summary>
        private List<JHWExistingFatcaYesNoRadioPage> StepListItem = new List<JHWExistingFatcaYesNoRadioPage>();

        public JHWExistingFatcaQAPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private bool _loaded = false;
        protected override void OnAppearing()
        {
            // Builds the question list only on the first appearance, so returning to this page
            // does not add duplicate items; the page view is posted every time.
            if (!_loaded)
            {
                Task.Run(SetLayoutInitial);
                _loaded = true;
            }
            PrinoMex.Current.PostPageViewJadhai("JHInputFATCA","JHApplyAccount_ExistCust");
        }

        private async Task SetLayoutInitial()
        {
            var profile = PrinoMex.Current.CustomerProfile;
            var iKycId = Convert.ToInt32(PrinoMex.Current.JHWKycID);

            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                await Task.Run(async () =>
                {
                    FatcaList = await PrinoMex.Current.Connection.GetFatcaExistingCASAJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);

                    // The radio items are views, so they are created and added on the main thread.
                    Device.BeginInvokeOnMainThread(async () =>
                   {
                       if (FatcaList.IsError())
                           await ErrorUtils
                               .ShowErrorDialog(this, FatcaList);
                       else
                       {
                           int iStep = 0;
                           int iMore = 0;
                           // Each container has its own numbering: types "1", "2", "1" give
                           // headers "1.", "1." and "2." in the two lists.
                           for (int i = 0; i < FatcaList.Fatcas.Count; i++)
                           {
                               var Step = new JHWExistingFatcaYesNoRadioPage
                               {
                                   Header = FatcaList.Fatcas[i].QuestionDesc,
                                   Info = FatcaList.Fatcas[i].Description,
                                   Selected = FatcaList.Fatcas[i].Answer.Value,
                                   ID = FatcaList.Fatcas[i].QuestionID,
                                   Line = false
                               };

                               // The info icon is hidden when the question has no description.
                               if (string.IsNullOrEmpty(Step.Info))
                               {
                                   Step.HideInfoIcon();
                               }
                               if (FatcaList.Fatcas[i].QuestionType == "1")
                               {
                                   Step.Line = true;
                                   Step.Header = (++iStep) + ". " + Step.Header;
                                   // Both branches add to StepListItem in loop order, which keeps
                                   // index i of StepListItem matched to Fatcas[i].
                                   StepListItem.Add(Step);
                                   CustomerStatusList.Children.Add(Step);
                               }
                               else
                               {
                                   Step.Header = (++iMore) + ". " + Step.Header;
                                   StepListItem.Add(Step);
                                   MoreStatusList.Children.Add(Step);
                               }
                           }
                       }
                   });
                });

            }
            catch (Exception) { }

            FullWaitingSign.RemoveWaitingSign(this);
        }
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                bool isValid = true;
                // KycID is set only when one is stored; otherwise the value from the server result
                // stays.
                if(PrinoMex.Current.JHWKycID!=null)
                {
                    FatcaList.KycID = Convert.ToInt32 (PrinoMex.Current.JHWKycID);
                }
                // Copies answers by position, stopping at the shorter of the two lists.
                for (int i = 0; i < StepListItem.Count && i < FatcaList.Fatcas.Count; i++)
                {
                    FatcaList.Fatcas[i].Answer = StepListItem[i].Selected;
                }
               
                
                foreach (var Step in StepListItem)
                {
                    // The form passes only if every item is answered false and none has ID -1; one
                    // true answer shows the warning instead.
                    if (Step.Selected == false && Step.ID != -1)
                        continue;

                    isValid = false;
                    break;
                }
                if (isValid)
                {
                    PrinoMex.Current.PostEvent("DSavingAccountApplyNewAccount","ApplyNewAccountFatcaSubmit","Y");
                    await Task.Run(async () =>
                   {
                       var result = await PrinoMex.Current.Connection.SaveFatcaExistingCASAJHW(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID, FatcaList);
                       if (result.IsError())
                       {
                           // On a save error the sign is removed before the error dialog is
                           // awaited; the finally block removes it again.
                           FullWaitingSign.RemoveWaitingSign(this);
                           await ErrorUtils.ShowErrorDialog(this, result);
                       }
                       else
                       {
                           Device.BeginInvokeOnMainThread(async () =>
                          {
                              // Navigation is pushed on the main thread because this callback runs
                              // on a background thread.
                              await Navigation.PushAsync(new JHWExistingOpenAccountCusInfoPage());
                          });
                       }
                   });
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("", Info, StringResources.button_ok);
                }
            }
            catch (Exception err)
            { }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }
        private async void BackButton_Clicked(object sender, EventArgs eventArgs)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back button, so only BackButton_Clicked leaves
            // this page.
            return true;
        }
    }
}
