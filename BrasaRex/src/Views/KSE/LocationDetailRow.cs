using Xamarin.Forms;

namespace BrasaRex.Views.KSE
{
    /// <summary>
    /// Address line under a LocationNameRow on the KSE event page: the Text in the column beside
    /// the name row's icon column. (Written for this build in the way of LocationNameRow; the
    /// project had no source for this row.)
    /// </summary>
    public class LocationDetailRow : Grid
    {
        public static readonly BindableProperty TextProperty
            = BindableProperty.Create("Text", typeof(string), typeof(LocationDetailRow), "");

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public LocationDetailRow()
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            Margin = new Thickness(0, 15);
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var label = new Label { TextColor = Color.White };
            label.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            Children.Add(label, 1, 0);
        }
    }
}
