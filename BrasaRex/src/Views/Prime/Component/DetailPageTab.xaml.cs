/*
 * A two-tab header built on a Grid that switches between two caller-supplied StackLayouts. Callers
 * bind a layout and a caption for each tab through bindable properties, and the property-changed
 * callbacks copy each new value into the matching CLR property. Tapping a tab shows its layout,
 * hides the other one, and hands off to UpdateTabDisplay, which moves the underline and recolours
 * both captions. The constructor greys the second caption, so the first tab looks selected before
 * any tap.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailPageTab : Grid
    {
        /// <summary>
        /// The four properties default to null and bind two-way. Each change callback writes the
        /// new value back through the matching CLR setter, which calls SetValue again with the same
        /// value.
        /// </summary>
        public static readonly BindableProperty Tab1LayoutProperty = BindableProperty.Create(propertyName: "Tab1Layout", typeof(StackLayout), typeof(DetailPageTab), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTab1LayoutChange);
        public static readonly BindableProperty Tab2LayoutProperty = BindableProperty.Create(propertyName: "Tab2Layout", typeof(StackLayout), typeof(DetailPageTab), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTab2LayoutChange);
        public static readonly BindableProperty Tab1LabelProperty = BindableProperty.Create(propertyName: "Tab1Label", typeof(string), typeof(DetailPageTab), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTab1LabelChange);
        public static readonly BindableProperty Tab2LabelProperty = BindableProperty.Create(propertyName: "Tab2Label", typeof(string), typeof(DetailPageTab), defaultValue: null, BindingMode.TwoWay, propertyChanged: OnTab2LabelChange);

        /// <summary>
        /// The setter raises OnPropertyChanged itself on top of the notification from SetValue, so
        /// listeners of Tab1Layout may be told twice per assignment.
        /// </summary>
        public StackLayout Tab1Layout
        {
            get => (StackLayout)GetValue(Tab1LayoutProperty);
            set
            {
                SetValue(Tab1LayoutProperty, value);
                OnPropertyChanged(nameof(Tab1Layout));
            }
        }
        public StackLayout Tab2Layout
        {
            get => (StackLayout)GetValue(Tab2LayoutProperty);
            set
            {
                SetValue(Tab2LayoutProperty, value);
                OnPropertyChanged(nameof(Tab2Layout));
            }
        }
        public string Tab1Label
        {
            get => (string)GetValue(Tab1LabelProperty);
            set
            {
                SetValue(Tab1LabelProperty, value);
                OnPropertyChanged(nameof(Tab1Label));
            }
        }
        public string Tab2Label
        {
            get => (string)GetValue(Tab2LabelProperty);
            set
            {
                SetValue(Tab2LabelProperty, value);
                OnPropertyChanged(nameof(Tab2Label));
            }
        }

        // default
        bool isTestDetail = true;
        
        public DetailPageTab()
        {
            // The named XAML elements used below are only created by InitializeComponent, so it
            // must run before Tab2LabelXAML is touched. The colour key must exist in the
            // application resources, or the indexer lookup fails.
            InitializeComponent();
            
            // init off
            Tab2LabelXAML.TextColor = (Color)Application.Current.Resources["KSEANPRedeemGrey"];
        }

        // when tab 1 layout changed, changes tab 1 view
        private static void OnTab1LayoutChange(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DetailPageTab).Tab1Layout = (StackLayout)newValue;
        }

        // when tab 1 label changed, changes tab 1 view
        private static void OnTab1LabelChange(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DetailPageTab).Tab1Label = (string)newValue;
        }

        // when tab 2 layout changed, changes tab 2 view
        private static void OnTab2LayoutChange(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DetailPageTab).Tab2Layout = (StackLayout)newValue;
        }

        // when tab 2 label changed, changes tab 2 view
        private static void OnTab2LabelChange(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as DetailPageTab).Tab2Label = (string)newValue;
        }

        // clicked tab Detail
        private void OnDetailTabTapped(object sender, EventArgs e)
        {
            // Both Tab1Layout and Tab2Layout must be assigned before a tap, since a null layout
            // makes these lines throw.
            Tab1Layout.IsVisible = true;
            Tab2Layout.IsVisible = false;
            UpdateTabDisplay(true);
        }

        // clicked tab Condition
        private void OnConditionTab_Tapped(object sender, EventArgs e)
        {
            // This mirrors OnDetailTabTapped. The two layouts always end up with opposite
            // visibility, so exactly one tab's content shows.
            Tab1Layout.IsVisible = false;
            Tab2Layout.IsVisible = true;
            UpdateTabDisplay(false);
        }


        // update tab display
        private void UpdateTabDisplay(bool isDetail)
        {
            // Exactly one underline is visible: true shows the Detail underline, false the
            // Condition one.
            DetailTabUnderline.IsVisible = isDetail;
            ConditionTabUnderline.IsVisible = !isDetail;
                            
            // The selected caption gets the yellow resource and the other gets grey. For example,
            // isDetail = false makes Tab1LabelXAML grey and Tab2LabelXAML yellow.
            Tab1LabelXAML.TextColor = isDetail ?
                (Color)Application.Current.Resources["SunflowerYellowColor"] :
                (Color)Application.Current.Resources["KSEANPRedeemGrey"];
            Tab2LabelXAML.TextColor = !isDetail ?
                (Color)Application.Current.Resources["SunflowerYellowColor"] :
                (Color)Application.Current.Resources["KSEANPRedeemGrey"];
        }
    }
}
