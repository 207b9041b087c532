/*
 * Builds the statement page's layout in code: an eight-row grid with the nav bar, title, filter
 * link, date range, report date, fund code, fund name and account holder, then the statement list
 * or an empty note. Labels take their text either from Translate or from bindings such as
 * "StartDateString" and "DisplayHolder" on the page's binding context. Small helpers create
 * zero-spacing stacks, labels with dynamic styles, and the grid placement for each block.
 */
using System;
using Newtonsoft.Json.Linq;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundStatement : ContentPage
    {
        /// <summary>
        /// Created in InitializeComponent, with its Clicked event wired to BackButton_Clicked.
        /// </summary>
        private SyrorelBackNavigationBar CustomNavigationBar;

        /// <summary>
        /// Builds the page in code. Rows are auto-sized, and the list and the empty note share row
        /// 7, so their visibility bindings decide which one shows.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];

            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            for (int row = 0; row < 8; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Navigation bar
            CustomNavigationBar = new SyrorelBackNavigationBar();
            CustomNavigationBar.SetBinding(SyrorelBackNavigationBar.TextProperty, "NavigationTxt");
            PlaceInGrid(CustomNavigationBar, 0, 0, 2);
            CustomNavigationBar.Clicked += BackButton_Clicked;
            grid.Children.Add(CustomNavigationBar);

            // Title
            var titleStack = CreateStack(new Thickness(20, 11, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(titleStack, 1, 0, 2);
            var titleLabel = CreateLabel("Style-Label-SubMain");
            titleLabel.Text = Translate("TitleStatementText");
            titleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            titleStack.Children.Add(titleLabel);
            grid.Children.Add(titleStack);

            // Filter
            var filterStack = CreateStack(new Thickness(20, 11, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(filterStack, 1, 1, 1);
            var filterLabel = new Label
            {
                Text = Translate("FILTER"),
                Margin = new Thickness(0, 12, 19, 2),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            filterLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            var filterTap = new TapGestureRecognizer();
            filterTap.Tapped += OnFilter_Click;
            filterLabel.GestureRecognizers.Add(filterTap);
            filterStack.Children.Add(filterLabel);
            grid.Children.Add(filterStack);

            // Date range
            var dateRangeStack = CreateStack(new Thickness(20, 5, 0, 0), StackOrientation.Horizontal);
            PlaceInGrid(dateRangeStack, 2, 0, 2);
            dateRangeStack.SetBinding(VisualElement.IsVisibleProperty, "ShowStartEnd");
            var showingLabel = CreateGrayLabel();
            showingLabel.Text = Translate("Showing");
            dateRangeStack.Children.Add(showingLabel);
            var startDateLabel = CreateGrayLabel();
            startDateLabel.SetBinding(Label.TextProperty, "StartDateString");
            dateRangeStack.Children.Add(startDateLabel);
            var dashLabel = CreateGrayLabel();
            dashLabel.Text = Translate("Dash");
            dateRangeStack.Children.Add(dashLabel);
            var endDateLabel = CreateGrayLabel();
            endDateLabel.SetBinding(Label.TextProperty, "EndtDateString");
            dateRangeStack.Children.Add(endDateLabel);
            grid.Children.Add(dateRangeStack);

            // Report date
            var reportStack = CreateStack(new Thickness(20, 17, 0, 0), StackOrientation.Horizontal);
            PlaceInGrid(reportStack, 3, 0, 2);
            var reportLabel = CreateLabel("Style-Label-SubBody");
            reportLabel.Text = Translate("lblReport");
            reportLabel.HorizontalTextAlignment = TextAlignment.Start;
            reportStack.Children.Add(reportLabel);
            var reportDateLabel = CreateLabel("Style-Label-SubBody");
            reportDateLabel.SetBinding(Label.TextProperty, "ReportDateString");
            reportDateLabel.HorizontalTextAlignment = TextAlignment.Start;
            reportStack.Children.Add(reportDateLabel);
            grid.Children.Add(reportStack);

            // Fund code
            var fundCodeStack = CreateStack(new Thickness(20, 34, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(fundCodeStack, 4, 0, 2);
            var fundCodeLabel = CreateLabel("Style-Label-MainBodyBold");
            fundCodeLabel.SetBinding(Label.TextProperty, "FundCode");
            fundCodeLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            fundCodeLabel.TextColor = BrownishGrayColor;
            fundCodeStack.Children.Add(fundCodeLabel);
            grid.Children.Add(fundCodeStack);

            // Fund name
            var fundNameStack = CreateStack(new Thickness(20, 2, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(fundNameStack, 5, 0, 2);
            var fundNameLabel = new CustomLabel { IsEllipsize = true };
            fundNameLabel.SetBinding(Label.TextProperty, "FundName");
            fundNameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            fundNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            fundNameStack.Children.Add(fundNameLabel);
            grid.Children.Add(fundNameStack);

            // Account holder
            var accountStack = CreateStack(new Thickness(20, 21, 0, 0), StackOrientation.Horizontal);
            PlaceInGrid(accountStack, 6, 0, 2);
            var accountLabel = CreateLabel("Style-Label-SubBody");
            accountLabel.Text = Translate("lblMFAcc");
            accountLabel.HorizontalTextAlignment = TextAlignment.Start;
            accountStack.Children.Add(accountLabel);
            var holderLabel = CreateLabel("Style-Label-SubBody");
            holderLabel.SetBinding(Label.TextProperty, "DisplayHolder");
            holderLabel.HorizontalTextAlignment = TextAlignment.Start;
            accountStack.Children.Add(holderLabel);
            grid.Children.Add(accountStack);

            // Statement list
            var listStack = CreateStack(new Thickness(0, 8, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(listStack, 7, 0, 2);
            listStack.SetBinding(VisualElement.IsVisibleProperty, "Openstatematen");
            var statementList = new ListView
            {
                Margin = new Thickness(0, 0, 0, 0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.White
            };
            statementList.SetBinding(ListView.ItemsSourceProperty, "mutualfundStatementList");
            statementList.ItemSelected += OnSelected;
            statementList.SetBinding(ListView.FooterProperty, new Binding("."));
            statementList.ItemTemplate = new DataTemplate(CreateStatementItemCell);
            statementList.FooterTemplate = new DataTemplate(new StatementSummaryTemplate().LoadDataTemplate);
            listStack.Children.Add(statementList);
            grid.Children.Add(listStack);

            // Empty state
            var emptyStack = CreateStack(new Thickness(20, 0, 0, 0), StackOrientation.Vertical);
            PlaceInGrid(emptyStack, 7, 0, 2);
            emptyStack.SetBinding(VisualElement.IsVisibleProperty, "isShowNull");
            var emptyContent = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 15, 0, 15)
            };
            var emptyLabel = new Label
            {
                Text = Translate("NullValue"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            emptyContent.Children.Add(emptyLabel);
            var emptyLine = new BoxView
            {
                Style = (Style)Application.Current.Resources["LineListView"],
                Margin = new Thickness(0, 15, 0, 0)
            };
            emptyContent.Children.Add(emptyLine);
            emptyStack.Children.Add(emptyContent);
            grid.Children.Add(emptyStack);

            Content = grid;
        }

        /// <summary>
        /// Read from application resources on every access; a missing key throws.
        /// </summary>
        private static Color BrownishGrayColor => (Color)Application.Current.Resources["BrownishGrayColor"];

        private static string Translate(string text)
        {
            var extension = new TranslateExtension { ClassName = "MutualFundResources", Text = text };
            // The extension is invoked directly with no service provider, and its result is cast
            // to string.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Spacing and padding are zero, so the margin passed in alone sets the block's offset in
        /// its grid row.
        /// </summary>
        private static StackLayout CreateStack(Thickness margin, StackOrientation orientation)
        {
            return new StackLayout
            {
                Spacing = 0,
                Margin = margin,
                Padding = new Thickness(0),
                Orientation = orientation
            };
        }

        private static Label CreateLabel(string styleKey)
        {
            var label = new Label();
            // A dynamic resource, so the label follows later changes to the style.
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return label;
        }

        /// <summary>
        /// Used for the four labels of the date range row: sub-body style, start-aligned, with
        /// brownish gray text.
        /// </summary>
        private static Label CreateGrayLabel()
        {
            var label = CreateLabel("Style-Label-SubBody");
            label.HorizontalOptions = LayoutOptions.Start;
            label.TextColor = BrownishGrayColor;
            return label;
        }

        private static void PlaceInGrid(View view, int row, int column, int columnSpan)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // A column span of 1 is the grid default, so it is only set when wider.
            if (columnSpan > 1)
            {
                Grid.SetColumnSpan(view, columnSpan);
            }
        }
    }
}
