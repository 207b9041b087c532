/*
 * Builds the template for the page's group header cells: each header is a 60-unit ViewCell whose
 * white grid leaves a 20-unit blank row above a bold label showing the group's GroupHeader value.
 */
using BrasaRex.Services;
using BrasaRex.Services.MutualFund;
using BrasaRex.Services.MyInfo;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.MutualFund;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using VisualElement = Xamarin.Forms.VisualElement;

namespace BrasaRex.Views.MutualFund
{
    public partial class LTF_RMFHistoryPage : ContentPage, IViewModelCallback
    {
        private static DataTemplate CreateGroupHeaderTemplate()
        {
            // The lambda runs each time a header cell is created, so every header gets its own
            // label and grid.
            return new DataTemplate(() =>
            {
                var headerLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Row 1 is the Auto row, below the 20-unit spacer in row 0.
                Grid.SetRow(headerLabel, 1);
                // The path must match the property name on each group object.
                headerLabel.SetBinding(Label.TextProperty, "GroupHeader");
                // A dynamic resource picks up the style if it changes at runtime.
                headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");

                var headerGrid = new Grid
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    BackgroundColor = Color.White,
                    RowSpacing = 0
                };
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.Children.Add(headerLabel);

                return new ViewCell
                {
                    Height = 60,
                    View = headerGrid
                };
            });
        }
    }
}
