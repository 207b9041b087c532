/*
 * Builds a text input: an Entry above a one-unit-high line, stacked vertically to fill this
 * AbsoluteLayout. Header and Placeholder are bindable, and their change callbacks copy the text
 * into a private label and the entry. ModeLineColor is a plain property whose setter picks the red
 * or gray line colour from application resources. Valid is a flag that callers set and read.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEFormFieldText : AbsoluteLayout
    {
        private readonly Label headerText;
        public Entry entry;
        private readonly BoxView lineColor;
        private ColorLineEntry _modeLineColor;
        private bool _valid;

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(
                nameof(Header),
                typeof(string),
                typeof(KSEFormFieldText),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnHeaderChanged);

        public string Header { get; set; }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(
                nameof(Placeholder),
                typeof(string),
                typeof(KSEFormFieldText),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnPlaceholderChanged);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// No bindable property backs this, so it can be set in code or as a XAML attribute but not
        /// bound. Red gives the RedColor line and every other value gives LightGrayColor.
        /// </summary>
        public ColorLineEntry ModeLineColor
        {
            get
            {
                return _modeLineColor;
            }
            set
            {
                _modeLineColor = value;
                if (_modeLineColor == ColorLineEntry.Red)
                {
                    lineColor.Color = _lineRed;
                }
                else
                {
                    lineColor.Color = _lineGray;
                }
            }
        }

        /// <summary>
        /// Backed by _valid, which nothing in this class assigns, so it stays false until a caller
        /// sets it.
        /// </summary>
        public bool Valid { get { return _valid; } set { _valid = value; } }

        /// <summary>
        /// Fires only when HeaderProperty's stored value changes, so the empty default never
        /// reaches the label.
        /// </summary>
        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldText)bindable;

            obj.headerText.Text = (string)newValue;
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldText)bindable;

            obj.entry.Placeholder = (string)newValue;
        }

        /// <summary>
        /// Read before the constructor body runs, so the gray line colour is ready when the BoxView
        /// is built. Both resource keys must exist and hold Color values, or construction throws.
        /// </summary>
        readonly Color _lineRed = (Color)Application.Current.Resources["RedColor"];
        readonly Color _lineGray = (Color)Application.Current.Resources["LightGrayColor"];

        public KSEFormFieldText()
        {
            var mainFrameContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            // The proportional bounds (0, 0, 1, 1) with all flags set stretch the stack over the
            // whole AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(mainFrameContent, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainFrameContent, AbsoluteLayoutFlags.All);

            headerText = new Label();

            // Unlike the number field, this entry keeps the platform's default keyboard.
            entry = new Entry
            {
                TextColor = Color.White,
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                PlaceholderColor = Color.Gray
            };

            //line
            lineColor = new BoxView
            {
                Color = _lineGray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            mainFrameContent.Children.Add(entry);
            mainFrameContent.Children.Add(lineColor);
            
            Children.Add(mainFrameContent);
            // The control is its own binding context, so bindings on it or its children resolve
            // against its properties instead of an inherited context.
            BindingContext = this;
        }
    }
}
