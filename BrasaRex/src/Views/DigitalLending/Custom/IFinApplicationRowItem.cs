/*
 * Builds one tappable list row that shows a digital lending application: an image, the product
 * name, a reference number and an apply date, with a thin separator line underneath. The
 * constructor copies the display strings from the given entity once, arranges the views in a grid,
 * and fills the row with that grid. Tapping anywhere on the row goes through OnClick, which raises
 * Clicked with the row as sender, so handlers can read ApplicationEntity to find which application
 * was chosen.
 */
using System;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    public class IFinApplicationRowItem : AbsoluteLayout
    {
        public event EventHandler<EventArgs> Clicked;
        private readonly DGLApplicationEntity _applicationEntity;

        public DGLApplicationEntity ApplicationEntity => _applicationEntity;

        /// <summary>
        /// The entity's display properties are read here and assigned as plain text, not bound, so
        /// later changes to the entity do not update the row.
        /// </summary>
        public IFinApplicationRowItem(DGLApplicationEntity applicationEntity)
        {
            _applicationEntity = applicationEntity;

            this.BackgroundColor = Color.White;

            // Disabled and given a fixed 47 by 37 size. Grid.SetRowSpan below stretches it over
            // both text rows.
            CustomWebView lnSkiaSvg = new CustomWebView
            {
                Margin = new Thickness(20, 0, 0, 10),
                BackgroundColor = Color.Transparent,
                WidthRequest = 47,
                HeightRequest = 37,
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = _applicationEntity.WebViewSourceImage,
            };


            CustomLabel lblProductName = new CustomLabel()
            {
                Margin = new Thickness(16, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"],
                IsEllipsize = true,
                Text = _applicationEntity.ProductNameDisplay,
            };

            // Groups the reference number and the apply date so that together they occupy the
            // second grid row, under the product name.
            var stackLayoutTexts = new StackLayout()
            {
                Margin = new Thickness(16, 0, 0, 5),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Spacing = 0,
                Children =
                {
                    new Label()
                    {
                        Margin = new Thickness(0, 3, 0, 0),
                        VerticalOptions = LayoutOptions.Start,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                        TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                        Text = _applicationEntity.FenlarexRefNoDisplay,
                    },
                    new Label()
                    {
                        Margin = new Thickness(0, 3, 0, 0),
                        VerticalOptions = LayoutOptions.Start,
                        Style = (Style)Application.Current.Resources["Style-Label-SubBodyBold"],
                        TextColor = (Color)Application.Current.Resources["BrownishGrayColor"],
                        Text = _applicationEntity.ApplyDateDisplay,
                    },
                },
            };


            var skLine = new BoxView()
            {
                Margin = new Thickness(20, 0, 0, 0),
                HeightRequest = 1,
                BackgroundColor = (Color)Application.Current.Resources["WhiteFiveColor"],
            };

            // Rows 0 and 1 split the remaining height equally, and row 2 is one unit high for the
            // separator. Column 0 is fixed at 80 for the image, and column 1 sizes to its text.
            // Each child entry is given as view, column, row.
            Grid overallGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition()
                    {
                        Height = new GridLength(1,GridUnitType.Star),
                    },
                    new RowDefinition()
                    {
                        Height = new GridLength(1,GridUnitType.Star),
                    },
                    new RowDefinition()
                    {
                        Height = new GridLength(1),
                    },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition()
                    {
                        Width = new GridLength(80),
                    },
                    new ColumnDefinition()
                    {
                        Width = new GridLength(1,GridUnitType.Auto),
                    },
                },
                Children =
                {
                    {
                        lnSkiaSvg,0,0
                    },
                    {
                        lblProductName,1,0
                    },
                    {
                        stackLayoutTexts,1,1
                    },
                    {
                        skLine,0,2
                    }
                },
            };

            // Spans are applied after the children are added: the image covers rows 0 and 1, and
            // the separator runs across both columns.
            Grid.SetRowSpan(lnSkiaSvg, 2);
            Grid.SetColumnSpan(skLine, 2);


            // With AbsoluteLayoutFlags.All, the rectangle 0,0,1,1 is proportional, so the grid
            // fills the whole row whatever size it is given.
            this.Children.Add(overallGrid, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // Every tap is routed through OnClick, so a tap and a direct OnClick call raise the
            // event the same way.
            tapGestureRecognizer.Tapped += (sender, e) => { OnClick(); };
            this.GestureRecognizers.Add(tapGestureRecognizer);
        }

        public void OnClick()
        {
            // Does nothing when no handler is subscribed. Each raise passes a new EventArgs
            // instance.
            if (Clicked != null)
            {
                Clicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Only forwards to the base implementation and adds no behaviour of its own.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
