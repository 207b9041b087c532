/*
 * Renders a list group heading as one dimmed, letter-spaced label, indented 20 units and placed 16
 * units down, with its style resolved dynamically from application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Transfer
{
	public class AccountSelectionGroupHeaderRow : AbsoluteLayout
	{
		public AccountSelectionGroupHeaderRow (string txtLabel)
		{
			var label = new CustomLabel {
                TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                Text = txtLabel,
                Margin = new Thickness(20,0,0,0),
                Opacity = 0.69,
                LetterSpacing = 0.5f,
            };
			label.SetDynamicResource(Label.StyleProperty, "Style-Label-SubNavigationBold");
			// A width of 1 spans the whole row because of the proportional flag; the height stays
			// fixed at 20.
			Children.Add (label, new Rectangle(0, 16, 1, 20),
				AbsoluteLayoutFlags.WidthProportional);
		}
    }
}
