/*
 * Shows the details of a partner's data request, taken from the DVPResultDataEntity passed to the
 * constructor, and lets the user accept, reject or cancel. The spans and the two bound text
 * properties are filled once, on first appearance. Accept and reject both go through
 * UpdateConsentStatus, which sends the status with PrinoMex.Current.DVPToken. Depending on the
 * returned entity, it then opens a result page, shows an error dialog, opens a review-data page or
 * calls DVPUtils.DVPVerifyFlow. Cancel calls DVPUtils.DVPClearData and replaces the navigation
 * stack with the main page.
 */
using System;
using BrasaRex.DTO.DVP;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DVP
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class DVPConsentPage : ContentPage
    {
        /// <summary>
        /// Set by UpdateDisplay so that later OnAppearing calls, for example after returning to
        /// this page, do not fill the spans again.
        /// </summary>
        private bool _dataLoaded;
        /// <summary>
        /// Plain auto-properties with no notification of their own; UpdateDisplay raises
        /// OnPropertyChanged by name after setting each one, so the XAML bindings pick up the new
        /// value.
        /// </summary>
        public string DVPMessage { get; set; }
        public string DVPMessageTitle { get; set; }

        /// <summary>
        /// The initializer is always replaced by the constructor argument; a null argument makes
        /// UpdateDisplay throw, which its catch swallows, leaving the spans unfilled.
        /// </summary>
        private DVPResultDataEntity dvpResultData = new DVPResultDataEntity ();

        public DVPConsentPage (DVPResultDataEntity dvpResultData)
        {
            this.dvpResultData = dvpResultData;
            InitializeComponent ();
            NavigationPage.SetHasNavigationBar (this, false);
            // The page is its own binding source, which is what lets bindings reach DVPMessage and
            // DVPMessageTitle.
            BindingContext = this;
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();

            if (!_dataLoaded)
            {
                UpdateDisplay ();
            }
        }

        private void UpdateDisplay ()
        {
            try
            {
                // Set before any work, so a failure further down still counts as loaded and is not
                // retried on the next appearance.
                _dataLoaded = true;

                string normalFontName, boldFontName;
                double fontSize = 13;
                // iOS takes the registered family name, while other platforms take the asset path
                // followed by '#' and the family name.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    normalFontName = "DalviroCondensed";
                    boldFontName = "DalviroCondensedBold";
                }
                else
                {
                    normalFontName = "Fonts/DalviroCondensed.ttf#DalviroCondensed";
                    boldFontName = "Fonts/DalviroCondensedBold.ttf#DalviroCondensedBold";
                }

                NameSpan.Text = dvpResultData.DVPFullName;
                NameSpan.FontFamily = boldFontName;
                NameSpan.FontSize = fontSize;

                CIDSpan.Text = dvpResultData.DVPCitizenID;
                CIDSpan.FontSize = fontSize;
                CIDSpan.FontFamily = boldFontName;

                DateSpan.Text = dvpResultData.DVPDateTime.ToDateTimeStringFormat (true, false);
                DateSpan.FontSize = fontSize;
                DateSpan.FontFamily = boldFontName;

                SYRORELNameSpan.FontSize = fontSize;
                SYRORELNameSpan.FontFamily = boldFontName;

                ListSpan.Text = dvpResultData.DVPServiceDetail;
                ListSpan.FontSize = fontSize;
                ListSpan.FontFamily = boldFontName;

                DVPNameSpan.Text = dvpResultData.DVPPartnerName;
                DVPNameSpan.FontSize = fontSize;
                DVPNameSpan.FontFamily = boldFontName;

                // The title is the resource text with the partner name appended directly, with no
                // separator added here.
                DVPMessageTitle = DVPResources.dvp_consent_rp_message + dvpResultData.DVPPartnerName;
                OnPropertyChanged ("DVPMessageTitle");
                DVPMessage = dvpResultData.DVPPartnerMessage;
                OnPropertyChanged ("DVPMessage");

                NameLabelSpan.FontSize = fontSize;
                NameLabelSpan.FontFamily = normalFontName;

                CIDLabelSpan.FontSize = fontSize;
                CIDLabelSpan.FontFamily = normalFontName;

                DateLabelSpan.FontSize = fontSize;
                DateLabelSpan.FontFamily = normalFontName;

                SYRORELLabelSpan.FontSize = fontSize;
                SYRORELLabelSpan.FontFamily = normalFontName;

                // Overrides the bold font set on SYRORELNameSpan above, so this span ends up in the
                // normal font.
                SYRORELNameSpan.FontSize = fontSize;
                SYRORELNameSpan.FontFamily = normalFontName;

                ListLabelSpan.FontSize = fontSize;
                ListLabelSpan.FontFamily = normalFontName;

                DVPLabelSpan.FontSize = fontSize;
                DVPLabelSpan.FontFamily = normalFontName;

                FinalLabelSpan.FontSize = fontSize;
                FinalLabelSpan.FontFamily = normalFontName;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The try only covers scheduling the work on the main thread; an exception thrown inside
        /// the async lambda is not caught by this catch.
        /// </summary>
        private void Cancel_Clicked (object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread (async () =>
                {
                    FullWaitingSign.ShowWaitingSign ((ContentPage) this);
                    DVPUtils.DVPClearData ();
                    await NavigationUtils.PushAndRemoveNavigationStack (this, NavigationUtils.CreateMainPage (), 0);
                    FullWaitingSign.RemoveWaitingSign ((ContentPage) this);        
                });
            }
            catch (Exception)
            {
            }
        }

        private void AcceptButton_Clicked (object sender, EventArgs e)
        {
            UpdateConsentStatus ("ACCEPT");
        }

        private void RejectButton_Clicked (object sender, EventArgs e)
        {
            UpdateConsentStatus ("REJECT");
        }

        /// <summary>
        /// Accept and reject differ only in the status string sent. Being async void, the method
        /// catches its own exceptions, since callers cannot await it.
        /// </summary>
        private async void UpdateConsentStatus (string consentStatus)
        {
            try
            {
                // Work runs only while a DVPConsentPage is on top of the stack. A tap arriving
                // after another page has been pushed does nothing. An empty stack gives index -1,
                // which throws into the catch.
                if (Navigation.NavigationStack [Navigation.NavigationStack.Count - 1] is DVPConsentPage)
                {
                    FullWaitingSign.ShowWaitingSign ((ContentPage) this);
                    DVPReviewDataEntity reviewDataEntity =
                        await PrinoMex.Current.Connection.DVPUpdateConsent (PrinoMex.Current.DVPToken, consentStatus);

                    // Stored on the shared PrinoMex.Current before the result is checked, so it is
                    // set on every branch below, including errors.
                    PrinoMex.Current.DVPPartnerName = dvpResultData.DVPPartnerName;

                    if (reviewDataEntity.IsError ())
                    {
                        // An error marked IsUnsuccessPage replaces the stack with a result page
                        // showing the message; any other error keeps this page and shows a dialog.
                        if (reviewDataEntity.IsUnsuccessPage == true)
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack (this,
                                new DVPResultPage (null, reviewDataEntity.ErrorMessage, false, null), 1);
                        }
                        else
                        {
                            await ErrorUtils.ShowErrorDialog (this, reviewDataEntity);
                        }
                    }
                    else if (reviewDataEntity.IsReviewDataFlag)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack (this,
                            new DVPReviewDataPage (reviewDataEntity, dvpResultData.DVPPartnerID), 1);
                    }
                    else
                    {
                        // With no error and no review flag, control passes to
                        // DVPUtils.DVPVerifyFlow without navigating from here.
                        DVPUtils.DVPVerifyFlow (true);
                    }

                    // Skipped when the call or a navigation throws; the catch below removes the
                    // waiting sign and shows the error in that case.
                    FullWaitingSign.RemoveWaitingSign ((ContentPage) this);
                }
            }
            catch (Exception ex)
            {
                // Also runs when the exception came before ShowWaitingSign, for example from the
                // stack check.
                FullWaitingSign.RemoveWaitingSign ((ContentPage) this);
                await ErrorUtils.ShowErrorDialog (this, ex);
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the page can only be left
        /// through its cancel, accept or reject actions.
        /// </summary>
        protected override bool OnBackButtonPressed ()
        {
            return true;
        }
    }
}
