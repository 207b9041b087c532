/*
 * Runs the FATCA questionnaire step of the flip registration flow. On first appearance it fetches
 * the question list from the server and adds one QuestionRow per question, split across two
 * sections. CheckPass turns the rows' pass state into a list of 0/1 answers and sets the FatcaPass
 * flag. The Agree handler copies those answers into MFAOInfo.MFAODetail, saves them to the server
 * and moves on to the account-selection page, passing along the four objects the constructor
 * received. Server calls run on background tasks, and control changes are sent back to the main
 * thread with Device.BeginInvokeOnMainThread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;

using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MFAO.MFFlip
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlipRegisterPage9Fatca : ContentPage
	{

        private bool _fatcaPass = false;
        /// <summary>
        /// Raises PropertyChanged on each set, so XAML bindings against this page, which is its own
        /// binding context, pick up the new value.
        /// </summary>
        public bool FatcaPass
        {
            get { return _fatcaPass; }
            set
            {
                _fatcaPass = value;
                OnPropertyChanged(nameof(FatcaPass));
            }
        }

        /// <summary>
        /// Sent as the transaction identifier with the saved details in AgreeButton_Clicked;
        /// nothing in this class changes it.
        /// </summary>
        private int TransesstionID = 11;
        /// <summary>
        /// Cleared by Loading once the form build is queued, so returning to this page does not
        /// fetch and add the questions a second time.
        /// </summary>
        bool IsFirstLoad { get; set; } = true;
        QuestionFATCAList FatcaQuestion;

        /// <summary>
        /// Holds one entry per question in display order, 0 for a passed answer and 1 otherwise;
        /// KeepInfoToEntity reads its first nine entries.
        /// </summary>
        List<int> fatcaAnswerList = new List<int>();
        public FlipInfoEntity MFAOInfo;
        public MasterDataList LOVData = new MasterDataList();
        public MFAOFullAddress FullAddress = new MFAOFullAddress();
        public AccountList AccountList;
        /// <summary>
        /// Stores the flow's shared objects so they can be handed unchanged to the next page after
        /// a successful save.
        /// </summary>
        public FlipRegisterPage9Fatca(FlipInfoEntity MFAOInfo,MasterDataList LOVData, MFAOFullAddress FullAddress,AccountList AccountList)
		{
            // In sim mode the parameter is overwritten before it is stored below, so the caller's
            // address is replaced by sample text, and that sample is what reaches the next page.
            if (PrinoMex.Current.Mode == "sim")
            {
                FullAddress = new MFAOFullAddress()
                {
                    FullAddressCurrent = "99/1 ถนนตัวอย่าง แขวงสมมติ เขตทดสอบ กรุงเทพ 10000",
                    FullAddressBenefits = "99/1 ถนนตัวอย่าง แขวงสมมติ เขตทดสอบ กรุงเทพ 10000",
                    FullAddressInIDCard = "99/1 ถนนตัวอย่าง แขวงสมมติ เขตทดสอบ กรุงเทพ 10000",
                    FullAddressWorking = "99/1 ถนนตัวอย่าง แขวงสมมติ เขตทดสอบ กรุงเทพ 10000",
                    FullAddressOther = "99/1 ถนนตัวอย่าง แขวงสมมติ เขตทดสอบ กรุงเทพ 10000"
                };
            }

            // Set before InitializeComponent so bindings start from the passing state until
            // CheckPass recomputes it.
            FatcaPass = true;
            InitializeComponent();
            this.BindingContext = this;

            NavigationPage.SetHasNavigationBar(this, false);

            this.MFAOInfo = MFAOInfo;
            this.FullAddress = FullAddress;
            this.LOVData = LOVData;
            this.AccountList = AccountList;
        }

        /// <summary>
        /// Any exception here, including one from the page-view post, is swallowed and the page
        /// still shows.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                PrinoMex.Current.PostPageView("UpgradeMfFatca", "UpgradeMf");

                if (IsFirstLoad)
                {
                    // Loading runs on a pool thread but only schedules the form build onto the
                    // main thread.
                    Task.Run(Loading);
                }

            }
            catch (Exception)
            {
            }
        }

        async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    // Cleared right after MainLoadForm returns, while the question fetch it
                    // started is still running.
                    IsFirstLoad = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }




        /// <summary>
        /// Starts the fetch and returns at once; rows appear later, when the main-thread callback
        /// runs.
        /// </summary>
        private void MainLoadForm()
        {
            try
            {
                // The fetch runs off the UI thread, so its exceptions are caught inside the task,
                // where the waiting sign is removed and an error is shown.
                Task.Run(async () =>
                {
                    try
                    {
                    FullWaitingSign.ShowWaitingSign(this);
                    FatcaQuestion = await PrinoMex.Current.Connection.FlipGetFatcaQuestion();

                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                        // The first three questions always go to Section1 and the rest to
                        // Section2. A server list with fewer than three entries throws inside this
                        // callback and is handled by its own catch.
                        FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[0]));
                        FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[1]));
                        FatcaAssessmentSection1.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[2]));

                        // Example: nine questions give three rows in Section1 and six in Section2,
                        // matching the A1–A3 and B1–B6 fields in KeepInfoToEntity.
                        for (int i = 3; i < FatcaQuestion.QuestionsFATCA.Count; i++)
                        {
                            FatcaAssessmentSection2.Children.Add(new QuestionRow(this, QuestionRow.QuestionStyle.Fatca, FatcaQuestion.QuestionsFATCA[i]));
                        }
                        }
                        catch (Exception)
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                        }

                    });

                    // These zero entries are appended to whatever the list already holds and are
                    // added alongside the row-building callback; CheckPass later replaces the
                    // whole list rather than editing it.
                    for (int countFatca = 0; countFatca < FatcaQuestion.QuestionsFATCA.Count; countFatca++)
                    {
                        fatcaAnswerList.Add(0);
                    }


                    FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                        });
                    }
                });
            }
            catch (Exception)
            {
                // Reached only if starting the task itself fails; errors from the fetch are
                // handled inside the task.
                FullWaitingSign.RemoveWaitingSign(this);
                DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
            }
        }

        // Event
        private void AgreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("ApplyMf", "ClickUpgradeMfFatcaNext", "Y");
                // Disabled before any work so a second tap cannot submit again while the save is
                // running; each exit path below enables it again.
                AgreeButton.IsEnabled = false;

                // Copies the answers into MFAODetail synchronously, before the background save
                // reads that object.
                KeepInfoToEntity();

                Task.Run(async () =>
                {
                    try
                    {
                    FullWaitingSign.ShowWaitingSign(this);

                    // Sends the whole MFAODetail, not just the answers, under TransesstionID.
                    var transestionResult = await PrinoMex.Current.Connection.FlipKeepInfoToTemp(TransesstionID, MFAOInfo.MFAODetail);

                    FullWaitingSign.RemoveWaitingSign(this);

                    // success
                    if (transestionResult.Result)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The next page gets the same four objects this page was built with,
                            // so details gathered so far carry forward.
                            await NavigationUtils.PushPageWithoutTabBar(this, new FlipRegisterPage10SelectAccount(
                                MFAOInfo
                                ,LOVData
                                ,FullAddress
                                ,AccountList
                            ));
                            FullWaitingSign.RemoveWaitingSign(this);
                            // Removing this page after the push takes the questionnaire out of the
                            // back stack.
                            Navigation.RemovePage(this);
                        });
                    }
                    // Confirm error to check state
                    else
                    {
                        // it have to have error page
                        if (transestionResult.IsUnsuccessPage == true)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The error page gets the server's message plus a fixed unsuccess
                                // text, and this page stays on the stack beneath it.
                                await NavigationUtils.PushPageWithoutTabBar(this, new MFAOErrorPage(
                                    transestionResult.ErrorMessage
                                    , MFAOResources.flip_message_unsuccess
                                    , null
                                ));
                            });
                        }
                        // show popup error handle
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                            });
                        }
                    }

                    // Queued after every result that did not throw, success included, so the
                    // button is enabled again even after navigation.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        AgreeButton.IsEnabled = true;
                    });
                    }
                    catch (Exception)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            FullWaitingSign.RemoveWaitingSign(this);
                            AgreeButton.IsEnabled = true;
                            await DisplayAlert(RegisterResources.ErrorAlertMessage, MFAOResources.Error_TranSessionState, RegisterResources.OK);
                        });
                    }

                });
            }
            catch (Exception)
            {
                // Reached only by failures before the task starts, when the waiting sign has not
                // yet been shown.
                AgreeButton.IsEnabled = true;
            }
        }

        private void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyMf", "ClickUpgradeMfFatcaBack", "Y");
            // Unlike BackButton_Clicked, this path posts an analytics event before popping.
            NavigationUtils.PopPage(this);
        }



        // Function
        public void CheckPass()
        {
            try
            {
                // A fresh list is built on each call, so answers follow the current rows: Section1
                // rows first, then Section2, each in child order.
                fatcaAnswerList = new List<int>();

                int cc = 0;
                for (int countFatca1 = 0; countFatca1 < FatcaAssessmentSection1.Children.Count; countFatca1++)
                {
                    // The cast throws if a child is not a QuestionRow; the empty catch then leaves
                    // FatcaPass unchanged and the list only partly rebuilt.
                    if (((QuestionRow)FatcaAssessmentSection1.Children[countFatca1]).IsFatcaPass == true)
                    {
                        cc++;
                        fatcaAnswerList.Add(0);
                    }
                    else
                    {
                        fatcaAnswerList.Add(1);
                    }
                }

                for (int countFatca2 = 0; countFatca2 < FatcaAssessmentSection2.Children.Count; countFatca2++)
                {
                    if (((QuestionRow)FatcaAssessmentSection2.Children[countFatca2]).IsFatcaPass == true)
                    {
                        cc++;
                        fatcaAnswerList.Add(0);
                    }
                    else
                    {
                        fatcaAnswerList.Add(1);
                    }
                }

                // FatcaPass is true only when every row passes. Example: nine rows with eight
                // passing give cc 8, not 9, so FatcaPass turns false and the list holds a single
                // 1. With no rows both sides are 0 and it is true.
                if (cc == FatcaAssessmentSection1.Children.Count + FatcaAssessmentSection2.Children.Count)
                {
                    FatcaPass = true;
                }
                else
                {
                    FatcaPass = false;
                }
            }
            catch (Exception)
            {
            }

        }


        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // Pops without posting any analytics event.
            NavigationUtils.PopPage(this);
        }

        private void KeepInfoToEntity()
        {
            try
            {
                // Fixed mapping: entries 0–2 go to the A fields and 3–8 to the B fields. With a
                // shorter list the first missing index throws, so earlier fields are set and the
                // rest keep their prior values; for example, seven entries set A1 through B4 and
                // leave B5 and B6 untouched.
                MFAOInfo.MFAODetail.FatcaAnsA1 = fatcaAnswerList[0];
                MFAOInfo.MFAODetail.FatcaAnsA2 = fatcaAnswerList[1];
                MFAOInfo.MFAODetail.FatcaAnsA3 = fatcaAnswerList[2];
                MFAOInfo.MFAODetail.FatcaAnsB1 = fatcaAnswerList[3];
                MFAOInfo.MFAODetail.FatcaAnsB2 = fatcaAnswerList[4];
                MFAOInfo.MFAODetail.FatcaAnsB3 = fatcaAnswerList[5];
                MFAOInfo.MFAODetail.FatcaAnsB4 = fatcaAnswerList[6];
                MFAOInfo.MFAODetail.FatcaAnsB5 = fatcaAnswerList[7];
                MFAOInfo.MFAODetail.FatcaAnsB6 = fatcaAnswerList[8];
            }
            catch (Exception)
            {
            }
        }
    }
}
