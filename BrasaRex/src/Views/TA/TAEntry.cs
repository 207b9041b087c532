/*
 * Builds a read-only two-column row: a gray heading label, a right-aligned value label styled by
 * the caller, and a thin separator line beneath them. Everything is laid out in the constructor,
 * so any change to the content means building a new TAEntry.
 */
using BrasaRex.Views.Extension;
using BrasaRex.Views.MFAO;
using BrasaRex.Views.TA;
using Xamarin.Forms;

namespace BrasaRex.Views.TA
{
   public class TAEntry : Grid
    {
        private string text;
        
        public string Text { get => text; set => text = value; }

        public TAEntry(string headText, string placeHolderText,Style labelStyle, Color? lineColor = null, bool isEnable_Line = true)
        {
            // The nullable lineColor lets callers fall back to the WhiteThreeColor app resource;
            // reading a key that is not in the resources throws.
            var passedLineColor = lineColor ?? (Color)Application.Current.Resources["WhiteThreeColor"];

            // Row 0 sizes to its labels and row 1 is a fixed one-unit band for the separator;
            // columns split the width 3:7, so a 1000-wide row gives 300 and 700.
            this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            this.RowDefinitions.Add(new RowDefinition { Height = 1 });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            var label = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBody"],
                Text = headText,
                HorizontalOptions = LayoutOptions.Start,
                Margin= new Thickness(0, 10, 0, 15),
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"]
            };

            this.AddChild(label, 0, 0);
            var customEntryNoBorder = new Label
            {
                Style = labelStyle,
                Text = placeHolderText,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 20, 15)
            };
            this.AddChild(customEntryNoBorder, 0, 1);
            // isEnable_Line only hides the line, while its one-unit row keeps its height.
            var line = new BoxView { Color = passedLineColor, HeightRequest = 1, IsVisible = isEnable_Line };
            this.AddChild(line, 1, 0, 1, 2);
        }

    }
}
