/*
 * Displays one loan statement entry as a fixed-height header row showing the title, a signed
 * amount, the date and the outstanding principal, each in THB. Expand builds a detail view on
 * demand, measures it at the row's current width and grows the row to fit. It also slides the
 * bottom separator to the left edge. Collapse shrinks the row back to its header height and
 * discards the detail view when the animation ends. Toggle picks between the two; the expanded and
 * animating flags make repeated or overlapping calls do nothing.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

using BrasaRex.DTO;

namespace BrasaRex.Views.Overview {
	public class LoanAccountStatementRow : AbsoluteLayout {
		StatementEntity _statement;
		AccountEntity _account;

		/// <summary>
		/// expanded changes only when an animation completes, and animating blocks any Expand or
		/// Collapse requested meanwhile.
		/// </summary>
		bool expanded;
        bool animating;

		/// <summary>
		/// Height of the collapsed row; the detail view is placed starting at this offset.
		/// </summary>
		const double headerHeight = 104.0;
		BoxView separatorLine;

		/// <summary>
		/// Created on the first Expand after each Collapse and dropped when collapsing finishes, so
		/// every expansion builds a new view from _statement and _account.
		/// </summary>
		AccountStatementRowDetailView _detailView;

		public LoanAccountStatementRow(StatementEntity statement, AccountEntity account) {
			_statement = statement;
			_account = account;

			// Header
			HeightRequest = headerHeight;
			BackgroundColor = Color.White;

			string title;
			// Any language other than "th" uses the English detail, and a blank detail gives an
			// empty title.
			if (PrinoMex.Current.Language == "th") {
				title = !string.IsNullOrWhiteSpace(statement.TranDetailTH) ? statement.TranDetailTH : "";
			} else {
				title = !string.IsNullOrWhiteSpace(statement.TranDetailEN) ? statement.TranDetailEN : "";
			}
			// N2 here uses the current culture. With TranAmount 1500 this gives "1,500.00", which
			// becomes "+1,500.00" for CR and "-1,500.00" for DR; any other AmountType stays
			// unsigned.
			string amount = String.Format("{0:N2}", statement.TranAmount);
			string currency = "THB";

			string outstanding = string.Format("{0:N2}", statement.OutsPrincipal);
			string dateString = statement.TranDateTime.ToDateStringFormat(0, false);


			if (statement.AmountType == "CR") {
				amount = "+" + amount;
			} else if (statement.AmountType == "DR") {
				amount = "-" + amount;
			}

			// Header Text
            Grid topicAndTotal = new Grid {
                RowDefinitions = {
					new RowDefinition { Height = new GridLength (30) }
				},
                ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto }
				},
                Margin = new Thickness(20, 0, 45, 0)
            };
            Label topicLabel = new CustomLabel() {
                Text = title,
                IsEllipsize = true
            };
            topicLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            Label totalAmountLabel = new Label {
                Text = amount,
                HorizontalTextAlignment = TextAlignment.End
            };
            totalAmountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            topicAndTotal.Children.Add(topicLabel, 0, 0);
            topicAndTotal.Children.Add(totalAmountLabel, 1, 0);
            Children.Add(topicAndTotal, new Rectangle(0, 16, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            Label currencyLabel = new Label {
                Text = currency,
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            currencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            // With X proportional at 1 and half the width, the box fills the right half. The
            // right-aligned currency then sits 20 from the edge, beside amounts that keep a 45
            // margin.
            Children.Add(currencyLabel, new Rectangle(1, 20, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            
            Label dateLabel = new Label {
                Text = dateString,
                TextColor = (Color)Application.Current.Resources[ "BrownishGrayColor" ],
                Margin = new Thickness(20, 0, 0, 0)
            };
            dateLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            Children.Add(dateLabel, new Rectangle(0, 45, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

            Label outstandingLabel = new Label {
                Text = OverviewResources.detail_outstanding_principle,
                TextColor = (Color)Application.Current.Resources[ "BrownishGrayColor" ],
                Margin = new Thickness(20, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            outstandingLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            Children.Add(outstandingLabel, new Rectangle(0, 70, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

            Label outstandingAmountLabel = new Label {
                Text = outstanding,
                Margin = new Thickness(0, 0, 45, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            outstandingAmountLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            Children.Add(outstandingAmountLabel, new Rectangle(1, 70, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            Label outstandingCurrencyLabel = new Label {
                Text = currency,
                Margin = new Thickness(0, 0, 20, 0),
                HorizontalTextAlignment = TextAlignment.End
            };
            outstandingCurrencyLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            Children.Add(outstandingCurrencyLabel, new Rectangle(1, 72, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // Separator
            separatorLine = new BoxView {
                Color = (Color)Application.Current.Resources[ "WhiteColor" ],
            };
            // Starts inset 20 from the left; Expand slides it to the left edge and Collapse slides
            // it back.
            this.Children.Add(separatorLine, new Rectangle(20, 103, 1, 1), AbsoluteLayoutFlags.WidthProportional);
        }

		/// <summary>
		/// Only picks the direction; the guards in Expand and Collapse drop the call while an
		/// animation runs.
		/// </summary>
		public void Toggle() {
            if (this.expanded)
                this.Collapse();
            else
                this.Expand();
        }

        public bool IsExpanded {
            get { return this.expanded; }
        }

        public void Expand() {
            if (this.expanded) return;
            if (this.animating) return;
            this.animating = true;

            // Runs over the same 250 ms as the height animation, so the separator moves while the
            // row resizes.
            this.separatorLine.TranslateTo(-20, 0, 250);

            if (this._detailView == null) {
                this._detailView = new AccountStatementRowDetailView(this._statement, this._account);
            }
            // Measured at the row's current width with unbounded height to get the detail's
            // natural height: a 150-high detail makes the row animate from 104 to 254.
            var request = this._detailView.Measure(this.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins);
            var detailHeight = request.Request.Height;
            
            this.Children.Add(this._detailView, new Rectangle(0, headerHeight, 1, detailHeight), AbsoluteLayoutFlags.WidthProportional);

            var height = headerHeight + detailHeight;

            // Animation
            Animation heightAnimation = new Animation((d) => {
                this.HeightRequest = d;
            }, this.Height, height);

            // expanded is set only in the finished callback, so IsExpanded stays false during the
            // animation.
            heightAnimation.Commit(this, "collapse", 16, 250, Easing.Linear, (act, tur) => {
                this.expanded = true;
                this.animating = false;
            });
        }

		public void Collapse() {
            if (!this.expanded) return;
            if (this.animating) return;
            this.animating = true;
            
            this.separatorLine.TranslateTo(0, 0, 250);

            Animation heightAnimation = new Animation((d) => {
                this.HeightRequest = d;
            }, this.Height, headerHeight);

            // The detail view stays in place while the height shrinks and is removed only once the
            // row is back to 104. Nulling it makes the next Expand build a new one.
            heightAnimation.Commit(this, "collapse", 16, 250, Easing.Linear, (act, tur) => {
				if (this._detailView != null) {
					this.Children.Remove(this._detailView);
					this._detailView = null;
				}
                this.expanded = false;
                this.animating = false;
            });
        }
	}
}
