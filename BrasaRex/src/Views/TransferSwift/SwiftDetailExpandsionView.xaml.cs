/*
 * Builds a collapsible card for a transfer history entry: the data constructor sets the header
 * text and icon, then adds each detail pair to the inner Content grid as a key label and a value
 * label on two auto-height rows. Tapping shows or hides that grid when the data marks it
 * expandable, and fades it in only when the animation service reports animations enabled.
 */
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwiftDetailExpandsionView : Grid
    {
        /// <summary>
        /// Set from the data in the second constructor; it stays false with the parameterless one,
        /// so taps are ignored there.
        /// </summary>
        bool isExpandable;
        public SwiftDetailExpandsionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Field initializers run before constructor bodies, so both styles are read from
        /// application resources before the labels below use them.
        /// </summary>
        Style LblSubHeader = (Style)Application.Current.Resources["Style-Label-SubBody"];
        Style LblDetail = (Style)Application.Current.Resources["Style-14-Label"];
        public SwiftDetailExpandsionView(SwiftHistoryDetail data)
        {
            InitializeComponent();
            isExpandable = data.isExpandable;
            ExpandIcon.IsVisible = isExpandable;
            this.RowSpacing = 0;
            this.ColumnSpacing = 0;
            this.Margin = new Thickness(20, data.TopMargin, 20, data.BottomMargin);
            this.Padding = new Thickness(0, 0, 0, 0);
            Header.Text = data.Header;
            HeaderIcon.Source = data.HeaderIcon;


            // Shared row index for both labels; each pair moves it on by two, so the second pair
            // lands in rows 2 and 3.
            int i = 0;
            foreach (var item in data.Details)
            {
                this.Content.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                this.Content.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                Label lblKey = new Label()
                {
                    Margin = new Thickness(0, 3, 0, 0),
                    Style = LblSubHeader,
                    Text = item.Key,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                    HorizontalOptions = LayoutOptions.Start
                };

                Label lblValue = new Label()
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Style = LblDetail,
                    Text = item.Value,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    HorizontalOptions = LayoutOptions.Start
                };

                this.Content.Children.Add(lblKey, 0, i++);
                this.Content.Children.Add(lblValue, 0, i++);
            }

        }

        public void Info_Tapped(System.Object sender, System.EventArgs e)
        {
            if (!isExpandable) return;
            var aniService = DependencyService.Get<IAnimationService>();
            if (aniService.IsAnimationEnabled())
            {
                if (Content.IsVisible)
                {
                    // Opacity goes back to 0 so the next expand fades up from transparent instead
                    // of appearing at once.
                    Content.Opacity = 0;
                    Content.IsVisible = false;
                }
                else
                {
                    Content.IsVisible = true;
                    Content.FadeTo(1, 250);
                }
            }
            else
            {
                // With animations off, visibility simply flips with no fade.
                Content.IsVisible = Content.IsVisible ? false : true;
            }

        }
    }
}
