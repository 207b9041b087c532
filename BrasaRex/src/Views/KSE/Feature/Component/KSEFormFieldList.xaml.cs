/*
 * Builds a list field: a horizontal stack holding one SyrorelBindablePicker whose items come from
 * a list of strings. Items reach the picker in two ways, through the Data setter and through the
 * DataProperty change callback, and both write picker.ItemsSource directly. Valid is worked out
 * from the picker's current selection rather than stored.
 */
using BrasaRex.Views.Custom;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEFormFieldList : AbsoluteLayout
    {
        private readonly Label headerText;
        public SyrorelBindablePicker picker;
        private readonly BoxView lineColor;
        private string value;

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(
                nameof(Header),
                typeof(string),
                typeof(KSEFormFieldList),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnHeaderChanged);

        public string Header { get; set; }

        public readonly static BindableProperty DataProperty =
           BindableProperty.Create(
               propertyName: nameof(Data),
               returnType: typeof(List<string>),
               declaringType: typeof(KSEFormFieldList),
               defaultValue: null,
               defaultBindingMode: BindingMode.OneWay,
               propertyChanged: OnDataChanged);

        private List<string> _data;
        /// <summary>
        /// The setter keeps the list in _data and hands the same list to the picker, so a null
        /// value clears the picker's items. The picker already exists whenever this runs, because
        /// the constructor creates it.
        /// </summary>
        public List<string> Data
        {
            get { return _data; }
            set
            {
                _data = value;
                picker.ItemsSource = value;
            }

        }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldList)bindable;

            obj.headerText.Text = (string)newValue;
        }

        /// <summary>
        /// Runs when DataProperty is set by SetValue or a binding. It updates only the picker and
        /// leaves _data, and so the Data getter, unchanged.
        /// </summary>
        private static void OnDataChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldList)bindable;
            obj.picker.ItemsSource = (List<string>)newValue;
        }

        /// <summary>
        /// Field initializers run before the constructor body, so Application.Current must hold
        /// RedColor and LightGrayColor as Color values when the control is created; a missing key
        /// or a wrong type throws here.
        /// </summary>
        readonly Color _lineRed = (Color)Application.Current.Resources["RedColor"];
        readonly Color _lineGray = (Color)Application.Current.Resources["LightGrayColor"];

        public KSEFormFieldList()
        {
            var stackFrame = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            headerText = new Label();

            //picker
            picker = new SyrorelBindablePicker
            {
                lblDisplayData =
                {
                    TextColor = Color.White
                },
                Margin = new Thickness(0, 0, 0, 10)
            };

            stackFrame.Children.Add(picker);
            Children.Add(stackFrame);
            // The control becomes its own binding context, so bindings on it or its children
            // resolve against its own properties instead of an inherited context.
            BindingContext = this;
        }
        public bool Valid
        {
            get
            {
                // Any index of 0 or below gives false. With items [A, B], choosing A gives false
                // and choosing B gives true.
                if (picker != null && picker.SelectedIndex > 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
