/*
 * Shows an introduction carousel built from up to two welcome content entries in English or Thai.
 * When the next button is pressed, it loads the customer record and decides where to go from the
 * content's caseNo. The constructors turn the content list into Steps, which the XAML binds to
 * because the page is its own BindingContext. OnAppearing logs the visit and sends analytics on a
 * background task. btnNext_Clicked fetches the customer, then either loads the questionnaire and
 * opens its first page, or updates flags and opens the recommendation graph. Background work shows
 * a full-page waiting sign and queues UI changes through Device.BeginInvokeOnMainThread.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RoboWalkthroughPage : ContentPage
	{
        /// <summary>
        /// Welcome content passed in by the caller; its caseNo is used both for the activity log on
        /// appearing and for choosing the branch in the next-button handler.
        /// </summary>
        private RoboContentWelcomeList _robocontent = new RoboContentWelcomeList();
        /// <summary>
        /// Replaced in the click handler by the fetched customer's Investor, which may be null;
        /// cases 3 and 4 copy caseNo and DASHBOARD_FLAG onto it.
        /// </summary>
        private RoboEntity _robo = new RoboEntity();
        private RoboCustomerEntity _custrobo = new RoboCustomerEntity();
        /// <summary>
        /// Stays null when the content list is null or empty, otherwise holds one or two steps.
        /// </summary>
        public List<WalkthroughStep> Steps { get; set; }

        /// <summary>
        /// This variant keeps the given customer record, always leaves the second header empty, and
        /// never sets isVisibleTitle2, so it keeps its default.
        /// </summary>
        public RoboWalkthroughPage (RoboContentWelcomeList robocontent,RoboCustomerEntity custrobo)
		{
            _custrobo = custrobo;
            _robocontent = robocontent;
            string btnText = "";
            if(robocontent != null && robocontent.ContentWelcome != null && robocontent.ContentWelcome.Count > 0)
            {
                // Any language other than "en", compared case-insensitively, falls through to the
                // Thai fields; the button text comes only from the first entry.
                btnText = PrinoMex.Current.Language.ToLower() == "en" ? robocontent.ContentWelcome[0].BUTTON_EN : robocontent.ContentWelcome[0].BUTTON_TH;
                Steps = new List<WalkthroughStep>();
                // i runs from 1 to 2 and indexes entry i-1, so only the first two entries become
                // steps. With one entry there is a single step using introIcon.png; with three
                // entries the third is ignored.
                for (int i = 1;i <= 2; i++)
                {
                    if (_robocontent.ContentWelcome.Count >= i)
                    {
                        WalkthroughStep _step = new WalkthroughStep();
                        // Step 1 gets introIcon.png and step 2 gets introIcon2.png, both loaded as
                        // embedded resources.
                        string imgname = (i == 2 ? "BrasaRex.Images.Common.introIcon2.png" : "BrasaRex.Images.Common.introIcon.png");
                        _step.Source = ImageSource.FromResource(imgname);
                        _step.TitleText = PrinoMex.Current.Language.ToLower() == "en" ? _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_EN : _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_TH;
                        _step.Title2Text = "";
                        _step.DescriptionText = PrinoMex.Current.Language.ToLower() == "en" ? _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_BODY_EN : _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_BODY_TH;
                        Steps.Add(_step);
                    }
                }
            }
            
			// Steps is a plain property with no change notification, so it is fully built before
			// BindingContext is assigned at the end and the binding reads the finished list.
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            // btnNext only exists after InitializeComponent, so the text is applied here rather
            // than where it was computed.
            btnNext.Text = btnText;
			BindingContext = this;
		}
        /// <summary>
        /// Without a customer record, _custrobo stays a blank entity until the click handler
        /// replaces it with fetched data.
        /// </summary>
        public RoboWalkthroughPage(RoboContentWelcomeList robocontent)
        {
            _robocontent = robocontent;
            string btnText = "";
            if (robocontent != null && robocontent.ContentWelcome != null && robocontent.ContentWelcome.Count > 0)
            {
                btnText = PrinoMex.Current.Language.ToLower() == "en" ? robocontent.ContentWelcome[0].BUTTON_EN : robocontent.ContentWelcome[0].BUTTON_TH;
                Steps = new List<WalkthroughStep>();
                for (int i = 1; i <= 2; i++)
                {
                    if (_robocontent.ContentWelcome.Count >= i)
                    {
                        WalkthroughStep _step = new WalkthroughStep();
                        string imgname = (i == 2 ? "BrasaRex.Images.Common.introIcon2.png" : "BrasaRex.Images.Common.introIcon.png");
                        _step.Source = ImageSource.FromResource(imgname);
                        _step.TitleText = PrinoMex.Current.Language.ToLower() == "en" ? _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_EN : _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_TH;
                        _step.Title2Text = PrinoMex.Current.Language.ToLower() == "en" ? _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_EN2 : _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_TH2;
                        _step.DescriptionText = PrinoMex.Current.Language.ToLower() == "en" ? _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_BODY_EN : _robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_BODY_TH;
                        // The second header is shown only when both the Thai and English versions
                        // are non-empty, whichever language is current.
                        _step.isVisibleTitle2 = !string.IsNullOrEmpty(_robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_TH2) && !string.IsNullOrEmpty(_robocontent.ContentWelcome[i - 1].CONTENT_WELCOME_HEADER_EN2);
                        Steps.Add(_step);
                    }
                }
            }

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            btnNext.Text = btnText;
            BindingContext = this;
        }
        /// <summary>
        /// Position 0 shows Bullet1 and position 1 shows Bullet2, matching the two-step limit; any
        /// other position hides both.
        /// </summary>
        public void CarouselView_ItemSelected(object sender, EventArgs e)
        {
            var carousel = sender as CarouselView;
            Bullet1.IsVisible = (carousel.Position == 0);
            Bullet2.IsVisible = (carousel.Position == 1);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The task is not awaited, so OnAppearing returns at once while logging and analytics
            // run in the background.
            Task.Run(async () => {
                // Any exception is caught and discarded, so the steps after the failing one,
                // including removal of the waiting sign and the analytics calls, do not run.
                try
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    if (_robocontent != null)
                    {
                        // The access is logged with the content's caseNo, and logging is skipped
                        // entirely when no content was given.
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.PHILOSOPHY, _robocontent.caseNo);
                    }
					FullWaitingSign.RemoveWaitingSign(this);
					PrinoMex.Current.PostPageView("SmartAdvisorIntroduction", "SmartAdvisor");
					PrinoMex.Current.SendAnalyticsEvent("SYROREL_SMART_ADVISOR", "SYROREL_SMART_ADVISOR_OPEN", "SYROREL_SMART_ADVISOR");
					PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_tutorial_completion", "SYROREL_SMART_ADVISOR_OPEN", "SYROREL_SMART_ADVISOR");
				}
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// Sends tracking events first, then does all loading and branching inside an awaited
        /// background task that ends in navigation or an error dialog.
        /// </summary>
        async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.EvdemexEvent("sadv.interest", "Smart Advisor", "", "Click next on product info page", DateTime.Now);
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorStartQuestionnaire", "Y");

                // Because this task is awaited, an exception thrown in its body outside the inner
                // try blocks reaches the outer catch of this handler.
                await Task.Run(async () => {
                    FullWaitingSign.ShowWaitingSign(this);
                    _custrobo = await PrinoMex.Current.Connection.GetCustomerData();
                    // The null-conditional access leaves _robo null when no customer record came
                    // back.
                    _robo = _custrobo?.Investor;
                    if (_custrobo != null && !_custrobo.IsError()) 
                    {
                        // Cases 0 to 2 open the questionnaire, and cases 3 and 4 go to the
                        // dashboard graph; any other caseNo matches no case and the handler ends
                        // without navigating.
                        switch (_robocontent.caseNo)
                        {
                            
                            case 0:
                            case 1:
                            case 2:
                                QuestionList _quList = new QuestionList();
                                try
                                {
                                    // StartNew with an async lambda returns a Task<Task>, and
                                    // awaiting it yields the inner task. WaitAll then blocks until
                                    // the log call and the question fetch finish, so _quList is
                                    // filled before it is checked.
                                    Task taskCustSatisfy = await Task.Factory.StartNew(async () =>
                                    {
                                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.QUESTIONNAIR);
                                        _quList = await PrinoMex.Current.Connection.GetSMAQuestion(PrinoMex.Current.CustomerProfile.CustomerID);
                                    });
                                    Task.WaitAll(taskCustSatisfy);

                                    // An error result is shown in a dialog on the main thread, and
                                    // the handler returns with no navigation.
                                    if (_quList.IsError())
                                    {
                                        Device.BeginInvokeOnMainThread(async () => {
                                            FullWaitingSign.RemoveWaitingSign(this);
                                            await ErrorUtils.ShowErrorDialog(this, _quList);
                                           
                                        });
                                        return;
                                    }
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (_quList != null && _quList.Questions != null && _quList.Questions.Count > 0)
                                        {
                                            // The question whose PAGE_NO is 1 decides the page
                                            // type: ANSWER_TYPE "S" in any letter case opens the
                                            // select page, and any other value opens the normal
                                            // question page, both starting at "1".
                                            if (_quList.Questions.Find(x => x.PAGE_NO == 1).ANSWER_TYPE.ToUpper() == "S")
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new RoboQuestionSelectPage(_quList, "1", true), 1);
                                            }
                                            else
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new RoboQuestionPage(_quList, "1", true), 1);
                                            }
                                            
                                        }
                                    });

                                    // This runs right after the navigation is queued, not after it
                                    // completes.
                                    FullWaitingSign.RemoveWaitingSign(this);
                                }
                                catch (Exception)
                                {
                                    // A failure here only removes the waiting sign on the main
                                    // thread; no dialog is shown.
                                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));

                                }
                                break;
                            // Case 3 differs from case 4 only by calling UpdateCustAcknowledge
                            // before the dashboard check.
                            case 3:
                                _robo.caseNo = _robocontent.caseNo;
                                _robo.DASHBOARD_FLAG = _custrobo.DASHBOARD_FLAG;
                                await PrinoMex.Current.Connection.UpdateCustAcknowledge();
                                // When DASHBOARD_FLAG is false, only the waiting sign is removed
                                // and the page stays as it is.
                                if (_custrobo.DASHBOARD_FLAG)
                                {
                                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.DASHBOARD);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // The waiting sign is removed only after the graph page
                                        // has been pushed.
                                        await NavigationUtils.PushPageWithoutTabBar(this, new SMAGraphRecommed(_custrobo));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                                }
                                break;
                            // Same flow as case 3, but without the acknowledgement update.
                            case 4:
                                _robo.caseNo = _robocontent.caseNo;
                                _robo.DASHBOARD_FLAG = _custrobo.DASHBOARD_FLAG;

                                if (_custrobo.DASHBOARD_FLAG)
                                {
                                    await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.DASHBOARD);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushPageWithoutTabBar(this, new SMAGraphRecommed(_custrobo));
                                        FullWaitingSign.RemoveWaitingSign(this);
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(() => FullWaitingSign.RemoveWaitingSign(this));
                                }
                                break;
                        }
                    }
                    else
                    {
                        // This is reached when the customer data is null or reports an error. The
                        // dialog is given the customer result when one came back, else the welcome content.
                        Device.BeginInvokeOnMainThread(async () => {
                            FullWaitingSign.RemoveWaitingSign(this);
                            if (_custrobo != null)
                                await ErrorUtils.ShowErrorDialog(this, _custrobo);
                            else
                                await ErrorUtils.ShowErrorDialog(this, _robocontent);
                        });
                    }
                });
            }
            catch (Exception)
            {
                // The await in this handler resumes on the captured context, so this removal
                // follows any exception that escaped the background task.
                FullWaitingSign.RemoveWaitingSign(this);
                
            }
        }
    }
}
