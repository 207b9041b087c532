/*
 * Tracks whether a bound message string is non-blank and forwards taps from the row to
 * subscribers. A change to Text runs OnTextChanged, which updates IsHasMessage and raises its
 * change notification so bindings can react.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMessageRow : Grid
    {
        /// <summary>
        /// TwoWay mode sends edits made inside the row back to the bound source, and OnTextChanged
        /// runs after each change.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(AddMessageRow), string.Empty, BindingMode.TwoWay, null, OnTextChanged);

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// This stays false until a non-blank Text is assigned, because the empty default never
        /// runs OnTextChanged.
        /// </summary>
        private bool _isHasMessage;
        public bool IsHasMessage
        {
            get
            {
                return _isHasMessage;
            }

            set
            {
                _isHasMessage = value;
                OnPropertyChanged(nameof(IsHasMessage));
            }
        }

        private static void OnTextChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var obj = bindable as AddMessageRow;
            obj.Text = (string)newvalue;

            // A null or whitespace-only value counts as no message, so "  " sets IsHasMessage to
            // false.
            if (!string.IsNullOrWhiteSpace(obj.Text))
            {
                obj.IsHasMessage = true;
            }
            else
            {
                obj.IsHasMessage = false;
            }

        }
        public AddMessageRow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The row itself is passed as sender, so one handler can tell which row was tapped.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clicked?.Invoke(this, e);
        }

        public event EventHandler Clicked;
    }
}
