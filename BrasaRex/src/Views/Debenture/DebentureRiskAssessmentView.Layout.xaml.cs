/*
 * Builds a risk-result page in code with the same scrolling content as the registration result
 * page. It adds a back-navigation bar in an auto-height top row and one full-width button that
 * raises RiskNew_Clicked. The five allocation topic labels are kept in fields and set to word
 * wrap, so long category names break within their half-width column instead of being cut.
 */
using BrasaRex.Class;
using BrasaRex.Model;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Suitability.Debenture;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using System;
using System.Linq.Expressions;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.Debenture
{
	public partial class DebentureRiskAssessmentView : ContentPage
	{
        /// <summary>
        /// Takes row 1 with Star height, so it gets whatever height is left after the header bar
        /// and the 54-unit button row.
        /// </summary>
        ScrollView MainScrollView;
        /// <summary>
        /// Hold the allocation topic labels, which sit in rows 0 to 4 of the nested allocation grid
        /// rather than the content grid.
        /// </summary>
        Label RiskShort;
        Label RiskGovernment;
        Label RiskPrivate;
        Label RiskEquity;
        Label RiskAlternative;
        /// <summary>
        /// Spans both columns of the 54-unit bottom row, so it is the only footer control.
        /// </summary>
        Button btnNewRisk;
		
        public DebentureRiskAssessmentView ()
		{
			// BackgroundColor is read from application resources first, so a missing
			// WhiteBackgroundColor key throws before any control exists.
			InitializeComponent ();
		}

        /// <summary>
        /// Builds the page in code. Main grid rows: header bar, scrolling content, and a fixed
        /// 54-unit button row.
        /// </summary>
        void InitializeComponent()
        {
            BackgroundColor = ResourceColor("WhiteBackgroundColor");

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var backBar = new SyrorelBackNavigationBar { AutomationId = "btn_backwardSuitAssessment_Debenture" };
            Grid.SetRow(backBar, 0);
            Grid.SetColumn(backBar, 0);
            backBar.Clicked += BackButton_Clicked;
            mainGrid.Children.Add(backBar);

            MainScrollView = new ScrollView();
            Grid.SetColumn(MainScrollView, 0);
            Grid.SetRow(MainScrollView, 1);
            Grid.SetColumnSpan(MainScrollView, 2);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            for (int i = 0; i < 8; i++)
            {
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var icon = new Image
            {
                AutomationId = "img_iconSuiteSummary_Debenture",
                HeightRequest = 116,
                WidthRequest = 116,
                Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.MutualFund.doccument_with_glass.png" }).ProvideValue(null),
                Margin = new Thickness(0, 7, 0, 0),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(icon, 0);
            Grid.SetColumnSpan(icon, 2);
            contentGrid.Children.Add(icon);

            var header = new Label
            {
                AutomationId = "lbl_headerSuiteSummary_Debenture",
                Margin = new Thickness(13, 36, 13, 0),
                Text = Translate("risk_result"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(header, 1);
            Grid.SetColumnSpan(header, 2);
            header.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain-FontSize32");
            contentGrid.Children.Add(header);

            contentGrid.Children.Add(CreateTopicLabel("lbl_nameOwnerTopicSuiteSummary_Debenture", new Thickness(30, 36, 0, 0), 2, "risk_result_investorname", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_nameOwnerSuiteSummary_Debenture", new Thickness(0, 36, 20, 0), 2, "AccHolderName"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_riskTypeTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 3, "risk_result_investortype", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_riskTypeSuiteSummary_Debenture", new Thickness(0, 20, 20, 0), 3, "RiskType"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_riskScoreTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 4, "risk_result_risk_point", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_riskScoreSuiteSummary_Debenture", new Thickness(0, 20, 20, 0), 4, "RiskScore"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_investPropotionSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 5, "risk_allocation", "Style-Label-SubBodyMedium"));

            var allocationGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(allocationGrid, 6);
            Grid.SetColumnSpan(allocationGrid, 2);
            for (int i = 0; i < 5; i++)
            {
                allocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            RiskShort = CreateTopicLabel("lbl_depositsShortTermDebtsTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, "risk_short_term", "Style-Label-SubBody");
            RiskShort.LineBreakMode = LineBreakMode.WordWrap;
            allocationGrid.Children.Add(RiskShort);
            allocationGrid.Children.Add(CreateValueLabel("lbl_depositsShortTermDebtsSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 0, "DepositsStortTerm"));

            RiskGovernment = CreateTopicLabel("lbl_dovBondsExceed1YearTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 1, "risk_government_1year", "Style-Label-SubBody");
            RiskGovernment.LineBreakMode = LineBreakMode.WordWrap;
            allocationGrid.Children.Add(RiskGovernment);
            allocationGrid.Children.Add(CreateValueLabel("lbl_govBondsExceed1YearSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, "Government"));

            RiskPrivate = CreateTopicLabel("lbl_privateSecBondTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 2, "risk_private", "Style-Label-SubBody");
            RiskPrivate.LineBreakMode = LineBreakMode.WordWrap;
            allocationGrid.Children.Add(RiskPrivate);
            allocationGrid.Children.Add(CreateValueLabel("lbl_privateSecBondSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 2, "PrivateSectorBonds"));

            RiskEquity = CreateTopicLabel("lbl_equityTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 3, "risk_equity", "Style-Label-SubBody");
            RiskEquity.LineBreakMode = LineBreakMode.WordWrap;
            allocationGrid.Children.Add(RiskEquity);
            allocationGrid.Children.Add(CreateValueLabel("lbl_equitySuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 3, "Equity"));

            RiskAlternative = CreateTopicLabel("lbl_alterInvestTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 4, "risk_alternative", "Style-Label-SubBody");
            RiskAlternative.LineBreakMode = LineBreakMode.WordWrap;
            allocationGrid.Children.Add(RiskAlternative);
            allocationGrid.Children.Add(CreateValueLabel("lbl_alterInvestSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 4, "Alternative"));

            contentGrid.Children.Add(allocationGrid);

            contentGrid.Children.Add(CreateTopicLabel("lbl_suitDebtInstrumentTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 20), 7, "risk_result_your_Debenture", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_suitDebtInstrumentSuiteSummary_Debenture", new Thickness(0, 20, 6, 20), 7, "FundDescription"));

            var separator = new BoxView
            {
                Margin = new Thickness(20, 0, 0, 0),
                BackgroundColor = ResourceColor("WhiteThreeColor")
            };
            Grid.SetColumnSpan(separator, 2);
            Grid.SetRow(separator, 8);
            contentGrid.Children.Add(separator);

            var note = new Label
            {
                AutomationId = "lbl_remark1footerSuiteSummary_Debenture",
                Margin = new Thickness(20, 11, 0, 20),
                Text = Translate("risk_note"),
                TextColor = ResourceColor("BrownishGreyTwo")
            };
            Grid.SetColumnSpan(note, 2);
            Grid.SetRow(note, 9);
            note.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            contentGrid.Children.Add(note);

            MainScrollView.Content = contentGrid;
            mainGrid.Children.Add(MainScrollView);

            btnNewRisk = new Button
            {
                AutomationId = "btn_newSuitAssementSuiteSummary_Debenture",
                Text = Translate("risk_new"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumnSpan(btnNewRisk, 2);
            Grid.SetRow(btnNewRisk, 2);
            Grid.SetColumn(btnNewRisk, 0);
            btnNewRisk.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            btnNewRisk.Clicked += RiskNew_Clicked;
            mainGrid.Children.Add(btnNewRisk);

            Content = mainGrid;
        }

        /// <summary>
        /// Topic labels always go in column 0 with translated, static text.
        /// </summary>
        Label CreateTopicLabel(string automationId, Thickness margin, int row, string textKey, string styleKey)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin,
                Text = Translate(textKey),
                TextColor = ResourceColor("WarmGrayColor")
            };
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return label;
        }

        /// <summary>
        /// Value labels always go in column 1, and their text is bound to a path on the page's
        /// BindingContext.
        /// </summary>
        Label CreateValueLabel(string automationId, Thickness margin, int row, string bindingPath)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin
            };
            Grid.SetColumn(label, 1);
            Grid.SetRow(label, row);
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            return label;
        }

        static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "DebentureSuitResources", Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The cast throws if the key is missing or its resource is not a Color.
        /// </summary>
        static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }
    }


}
