/*
 * A grid row exposing two bindable phone-number strings, both bound two-way by default, plus a
 * flag telling whether the second number has visible text. Changing MobilePhoneNum2 runs its
 * callback, which recomputes IsHasPhoneNum2 and raises a change notification so bindings on the
 * flag refresh.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactRow : Grid
    {
        /// <summary>
        /// Both default to an empty string, so IsHasPhoneNum2 keeps its false default until a
        /// second number is actually assigned.
        /// </summary>
        public static readonly BindableProperty MobilePhoneNum1Property = BindableProperty.Create(nameof(MobilePhoneNum1), typeof(string), typeof(ContactRow), defaultValue: "", defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnMobilePhoneNum1Changed);
        public static readonly BindableProperty MobilePhoneNum2Property = BindableProperty.Create(nameof(MobilePhoneNum2), typeof(string), typeof(ContactRow), defaultValue: "", defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnMobilePhoneNum2Changed);

        public string MobilePhoneNum1
        {
            get => (string)GetValue(MobilePhoneNum1Property);
            set => SetValue(MobilePhoneNum1Property, value);
        }

        public string MobilePhoneNum2
        {
            get => (string)GetValue(MobilePhoneNum2Property);
            set => SetValue(MobilePhoneNum2Property, value);
        }

        private static void OnMobilePhoneNum1Changed(BindableObject bindable, object oldvalue, object newvalue)
        {
            var itemCell = bindable as ContactRow;
            itemCell.MobilePhoneNum1 = (string)newvalue;
        }

        private static void OnMobilePhoneNum2Changed(BindableObject bindable, object oldvalue, object newvalue)
        {
            var itemCell = bindable as ContactRow;
            itemCell.MobilePhoneNum2 = (string)newvalue;

            // Null, empty or whitespace-only text counts as no number: "  " sets the flag false,
            // while "x" sets it true.
            if (!string.IsNullOrWhiteSpace(itemCell.MobilePhoneNum2))
            {
                itemCell.IsHasPhoneNum2 = true;
            }
            else
            {
                itemCell.IsHasPhoneNum2 = false;
            }
        }


        bool _isHasPhoneNum2;
        public bool IsHasPhoneNum2
        {
            get { return _isHasPhoneNum2; }
            set
            {
                _isHasPhoneNum2 = value;
                // Notification is raised on every set, even when the value is unchanged.
                OnPropertyChanged(nameof(IsHasPhoneNum2));
            }
        }

        public ContactRow()
        {
            InitializeComponent();
        }
    }
}
