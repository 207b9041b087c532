/*
 * Shows the success screen after an OTP unlock and moves the user on from it. The constructor lays
 * out the title and instruction text to suit the screen width and binds the page to itself. The
 * Done button fetches an OTP reference through one of two connection calls, chosen by the flow
 * flag. On success it replaces this page with the page the supplied factory builds from the
 * result; on failure it shows an error and pops back. The hardware back button is ignored.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnlockOTPSuccessPage : ContentPage
    {
        /// <summary>
        /// Each setter raises change for its text and for the matching IsShow flag, so a title
        /// label hides when its text is blank.
        /// </summary>
        string titleLower;
        string titleUpper;
        string info;
        public string TitleUpper
        {
            get => titleUpper;
            set
            {
                titleUpper = value;
                OnPropertyChanged(nameof(TitleUpper));
                OnPropertyChanged(nameof(IsShowTitleUpper));
            }
        }

        public string TitleLower
        {
            get => titleLower;
            set
            {
                titleLower = value;
                OnPropertyChanged(nameof(TitleLower));
                OnPropertyChanged(nameof(IsShowTitleLower));
            }
        }

        public string Info {
            get => info;
            set
            {
                info = value;
                OnPropertyChanged(nameof(Info));
            }
        }

        /// <summary>
        /// Computed from the backing field on every read; the TitleUpper setter raises its change
        /// notice.
        /// </summary>
        public bool IsShowTitleUpper => !ExtentionStaticClass.IsNullOrWhiteSpace(titleUpper);
        public bool IsShowTitleLower => !ExtentionStaticClass.IsNullOrWhiteSpace(titleLower);

        private readonly Func<OTPEntity, Page> getNextPageFunc;
        private readonly bool isFlowUnauthen;

        public UnlockOTPSuccessPage(Func<OTPEntity, Page> getNextPageFunc, bool isFlowUnauthen)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            var title = BrasaRex.Resources.LoginResources.unlock_otp_successfully;
            var instruction = BrasaRex.Resources.LoginResources.unlock_otp_successfully_instruction;

            // A wide screen joins all lines with spaces, so "A\nB" becomes "A B". A narrow screen
            // puts "A" in the upper title and "B" in the lower one, drops any third line and keeps
            // the instruction's line breaks.
            if(DeviceInfo.Current.ScreenWidth > 380)
            {
                TitleUpper = MergeLine(title);
                Info = MergeLine(instruction);
            }
            else
            {
                var allTitle = title.SplitByNewLine();
                TitleUpper = allTitle.GetValueOrDefault(0);
                TitleLower = allTitle.GetValueOrDefault(1);
                Info = instruction;
            }
            // Set after the properties, so bindings pick up their current values.
            BindingContext = this;
            this.getNextPageFunc = getNextPageFunc;
            this.isFlowUnauthen = isFlowUnauthen;
        }

        /// <summary>
        /// Blocks repeated taps while a request is in flight.
        /// </summary>
        bool isBusy;
        private async void btnDone_Clicked(object sender, EventArgs e)
        {
            if (isBusy) return;
            isBusy = true;
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                OTPEntity result;
                if (isFlowUnauthen)
                {
                    // Task.Run keeps the connection call off the UI thread.
                    result = await Task.Run(() => PrinoMex.Current.Connection.GetOTPRefNo());
                }
                else
                {
                    result = await Task.Run(() => PrinoMex.Current.Connection.GetOTPRefNoAuthen());
                }

                if (result == null || result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                    await this.PopPage();
                }
                else
                {
                    await this.SafePushAndRemoveCurrentPage(getNextPageFunc.Invoke(result));
                }
            }
            catch (Exception) { }
                        
            // Reached after success or a caught exception, so the waiting sign is removed and taps
            // are allowed again.
            FullWaitingSign.RemoveWaitingSign(this);
            isBusy = false;
        }

        private string MergeLine(string lines)
        {
            var all = lines.SplitByNewLine();
            return string.Join(" ", all);
        }

        protected override bool OnBackButtonPressed()
        {
            // Consuming the press leaves Done as the only way off this page.
            return true;
        }
    }
}
