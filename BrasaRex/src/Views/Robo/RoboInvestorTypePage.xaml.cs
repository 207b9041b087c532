/*
 * Shows an investor-type result page from a robo-advisor questionnaire and sends the user on to
 * the next step. The constructor stores the answer choices and the investor record it is given,
 * and BindingData copies that record's image, texts and button caption into bindable properties
 * before the page binds to itself. Tapping next fetches a possibility result for the investor type
 * off the UI thread. Depending on HasWealthPath, it either also fetches recommended options and
 * opens the recommendation page, or opens the wealth-path page, and failures end in an error
 * dialog.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboInvestorTypePage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable properties below; XAML reads them through the
        /// properties, never directly.
        /// </summary>
        ImageSource _imgInvestor;
        string _strInvestorDetail_1;
        string _strInvestorDetail_2;
        string _strInvestorDetail_3;
        string _strInvestorDetail_4;

        string _btnInvestorType;

        bool isinvsetorType_E { get; set; }


        /// <summary>
        /// Each setter raises OnPropertyChanged with a literal name that must match the property
        /// name used in the XAML bindings, so renaming a property means updating its string too.
        /// </summary>
        public ImageSource imgInvestor
        {
            get
            {
                return _imgInvestor;
            }

            set
            {
                _imgInvestor = value;
                this.OnPropertyChanged("imgInvestor");
            }
        }

        public string strInvestorDetail_1
        {
            get
            {
                return _strInvestorDetail_1;
            }

            set
            {
                _strInvestorDetail_1 = value;
                this.OnPropertyChanged("strInvestorDetail_1");
            }
        }

        public string strInvestorDetail_2
        {
            get
            {
                return _strInvestorDetail_2;
            }

            set
            {
                _strInvestorDetail_2 = value;
                this.OnPropertyChanged("strInvestorDetail_2");
            }
        }

        public string strInvestorDetail_3
        {
            get
            {
                return _strInvestorDetail_3;
            }

            set
            {
                _strInvestorDetail_3 = value;
                this.OnPropertyChanged("strInvestorDetail_3");
            }
        }

        public string strInvestorDetail_4
        {
            get
            {
                return _strInvestorDetail_4;
            }

            set
            {
                _strInvestorDetail_4 = value;
                this.OnPropertyChanged("strInvestorDetail_4");
            }
        }

        /// <summary>
        /// Caption is picked in BindingData: the investor-type caption when the record has a wealth
        /// path, the possibility caption otherwise.
        /// </summary>
        public string btnInvestorType
        {
            get
            {
                return _btnInvestorType;
            }

            set
            {
                _btnInvestorType = value;
                this.OnPropertyChanged("btnInvestorType");
            }
        }

        RoboFundList _fundList { get; set; } = new RoboFundList();
        AnswerChoiceList _answerChoiceList { get; set; } = new AnswerChoiceList();
        RoboSolutionList _roboSolutionList { get; set; } = new RoboSolutionList();

        /// <summary>
        /// The constructor overwrites this initializer and the answer-list one, so a null argument
        /// leaves the field null and BindingData then skips every property.
        /// </summary>
        RoboInvestorTypeEntity _roboInvestor { get; set; } = new RoboInvestorTypeEntity();


        public RoboInvestorTypePage(AnswerChoiceList answerChoiceList, RoboInvestorTypeEntity roboInvestor)
        {
            this._answerChoiceList = answerChoiceList;
            this._roboInvestor = roboInvestor;

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Properties are filled before BindingContext is assigned, so the first binding pass
            // already reads final values and the earlier change notifications have no listener
            // yet.
            BindingData();
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including when the user comes back after popping a pushed
            // page, so these events can be sent more than once per result.
            PrinoMex.Current.PostPageView("SmartAdvisorResult", "SmartAdvisor");
            PrinoMex.Current.SendAnalyticsEvent("SYROREL_SMART_ADVISOR", "SYROREL_SMART_ADVISOR_SUCCESS", "SYROREL_SMART_ADVISOR");
            PrinoMex.Current.SendFbAnalyticsEvent("fb_mobile_tutorial_completion", "SYROREL_SMART_ADVISOR_SUCCESS", "SYROREL_SMART_ADVISOR");
        }

        public void BindingData()
        {
            
            if (_roboInvestor != null)
            {
                btnInvestorType = (_roboInvestor.HasWealthPath) ? RoboResources.Robo_InvestorType_Btn : RoboResources.Robo_Possibility_btn;
                // The resource name is built from the type id, e.g. InvestortypeID 3 gives
                // "BrasaRex.Images.MutualFund.InvestorType_3.png", which must exist as an embedded
                // resource with exactly that name.
                var imgName = String.Format("BrasaRex.Images.MutualFund.InvestorType_{0}.png", _roboInvestor.InvestortypeID);
                imgInvestor = ImageSource.FromResource(imgName);

                // The language is upper-cased before comparing, so "th" and "TH" both pick the
                // Thai text; any other language falls back to English, and the same test repeats
                // for each of the four texts.
                strInvestorDetail_1 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboInvestor.InvestorTypeDescLongTH : _roboInvestor.InvestorTypeDescLongEN;
                strInvestorDetail_2 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboInvestor.InvestorTypeDescTH : _roboInvestor.InvestorTypeDescEN;
                strInvestorDetail_3 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboInvestor.InvestorTypeRecommendTH : _roboInvestor.InvestorTypeRecommendEN;
                strInvestorDetail_4 = PrinoMex.Current.Language.ToUpper() == "TH" ? _roboInvestor.ExpectReturnDescTH : _roboInvestor.ExpectReturnDescEN;
            }
        }

        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                PrinoMex.Current.PostEvent("SmartAdvisor", "ClickSmartAdvisorToGraph", "Y");

                // The body runs on a pool thread, so the try/catch around it never sees exceptions
                // thrown inside; the body handles its own faults, shows the message and removes
                // the waiting sign.
                Task.Run(async () =>
                {
                    try
                    {
                    // Shown from the pool thread before the first network call so the user sees
                    // progress during both requests.
                    FullWaitingSign.ShowWaitingSign(this);

                    // The possibility result is fetched on both branches: its error state decides
                    // whether to navigate, and its goal, year, PV and PMT values feed the
                    // recommendation request.
                    var roboWealthPath = await PrinoMex.Current.Connection.GetPossibility(_roboInvestor.InvestortypeID);
                    var solutionList = new RoboSolutionList();

                    if (!_roboInvestor.HasWealthPath)
                    {
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.RECOMMEND_SOLUTION);

                        // Goal, PV and PMT are cast to int, so a fractional value such as 1500.75
                        // is truncated to 1500 before it is sent.
                        solutionList = await PrinoMex.Current.Connection.GetRecommendOption(_answerChoiceList, (int)roboWealthPath.goalVal, roboWealthPath.wealthPathYear, (int)roboWealthPath.wealthPathPV, (int)roboWealthPath.wealthPathPMT);
                    }
                    else
                    {
                        await PrinoMex.Current.Connection.AddLogActivity(ActType.ACCESS, PageCode.POSSIBILITY);
                    }
                    
                    // Page pushes and dialogs must run on the main thread, so the result handling
                    // is queued there instead of running on the pool thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Only the possibility result's error state is checked here; solutionList
                        // is passed on as returned, or empty when a wealth path exists.
                        if (!roboWealthPath.IsError())
                        {
                            if (!_roboInvestor.HasWealthPath)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboRecommendSolutionPage_New(solutionList));
                            }
                            else
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new RoboWealthPath_New(roboWealthPath, _roboInvestor, _answerChoiceList));
                            }
                        }
                        else
                        {
                           await ErrorUtils.ShowErrorDialog(this, roboWealthPath);
                        }
                    });

                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the awaited calls are marshalled to the main thread so
                        // the dialog can be shown there.
                        Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                    }
                    finally
                    {
                        // Runs right after queuing the UI work, not after navigation finishes, and
                        // also when an awaited call above throws.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });

            }
            catch (Exception)
            {
            };
        }

        /// <summary>
        /// The navigation bar is hidden in the constructor, so this handler supplies the page's own
        /// way back.
        /// </summary>
        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
    }
}
