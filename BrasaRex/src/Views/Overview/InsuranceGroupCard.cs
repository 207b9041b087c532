/*
 * Shows a collapsible card that lists a group of insurances under a header with their summed
 * coverage and count. The constructor builds everything once from the list it is given: a header,
 * one row per insurance stacked below it, and a footer with a dropdown icon that only shows while
 * the card is collapsed. A single tap recognizer on the header and footer switches between
 * Collapse and Expand. Each of these animates the card height, slides the footer and cross-fades
 * footer and rows. The private collapsed and animating flags sequence these animations, and
 * tapping a row raises InsuranceSelected with that row's entity.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using System.Globalization;

using BrasaRex.DTO;
using BrasaRex.Views.Custom;

using Xamarin.Forms;

namespace BrasaRex.Views.Overview {
    /// <summary>
    /// Carries the tapped entity to InsuranceSelected handlers; the parameterless constructor
    /// leaves Insurance null.
    /// </summary>
    public class InsuranceEventArgs : EventArgs {
        public InsuranceEntity Insurance { get; set; }

        public InsuranceEventArgs() : base() { }
        public InsuranceEventArgs(InsuranceEntity insurance) : this() {
            this.Insurance = insurance;
        }
    }

    public class InsuranceGroupCard : CustomFrame {
        AbsoluteLayout header;
        AbsoluteLayout insuranceLayout;
        AbsoluteLayout footerRow;
        /// <summary>
        /// Taken once from the list at construction and used for the expanded height, the row block
        /// size and the footer slide distance, so later changes to InsuranceList do not resize the
        /// card.
        /// </summary>
        int insuranceCount;

        public event EventHandler InsuranceSelected;

        string _group;

        /// <summary>
        /// Expanded height is headerHeight plus one insuranceRowHeight per row: three insurances
        /// give 72 + 3 × 70 = 282, while a collapsed card uses the fixed 103.
        /// </summary>
        const double headerHeight = 72.0, collapsedCardHeight = 103.0, insuranceRowHeight = 70.0, footerHeight = 32;
        public List<InsuranceEntity> InsuranceList { get; private set; }
        public string Group { get { return _group; } }

        /// <summary>
        /// collapsed only flips when an animation finishes, and while animating is set further taps
        /// are ignored, so a running 250 ms animation can't be reversed midway.
        /// </summary>
        bool collapsed;
        bool animating;

        public bool IsCollapsed { get { return collapsed; } }

        public InsuranceGroupCard(List<InsuranceEntity> insurances, bool collapsed) {
            this._group = "Insurance";

            this.InsuranceList = insurances;
            this.insuranceCount = insurances.Count;
            this.collapsed = collapsed;

            this.Padding = new Thickness(0);
            this.IsClippedToBounds = true;
            this.BackgroundColor = Color.FromHex("#F8F8F8");
            this.Margin = new Thickness(10, 0, 10, 10);
            this.HasShadow = false;
            this.BorderRadius = 6;

            AbsoluteLayout rootLayout = new AbsoluteLayout() {
                HeightRequest = collapsed ? collapsedCardHeight : headerHeight + insuranceRowHeight * insuranceCount
            };
            // Both resource keys end in the group name, which is fixed to "Insurance" above.
            string groupTitle = OverviewResources.ResourceManager.GetString("overview_group_name_" + this._group);
            string groupTotal = OverviewResources.ResourceManager.GetString("overview_group_total_" + this._group);

            // One pass counts every entry and adds up only the entries that have a coverage value;
            // entries without coverage count toward notAvailable and add nothing to the sum.
            decimal sum = 0.0m;
            int total = 0, notAvailable = 0, available = 0;

            foreach (InsuranceEntity insurance in insurances) {
                total++;
				if (insurance.coverage != null) {
					sum += insurance.coverage.Value;
					available++;
				} else
					notAvailable++;
            }

			this.header = new AbsoluteLayout() {
                BackgroundColor = Color.White,
                HeightRequest = (headerHeight + 1),
                IsClippedToBounds = true,
            };

            Grid subheader = new Grid() {
                RowDefinitions = {
					new RowDefinition () { Height = new GridLength (40) }
				},
                ColumnDefinitions = {
					new ColumnDefinition () { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition () { Width = GridLength.Auto },
					new ColumnDefinition () { Width = GridLength.Auto }
				},
                ColumnSpacing = 0,
                Margin = new Thickness(10, 0, 10, 0)
            };
            header.Children.Add(subheader, new Rectangle(0, 12, 1, 30), AbsoluteLayoutFlags.WidthProportional);

            Label currentAmountTopicLabel = new CustomLabel() {
                Text = groupTitle,
                IsEllipsize = true,
                AutomationId = "lbl_InsurerTopicMyacc_insurer",
            };
            currentAmountTopicLabel.SetDynamicResource(StyleProperty, "Style-Label-MainNumber");
            subheader.Children.Add(currentAmountTopicLabel, 0, 0);

            // With no covered entry the amount shows the not-available text rather than 0.00;
            // otherwise the sum is formatted with invariant N2, so coverages 1234.5 and 500 show
            // "1,734.50" whatever the device culture.
            Label currentAmountAmountLabel = new Label() {
                Text = available > 0 ? sum.ToString("N2", CultureInfo.InvariantCulture) : OverviewResources.overview_not_available,
                HorizontalTextAlignment = TextAlignment.End,
                AutomationId = "lbl_TotalAmtMyacc_insurer",
            };
            currentAmountAmountLabel.SetDynamicResource(StyleProperty, "Style-Label-MainNumber");
            subheader.Children.Add(currentAmountAmountLabel, 1, 0);

            Label currentAmountTHBLabel = new Label {
                Text = "THB",
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(4, 0, 0, 0)
            };
            currentAmountTHBLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            subheader.Children.Add(currentAmountTHBLabel, 2, 0);

            // The singular unit text is used only when total is exactly 1, so an empty list reads
            // "0" with the plural text.
            Label currentAmountUnitLabel = new Label {
                Text = total + " " + (total == 1 ? OverviewResources.overview_unit_insurance : OverviewResources.overview_unit_insurances),
                TextColor = (Color)Application.Current.Resources[ "GrayColor" ],
                Margin = new Thickness(10, 0, 0, 0),
                AutomationId = "lbl_CountInsureMyacc_insurer",
            };
            currentAmountUnitLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            header.Children.Add(currentAmountUnitLabel, new Rectangle(0, 44, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            Label totalCoverageLabel = new Label {
                Text = groupTotal,
                TextColor = (Color)Application.Current.Resources[ "GrayColor" ],
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 10, 0),
                AutomationId = "lbl_TotalCoverMyacc_insurer",
            };
            totalCoverageLabel.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
            // Shares the unit label's rectangle; one is start-aligned and this one end-aligned
            // with a right margin, so the two texts sit at opposite ends of the same line.
            header.Children.Add(totalCoverageLabel, new Rectangle(0, 44, 1, 20), AbsoluteLayoutFlags.WidthProportional);

            BoxView separator = new BoxView() {
                Color = (Color)Application.Current.Resources[ "GrayColor" ],
                Opacity = 0.84
            };
            header.Children.Add(separator, new Rectangle(0, 71, 1, 1), AbsoluteLayoutFlags.WidthProportional);

			this.footerRow = new AbsoluteLayout() {
                BackgroundColor = Color.White,
                Opacity = collapsed ? 1 : 0,
                IsVisible = collapsed
            };
            Image footerIcon = new Image {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown_yellow.png"),
                Aspect = Aspect.Fill,
                AutomationId = "btn_ExpandInsurerMyacc_insurer"
            };

            footerRow.Children.Add(footerIcon, new Rectangle(0.5, 0.5, 18, 18), AbsoluteLayoutFlags.PositionProportional);

			// Rows are built in both states; when collapsed they start fully transparent and fall
			// outside the 103-high card, which clips its bounds.
			this.insuranceLayout = new AbsoluteLayout() {
                Opacity = collapsed ? 0 : 1
            };
            for (int i = 0; i < insurances.Count; i++) {
                InsuranceEntity insurance = insurances[ i ];
                // The second argument is true for every row except the last, and the third is the
                // row's 1-based position.
                InsuranceRow row = new InsuranceRow(insurance, (i < (insurances.Count - 1)), i + 1);
                insuranceLayout.Children.Add(row, new Rectangle(0, insuranceRowHeight * i, 1, insuranceRowHeight), AbsoluteLayoutFlags.WidthProportional);
                // insurance is declared inside the loop body, so each tap command captures its own
                // entry rather than the last one.
                row.GestureRecognizers.Add(new TapGestureRecognizer {
                    Command = new Command(() => this.InsuranceSelected?.Invoke(this, new InsuranceEventArgs(insurance))
                )});
            }

            // Add order sets drawing order: the header is drawn over the rows and the footer over
            // both while it slides.
            rootLayout.Children.Add(insuranceLayout, new Rectangle(0, headerHeight, 1, insuranceRowHeight * this.insuranceCount), AbsoluteLayoutFlags.WidthProportional);
            rootLayout.Children.Add(header, new Rectangle(0, 0, 1, headerHeight), AbsoluteLayoutFlags.WidthProportional);
            // The footer's base position is directly under the header; Collapse and Expand move it
            // only through TranslationY.
            rootLayout.Children.Add(footerRow, new Rectangle(0, headerHeight, 1, footerHeight), AbsoluteLayoutFlags.WidthProportional);

            this.Content = rootLayout;

            // The same recognizer is attached to both header and footer, so tapping either one
            // toggles the card.
            TapGestureRecognizer toggleClick = new TapGestureRecognizer();
            toggleClick.Command = new Command(() => {
                if (this.collapsed)
                    Expand();
                else
                    Collapse();
            });
#pragma warning disable 0612
            this.header.GestureRecognizers.Add(toggleClick);
            this.footerRow.GestureRecognizers.Add(toggleClick);
#pragma warning restore 0612
        }

        /// <summary>
        /// With three rows, the height runs from the current Height to 103 and the footer slides
        /// from TranslationY 210 up to 0, just under the header. Meanwhile it fades in and the rows
        /// fade out, all over the same 0–1 span.
        /// </summary>
        void Collapse() {
            if (animating) return;
            animating = true;
            Animation heightAnimation = new Animation((d) => {
                this.HeightRequest = d;
            }, this.Height, collapsedCardHeight);
            Animation footerAnimation = new Animation((d) => {
                this.footerRow.TranslationY = d;
            }, insuranceRowHeight * this.insuranceCount, 0);
            Animation opacityAnimation = new Animation((d) => {
                footerRow.Opacity = d;
                insuranceLayout.Opacity = 1 - d;
            }, 0, 1);
            // Expand leaves the footer hidden, so it is made visible but transparent before the
            // fade-in starts.
            this.footerRow.Opacity = 0;
            this.footerRow.IsVisible = true;

			Animation animation = new Animation();
			animation.Add(0, 1, heightAnimation);
			animation.Add(0, 1, footerAnimation);
			animation.Add(0, 1, opacityAnimation);

            // Runs at 16 ms frames for 250 ms with linear easing; the state only changes in the
            // finished callback.
            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) => {
                this.collapsed = true;
                this.animating = false;
            });
        }

        /// <summary>
        /// Reverses Collapse: the height grows to 72 + 70 × rows, the footer slides down by 70 ×
        /// rows and fades out while the rows fade in.
        /// </summary>
        void Expand() {
            if (animating) return;
            animating = true;
            Animation heightAnimation = new Animation((d) => {
                this.HeightRequest = d;
            }, this.Height, headerHeight + (insuranceRowHeight * this.insuranceCount));
            Animation footerAnimation = new Animation((d) => {
                this.footerRow.TranslationY = d;
            }, 0, insuranceRowHeight * this.insuranceCount);
            Animation opacityAnimation = new Animation((d) => {
                footerRow.Opacity = 1 - d;
                insuranceLayout.Opacity = d;
            }, 0, 1);

            Animation animation = new Animation();
            animation.Add(0, 1, heightAnimation);
            animation.Add(0, 1, footerAnimation);
            animation.Add(0, 1, opacityAnimation);

            animation.Commit(this, "collapse", 16, 250, Easing.Linear, (arg1, arg2) => {
                this.collapsed = false;
                this.animating = false;
                // Hiding the footer once it is transparent stops it from taking taps until the
                // next Collapse shows it again.
                this.footerRow.IsVisible = false;
            });
        }
    }
}
