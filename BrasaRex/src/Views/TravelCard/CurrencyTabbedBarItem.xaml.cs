/*
 * Tab item view that shows a currency flag, a currency label and a selection underline, each
 * exposed as a bindable property. A binding sets the bindable value, and its changed callback
 * copies that value into the matching CLR setter. The setter writes straight to a child view from
 * XAML and raises a change notification, so the getters read the views rather than the stored
 * bindable value.
 */
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.ViewModels;
using MvvmHelpers;
using PropertyChanged;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CurrencyTabbedBarItem : ContentView
    {
        public CurrencyTabbedBarItem()
        {
            // Creates the named child views CcyImage, CcyLabel, YellowLine and CcyTapGesture,
            // which every property below uses, so no property may be touched before this call.
            InitializeComponent();
        }

        #region !!!! Bindable Views !!!!
        public static readonly BindableProperty CcyFlagPathProperty =
            BindableProperty.Create(nameof(CcyFlagPath), typeof(ImageSource), typeof(CurrencyTabbedBarItem), null, BindingMode.TwoWay, propertyChanged: CcyFlagPathPropertyChanged);

        public ImageSource CcyFlagPath
        {
            get => CcyImage.Source;
            set
            {
                // Setting this directly changes only the image; the stored bindable value is left
                // as it was and the changed callback does not run.
                CcyImage.Source = value;
                OnPropertyChanged(nameof(CcyFlagPath));
            }
        }
        static void CcyFlagPathPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var control = bindable as CurrencyTabbedBarItem;
            if (control == null)
                return;
            var oldImagePath = oldValue as ImageSource;
            var newImagePath = newValue as ImageSource;

            if (newImagePath != null)
            {
                control.CcyFlagPath = newImagePath;
            }
            else
            {
                // A null new value puts the old image back, so clearing the binding keeps the last
                // flag shown.
                control.CcyFlagPath = oldImagePath;
            }

        }

        public static readonly BindableProperty CcyProperty =
            BindableProperty.Create(nameof(Ccy), typeof(string), typeof(CurrencyTabbedBarItem), null, BindingMode.TwoWay, propertyChanged: CcyPropertyChanged);

        public string Ccy
        {
            get => CcyLabel.Text;
            set
            {
                CcyLabel.Text = value;
                OnPropertyChanged(nameof(Ccy));
            }
        }
        static void CcyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var control = bindable as CurrencyTabbedBarItem;
            if (control == null)
                return;
            var oldText = oldValue as string;
            var newText = newValue as string;

            if (newText != null)
            {
                control.Ccy = newText;
            }
            else
            {
                // For example, if Ccy goes from "EUR" to null, the label is set back to "EUR"
                // while the stored bindable value stays null.
                control.Ccy = oldText;
            }

        }

        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(CurrencyTabbedBarItem), null, BindingMode.TwoWay, propertyChanged: IsSelectedPropertyChanged);

        public bool IsSelected
        {
            get => YellowLine.IsVisible;
            set
            {
                YellowLine.IsVisible = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }


        static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as CurrencyTabbedBarItem;
            if (control == null)
                return;

            if (newValue is bool)
            {
                var boolNewText = (bool)newValue;
                control.IsSelected = boolNewText;
            }
            else
            {
                // A non-bool new value falls back to the previous bool, or to false when there was
                // none, which hides the underline.
                control.IsSelected = oldValue != null && (bool)oldValue;
            }
        }

        /// <summary>
        /// Gives the parent the tap recognizer from XAML so it can attach its own handling.
        /// </summary>
        public TapGestureRecognizer TapGesture
        {
            get => CcyTapGesture;
        }
        #endregion
    }
}
