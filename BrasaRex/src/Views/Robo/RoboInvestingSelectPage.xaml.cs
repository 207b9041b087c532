/*
 * Lets the user pick one of two investing options for a robo fund list. For the first option, the
 * user also enters an amount that must reach the list's minimum subscription before Next is
 * enabled. The page is its own binding context, so its choice flags and text properties raise
 * property-changed notices for the XAML to read. Tapping an option updates the flags through
 * SelectCase_1 and SelectCase_2, and the first option also animates the amount panel open or shut.
 * Next sends the amount and the fund list to ProportionInvestment on a background task, then on
 * the main thread either shows an error or opens the subscription page and removes this one.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Robo
{
    public partial class RoboInvestingSelectPage : ContentPage
    {
        /// <summary>
        /// Tracks whether the first option has opened the amount panel; it flips on each tap of
        /// that option while the option is not yet chosen.
        /// </summary>
        private bool isShow = false;
        private bool _IsChoose;
        private bool _IsNoneChoose;

        private bool _IsChooseCase2;
        private bool _IsNoneChooseCase2;

        private string _txtAmount;
        private string _txtMin;

        public bool IsChoose
        {
            get => _IsChoose;
            set
            {
                _IsChoose = value;
                OnPropertyChanged(nameof(IsChoose));
            }
        }

        public bool IsNoneChoose
        {
            get => _IsNoneChoose;
            set
            {
                _IsNoneChoose = value;
                OnPropertyChanged(nameof(IsNoneChoose));
            }
        }

        public bool IsChooseCase2
        {
            get => _IsChooseCase2;
            set
            {
                _IsChooseCase2 = value;
                OnPropertyChanged(nameof(IsChooseCase2));
            }
        }

        public bool IsNoneChooseCase2
        {
            get => _IsNoneChooseCase2;
            set
            {
                _IsNoneChooseCase2 = value;
                OnPropertyChanged(nameof(IsNoneChooseCase2));
            }
        }

        public string txtAmount
        {
            get => _txtAmount;
            set
            {
                _txtAmount = value;
                OnPropertyChanged(nameof(txtAmount));
            }
        }

        public string txtMin
        {
            get => _txtMin;
            set
            {
                _txtMin = value;
                OnPropertyChanged(nameof(txtMin));
            }
        }

        private RoboFundList _fundList { get; set; } = new RoboFundList();
        public RoboInvestingSelectPage(RoboFundList robofundlist)
        {
            _fundList = robofundlist;
            // The minimum is rounded to whole units with midpoints away from zero, so 1500.5
            // becomes 1501, then shown with group separators ("N0"); a null minimum shows as 0.
            txtMin = string.Format(RoboResources.Robo_Inv_Select_Min, Math.Round(_fundList.sumMinSub.GetValueOrDefault(0), 0, MidpointRounding.AwayFromZero).ToString("N0"));
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The panel starts collapsed and neither option is chosen; BindingContext is set last,
            // so the bindings first read these starting values.
            Collapse(mainSendReq);
            IsNoneChoose = true;
            IsChoose = false;
            IsChooseCase2 = false;
            IsNoneChooseCase2 = true;
            BindingContext = this;
        }

        void CloseNavigationBar_Clicked(System.Object sender, System.EventArgs e)
        {
            Navigation.RemovePage(this);
        }

        void btnNext_Clicked(System.Object sender, System.EventArgs e)
        {
            _ = Task.Run(async () =>
            {
                try
                {
                    // Case2 is the default sent to the service; Case1 is used only when the first
                    // option is chosen at the moment Next is tapped.
                    _fundList.invesSelect = InvestingSelect.Case2;
                    if (IsChoose)
                    {
                        _fundList.invesSelect = InvestingSelect.Case1;
                    }
                    RoboFundList _fundListNew = new RoboFundList();
                    FullWaitingSign.ShowWaitingSign(this);
                    // An empty entry sends no amount; otherwise the text is parsed from the
                    // digits-only value that EntryAmount_TextChanged leaves behind.
                    decimal? amount = null;
                    if (!string.IsNullOrEmpty(txtAmount))
                    {
                        amount = decimal.Parse(txtAmount);
                    }

                    RoboFundList result = await PrinoMex.Current.Connection.ProportionInvestment(amount, _fundList);
                    _fundListNew = result;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (_fundListNew.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, _fundListNew);
                            return;
                        }
                        // The returned list gets the request's choice so that the mapped account
                        // entity and the subscription page both carry the selected option.
                        _fundListNew.invesSelect = _fundList.invesSelect;
                        AccountEntity _data = RoboUtil.MappingMFEntityToAccountEntity(_fundListNew);
                        await NavigationUtils.PushPageWithoutTabBar(this, new RoboInvestingSubscriptionPage(_data, _fundListNew));
                        // This page is removed after the next page is pushed, so going back skips
                        // the selection screen.
                        Navigation.RemovePage(this);
                    });
                    // The waiting sign is removed right after the main-thread work is queued, not
                    // after it finishes. Any exception also removes it and shows the error
                    // message.
                    FullWaitingSign.RemoveWaitingSign(this);
                }
                catch (Exception ex)
                {
                    // A failing parse or service call ends here; the dialog is posted to the main
                    // thread because this code runs on a background task.
                    FullWaitingSign.RemoveWaitingSign(this);
                    Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
                }
            });
        }

        void InvestingCase1_Tapped(System.Object sender, System.EventArgs e)
        {
            // Acts only while the first option is not chosen. When isShow turns true, the first
            // option is chosen, the second is cleared and the amount panel expands.
            if (!IsChoose)
            {
                isShow = !isShow;
                if (isShow)
                {
                    SelectCase_1(isShow);
                    SelectCase_2(false);
                    Expand(mainSendReq);

                }
                else
                {
                    SelectCase_1(isShow);
                    SelectCase_2(false);
                    Collapse(mainSendReq);
                }
            }
        }
        void InvestingCase2_Tapped(System.Object sender, System.EventArgs e)
        {
            // Choosing the second option first collapses the amount panel if the first option had
            // opened it, then marks the second option chosen and the first unchosen.
            if (!IsChooseCase2)
            {
                if (isShow)
                {
                    isShow = false;
                    SelectCase_1(!isShow);
                    Collapse(mainSendReq);
                }
                SelectCase_2(true);
                SelectCase_1(false);
            }
        }

        /// <summary>
        /// Keeps IsChoose and IsNoneChoose opposite; unlike SelectCase_2, it does not re-check the
        /// Next button.
        /// </summary>
        public void SelectCase_1(bool select)
        {
            IsNoneChoose = !select;
            IsChoose = select;
        }
        public void SelectCase_2(bool select)
        {
            IsNoneChooseCase2 = !select;
            IsChooseCase2 = select;
            EnableButton();
        }

        /// <summary>
        /// While true, Collapse and Expand return at once, so a new animation cannot start until
        /// the running one's finished callback clears the flag.
        /// </summary>
        bool animating;
        private void Collapse(StackLayout stack)
        {
            if (animating) return;
            animating = true;

            if (stack.Children.Count > 0)
            {
                // The height shrinks from the current rendered height to 0 while the opacity falls
                // from 1 to 0, both over the full 250 ms.
                var heightAnimation = new Animation(d => stack.HeightRequest = d, stack.Height, 0, Easing.Linear);
                var fadeAnimation = new Animation(d => stack.Opacity = 1 - d, 0, 1, Easing.Linear);
                var parentAnimation = new Animation();
                parentAnimation.Add(0, 1, heightAnimation);
                parentAnimation.Add(0, 1, fadeAnimation);
                parentAnimation.Commit(stack, "collapse", length: 250, easing: Easing.Linear, finished: (arg1, arg2) => animating = false);
            }
        }
        private void Expand(StackLayout stack)
        {
            if (animating) return;
            animating = true;

            if (stack.Children.Count > 0)
            {
                // The target height is the first child's height times the child count, with one
                // extra unit per line under enlarged font. For example, 3 children of height 40
                // with enlarged font give 41 * 3 = 123.
                double lineHeight = stack.Children[0].Height;
                if (PrinoMex.Current.EnlargeFont)
                    lineHeight = lineHeight + 1;

                var heightAnimation = new Animation(d => stack.HeightRequest = d, 0, lineHeight * stack.Children.Count, Easing.Linear);
                var fadeAnimation = new Animation(d => stack.Opacity = d, 0, 1, Easing.Linear);
                var parentAnimation = new Animation();
                parentAnimation.Add(0, 1, heightAnimation);
                parentAnimation.Add(0, 1, fadeAnimation);
                parentAnimation.Commit(stack, "collapse", length: 250, easing: Easing.Linear, finished: (arg1, arg2) => animating = false);
            }
        }

        void EnableButton()
        {
            // With the first option, Next needs an amount whose integer value reaches the minimum:
            // with a minimum of 1000, "1500" enables it and "900" does not. The second option
            // needs no amount.
            if ((IsChoose && txtAmount != null && int.Parse(txtAmount.GetValueOrDefault("0")) >= _fundList.sumMinSub.GetValueOrDefault(0)))
            {
                btnNext.IsEnabled = true;
            }
            else if (IsChooseCase2)
            {
                btnNext.IsEnabled = true;
            }
            else
            {
                btnNext.IsEnabled = false;
            }
        }
        /// <summary>
        /// Drops every character that is not 0–9 and writes the text back only when something was
        /// removed, so an already clean value is not reassigned.
        /// </summary>
        void EntryAmount_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in txtAmount)
            {
                if (c >= '0' && c <= '9')
                {
                    _ = builder.Append(c);
                }
            }
            string result = builder.ToString();
            if (txtAmount.Length != result.Length)
            {
                txtAmount = result;
            }
            // Re-checks the button on every edit so the minimum test follows the typed amount.
            EnableButton();
        }
    }
}
