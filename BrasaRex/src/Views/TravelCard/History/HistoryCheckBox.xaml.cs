/*
 * Shows a check mark only while checked. Whenever IsChecked changes, whether from a two-way
 * binding or from a tap, the change handler makes the control visible and puts the embedded verify
 * image in ImageSource, or hides the control when the value is cleared. A tap flips IsChecked
 * first and then raises Checked, so handlers read the new state.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryCheckBox : Grid
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(HistoryCheckBox), false, propertyChanged: OnIsCheckedChanged, defaultBindingMode: BindingMode.TwoWay);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        private static void OnIsCheckedChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var checkBox = bindable as HistoryCheckBox;

            checkBox.IsChecked = (bool)newvalue;

            if (checkBox.IsChecked)
            {
                checkBox.IsVisible = true;
                // Only the checked branch touches ImageSource; unchecking keeps the last image and
                // just hides the control.
                checkBox.ImageSource = checkBox._checkImage;
            }
            else
            {
                checkBox.IsVisible = false;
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

        ImageSource _checkImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.verify_data.png");

        public event EventHandler Checked;

        public HistoryCheckBox()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Toggling goes through the bindable property, so the visibility handler runs before
            // Checked is raised.
            IsChecked = !IsChecked;
            Checked?.Invoke(this, e);
        }
    }
}
