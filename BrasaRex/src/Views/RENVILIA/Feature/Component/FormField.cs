/*
 * Provides a single form input whose control depends on a type. A yellow header label always stays
 * first in a vertical stack inside a 375×60 inner layout. BuildControl appends below it a
 * gray-lined Entry for text, a masked phone-keyboard Entry with a gray line for numbers, a date
 * picker, or a list picker. The chosen control is kept in the value field, and the Value getter
 * casts it back according to _type, so _type and the built control must change together.
 * OnFormTypeChanged keeps them in step by clearing every stack child after the header and
 * rebuilding, while the other property callbacks push header text, list items, placeholder and
 * line color into the current parts.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using BrasaRex.Views.Custom;
using BrasaRex.Views.KSE.Feature.Component;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Color = Xamarin.Forms.Color;
using Path = Xamarin.Forms.Shapes.Path;

namespace BrasaRex.Views.RENVILIA.Feature.Component
{
    public class FormField : AbsoluteLayout
    {
        /// <summary>
        /// Text is the first member, so it is the default for both _type and FormTypeProperty; that
        /// is why the constructor builds a text Entry.
        /// </summary>
        public enum FormTypeEnum
        {
            Text,
            Number,
            Date,
            List
        }


        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(propertyName: "Header",
                returnType: typeof(string),
                declaringType: typeof(FormField),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnHeaderChanged);


        /// <summary>
        /// BindableProperty calls propertyChanged only when the value really changes, so setting
        /// FormType to Text on a new field does not rebuild; the constructor's build already
        /// matches it.
        /// </summary>
        public static readonly BindableProperty FormTypeProperty =
            BindableProperty.Create(propertyName: "FormType",
                returnType: typeof(FormTypeEnum),
                declaringType: typeof(FormField),
                defaultValue: default(FormTypeEnum),
                defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnFormTypeChanged);

        /// <summary>
        /// Its callback casts the current control to the list picker, so FormType must already be
        /// List when this value changes.
        /// </summary>
        public static readonly BindableProperty ListDataProperty =
            BindableProperty.Create(propertyName: "ListData",
                returnType: typeof(System.Collections.Generic.List<string>),
                declaringType: typeof(FormField),
                defaultValue: default(System.Collections.Generic.List<string>),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnListDataChanged);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(propertyName: "Placeholder",
                returnType: typeof(string),
                declaringType: typeof(FormField),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnPlaceholderChanged);

        public static readonly BindableProperty ModeLineColorProperty =
            BindableProperty.Create(propertyName: "ModeLineColor",
                returnType: typeof(ColorLineEntry),
                declaringType: typeof(FormField),
                defaultValue: ColorLineEntry.Gray,
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: OnModeLineColorChanged);

        #region Constant Color

        /// <summary>
        /// Both line colors are read from application resources when the field is constructed, so
        /// the RedColor and LightGrayColor keys must be present before any FormField is created.
        /// </summary>
        private readonly Color _lineRed = (Color)Application.Current.Resources["RedColor"];
        private readonly Color _lineGray = (Color)Application.Current.Resources["LightGrayColor"];

        #endregion


        private Label headerText;

        /// <summary>
        /// Underline for the Text and Number entries. Each such build replaces it with a new
        /// BoxView, and Date and List builds leave it untouched.
        /// </summary>
        private BoxView lineColor;

        private StackLayout normalLayout;

        /// <summary>
        /// Mirror of FormType that BuildControl and Value switch on; OnFormTypeChanged updates it
        /// before rebuilding.
        /// </summary>
        FormTypeEnum _type = default;

        /// <summary>
        /// Starts false; within this class only the Number entry's unfocus handler writes it.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Plain auto-property that doesn't touch HeaderProperty, so setting it leaves the header
        /// label unchanged.
        /// </summary>
        public string Header { get; set; }

        public FormTypeEnum FormType

        {

            get => (FormTypeEnum)GetValue(FormTypeProperty);
            set => SetValue(FormTypeProperty, value);
        }

        public System.Collections.Generic.List<string> ListData { get; set; }

        public string Placeholder { get; set; }

        public ColorLineEntry ModeLineColor
        {
            get => (ColorLineEntry)GetValue(ModeLineColorProperty);
            set => SetValue(ModeLineColorProperty, value);
        }

        /// <summary>
        /// Holds the current input control as object. Its concrete type follows _type, and the
        /// Value getter relies on that for its casts.
        /// </summary>
        private object value;

        public FormField()
        {
            AbsoluteLayout absoluteLayout = new AbsoluteLayout
            {
                WidthRequest = 375,
                HeightRequest = 60
            };

            normalLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            // Header is still null here, so the label starts without text until HeaderProperty
            // changes.
            headerText = new Label()
            {
                Text = Header,
                TextColor = (Color)Application.Current.Resources["YellowColor"],
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };


            normalLayout.Children.Add(headerText);

            absoluteLayout.Children.Add(normalLayout);
            Children.Add(absoluteLayout);
            BindingContext = this;
            // The header must already be child 0 before this call, because later rebuilds keep
            // exactly one child and drop the rest.
            BuildControl();
        }

        private void BuildControl()
        {
            // Built at construction and rebuilt whenever FormType changes, so Value casts match
            // the control.
            switch (_type)
            {
                case FormTypeEnum.Text:
                    Entry text = new Entry
                    {
                        BackgroundColor = Color.FromHex("#221D1D"),
                        TextColor = Color.White,
                        Placeholder = Placeholder,
                        PlaceholderColor = Color.Gray,
                    };

                    value = text;

                    lineColor = new BoxView
                    {
                        Color = _lineGray,
                        HeightRequest = 1,
                        WidthRequest = 375
                    };

                    normalLayout.Children.Add(text);
                    normalLayout.Children.Add(lineColor);
                    break;
                case FormTypeEnum.List:

                    var normalPicker = new SyrorelBindablePicker();

                    value = normalPicker;

                    normalPicker.ItemsSource = ListData;
                    normalPicker.lblDisplayData.TextColor = Color.White;
                    normalPicker.lblDisplayData.Text = Placeholder;

                    normalLayout.Children.Add(normalPicker);
                    break;
                case FormTypeEnum.Number:
                    Entry number = new Entry()
                    {
                        BackgroundColor = Color.FromHex("#221D1D"),
                        TextColor = Color.White,
                        Placeholder = Placeholder,
                        PlaceholderColor = Color.Gray,
                        Keyboard = Keyboard.Telephone
                    };
                    // Validation runs when the entry loses focus, not on each keystroke;
                    // EntryPhoneUnfocused applies the length rule.
                    number.Unfocused += EntryPhoneUnfocused;

                    PhoneMask mask = new PhoneMask();
                    // The pattern is 12 characters long (two, a dash, four, a dash, four), which
                    // matches the length check in EntryPhoneUnfocused.
                    mask.Mask = "XX-XXXX-XXXX";
                    number.Behaviors.Add(mask);

                    value = number;

                    lineColor = new BoxView
                    {
                        Color = _lineGray,
                        HeightRequest = 1,
                        WidthRequest = 375
                    };

                    normalLayout.Children.Add(number);
                    normalLayout.Children.Add(lineColor);
                    break;
                case FormTypeEnum.Date:

                    var normalDatePicker = new SyrorelDatePicker();

                    normalDatePicker.DateDialog.MinimumDate = DateTime.Today;
                    normalDatePicker.Date = DateTime.Today;
                    normalDatePicker.lblDateDisplay.TextColor = Color.White;
                    normalDatePicker.ModeLineColor = ColorLineEntry.Gray;
                    value = normalDatePicker;

                    normalLayout.Children.Add(normalDatePicker);
                    break;
            }
        }

        private void EntryPhoneUnfocused(object sender, FocusEventArgs e)
        {
            // The entry is valid only when its text is exactly 12 characters, the full mask
            // length. "12-3456-7890" passes, while an empty or 10-character entry turns the line
            // red and sets Valid false.
            if (sender is Entry entry && (entry.Text.IsNullOrEmpty() || entry.Text.Length != 12))
            {
                lineColor.Color = _lineRed;
                Valid = false;
            }
            else
            {
                lineColor.Color = _lineGray;
                Valid = true;
            }
        }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formField = (FormField)bindable;
            formField.headerText.Text = (string)newValue;
        }

        private static void OnFormTypeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formField = (FormField)bindable;

            formField._type = (FormTypeEnum)newValue;
            // Removes index 1 repeatedly until only the header remains, so the old entry, line or
            // picker is gone before the new control is added.
            while (formField.normalLayout.Children.Count > 1)
                formField.normalLayout.Children.RemoveAt(1);
            formField.BuildControl();
        }

        private static void OnListDataChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formField = (FormField)bindable;
            ((SyrorelBindablePicker)formField.value).ItemsSource = (System.Collections.Generic.List<string>)newValue;
        }

        /// <summary>
        /// Copies into the plain Placeholder property only; the text reaches a control when
        /// BuildControl next runs, such as on a FormType change.
        /// </summary>
        private static void OnPlaceholderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formField = (FormField)bindable;
            formField.Placeholder = (string)newValue;
        }

        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var formField = (FormField)bindable;

            // Red selects the red line; Gray and any other value select gray.
            if ((ColorLineEntry)newValue == ColorLineEntry.Red)
            {
                formField.lineColor.Color = formField._lineRed;
            }
            else
            {
                formField.lineColor.Color = formField._lineGray;
            }
        }

        public string Value
        {
            get
            {
                // Both Entry types return their text directly, and Date is formatted through
                // ToDateStringFormat. List calls ToString on SelectedItem, so an item must be
                // selected.
                switch (_type)
                {
                    case FormTypeEnum.Text:
                        return ((Entry)value).Text;
                    case FormTypeEnum.Number:
                        return ((Entry)value).Text;
                    case FormTypeEnum.Date:
                        return ((SyrorelDatePicker)value).Date.ToDateStringFormat();
                    case FormTypeEnum.List:
                        return ((SyrorelBindablePicker)value).SelectedItem.ToString();
                    // Reached only for a value outside the four defined members, such as a cast
                    // integer.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
