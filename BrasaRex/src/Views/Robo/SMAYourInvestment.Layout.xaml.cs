/*
 * Builds the "your investment" page entirely in code: a navigation bar on top, then a title and a
 * scrolling body whose summary grid holds a chart web view, a five-row legend and an amount and
 * gain/loss box. Nearly every value shown comes from bindings, so the page only fills in once a
 * BindingContext exposing those property names is assigned; this code never sets one. Static
 * labels get their text from Translate, and images from ImageResource, each calling a markup
 * extension by hand. CreateFundRow builds each legend row from its index and hands its two labels
 * back for the page fields.
 */
using System;
using Xamarin.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Robo
{
	public partial class SMAYourInvestment : ContentPage
	{
		/// <summary>
		/// Parent of the five legend rows made by CreateFundRow, in index order 1 to 5.
		/// </summary>
		StackLayout stFundGroup;
		CustomWebView WebView;
		/// <summary>
		/// The DataValue and TextDataValue pairs keep references to the labels that CreateFundRow
		/// returns through its out parameters, so each row's labels can be reached without
		/// searching stFundGroup.
		/// </summary>
		Label DataValue1;
		Label TextDataValue1;
		Label DataValue2;
		Label TextDataValue2;
		Label DataValue3;
		Label TextDataValue3;
		Label DataValue4;
		Label TextDataValue4;
		Label DataValue5;
		Label TextDataValue5;

		/// <summary>
		/// Root of the page: row 0 is sized to the navigation bar, and row 1 takes all remaining
		/// height for the body.
		/// </summary>
		Grid mainLayout;
		StackLayout GainLoss;
		Button GainLossPer;
		StackLayout MutualFundGrid;

		public SMAYourInvestment()
		{
			// Builds the layout here, in code, so every field is set before the constructor
			// returns.
			InitializeComponent ();
		}

		private void InitializeComponent ()
		{
			mainLayout = new Grid {
				RowSpacing = 0,
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = Color.White,
			};
			// Auto keeps row 0 at the navigation bar's own height, and the star row gives the rest
			// to bodyGrid.
			mainLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			mainLayout.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			var navigationBar = new SyrorelWhiteBackNavigationBar ();
			navigationBar.Text = Translate ("MutualFundResources", "MFBack");
			Grid.SetRow (navigationBar, 0);
			mainLayout.Children.Add (navigationBar);

			var bodyGrid = new Grid {
				VerticalOptions = LayoutOptions.FillAndExpand,
				RowSpacing = 0,
				BackgroundColor = Color.White,
			};
			Grid.SetRow (bodyGrid, 1);
			bodyGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			bodyGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

			var titleLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			Grid.SetRow (titleLayout, 0);

			var titleLabel = new Label {
				AutomationId = "lbl_title_mutualfund",
				Margin = new Thickness (12, 0, 12, 0),
				Text = Translate ("RoboResources", "Robo_Your_Investment"),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				TextColor = Color.Black,
			};
			// These absolute-layout bounds are only attached values; titleLabel's placement comes
			// from the horizontal StackLayout it is added to.
			AbsoluteLayout.SetLayoutBounds (titleLabel, new Rectangle (0, 10, 47, 23));
			AbsoluteLayout.SetLayoutFlags (titleLabel, AbsoluteLayoutFlags.XProportional);
			// A dynamic resource looks the style up by key and reapplies it if the resource
			// changes later; a missing key leaves the label unstyled rather than throwing.
			titleLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubMain");
			titleLayout.Children.Add (titleLabel);
			bodyGrid.Children.Add (titleLayout);

			var scrollView = new ScrollView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.Fill,
			};
			Grid.SetRow (scrollView, 1);

			var scrollContent = new StackLayout { Orientation = StackOrientation.Vertical };

			var summaryGrid = new Grid { BackgroundColor = Color.White };
			// The summary has fixed heights: 241 for the chart and legend row and 71 for the
			// totals row, split into two equal star columns.
			summaryGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (241) });
			summaryGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (71) });
			summaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			summaryGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			// Pie chart with its caption
			var chartLayout = new StackLayout {
				Orientation = StackOrientation.Vertical,
				Margin = new Thickness (20, 0, 0, 0),
			};
			Grid.SetRow (chartLayout, 0);
			Grid.SetColumn (chartLayout, 0);

			var chartGrid = new Grid ();
			chartGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			// The chart takes the star row and the caption is held to a fixed 53-unit row beneath
			// it.
			chartGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (53) });

			WebView = new CustomWebView {
				HeightRequest = 154,
				WidthRequest = 154,
				Margin = new Thickness (0, 23, 0, 0),
				AutomationId = "img_piechart_mutualfund",
			};
			Grid.SetRow (WebView, 0);
			chartGrid.Children.Add (WebView);

			var chartCaption = new StackLayout {
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.End,
			};
			Grid.SetRow (chartCaption, 1);

			var chartTitle = new Label {
				Text = Translate ("MutualFundResources", "YourAllInvestment_NW"),
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Center,
				Margin = new Thickness (0),
				AutomationId = "lbl_piecharttitle_mutualfund",
			};
			chartTitle.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-Navigation-16");
			chartCaption.Children.Add (chartTitle);

			var dateLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.End,
				HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness (0),
				Spacing = 0,
				AutomationId = "lbl_piechartdate_mutualfund",
			};

			var asOfLabel = new Label {
				Text = Translate ("MutualFundResources", "Asof_NW"),
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 0, 0, 5),
			};
			asOfLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
			dateLayout.Children.Add (asOfLabel);

			var dateLabel = new Label {
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 0, 0, 5),
			};
			// Shows the bound txtDateNow after the static "as of" label; the two sit side by side
			// with no spacing.
			dateLabel.SetBinding (Label.TextProperty, "txtDateNow");
			dateLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
			dateLayout.Children.Add (dateLabel);

			chartCaption.Children.Add (dateLayout);
			chartGrid.Children.Add (chartCaption);
			chartLayout.Children.Add (chartGrid);
			summaryGrid.Children.Add (chartLayout);

			// Legend of the fund groups
			stFundGroup = new StackLayout {
				VerticalOptions = LayoutOptions.Center,
				Spacing = 0,
				Margin = new Thickness (5, 20, 20, 0),
				Padding = new Thickness (0, 0, 0, 71),
			};
			Grid.SetRow (stFundGroup, 0);
			Grid.SetColumn (stFundGroup, 1);

			Label dataValue;
			Label textDataValue;

			// Each call reuses the same two locals as out targets, so each pair must be copied
			// into its fields before the next call overwrites the locals.
			stFundGroup.Children.Add (CreateFundRow (1, out dataValue, out textDataValue));
			DataValue1 = dataValue;
			TextDataValue1 = textDataValue;

			stFundGroup.Children.Add (CreateFundRow (2, out dataValue, out textDataValue));
			DataValue2 = dataValue;
			TextDataValue2 = textDataValue;

			stFundGroup.Children.Add (CreateFundRow (3, out dataValue, out textDataValue));
			DataValue3 = dataValue;
			TextDataValue3 = textDataValue;

			stFundGroup.Children.Add (CreateFundRow (4, out dataValue, out textDataValue));
			DataValue4 = dataValue;
			TextDataValue4 = textDataValue;

			stFundGroup.Children.Add (CreateFundRow (5, out dataValue, out textDataValue));
			DataValue5 = dataValue;
			TextDataValue5 = textDataValue;

			summaryGrid.Children.Add (stFundGroup);

			// Amount and gain/loss box
			var totalsFrame = new Frame {
				HasShadow = false,
				Padding = new Thickness (0),
				CornerRadius = 5f,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness (20, 0, 20, 0),
			};
			Grid.SetRow (totalsFrame, 1);
			// Spans both columns so the totals box runs under both the chart and the legend.
			Grid.SetColumnSpan (totalsFrame, 2);
			// The border colour comes from the bound colorbd, so no border colour is set here
			// until the binding supplies one.
			totalsFrame.SetBinding (Frame.BorderColorProperty, "colorbd");

			var totalsGrid = new Grid {
				Padding = new Thickness (0),
				HeightRequest = 71,
			};
			// Star, auto, star gives the amount and gain/loss halves equal widths, with the auto
			// column sized to the 1-unit separator between them.
			totalsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			totalsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			totalsGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });

			var amountGrid = new Grid { Padding = new Thickness (0) };
			Grid.SetColumn (amountGrid, 0);
			amountGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			amountGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			// The negative bottom margin here, together with the negative top margin on the value
			// below, pulls the title and its value closer than the two equal star rows would place
			// them.
			var amountTitle = new Label {
				Text = Translate ("MutualFundResources", "Amount_NW"),
				Margin = new Thickness (10, 0, 0, -10),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				AutomationId = "lbl_amttitle_mutualfund",
			};
			Grid.SetRow (amountTitle, 0);
			amountTitle.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubNavigation");
			amountGrid.Children.Add (amountTitle);

			var amountLabel = new Label {
				Margin = new Thickness (10, -4, 0, 10),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				AutomationId = "lbl_amt_mutualfund",
			};
			amountLabel.SetBinding (Label.TextProperty, "txtAmount");
			Grid.SetRow (amountLabel, 1);
			amountLabel.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-Navigation-16");
			amountGrid.Children.Add (amountLabel);

			totalsGrid.Children.Add (amountGrid);

			var separator = new BoxView {
				WidthRequest = 1,
				BackgroundColor = Color.FromHex ("#EEEEEE"),
				Margin = new Thickness (0, 10, 0, 10),
				VerticalOptions = LayoutOptions.Fill,
			};
			Grid.SetColumn (separator, 1);
			totalsGrid.Children.Add (separator);

			var gainLossGrid = new Grid {
				Padding = new Thickness (0),
				HeightRequest = 61,
			};
			Grid.SetColumn (gainLossGrid, 2);
			gainLossGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			gainLossGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });

			var gainLossTitle = new Label {
				Text = Translate ("MutualFundResources", "GainLoss_NW"),
				Margin = new Thickness (0, 0, 0, -10),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				AutomationId = "lbl_gainlosstitle_mutualfund",
			};
			Grid.SetRow (gainLossTitle, 0);
			gainLossTitle.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-SubNavigation");
			gainLossGrid.Children.Add (gainLossTitle);

			GainLoss = new StackLayout {
				Spacing = 0,
				Padding = new Thickness (0),
				Margin = new Thickness (10, -2, 10, 10),
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
			};
			Grid.SetRow (GainLoss, 1);
			// gainLossGrid defines rows only, so column 0 is its single implicit column.
			Grid.SetColumn (GainLoss, 0);

			var gainLossAmount = new Label {
				Margin = new Thickness (0, -2, 0, 0),
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				AutomationId = "lbl_gainlossamt_mutualfund",
			};
			gainLossAmount.SetBinding (Label.TextProperty, "txtNAVValue");
			gainLossAmount.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-Navigation-16");
			GainLoss.Children.Add (gainLossAmount);

			GainLossPer = new Button {
				Margin = new Thickness (4, 0, 0, 0),
				WidthRequest = 55,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				TextColor = (Color)Application.Current.Resources ["WhiteBackgroundColor"],
				AutomationId = "lbl_gainlosspercent_mutualfund",
			};
			GainLossPer.SetBinding (Button.TextProperty, "txtGainLoss");
			GainLossPer.SetDynamicResource (VisualElement.StyleProperty, "Style-Button-Action-10");
			// Text and background both come from bindings (txtGainLoss and btnColor), so one bound
			// object drives the badge's label and colour.
			GainLossPer.SetBinding (VisualElement.BackgroundColorProperty, "btnColor");
			GainLoss.Children.Add (GainLossPer);

			gainLossGrid.Children.Add (GainLoss);
			totalsGrid.Children.Add (gainLossGrid);
			totalsFrame.Content = totalsGrid;
			summaryGrid.Children.Add (totalsFrame);

			scrollContent.Children.Add (summaryGrid);

			// Added empty below the summary, with its own background and top padding.
			MutualFundGrid = new StackLayout {
				Margin = new Thickness (0, 20, 0, 0),
				BackgroundColor = Color.FromHex ("#FAFAFA"),
				Padding = new Thickness (0, 24, 0, 0),
				VerticalOptions = LayoutOptions.FillAndExpand,
			};
			scrollContent.Children.Add (MutualFundGrid);

			scrollView.Content = scrollContent;
			bodyGrid.Children.Add (scrollView);
			mainLayout.Children.Add (bodyGrid);

			// Setting Content last attaches the finished tree to the page in one step.
			Content = mainLayout;
		}

		/// <summary>
		/// Builds one legend row whose bindings, image and automation ids all take their names from
		/// index. For index 3 the row's visibility binds to isValue3, the marker loads
		/// BrasaRex.Images.Common.fill3.png, and the labels bind to txtDataValue3 and
		/// txtTextDataValue3.
		/// </summary>
		StackLayout CreateFundRow (int index, out Label dataValue, out Label textDataValue)
		{
			var row = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Padding = new Thickness (0),
				Spacing = 0,
			};
			// Visibility is bound per row, so the bound object can hide any of the five rows
			// independently.
			row.SetBinding (VisualElement.IsVisibleProperty, "isValue" + index);

			var marker = new Image {
				HeightRequest = 10,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = 10,
				Margin = new Thickness (0, 5, 6, 0),
				Source = ImageResource ("BrasaRex.Images.Common.fill" + index + ".png"),
				AutomationId = "img_piechartinfo" + index + "_mutualfund",
			};
			row.Children.Add (marker);

			// The fixed width of 40 keeps the value column aligned across rows, whatever the text
			// length.
			dataValue = new Label {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness (0),
				WidthRequest = 40,
				AutomationId = "lbl_percentpiechartinfo" + index + "_mutualfund",
			};
			dataValue.SetBinding (Label.TextProperty, "txtDataValue" + index);
			dataValue.SetDynamicResource (VisualElement.StyleProperty, "Style-header-sma-10");
			row.Children.Add (dataValue);

			textDataValue = new Label {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness (0),
				AutomationId = "lbl_piechartinfo" + index + "_mutualfund",
			};
			textDataValue.SetBinding (Label.TextProperty, "txtTextDataValue" + index);
			textDataValue.SetDynamicResource (VisualElement.StyleProperty, "Style-Label-newWealth-SMA");
			row.Children.Add (textDataValue);

			return row;
		}

		/// <summary>
		/// Calls the markup extension directly, with a null service provider, to get a string
		/// outside XAML. The cast throws if the extension returns anything other than a string, and
		/// a null result passes through as null.
		/// </summary>
		static string Translate (string className, string text)
		{
			var extension = new TranslateExtension ();
			extension.ClassName = className;
			extension.Text = text;
			return (string)((IMarkupExtension)extension).ProvideValue (null);
		}

		/// <summary>
		/// Works like Translate but returns an ImageSource for the given resource path; the cast
		/// requires ProvideValue to return an ImageSource or null.
		/// </summary>
		static ImageSource ImageResource (string source)
		{
			var extension = new ImageResourceExtension ();
			extension.Source = source;
			return (ImageSource)((IMarkupExtension)extension).ProvideValue (null);
		}
	}
}
