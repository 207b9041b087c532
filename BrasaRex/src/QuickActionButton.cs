/*
 * Builds a horizontal action item made of an icon and a text label, 6 units apart and both centred
 * vertically. The icon is sized by iconWidth and iconHeight, 16 by 16 by default, and both
 * automation ids default to empty strings.
 */
using Xamarin.Forms;

namespace BrasaRex
{
    public class QuickActionButton : StackLayout
    {
        public QuickActionButton(ImageSource image, string text, double iconWidth = 16, double iconHeight = 16, string labelAutomationId = "", string imageAutomationId = "")
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 6;

            var img = new Image()
            {
                WidthRequest = iconWidth,
                HeightRequest = iconHeight,
                VerticalOptions = LayoutOptions.Center,
                Source = image,
                AutomationId = imageAutomationId

            };
            
            Children.Add(img);

            var lbl = new Label()
            {
                VerticalOptions = LayoutOptions.Center,
                Text = text,
                AutomationId = labelAutomationId

            };
            lbl.SetDynamicResource(StyleProperty, "Style-Label-Action");

            Children.Add(lbl);
        }
    }
}
