/*
 * Builds one horizontal bullet-list row: a 6x6 bullet image loaded from an embedded resource,
 * followed by a label styled from the application's resources. Both constructors build the same
 * row, one taking its text from a ChangeGoalEntity's howToChange and one taking a plain string.
 */
using BrasaRex.DTO;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;

namespace BrasaRex.Views.Robo
{
    public partial class RoboWealthPath_New : ContentPage
    {
    }

    public class BulletRow : StackLayout
    {
        /// <summary>
        /// goalList must not be null, because its howToChange is read directly as the label text.
        /// </summary>
        public BulletRow(ChangeGoalEntity goalList)
        {
            this.Orientation = StackOrientation.Horizontal;
            this.Padding = 0;
            this.Spacing = 0;
            // Aligned to the top with a 5-unit top margin, so the dot sits beside the first line
            // of a wrapping label rather than centred on it.
            Image img = new Image()
            {
                HeightRequest = 6,
                WidthRequest = 6,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 5, 10, 0),
                Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.Bullet.png")
            };

            var label = new Label
            {
                Text = goalList.howToChange,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 2, 0),
                Style = (Style)App.Current.Resources["Style-Label-Detail-Entry-Robo"]
            };

            // The order of adding places the bullet to the left of the text.
            this.Children.Add(img);
            this.Children.Add(label);
        }
        /// <summary>
        /// Builds the same layout as the entity overload, so a change to one should be made in the
        /// other too.
        /// </summary>
        public BulletRow(string howToChange)
        {
            this.Orientation = StackOrientation.Horizontal;
            this.Padding = 0;
            this.Spacing = 0;
            Image img = new Image()
            {
                HeightRequest = 6,
                WidthRequest = 6,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(10, 5, 10, 0),
                Source = ImageSource.FromResource("BrasaRex.Images.MutualFund.Bullet.png")
            };

            var label = new Label
            {
                Text = howToChange,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 2, 0),
                Style = (Style)App.Current.Resources["Style-Label-Detail-Entry-Robo"]
            };

            this.Children.Add(img);
            this.Children.Add(label);
        }
    }
}
