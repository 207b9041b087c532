using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;

namespace BrasaRex.Views.Overview
{
    /// <summary>
    /// Statement row that shows a fixed-height header and, on request, animates open to reveal a
    /// detail panel below the header; the expanded and animating flags below gate every transition.
    /// </summary>
    public class AccountStatementRow : AbsoluteLayout
	{
        private StatementEntity _statement;
        private AccountEntity _account;
        /// <summary>
        /// True only after an expand animation has finished, and false again once a collapse
        /// animation has finished.
        /// </summary>
        private Boolean expanded = false;
        /// <summary>
        /// Set while either height animation runs, so Expand and Collapse both refuse to start a
        /// second animation. The two commits share the handle name "collapse", and this flag keeps
        /// them from overlapping.
        /// </summary>
        private Boolean animating = false;
        private BoxView separatorLine;
        AccountStatementRowDetailView _detailView;

        /// <summary>
        /// Header heights in device units; credit card rows use the taller one to fit the extra
        /// date lines. The separator sits on the last unit of each header (y 78 or 96).
        /// </summary>
        private const double headerHeight = 79;
        private const double headerCreditCardHeight = 97;

        public AccountStatementRow(StatementEntity statement,AccountEntity account)
        {
            _statement = statement;
            _account = account;

            this.HeightRequest = headerHeight;
            this.BackgroundColor = Color.White;

            // Description fallback: the preferred language text is tried first, then the other
            // language, then the Mnemonic. For example, language "th" with an empty TranDetailTH
            // but a filled TranDetailEN shows the English text.
            string stmDesc;
            if (PrinoMex.Current.Language == "th")
            {
                stmDesc = statement.TranDetailTH;
                if (stmDesc.IsNullOrEmpty())
                {
                    stmDesc = statement.TranDetailEN;
                }
            }
            else
            {
                stmDesc = statement.TranDetailEN;
                if (stmDesc.IsNullOrEmpty())
                {
                    stmDesc = statement.TranDetailTH;
                }
            }

            if (stmDesc.IsNullOrEmpty())
            {
                stmDesc = statement.Mnemonic;
            }

            // N2 gives two decimals with group separators for the current culture. For example,
            // 1234.5 with AmountType "CR" becomes "+1,234.50", "DR" gives "-1,234.50", and any
            // other type gets no sign.
            String stmAmount = string.Format("{0:N2}", statement.TranAmount);
            String stmCurrency = "THB";
            String stmChannel = statement.TranChannel;
            String stmDateTime = statement.TranDateTime.ToDateStringFormat(0, false);


            // Only statements with this flag get the time appended to the date; the others show
            // the date alone.
            if (statement.IsApiFactoryStatement)
            {
                stmDateTime = stmDateTime + " " + statement.TranDateTime.ToTimeStringFormat(false, false);
            }

            if (statement.AmountType == "CR")
            {
                stmAmount = "+" + stmAmount;
            }
            else if (statement.AmountType == "DR")
            {
                stmAmount = "-" + stmAmount;
            }

            // One row 30 high. The description column takes whatever width the auto-sized amount
            // and currency columns leave, so long descriptions yield space rather than pushing the
            // amount off screen.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 30 },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                ColumnSpacing = 0,
                Margin = new Thickness(20, 0, 20, 0),
            };

            // Width is proportional (1 = full row width) while y and height stay absolute, placing
            // the grid 16 units below the top of the header.
            Children.Add(grid, new Rectangle(0, 16, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            var stmDescLabel = new CustomLabel
            {
                Text = stmDesc,
                IsEllipsize = true,
            };
            stmDescLabel.AutomationId = "lblStatementDetail";
            stmDescLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            grid.Children.Add(stmDescLabel, 0, 0);

            var stmAmountLabel = new Label
            {
                Text = stmAmount,
                Margin = new Thickness(8, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.End,
            };
            stmAmountLabel.AutomationId = "lblStatementAmount";
            stmAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBody");
            grid.Children.Add(stmAmountLabel, 1, 0);

            var stmCurrencyLabel = new Label
            {
                Text = stmCurrency,
                Margin = new Thickness(4, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.End,
            };
            stmCurrencyLabel.AutomationId = "lblStatementCurrency";
            stmCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            grid.Children.Add(stmCurrencyLabel, 2, 0);

            // Credit card rows replace the single date/channel line with separate transaction and
            // post date lines plus an installment link, and use the taller header.
            if (account.AccType == AccountType.CreditCard)
            {
                this.HeightRequest = headerCreditCardHeight;

                string transDate = statement.TranDateTime.ToDateStringFormat2();
                string postDate = statement.PostDateTime.ToDateStringFormat2();

                var labelTransactionDate = new Label
                {
                    Text = OverviewResources.detail_label_transaction_date + transDate,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    Margin = new Thickness(20, 0, 20, 0),
                };
                labelTransactionDate.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                this.Children.Add(labelTransactionDate, new Rectangle(0, 44, 1, 20), AbsoluteLayoutFlags.WidthProportional);

                var labelPostDate = new Label
                {
                    Text = OverviewResources.detail_label_post_day + postDate,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    Margin = new Thickness(20, 0, 0, 0),
                };
                labelPostDate.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                // The post date gets the left 70% of the width, leaving the right 30% for the
                // installment label placed at nearly the same height.
                this.Children.Add(labelPostDate, new Rectangle(0, 60, 0.7, 20), AbsoluteLayoutFlags.WidthProportional);


                var labelForInstallment = new Label
                {
                    Text = OverviewResources.detail_label_for_installment,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    Margin = new Thickness(0, 0, 20, 0),
                    HorizontalTextAlignment = TextAlignment.End
                };
                labelForInstallment.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigation");
                var labelForInstallmentTapGestureRecognizer = new TapGestureRecognizer();
                labelForInstallmentTapGestureRecognizer.Tapped +=
                    ForInstallmentAction_Tapped;
                labelForInstallment.GestureRecognizers.Add(labelForInstallmentTapGestureRecognizer);
                // The installment label is laid out for every credit card row but shown only when
                // the statement is a plan installment.
                labelForInstallment.IsVisible = statement.IsPlanInstallment;
                // With XProportional, x = 1 aligns the label's right edge with the row's right
                // edge.
                this.Children.Add(labelForInstallment, new Rectangle(1, 61, 0.3, 20), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.XProportional);
            }
            else
            {
                var stmDateTimeLabel = new Label
                {
                    Text = stmDateTime,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                    Margin = new Thickness(20, 0, 0, 0),
                };
                stmDateTimeLabel.AutomationId = "lblStatementDateTime";
                stmDateTimeLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                // Date on the left half and channel on the right half share the same line at y 45.
                this.Children.Add(stmDateTimeLabel, new Rectangle(0, 45, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

                var stmChannelLabel = new Label
                {
                    Text = stmChannel,
                    TextColor = (Color)Application.Current.Resources["PinkishGrayColor"],
                    Margin = new Thickness(0, 0, 20, 0),
                    HorizontalTextAlignment = TextAlignment.End
                };
                stmChannelLabel.AutomationId = "lblStatementChannel";
                stmChannelLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
                this.Children.Add(stmChannelLabel, new Rectangle(1, 45, 0.5, 20), AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.XProportional);
            }

            separatorLine = new BoxView
            {
                Color = (Color)Application.Current.Resources["WhiteColor"]
            };

            // The separator starts at x = 20 so it is inset like the text. Its y is the last unit
            // of the header height chosen above.
            if (account.AccType == AccountType.CreditCard)
            {
                this.Children.Add(separatorLine, new Rectangle(20, 96, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            }
            else
            {
                this.Children.Add(separatorLine, new Rectangle(20, 78, 1, 1), AbsoluteLayoutFlags.WidthProportional);
            }
        }

        /// <summary>
        /// Toggle passes no scroll view, so expanding through it never scrolls the row into view.
        /// </summary>
        public void Toggle() {
            if (expanded) {
                Collapse();
            } else {
                Expand();
            }
        }

        public Boolean IsExpanded {
            get {
                return expanded;
            }
        }

        /// <summary>
        /// MainScrollView is optional; when given, the row is scrolled toward the middle of it
        /// after the expand animation finishes.
        /// </summary>
        public void Expand(ScrollView MainScrollView = null)
        {
            // Guards run in this order: statements without expandable content are rejected first,
            // then rows already expanded, then rows mid-animation.
            if (!IsStatmentCanExpand())
            {
                return;
            }

            if (expanded) {
                return;
            }

            if (animating) {
                return;
            }

            animating = true;

            // Shifting the separator 20 units left lines it up with the left edge while the row is
            // expanded; Collapse moves it back.
            separatorLine.TranslateTo(-20, 0, 250);

            // Collapse clears this field after removing the panel, so a new detail view is
            // normally built on each expand.
            if (_detailView == null) {
                _detailView = new AccountStatementRowDetailView(_statement, _account);
            }
            // Measuring at the current width with unbounded height yields the panel's natural
            // height. That height sets both the panel's bounds and the target row height.
            var detailSize = _detailView.Measure(Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);
            var height = detailSize.Request.Height;
            // The panel is placed at headerHeight, or at headerCreditCardHeight for credit cards,
            // matching the header that the target height below adds.
            Children.Add(_detailView, new Rectangle(0, _account.AccType == AccountType.CreditCard ? headerCreditCardHeight : headerHeight, 1, height), AbsoluteLayoutFlags.WidthProportional);

            // Target height is header plus panel. For example, a 120-unit panel gives 79 + 120 =
            // 199, or 97 + 120 = 217 for a credit card.
            double NewHeight = headerHeight + height;
            if (_account.AccType == AccountType.CreditCard)
            {
                NewHeight = headerCreditCardHeight + height;
            }

            // The animation drives HeightRequest linearly from the current rendered Height to the
            // target over 250 ms, at a 16 ms frame rate.
            Animation animation = new Animation(
                (double t) => { this.HeightRequest = t; }
                , Height
                , NewHeight
                , Easing.Linear);

            animation.Commit(this, "collapse", rate: 16, length: 250
                , easing: Easing.Linear
                , finished: new Action<double, bool>((double arg1, bool arg2) => {
                    // The state flags change only in the finished callback, so while the row grows
                    // it still reports itself as collapsed.
                    expanded = true;
                    animating = false;

                    if (MainScrollView != null) {
                        // The scroll offset aims to center the row's top in the viewport, clamped
                        // to the scrollable range. For example, Y 900 in a 600-high view gives
                        // 600; with content height 1000 the maximum is 400, so 400 is used.
                        double ybounds = this.Bounds.Y - (MainScrollView.Height / 2);
                        double ymax = MainScrollView.ContentSize.Height - MainScrollView.Height;
                        if (ybounds < 0)
                            ybounds = 0;
                        if (ybounds > ymax)
                            ybounds = ymax;

                        MainScrollView.ScrollToAsync(0, ybounds, true);
                    }

                }));
        }

        /// <summary>
        /// Collapse has no expandability check; it relies on the expanded flag, which only a
        /// successful Expand sets.
        /// </summary>
        public void Collapse() {
            if (!expanded) {
                return;
            }

            if (animating) {
                return;
            }

            animating = true;
            separatorLine.TranslateTo(0, 0, 250);
            // The collapse target is just the header height, so the detail panel, placed below the
            // header, is clipped away as the row shrinks.
            double NewHeight = headerHeight;
            if (_account.AccType == AccountType.CreditCard)
            {
                NewHeight = headerCreditCardHeight;
            }

            Animation animation = new Animation(
                (double t) => { this.HeightRequest = t; }
                , Height
                , NewHeight
                , Easing.Linear);

            animation.Commit(this, "collapse", rate: 16, length: 250
                , easing: Easing.Linear
                , finished: new Action<double, bool>((double arg1, bool arg2) => {
                    if (this._detailView != null) {
                        // Removing the panel is queued to the main thread. The flags below are
                        // reset at once, before that removal runs.
                        Device.BeginInvokeOnMainThread(() => {
                            Children.Remove(this._detailView);

                            this._detailView = null;
                        });
                    }
                    expanded = false;
                    animating = false;
                }));
        }

        void ForInstallmentAction_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Statements without the API flag can always expand. Flagged statements need a non-blank
        /// long description in the current language only, with no fallback to the other language.
        /// </summary>
        private Boolean IsStatmentCanExpand()
        {
            bool result = true;
            if (!_statement.IsApiFactoryStatement)
            {
                return result;
            }

            String stmLongDesc;
            if (PrinoMex.Current.Language == "th")
            {
                stmLongDesc = _statement.LongDescriptionTH;
            }
            else
            {
                stmLongDesc = _statement.LongDescriptionEN;
            }

            if (string.IsNullOrWhiteSpace(stmLongDesc))
            {
                return false;
            }

            return true;
        }
    }
}
