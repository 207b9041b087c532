/*
 * Builds one tappable grid row for a recommended fund, showing a small dot image picked by its
 * allocation group, the fund code, its percentage and a forward arrow. The constructor stores the
 * fund, lays out one auto-height row over four columns and puts a tap recognizer on the whole row.
 * A tap opens that fund's detail page in the buy flow.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.MutualFund;
using Xamarin.Forms;
namespace BrasaRex.Views.Robo
{
	public partial class RoboRecommendSolutionPage_New : ContentPage
	{
		public class RowFundDetail : Grid
		{
			private string imgSource = "BrasaRex.Images.Common.fill1.png";

			RoboFundEntity _roboFund { get; set; } = new RoboFundEntity();
			public RowFundDetail(ContentPage page, RoboFundEntity roboFund)
			{
				_roboFund = roboFund;
				// The dot's resource name is built from the group ID, so ID "3" gives
				// "BrasaRex.Images.Common.fill3.png", replacing the field's default.
				imgSource = $"BrasaRex.Images.Common.fill{roboFund.AllocGroupID}.png";
				var labelStyle = Application.Current.Resources["Style-Label-Navigation"] as Style;

				RowSpacing = 0;
				ColumnSpacing = 0;
				Margin = new Thickness(0);
				Padding = new Thickness(0);
				RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

				// Columns 0 and 3 size to the dot and arrow; columns 1 and 2 split the remaining
				// width equally.
				ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
				ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

				var tapGesture = new TapGestureRecognizer();
				tapGesture.Tapped += fundCode_Clicked;
				this.GestureRecognizers.Add(tapGesture);

				// For group "6" the dot is hidden and the fund code's left margin grows from 10 to
				// 15.
				var isVisibleKnockout = roboFund.AllocGroupID != "6";

				double marginLeft = 10;
				if (!isVisibleKnockout)
				{
					marginLeft = 15;
				}

				var knockout = new Image
				{
					HeightRequest = 10,
					VerticalOptions = LayoutOptions.Center,
					WidthRequest = 10,
					Margin = new Thickness(20, 5, 0, 0),
					Source = ImageSource.FromResource(imgSource),
					IsVisible = isVisibleKnockout
				};

				Children.Add(knockout, 0, 0);

				var lbFundCode = new Label
				{
					Margin = new Thickness(
						marginLeft, 10, 15, 5),
					Style = labelStyle,
					Text = roboFund.FundCode,
					HorizontalOptions = LayoutOptions.Start,
				};


				Children.Add(lbFundCode, 1, 0);
				// Spanning columns 1 and 2 means the code label shares column 2 with the
				// end-aligned percentage label.
				SetColumnSpan(lbFundCode, 2);

				var lbFundLevelPercentage = new Label()
				{
					Margin = new Thickness(20, 10, 0, 0),
					Style = labelStyle,
					Text = $"{_roboFund.FundLevelPercentage}%",
					HorizontalOptions = LayoutOptions.End
				};

				Children.Add(lbFundLevelPercentage, 2, 0);

				var imgNextArrow = new Image()
				{
					HeightRequest = 10,
					VerticalOptions = LayoutOptions.Center, 
					HorizontalOptions= LayoutOptions.End,
					WidthRequest = 10,
					Margin = new Thickness(8, 8, 15, 0),
					Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.nextArrow.png")
				};

				Children.Add(imgNextArrow, 3, 0);
			}

			/// <summary>
			/// As an async void tap handler, any exception from the push reaches no caller.
			/// </summary>
			private async void fundCode_Clicked(object sender, EventArgs e)
			{
				await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundDetail(_roboFund.FundCode, "", MFFlowType.Buy));
			}
		}
	}
}
