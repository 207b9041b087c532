/*
 * Implements a two-tab switcher as a Grid whose two content layouts and two label texts are
 * supplied through two-way bindable properties. Tapping a tab shows that tab's layout, hides the
 * other, and calls UpdateTabDisplay to move the underline and swap the label colors. The
 * constructor greys the second label at start, but the underlines keep whatever the XAML sets
 * until the first tap.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Prime.Component
{
    public partial class PrimeTabBar : Grid
    {
        /// <summary>
        /// The layout itself is not owned by the bar. A page passes it in, and the bar only toggles
        /// its IsVisible.
        /// </summary>
        public static readonly BindableProperty Tab1LayoutProperty = BindableProperty.Create(propertyName: "Tab1Layout", returnType: typeof(StackLayout), declaringType: typeof(PrimeTabBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTab1LayoutChange);
        public StackLayout Tab1Layout
        {
            get => (StackLayout)GetValue(PrimeTabBar.Tab1LayoutProperty);
            set { SetValue(PrimeTabBar.Tab1LayoutProperty, value); OnPropertyChanged(); }
        }

        public static readonly BindableProperty Tab2LayoutProperty = BindableProperty.Create(propertyName: "Tab2Layout", returnType: typeof(StackLayout), declaringType: typeof(PrimeTabBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTab2LayoutChange);
        public StackLayout Tab2Layout
        {
            get => (StackLayout)GetValue(PrimeTabBar.Tab2LayoutProperty);
            set { SetValue(PrimeTabBar.Tab2LayoutProperty, value); OnPropertyChanged(); }
        }

        public static readonly BindableProperty Tab1LabelProperty = BindableProperty.Create(propertyName: "Tab1Label", returnType: typeof(string), declaringType: typeof(PrimeTabBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTab1LabelChange);
        public string Tab1Label
        {
            get => (string)GetValue(PrimeTabBar.Tab1LabelProperty);
            set { SetValue(PrimeTabBar.Tab1LabelProperty, value); OnPropertyChanged(); }
        }

        public static readonly BindableProperty Tab2LabelProperty = BindableProperty.Create(propertyName: "Tab2Label", returnType: typeof(string), declaringType: typeof(PrimeTabBar), defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTab2LabelChange);
        public string Tab2Label
        {
            get => (string)GetValue(PrimeTabBar.Tab2LabelProperty);
            set { SetValue(PrimeTabBar.Tab2LabelProperty, value); OnPropertyChanged(); }
        }

        public PrimeTabBar()
        {
            InitializeComponent();
            // Only the second label is set here. This assumes the first tab is the active one at
            // start, with the first label keeping its XAML color.
            Tab2LabelXAML.TextColor = (Color)Application.Current.Resources["KSEANPRedeemGrey"];
        }

        /// <summary>
        /// Each callback writes the new value back through the matching setter. That raises
        /// OnPropertyChanged under the property's own name, such as Tab1Layout.
        /// </summary>
        static void OnTab1LayoutChange(BindableObject bindable, object oldValue, object newValue) { (bindable as PrimeTabBar).Tab1Layout = (StackLayout)newValue; }
        static void OnTab1LabelChange(BindableObject bindable, object oldValue, object newValue) { (bindable as PrimeTabBar).Tab1Label = (string)newValue; }
        static void OnTab2LayoutChange(BindableObject bindable, object oldValue, object newValue) { (bindable as PrimeTabBar).Tab2Layout = (StackLayout)newValue; }
        static void OnTab2LabelChange(BindableObject bindable, object oldValue, object newValue) { (bindable as PrimeTabBar).Tab2Label = (string)newValue; }

        /// <summary>
        /// Both layouts must be assigned before any tap, since they are dereferenced without a null
        /// check.
        /// </summary>
        void OnDetailTabTapped(object sender, EventArgs e)
        {
            Tab1Layout.IsVisible = true;
            Tab2Layout.IsVisible = false;
            UpdateTabDisplay(true);
        }
        void OnConditionTab_Tapped(object sender, EventArgs e)
        {
            Tab1Layout.IsVisible = false;
            Tab2Layout.IsVisible = true;
            UpdateTabDisplay();
        }
        /// <summary>
        /// Passing true marks the first tab active: its underline shows, and its label gets
        /// ReddishGrayColor while the other label gets KSEANPRedeemGrey. False, the default,
        /// reverses both. Both color keys must exist in the application resources.
        /// </summary>
        void UpdateTabDisplay(bool isDetail = false)
        {
            DetailTabUnderline.IsVisible = isDetail;
            ConditionTabUnderline.IsVisible = !isDetail;

            Tab1LabelXAML.TextColor = isDetail ? (Color)Application.Current.Resources["ReddishGrayColor"] : (Color)Application.Current.Resources["KSEANPRedeemGrey"];
            Tab2LabelXAML.TextColor = !isDetail ? (Color)Application.Current.Resources["ReddishGrayColor"] : (Color)Application.Current.Resources["KSEANPRedeemGrey"];
        }
    }
}
