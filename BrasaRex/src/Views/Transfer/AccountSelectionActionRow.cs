/*
 * Builds a static action row in an AbsoluteLayout: an icon centred in a 75 by 55 box on the left,
 * a bold caption starting after that 75-unit gutter, and a faint full-width separator. The caption
 * and optional icon come only from the constructor; nothing is bound afterwards.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
	public class AccountSelectionActionRow : AbsoluteLayout
	{
		Image actionImage;
		Label actionLabel;

        public AccountSelectionActionRow (string txtAction, ImageSource source = null, int iconWidth = 16, int iconHeight = 16)
		{
            // Without a supplied icon, a bundled add-new image is used.
            if (source == null)
            {
                source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_addnew.png");
            }
            actionImage = new Image
            {
                Aspect = Aspect.AspectFit,
                Source = source
            };
			// Integer division centres the icon, e.g. with the default 16 by 16 size, x = 59/2 =
			// 29 and y = 39/2 = 19.
			Children.Add (actionImage, new Rectangle((int) (75-iconWidth)/2, (int) (55-iconHeight)/2, iconWidth, iconHeight));
			
			actionLabel = new Label
			{
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(75,0,0,0),
                Text = txtAction,
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"]
			};
			actionLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyBold");
			Children.Add (actionLabel, new Rectangle(0, 16, 1, 30), 
				AbsoluteLayoutFlags.WidthProportional);
			
            var line = new BoxView {
				Color = (Color)Application.Current.Resources["GrayColor"],
			};
			line.Opacity = 0.5;
			// The separator is 1 unit tall at y 59, with its width proportional to the row.
			Children.Add (line, new Rectangle (0, 59, 1, 1),
				AbsoluteLayoutFlags.WidthProportional);
        }
    }
}
