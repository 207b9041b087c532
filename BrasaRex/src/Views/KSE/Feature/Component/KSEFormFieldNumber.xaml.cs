/*
 * Builds a number-style input: an Entry with a telephone keypad above a one-unit-high line,
 * stacked vertically to fill this AbsoluteLayout. Placeholder and Header are bindable, and their
 * change callbacks copy the text into the entry and a private label. The line colour follows the
 * line mode: Red selects the RedColor resource and any other value selects LightGrayColor. This
 * happens both in the bindable property's callback and in the ModeLineColor setter. Valid is a
 * plain flag that callers set and read.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEFormFieldNumber : AbsoluteLayout
    {
        private readonly Label headerText;
        public Entry entry;
        private readonly BoxView lineColor;
        private string value;
        public ColorLineEntry _modeLineColor;
        private bool _valid;

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(
                nameof(Header),
                typeof(string),
                typeof(KSEFormFieldNumber),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnHeaderChanged);

        public string Header { get; set; }

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(
                nameof(Placeholder),
                typeof(string),
                typeof(KSEFormFieldNumber),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnPlaceholderChanged);

        /// <summary>
        /// Goes through the bindable store, so setting it in code or by binding triggers
        /// OnPlaceholderChanged, which copies the text into the entry.
        /// </summary>
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create(
                nameof(ModeLineColor),
                typeof(ColorLineEntry),
                typeof(KSEFormFieldNumber),
                ColorLineEntry.Gray,
                BindingMode.OneWay,
                propertyChanged: OnModeLineColorChanged);

        /// <summary>
        /// The setter keeps its own field and recolours the line directly without writing
        /// ModeLineColorProperty. A value set here is therefore not seen through GetValue, and a
        /// value bound through the property is not returned by this getter.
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

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldNumber)bindable;

            obj.headerText.Text = (string)newValue;
        }

        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldNumber)bindable;

            obj.entry.Placeholder = (string)newValue;
        }

        /// <summary>
        /// Only Red maps to the red line; Gray and every other value give the gray line. It does
        /// not fire for the Gray default, which matches the gray the constructor already gives the
        /// line.
        /// </summary>
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldNumber)bindable;
            if ((ColorLineEntry)newValue == ColorLineEntry.Red)
            {
                obj.lineColor.Color = obj._lineRed;
            }
            else
            {
                obj.lineColor.Color = obj._lineGray;
            }
        }

        /// <summary>
        /// These run before the constructor body, which needs _lineGray already read when it builds
        /// the line. The RedColor and LightGrayColor keys must be present in the application
        /// resources.
        /// </summary>
        readonly Color _lineRed = (Color)Application.Current.Resources["RedColor"];
        readonly Color _lineGray = (Color)Application.Current.Resources["LightGrayColor"];

        public KSEFormFieldNumber()
        {
            var mainFrameContent = new StackLayout
            {
                Orientation = StackOrientation.Vertical
            };

            // The proportional bounds (0, 0, 1, 1) with all flags set make the stack fill the whole
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(mainFrameContent, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainFrameContent, AbsoluteLayoutFlags.All);

            // The telephone keyboard only changes the on-screen keypad; this class neither parses
            // nor checks the entry's text.
            entry = new Entry
            {
                TextColor = Color.White,
                PlaceholderColor = Color.Gray,
                Style = (Style)Application.Current.Resources["Style-Label-MainBody"],
                Keyboard = Keyboard.Telephone
            };

            //line
            lineColor = new BoxView
            {
                Color = _lineGray,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            headerText = new Label();
            // Adding the entry before the line makes the full-width line sit directly under it as
            // an underline.
            mainFrameContent.Children.Add(entry);
            mainFrameContent.Children.Add(lineColor);
            
            Children.Add(mainFrameContent);
            // Bindings on this control or its children now resolve against the control itself
            // rather than an inherited context.
            BindingContext = this;
        }
    }
}
