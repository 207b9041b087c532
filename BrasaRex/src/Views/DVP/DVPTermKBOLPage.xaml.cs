/*
 * Shows a terms page in a web view and records whether the user agrees or disagrees with it. On
 * first appearance it loads a language-specific HTML page from the server into the web view, and
 * ticking the checkbox is what enables the agree button. Agreeing sends the acceptance, then
 * re-checks the token and replaces this page with a consent page or an error result page.
 * Disagreeing sends a refusal, while closing sends nothing; both then clear the DVP data and
 * return to the main page. A full-screen waiting sign covers each action until its navigation
 * finishes.
 */
using System;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DVP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DVPTermKBOLPage : ContentPage
    {
        /// <summary>
        /// Setting the property raises a change notification, so a bound activity indicator follows
        /// this value.
        /// </summary>
        private bool _isActivityIndicatorRunning = false;
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }
        public bool IsCheckBox { get; set; }

        /// <summary>
        /// Becomes true once the web view URL has been assigned, so later OnAppearing calls, such
        /// as when returning to this page, do not reload it.
        /// </summary>
        private bool _dataLoaded;

        public DVPTermKBOLPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            BtnCheckBox.Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
            // The checkbox starts unticked, so the agree button starts disabled.
            IsCheckBox = false;
            UpdateAgreeButton(IsCheckBox);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_dataLoaded)
            {
                IsActivityIndicatorRunning = true;

                // The flag is only set when this posted action runs, not when OnAppearing returns.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the language code "th" selects the Thai page; any other value selects
                    // the English page.
                    var languageUrl = PrinoMex.Current.Language == "th" ? "/UA/resource/Images/DVP_KBOL_Term_TH.html" : "/UA/resource/Images/DVP_KBOL_Term_EN.html";

                    if (languageUrl != null)
                    {
                        // The parts are joined with no separator added, so each part must carry
                        // its own slashes; the relative path already starts with one.
                        var fileName = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.DeeplinkServicePath + languageUrl ;
                        MyWebView.Uri = fileName;
                    }
                    _dataLoaded = true;
                    return;
                });
            }
        }

        public void AgreeButton_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                // The try/catch around this call only covers posting the action; an exception
                // thrown inside the async lambda is not caught by it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    
                    // The second argument true records acceptance; DisagreeButton_Clicked sends
                    // false through the same call.
                    var acceptTermResult = await PrinoMex.Current.Connection.DVPAcceptTerm(PrinoMex.Current.DVPToken, true);

                    if (!acceptTermResult.IsError())
                    {
                        //call again DVPCheckValidToken for refresh PDPA status
                        var dvpCheckValidTokenResult = await PrinoMex.Current.Connection.DVPCheckValidToken(PrinoMex.Current.DVPToken);

                        if (!dvpCheckValidTokenResult.IsError())
                        {
                           
                            // This page is replaced rather than stacked, and the waiting sign is
                            // removed only after the navigation completes.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DVPConsentPage(dvpCheckValidTokenResult));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new DVPResultPage(null, dvpCheckValidTokenResult.ErrorMessage, false ));
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    else
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DVPResultPage(null, acceptTermResult.ErrorMessage, false));
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    return;
                });
            }
            catch (Exception)
            {
                return;
            }
        }

        public void DisagreeButton_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    // The result is not inspected, so the data is cleared and the app returns to
                    // the main page whether or not the refusal succeeded.
                    var disagreeTermResult = await PrinoMex.Current.Connection.DVPAcceptTerm(PrinoMex.Current.DVPToken,false);

                    // Clear DVP data
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    FullWaitingSign.RemoveWaitingSign(this);
                    return;
                });
            }
            catch (Exception)
            {
                return;
            }
        }

        public void CloseButton_Clicked(object sender, EventArgs eventArgs)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Same exit as disagreeing, but without sending anything to the server.
                    FullWaitingSign.ShowWaitingSign(this);
                    
                    // Clear DVP data
                    DVPUtils.DVPClearData();
                    await NavigationUtils.PushAndRemoveNavigationStack(this, NavigationUtils.CreateMainPage(), 0);
                    FullWaitingSign.RemoveWaitingSign(this);

                    return;
                });
            }
            catch (Exception)
            {
                return;
            }
        }



        void MyWebView_Navigated(object sender, EventArgs eventArgs)
        {
            // Fires when the web view finishes navigating, which turns off the indicator that
            // OnAppearing turned on.
            IsActivityIndicatorRunning = false;
        }

        protected void Handle_LoadingFinish(object sender, System.EventArgs e)
        {
            try
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception)
            {
            }
            finally
            {
                // The finally block repeats the removal, so it runs whether or not the call in the
                // try block threw.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        void OnCheckBoxClicked(object sender, EventArgs e)
        {
            try
            {
                // Each tap flips the state, swaps the checkbox image to match, and enables or
                // disables the agree button.
                IsCheckBox = !IsCheckBox;
                BtnCheckBox.Source = IsCheckBox ? ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png") : ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");

                UpdateAgreeButton(IsCheckBox);

            }
            catch (Exception)
            {
            }
        }

        private void UpdateAgreeButton(bool isActive)
        {
            AgreeButton.IsEnabled = isActive;
        }
    }


}
