/*
 * Builds one collapsible row of a mutual-fund portfolio list: a header grid with the fund name,
 * amount and gain/loss, and a detail view that slides in beneath it on demand. Expand creates and
 * measures a MyFundRowDetailView, places it under the 50-high header and animates HeightRequest up
 * to fit it. Collapse animates back to header height, then removes and discards the detail view.
 * Both paths share the expanded and animating flags, so a call made while an animation is running
 * is ignored. Two arrow images share one grid cell and their visibility is swapped to show the
 * state.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using BrasaRex.Views.Custom;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Views.MutualFund;
using BrasaRex.Services;



namespace BrasaRex.Views.MutualFund
{
	public class MyFundRow : AbsoluteLayout
	{
		MyPortfolioEntity _myPortfolio;
		string _AccNo;
		/// <summary>
		/// Longest amount or gain/loss text shown in full; anything longer is cut to 13 characters
		/// plus an ellipsis.
		/// </summary>
		private int maxChar = 14;
		public MyFundRow(MyPortfolioEntity myPortfolio, string AccNo, int NumAutomation)
		{
			_myPortfolio = myPortfolio;
			_AccNo = AccNo;
			this.numAutomation = NumAutomation;
			// Starts at header height only; Expand and Collapse later animate HeightRequest.
			this.HeightRequest = headerHeight;

			this.BackgroundColor = Color.FromHex("#fafafa");

			string fundname = myPortfolio.MyFundName;
			string amount = String.Format("{0:N2}", myPortfolio.Amount);
			string profit = String.Format("{0:N2}", myPortfolio.GainLossAmount);

			// Example: a 12-character fund name keeps its first 10 characters plus "...", and an
			// amount formatted as 1,234,567,890.12 (16 characters) becomes 1,234,567,890... ;
			// group separators follow the current culture, so the length that triggers the cut can
			// vary.
			if (fundname.Length > 10) fundname = fundname.Substring(0, 10) + "...";
			if (amount.Length > maxChar) amount = amount.Substring(0, 13) + "...";
			if (profit.Length > maxChar) profit = profit.Substring(0, 13) + "...";

			Grid mainLayout = new Grid();
			// Three equal columns for name, amount and gain/loss, then a fixed 16-wide column for
			// the arrow icon.
			mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(headerHeight) });     
			mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16) });

			mainLayout.ColumnSpacing = 8;
			mainLayout.RowSpacing = 1;
			mainLayout.Padding = 0;
			mainLayout.HorizontalOptions = LayoutOptions.Fill;
			mainLayout.VerticalOptions = LayoutOptions.Fill;
			mainLayout.BackgroundColor = Color.FromHex("#eeeeee");
			mainLayout.Margin = new Thickness(22, 0, 20, 0);

			// AutomationIds carry the number passed in, so each row's controls can be told apart.
			var l1 = new CustomLabel { Text = fundname, IsEllipsize = true, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 8, 0), AutomationId = "lbl_fundcode" + numAutomation.ToString() + "_mutualfund" };
			l1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Type-Robo");
			mainLayout.Children.Add(l1, 0, 0);

			var l2 = new Label { Text = amount, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.End, AutomationId = "lbl_amount" + numAutomation.ToString() + "_mutualfund", MaxLines = 1 };
			l2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small-Robo");
			mainLayout.Children.Add(l2, 1, 0);

			var l3 = new Label { Text = profit, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, AutomationId = "lbl_gainloss" + numAutomation.ToString() + "_mutualfund", MaxLines = 1 };
			l3.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small-Robo");
			mainLayout.Children.Add(l3, 2, 0);

			// imgExpand (up arrow) is shown while expanded and imgCollapse (down arrow) while
			// collapsed; both sit in column 3 and only one is visible at a time.
			imgExpand = new Image
			{
				Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.upArrow_back.png"),
				HeightRequest = 16,
				WidthRequest = 16,
				Margin = new Thickness(0, 17, 0, 17),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				AutomationId = "ddl_fundcode" + numAutomation.ToString() + "_mutualfund"
			};

			imgCollapse = new Image
			{
				Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.downArrow_back.png"),
				HeightRequest = 16,
				WidthRequest = 16,
				Margin = new Thickness(0, 17, 0, 17),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				AutomationId = "ddl_fundcode" + numAutomation.ToString() + "_mutualfund"
			};

			mainLayout.Children.Add(imgExpand, 3, 0);
			mainLayout.Children.Add(imgCollapse, 3, 0);


			// Proportional flags with (0,0,1,1) make the header grid fill the whole row, whatever
			// height the row is animated to.
			this.Children.Add(mainLayout, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

			UpdateDisplay();
		}

		/// <summary>
		/// expanded changes only inside the animation finished callbacks; animating blocks
		/// overlapping Expand and Collapse calls for the 250 ms each animation runs.
		/// </summary>
		bool expanded = false;
		bool animating = false;
		int numAutomation = 0;

		private Image imgExpand;
		private Image imgCollapse;

		public void Toggle()
		{
			if (expanded) Collapse();
			else Expand();
		}
		public bool IsExpanded { get { return expanded; } }

		MyFundRowDetailView _detailView;
		const double headerHeight = 50;

		/// <summary>
		/// When a MainScrollView is given, it is scrolled after expansion to bring the row toward
		/// its middle.
		/// </summary>
		public void Expand(ScrollView MainScrollView = null)
		{
			if (expanded) return;
			if (animating) return;
			animating = true;

			imgCollapse.IsVisible = false;
			imgExpand.IsVisible = true;

			// The detail view is built lazily and dropped by Collapse, so each expansion gets a
			// fresh one.
			if (_detailView == null)
				_detailView = new MyFundRowDetailView(_myPortfolio, _AccNo, numAutomation);

			// Measuring at the row's current width with unbounded height gives the height the
			// detail view asks for; it is then placed just under the header with proportional
			// width and this absolute height.
			double detailViewHeightBasedOnContent = _detailView.Measure(this.Width, double.PositiveInfinity, MeasureFlags.IncludeMargins).Request.Height;

			this.Children.Add(_detailView, new Rectangle(0,
				headerHeight,
				1,
				detailViewHeightBasedOnContent)
				, AbsoluteLayoutFlags.WidthProportional);

			var targetHeight = headerHeight + detailViewHeightBasedOnContent;
			// Animates from the current rendered Height, not HeightRequest, to header plus detail
			// height.
			Animation animation = new Animation(d => this.HeightRequest = d, this.Height, targetHeight, Easing.Linear);
			animation.Commit(this, "collapse", rate: 16, length: 250, easing: Easing.Linear, finished: (f, g) =>
			{
				expanded = true;
				animating = false;
				if (MainScrollView != null)
				{
					// Centering example: a row at Y 900 in a 600-high scroll view gives 900 - 300
					// = 600; with content height 1000 the maximum is 400, so the target is clamped
					// to 400.
					double yTarget = this.Bounds.Y - MainScrollView.Height / 2;
					double maximumY = MainScrollView.ContentSize.Height - MainScrollView.Height;
					if (yTarget < 0) yTarget = 0;
					if (yTarget > maximumY) yTarget = maximumY;
					MainScrollView.ScrollToAsync(0, yTarget, true);

				}
			});


		}

		public void Collapse()
		{
			// The icons switch to the down arrow before the guards, so this happens even when the
			// row is already collapsed or mid-animation.
			imgCollapse.IsVisible = true;
			imgExpand.IsVisible = false;
			if (!expanded) return;
			if (animating) return;
			animating = true;
			double targetHeight = headerHeight;
			Animation animation = new Animation(d => this.HeightRequest = d, this.Height, targetHeight, Easing.Linear);
			animation.Commit(this, "collapse", rate: 16, length: 250, easing: Easing.Linear, finished: (f, g) =>
			{
				if (_detailView != null)
				{
					// Removal is posted to the main thread after the shrink finishes, so the
					// detail stays visible while the row closes; clearing the field makes the next
					// Expand rebuild it.
					Device.BeginInvokeOnMainThread(() =>
					{
						this.Children.Remove(_detailView);
						_detailView = null;
					});
				}
				expanded = false;
				animating = false;
			});
		}

		/// <summary>
		/// Collapsed appearance: down arrow only.
		/// </summary>
		private void UpdateDisplay()
		{
			imgCollapse.IsVisible = true;
			imgExpand.IsVisible = false;
		}
	}
}
