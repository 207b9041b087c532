/*
 * Builds a debenture suitability result page in code. It has a scrollable grid of localised topic
 * labels paired with value labels bound to the page's binding context, and a fixed 54-unit button
 * row below. InitializeComponent assembles the tree through the label factories, which place each
 * label by row and column. The colour keys must already exist in application resources when the
 * page is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureSubscriptionSuitResultPage : ContentPage
    {
        /// <summary>
        /// Holds the scroll view once InitializeComponent has run; before that it is null.
        /// </summary>
        private ScrollView MainScrollView;
        /// <summary>
        /// Content rows 0–9 must match the SetRow indices used below; row 8 is the one-pixel
        /// separator.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var scrollView = new ScrollView { StyleId = "MainScrollView" };
            Grid.SetColumn(scrollView, 0);
            Grid.SetRow(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 2);
            MainScrollView = scrollView;

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            for (int index = 0; index < 8; index++)
            {
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconImage = new Image
            {
                AutomationId = "img_iconSuiteSummary_Debenture",
                HeightRequest = 116,
                WidthRequest = 116,
                Source = (ImageSource)new ImageResourceExtension { Source = "BrasaRex.Images.MutualFund.doccument_with_glass.png" }.ProvideValue(null),
                Margin = new Thickness(0, 40, 0, 0),
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(iconImage, 0);
            Grid.SetColumnSpan(iconImage, 2);
            contentGrid.Children.Add(iconImage);

            var headerLabel = new Label
            {
                AutomationId = "lbl_headerSuiteSummary_Debenture",
                Margin = new Thickness(13, 36, 13, 0),
                Text = Translate("DebentureSuitResources", "risk_result"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(headerLabel, 1);
            Grid.SetColumnSpan(headerLabel, 2);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain-FontSize32");
            contentGrid.Children.Add(headerLabel);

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
            for (int index = 0; index < 5; index++)
            {
                allocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            allocationGrid.Children.Add(CreateTopicLabel("lbl_depositsShortTermDebtsTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, "risk_short_term", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_depositsShortTermDebtsSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 0, "DepositsStortTerm"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_dovBondsExceed1YearTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 1, "risk_government_1year", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_govBondsExceed1YearSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, "Government"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_privateSecBondTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 2, "risk_private", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_privateSecBondSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 2, "PrivateSectorBonds"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_equityTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 3, "risk_equity", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_equitySuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 3, "Equity"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_alterInvestTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 4, "risk_alternative", "Style-Label-SubBody"));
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

            var noteLabel = new Label
            {
                AutomationId = "lbl_remark1footerSuiteSummary_Debenture",
                Margin = new Thickness(20, 11, 0, 20),
                Text = Translate("DebentureSuitResources", "risk_note"),
                TextColor = ResourceColor("BrownishGreyTwo")
            };
            Grid.SetColumnSpan(noteLabel, 2);
            Grid.SetRow(noteLabel, 9);
            noteLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            contentGrid.Children.Add(noteLabel);

            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            var nextButton = new Button
            {
                AutomationId = "btn_backNext_Debenture",
                Text = Translate("StringResources", "button_NEXT"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumnSpan(nextButton, 2);
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            Grid.SetRow(nextButton, 1);
            Grid.SetColumn(nextButton, 0);
            nextButton.Clicked += Next_Clicked;
            rootGrid.Children.Add(nextButton);

            Content = rootGrid;
        }

        /// <summary>
        /// The caller supplies the style key because the outer rows use the medium style and the
        /// allocation rows use the plain one.
        /// </summary>
        private static Label CreateTopicLabel(string automationId, Thickness margin, int row, string textKey, string styleKey)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin,
                Text = Translate("DebentureSuitResources", textKey),
                TextColor = ResourceColor("WarmGrayColor")
            };
            Grid.SetColumn(label, 0);
            Grid.SetRow(label, row);
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return label;
        }

        /// <summary>
        /// Value labels sit in column 1 beside their topic label in column 0 on the same row; text
        /// comes from the page's binding context.
        /// </summary>
        private static Label CreateValueLabel(string automationId, Thickness margin, int row, string bindingPath)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin
            };
            Grid.SetColumn(label, 1);
            Grid.SetRow(label, row);
            // The path resolves against the binding context inherited from the page, so the page's
            // context must expose these property names.
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            return label;
        }

        /// <summary>
        /// Runs the localisation markup extension in code; passing null as the service provider
        /// relies on the extension not needing one.
        /// </summary>
        private static string Translate(string className, string text)
        {
            return (string)new TranslateExtension { ClassName = className, Text = text }.ProvideValue(null);
        }

        private static Color ResourceColor(string key)
        {
            // Throws if the key is missing from application resources, and the cast fails if the
            // entry is not a Color.
            return (Color)Application.Current.Resources[key];
        }
    }
}
