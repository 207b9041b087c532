/*
 * Builds a results page in code: a scrolling area sits over a fixed 54-unit footer that holds two
 * half-width buttons. The scroll content stacks an icon and a translated header. Below them come
 * topic and value label pairs for name, risk type and score, a nested five-row allocation grid, a
 * result line, a 1-unit separator and a note. Topic text is fixed when the page is built, while
 * value labels bind to the page's BindingContext. Resource colors are read during construction, so
 * their keys must already be in application resources.
 */
using BrasaRex.ViewModels.Debenture;
using BrasaRex.Views.Authen;
using BrasaRex.Views;
using BrasaRex.Views.TypeDebenture;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models.ObjectDB;
using BrasaRex.SQLite;
using BrasaRex.Models.Results;
using BrasaRex.Resources.Languages;
using BrasaRex.Models.Requests.Debenture;
using BrasaRex.Models.Responses;
using Xamarin.Essentials;
using BrasaRex.Models.Consts;
using Newtonsoft.Json;
using BrasaRex.CustomView;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureRegistrationSuitResultPage : ContentPage
    {
        /// <summary>
        /// Kept as fields so the event handlers and the rest of the class can reach the scroll area
        /// and the two footer buttons after the layout is built.
        /// </summary>
        private ScrollView MainScrollView;
        /// <summary>
        /// Sits in footer column 0; its text is not set in this layout.
        /// </summary>
        private Button btnSecondary;
        private Button btnPrimary;

        public DebentureRegistrationSuitResultPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the layout in code: a scrolling content area over a 54-unit footer row that holds
        /// the two buttons side by side.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(54) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            MainScrollView = new ScrollView();
            Grid.SetColumn(MainScrollView, 0);
            Grid.SetRow(MainScrollView, 0);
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

            var iconImage = new Image
            {
                AutomationId = "img_iconSuiteSummary_Debenture",
                HeightRequest = 116,
                WidthRequest = 116,
                Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "BrasaRex.Images.MutualFund.doccument_with_glass.png" }).ProvideValue(null),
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
                Text = Translate("risk_result"),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(headerLabel, 1);
            Grid.SetColumnSpan(headerLabel, 2);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain-FontSize32");
            contentGrid.Children.Add(headerLabel);

            contentGrid.Children.Add(CreateTopicLabel("lbl_nameOwnerTopicSuiteSummary_Debenture", new Thickness(30, 36, 0, 0), 0, 2, "risk_result_investorname", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_nameOwnerSuiteSummary_Debenture", new Thickness(0, 36, 20, 0), 1, 2, "AccHolderName"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_riskTypeTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 0, 3, "risk_result_investortype", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_riskTypeSuiteSummary_Debenture", new Thickness(0, 20, 20, 0), 1, 3, "RiskType"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_riskScoreTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 0, 4, "risk_result_risk_point", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_riskScoreSuiteSummary_Debenture", new Thickness(0, 20, 20, 0), 1, 4, "RiskScore"));
            contentGrid.Children.Add(CreateTopicLabel("lbl_investPropotionSuiteSummary_Debenture", new Thickness(30, 20, 0, 0), 0, 5, "risk_allocation", "Style-Label-SubBodyMedium"));

            var allocationGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(allocationGrid, 6);
            Grid.SetColumnSpan(allocationGrid, 2);
            for (int i = 0; i < 5; i++)
            {
                allocationGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            allocationGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            allocationGrid.Children.Add(CreateTopicLabel("lbl_depositsShortTermDebtsTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, 0, "risk_short_term", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_depositsShortTermDebtsSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, 0, "DepositsStortTerm"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_dovBondsExceed1YearTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, 1, "risk_government_1year", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_govBondsExceed1YearSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, 1, "Government"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_privateSecBondTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, 2, "risk_private", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_privateSecBondSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, 2, "PrivateSectorBonds"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_equityTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, 3, "risk_equity", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_equitySuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, 3, "Equity"));
            allocationGrid.Children.Add(CreateTopicLabel("lbl_alterInvestTopicSuiteSummary_Debenture", new Thickness(35, 7, 0, 5), 0, 4, "risk_alternative", "Style-Label-SubBody"));
            allocationGrid.Children.Add(CreateValueLabel("lbl_alterInvestSuiteSummary_Debenture", new Thickness(0, 7, 20, 0), 1, 4, "Alternative"));
            contentGrid.Children.Add(allocationGrid);

            contentGrid.Children.Add(CreateTopicLabel("lbl_suitDebtInstrumentTopicSuiteSummary_Debenture", new Thickness(30, 20, 0, 20), 0, 7, "risk_result_your_Debenture", "Style-Label-SubBodyMedium"));
            contentGrid.Children.Add(CreateValueLabel("lbl_suitDebtInstrumentSuiteSummary_Debenture", new Thickness(0, 20, 6, 20), 1, 7, "FundDescription"));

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
                Text = Translate("risk_note"),
                TextColor = ResourceColor("BrownishGreyTwo")
            };
            Grid.SetColumnSpan(noteLabel, 2);
            Grid.SetRow(noteLabel, 9);
            noteLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            contentGrid.Children.Add(noteLabel);

            MainScrollView.Content = contentGrid;
            rootGrid.Children.Add(MainScrollView);

            btnSecondary = new Button
            {
                AutomationId = "btn_secondary_Debenture",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            btnSecondary.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Secondary");
            Grid.SetRow(btnSecondary, 1);
            Grid.SetColumn(btnSecondary, 0);
            btnSecondary.Clicked += btnSecondary_Clicked;
            rootGrid.Children.Add(btnSecondary);

            btnPrimary = new Button
            {
                AutomationId = "btn_primary_Debenture",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            btnPrimary.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            Grid.SetRow(btnPrimary, 1);
            Grid.SetColumn(btnPrimary, 1);
            btnPrimary.Clicked += btnPrimary_Clicked;
            rootGrid.Children.Add(btnPrimary);

            Content = rootGrid;
        }

        private static string Translate(string key)
        {
            // Resolves the key against the DebentureSuitResources set; ProvideValue is called with
            // a null service provider.
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = "DebentureSuitResources", Text = key }).ProvideValue(null);
        }

        private static Color ResourceColor(string key)
        {
            // Throws if the key is absent from the application resources, and the cast fails if
            // the entry is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Arguments run column then row, so (0, 2) lands in column 0, row 2. The row indexes
        /// whatever grid the label is added to, which is why the allocation labels reuse rows 0 to
        /// 4 inside allocationGrid.
        /// </summary>
        private static Label CreateTopicLabel(string automationId, Thickness margin, int column, int row, string textKey, string styleKey)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin,
                Text = Translate(textKey),
                TextColor = ResourceColor("WarmGrayColor")
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            // The style is applied as a dynamic resource, so the label follows later changes to
            // that entry, unlike the color, which is read once above.
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            return label;
        }

        /// <summary>
        /// The text comes only from a binding path, so the label shows nothing until a
        /// BindingContext with that property is set.
        /// </summary>
        private static Label CreateValueLabel(string automationId, Thickness margin, int column, int row, string bindingPath)
        {
            var label = new Label
            {
                AutomationId = automationId,
                Margin = margin
            };
            Grid.SetColumn(label, column);
            Grid.SetRow(label, row);
            label.SetBinding(Label.TextProperty, bindingPath);
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
            return label;
        }
    }
}
