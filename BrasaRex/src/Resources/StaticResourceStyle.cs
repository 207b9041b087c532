using Xamarin.Forms;

namespace BrasaRex.Resources
{
    /// <summary>
    /// Styles that XAML reads through x:Static (TravelInsuranceTravellerInformaiton3.xaml).
    /// </summary>
    public static class StaticResourceStyle
    {
        /// <summary>A button with fully rounded ends.</summary>
        public static Style RoundedButtonStyle { get; } = new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = Button.CornerRadiusProperty, Value = 22 },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = 44.0 },
            }
        };
    }
}
