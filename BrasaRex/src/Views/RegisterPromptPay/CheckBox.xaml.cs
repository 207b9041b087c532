/*
 * A tappable two-state checkbox built on a Grid: each tap flips the bindable IsChecked, and its
 * change callback swaps ImageSource between the ticked and unticked embedded images. ImageSource
 * raises a change notification so the XAML image follows it. IsChecked binds two-way by default,
 * so a tap also writes back to a bound source before the Checked event fires.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckBox : Grid
    {
        private ImageSource _uncheckImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png");
        private ImageSource _checkImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png");

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly BindableProperty IsCheckedProperty =
                BindableProperty.Create(propertyName: nameof(IsChecked),
                returnType: typeof(bool),
                declaringType: typeof(CheckBox),
                defaultValue: default(bool),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnIsCheckedChanged);

        /// <summary>
        /// Runs on every IsChecked change, whether it comes from a tap, from code or from a
        /// binding, so the image always matches the value.
        /// </summary>
        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var CheckImage = bindable as CheckBox;
            CheckImage.IsChecked = (bool)newvalue;
            if (CheckImage.IsChecked)
            {
                CheckImage.ImageSource = CheckImage._checkImage;
            }
            else
            {
                CheckImage.ImageSource = CheckImage._uncheckImage;
            }
        }

        private ImageSource _imageSource;
        public ImageSource ImageSource
        {
            get { return _imageSource; }
            set
            {
                _imageSource = value;
                OnPropertyChanged(nameof(ImageSource));
            }
        }
        public CheckBox()
        {
            // Sets the unticked image before the XAML loads to match the false default of
            // IsChecked, because the change callback does not run for the default value.
            ImageSource = _uncheckImage;
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            IsChecked = !IsChecked;
            Checked?.Invoke(this, e);
        }

        public event EventHandler Checked;
    }
}
