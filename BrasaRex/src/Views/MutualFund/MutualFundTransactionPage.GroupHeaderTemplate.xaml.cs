/*
 * Builds the header row shown above each fund group in the page's grouped transaction list. The
 * template creates a fresh view tree for every header, holding two stacked logo images, three text
 * labels, an expand/collapse icon and a divider line, all laid out in an absolute layout. Every
 * visible value comes from bindings to the group object set as the cell's binding context. A tap
 * anywhere on the header goes to the page's TapGestureRecognizer_Tapped handler.
 */
using Xamarin.Essentials;
using BrasaRex.Models;
using BrasaRex.Models.JsonModel;
using BrasaRex.Models.JsonObject;
using BrasaRex.Tools;
using BrasaRex.Tools.Api;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    public partial class MutualFundTransactionPage : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once per header cell the list creates, so views and gesture
        /// recognizers are never shared between cells.
        /// </summary>
        DataTemplate LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                // The indexer lookup throws if the "WhiteBackgroundColor" key is missing from the
                // application resources, and the cast needs the stored value to be a Color.
                StackLayout stackLayoutGroup = new StackLayout { StyleId = "stackLayoutGroupFund", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, BackgroundColor = ((Color)Application.Current.Resources["WhiteBackgroundColor"]) };
                TapGestureRecognizer ItemCell_Tapped = new TapGestureRecognizer();
                // The recognizer sits on the outer stack layout, so taps on any child label or
                // image also reach the handler, with the stack layout as sender.
                ItemCell_Tapped.Tapped += TapGestureRecognizer_Tapped;
                stackLayoutGroup.GestureRecognizers.Add(ItemCell_Tapped);
                AbsoluteLayout absoluteLayoutHeader = new AbsoluteLayout { Margin = new Thickness(0, 10, 0, 0), HeightRequest = 80 };
                Image imgAssetGroupLogoDefault = new Image
                {
                    StyleId = "imgAssetGroupLogoDefault",
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 0, 0, 0),
                };
                // This placeholder logo shows only while IsShow is true.
                imgAssetGroupLogoDefault.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShow"));
                imgAssetGroupLogoDefault.SetBinding(Image.SourceProperty, new Binding("UriImageSourceDefault"));
                // A width and height of -1 mean auto-size, so the image uses its 40x40 request,
                // and the 16 left margin puts its left edge at about x 21.
                AbsoluteLayout.SetLayoutBounds(imgAssetGroupLogoDefault, new Rectangle(5, 8, -1, -1));
                absoluteLayoutHeader.Children.Add(imgAssetGroupLogoDefault);
                // This logo has the same bounds as the placeholder and is added after it, so it
                // draws on top of it.
                Image imgAssetGroupLogo = new Image
                {
                    StyleId = "imgAssetGroupLogo",
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = new Thickness(16, 0, 0, 0),
                };
                imgAssetGroupLogo.SetBinding(Image.SourceProperty, new Binding("UriImageSource"));
                AbsoluteLayout.SetLayoutBounds(imgAssetGroupLogo, new Rectangle(5, 8, -1, -1));
                absoluteLayoutHeader.Children.Add(imgAssetGroupLogo);
                Label assetCompanyName = new Label
                {
                    Margin = new Thickness(0, 0),
                };
                assetCompanyName.SetBinding(Label.TextProperty, new Binding("AssetCompanyName"));
                assetCompanyName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-AssetCompanyHeader");
                // An x of 80 clears the logo area, which ends near 5 + 16 + 40 = 61.
                AbsoluteLayout.SetLayoutBounds(assetCompanyName, new Rectangle(80, 0, -1, -1));
                absoluteLayoutHeader.Children.Add(assetCompanyName);
                Label groupName = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                };
                groupName.SetBinding(Label.TextProperty, new Binding("FundGroupName"));
                groupName.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-AssetCompanyHeader");
                // This label starts at x 0 with a 20 left margin and y 15, so it overlaps the logo
                // column rather than the text column.
                AbsoluteLayout.SetLayoutBounds(groupName, new Rectangle(0, 15, -1, -1));
                absoluteLayoutHeader.Children.Add(groupName);
                Label assetCompanyNameEN = new Label
                {
                    StyleId = "txtFundDisplayName",
                };
                AbsoluteLayout.SetLayoutBounds(assetCompanyNameEN, new Rectangle(80, 25, -1, -1));
                assetCompanyNameEN.SetBinding(Label.TextProperty, new Binding("AssetCompanyNameEN"));
                assetCompanyNameEN.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Wealth-SubBody-14");
                assetCompanyNameEN.Margin = new Thickness(0, 3, 0, 0);
                // A fixed 260 width lets long display names wrap inside the header.
                assetCompanyNameEN.WidthRequest = 260;
                absoluteLayoutHeader.Children.Add(assetCompanyNameEN);
                //สถานะ Expand
                Image imgStateExpand = new Image
                {
                    StyleId = "imgStateExpand",
                };
                imgStateExpand.SetBinding(Image.SourceProperty, new Binding("StateExpand"));
                AbsoluteLayout.SetLayoutBounds(imgStateExpand, new Rectangle(0.95, 0.3, -1, -1));
                // With proportional positioning, 0.95 and 0.3 are fractions of the free space, so
                // the icon stays near the right edge on any screen width.
                AbsoluteLayout.SetLayoutFlags(imgStateExpand, AbsoluteLayoutFlags.PositionProportional);
                imgStateExpand.WidthRequest = 18;
                imgStateExpand.HeightRequest = 18;
                absoluteLayoutHeader.Children.Add(imgStateExpand);
                BoxView BoxView_Line = new BoxView
                {
                    Style = (Style)Application.Current.Resources["LineListView"],
                    Margin = new Thickness(20, 0, 0, 0),
                };
                // The divider is absolutely placed at y 67 with a fixed 500 width and 1 height,
                // not scaled to the screen.
                AbsoluteLayout.SetLayoutBounds(BoxView_Line, new Rectangle(0, 67, 500, 1));
                absoluteLayoutHeader.Children.Add(BoxView_Line);
                stackLayoutGroup.Children.Add(absoluteLayoutHeader);
                var viewCell = new ViewCell();
                // The cell height of 80 matches the absolute layout's HeightRequest.
                viewCell.Height = 80;
                viewCell.View = stackLayoutGroup;
                return viewCell;
            });
        }

    }
}
