/*
 * Shows a full-screen notice about a rooted or jailbroken device. The title depends on the rooting
 * flag and the announcement text on the app's current language, and the back button cannot dismiss
 * the page. The constructor stores the announcement, flags and identifiers, builds the page and
 * inserts a checkbox, which the click handler reads later along with the stored fields. On Next
 * the handler records that the notice was shown today and reports a ticked checkbox to the server.
 * It then either routes into the walkthrough or login flow, or pops back and messages the previous
 * page about which announcement path to continue.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Login;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Notification
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JailBreakAlertPage : ContentPage
    {
        AnnouncementEntity announce;
        /// <summary>
        /// Picks the warning or notice title and is sent with the server report.
        /// </summary>
        private bool rooting;
        /// <summary>
        /// Chooses between forward navigation into walkthrough or login and popping back to the
        /// previous page.
        /// </summary>
        private bool walkthrough = false;
        private string _custidMd5;
        /// <summary>
        /// A non-blank value makes the handler send the returning message instead of the login one.
        /// </summary>
        private string _deviceguid;
        SyrorelCheckBox checkBox;

        public JailBreakAlertPage(AnnouncementEntity __announce, bool _isRooting, string custIdMd5, string deviceguid, bool returning = false, bool WalkthroughPage = false)
        {
            rooting = _isRooting;
            announce = __announce;
            _custidMd5 = custIdMd5;
            _deviceguid = deviceguid;

            walkthrough = WalkthroughPage;

            InitializeComponent();

            // Lets the XAML bind to this page's own members.
            BindingContext = this;


            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);


            /*grid and checkbox*/
            checkBox = new SyrorelCheckBox
            {
                AutomationId = "chk_checkbox"
            };

            // The checkbox goes into the first column of the first row of the layout grid.
            checkMainLayout.Children.Add(checkBox, 0, 0);

            if (returning)
            {
                // The layout is made visible only here; otherwise it keeps the visibility it
                // started with.
                checkMainLayout.IsVisible = true;
            }


            // A language other than "en" or "th" matches neither branch, so both labels keep their
            // initial text.
            if (PrinoMex.Current.Language == "en")
            {
                if (rooting)
                {
                    lblTitle.Text = StringResources.system_jailbreak_warning;
                }
                else
                {
                    lblTitle.Text = StringResources.system_jailbreak_notice;
                }

                // The trimmed English text is the first argument and the Thai text the second; the
                // "th" branch swaps these roles.
                lblDetail.Text = ExtentionStaticClass.GetValueOrDefault(ExtentionStaticClass.GetValueOrDefault(announce.AnnouncementEN, "").Trim(), ExtentionStaticClass.GetValueOrDefault(announce.AnnouncementTH, ""));
            }
            else if (PrinoMex.Current.Language == "th")
            {
                if (rooting)
                {
                    lblTitle.Text = StringResources.system_jailbreak_warning;
                }
                else
                {
                    lblTitle.Text = StringResources.system_jailbreak_notice;
                }

                lblDetail.Text = ExtentionStaticClass.GetValueOrDefault(ExtentionStaticClass.GetValueOrDefault(announce.AnnouncementTH, "").Trim(), ExtentionStaticClass.GetValueOrDefault(announce.AnnouncementEN, ""));
            }
        }

        /// <summary>
        /// Returning true cancels the default back navigation, so the user can leave only through
        /// the Next button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {

            return true;
        }

        /// <summary>
        /// This is an async void event handler. A failed server call comes back as an empty result
        /// and does not stop navigation. Any exception is swallowed, so no navigation happens and
        /// the user stays on the page.
        /// </summary>
        private async void buttonNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // When HasShownJailBreak is false, the || short-circuits, so DateOfJailBreak is
                // never read. Once it is true, a null date counts as a different day.
                // Either way, the flag and today's date are stored at most once per calendar day.
                if (!PrinoMex.Current.HasShownJailBreak || PrinoMex.Current.DateOfJailBreak?.Date != DateTime.Now.Date)
                {
                    PrinoMex.Current.HasShownJailBreak = true;
                    PrinoMex.Current.DateOfJailBreak = DateTime.Now.Date;
                }
                // Only a ticked box reaches the server; the call passes the rooting flag and the
                // box state, and its result is not used.
                if (checkBox.IsChecked)
                {
                    await PrinoMex.Current.Connection.GetJailBreakDisplay(null, _custidMd5, _deviceguid, rooting, checkBox.IsChecked, false, false);
                }
                if (walkthrough)
                {
                    // A user who has not yet seen the walkthrough is sent there first; otherwise
                    // the login page is chosen by whether the user is returning.
                    if (PrinoMex.Current.HasShownWalkThrough == false)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new Walkthrough.WalkthroughPage(), 1);
                        });
                    }
                    else
                    {
                        if (PrinoMex.Current.IsReturning())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new Login.LoginReturningPage(), 1);
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new Login.LoginPage(), 1);
                            });
                        }
                    }


                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The message is sent after the pop completes, so the page below receives
                        // it once it is back on top.
                        await NavigationUtils.PopPage(this);

                        // A device identifier marks a returning user, so the returning
                        // announcement path continues.
                        if (!string.IsNullOrWhiteSpace(_deviceguid))
                        {
                            MessagingCenter.Send<object>(this, "Set_IsShowAnnoucement_Returning");
                        }
                        else
                        {
                            MessagingCenter.Send<object>(this, "Set_IsShowAnnoucement_Login");
                        }
                    });
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens a fixed external address in the browser; this page stays on the navigation stack.
        /// </summary>
        private async void dalviroonline_Tapped(object sender, EventArgs e)
        {
            Uri uri = new Uri("http://www.bank.example/");
            await OpenBrowser(uri);
        }

        public async Task OpenBrowser(Uri uri)
        {
            // SystemPreferred uses the platform's in-app browser view where one is available.
            await Xamarin.Essentials.Browser.OpenAsync(uri, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
        }
    }
}
