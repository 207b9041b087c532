/*
 * Two-tab switcher built on a Grid. The host supplies two StackLayouts and two label strings
 * through bindable properties, and tapping a tab header shows that tab's layout, hides the other
 * and restyles both headers. Each property's change callback pushes the new value back through the
 * CLR setter, so values set by bindings also raise PropertyChanged. Both tap handlers finish in
 * UpdateTabDisplay, so the underlines and header colours follow the visible layout. Both layouts
 * must be assigned before either header is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KSEPrivilegeDetailPageTab : Grid
    {
        /// <summary>
        /// Content for the first (detail) tab. OneWay means the host's value flows in, and changes
        /// made inside the control are not written back to the source.
        /// </summary>
        public static readonly BindableProperty Tab1LayoutProperty = BindableProperty.Create(
            propertyName: "Tab1Layout",
            returnType: typeof(StackLayout),
            declaringType: typeof(KSEPrivilegeDetailPageTab),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnTab1LayoutChange);

        public static readonly BindableProperty Tab2LayoutProperty = BindableProperty.Create(
           propertyName: "Tab2Layout",
           returnType: typeof(StackLayout),
           declaringType: typeof(KSEPrivilegeDetailPageTab),
           defaultBindingMode: BindingMode.OneWay,
           propertyChanged: OnTab2LayoutChange);

        /// <summary>
        /// Text for the two tab headers, stored the same way as the layouts.
        /// </summary>
        public static readonly BindableProperty Tab1LabelProperty = BindableProperty.Create(
           propertyName: "Tab1Label",
           returnType: typeof(string),
           declaringType: typeof(KSEPrivilegeDetailPageTab),
           defaultBindingMode: BindingMode.OneWay,
           propertyChanged: OnTab1LabelChange);

        public static readonly BindableProperty Tab2LabelProperty = BindableProperty.Create(
           propertyName: "Tab2Label",
           returnType: typeof(string),
           declaringType: typeof(KSEPrivilegeDetailPageTab),
           defaultBindingMode: BindingMode.OneWay,
           propertyChanged: OnTab2LabelChange);

        public StackLayout Tab1Layout
        {
            get { return (StackLayout)GetValue(Tab1LayoutProperty); }
            // Stores the value and then raises PropertyChanged explicitly; values set through
            // bindings reach this setter via the change callbacks.
            set
            {
                SetValue(Tab1LayoutProperty, value);
                OnPropertyChanged("Tab1Layout");
            }
        }
        public StackLayout Tab2Layout
        {
            get { return (StackLayout)GetValue(Tab2LayoutProperty); }
            set
            {
                SetValue(Tab2LayoutProperty, value);
                OnPropertyChanged("Tab2Layout");
            }
        }

        public string Tab1Label
        {
            get { return (string)GetValue(Tab1LabelProperty); }
            set
            {
                SetValue(Tab1LabelProperty, value);
                OnPropertyChanged("Tab1Label");
            }
        }

        public string Tab2Label
        {
            get { return (string)GetValue(Tab2LabelProperty); }
            set
            {
                SetValue(Tab2LabelProperty, value);
                OnPropertyChanged("Tab2Label");
            }
        }

        public KSEPrivilegeDetailPageTab()
        {
            // Builds the XAML tree and assigns the named elements that UpdateTabDisplay uses, so
            // it must run before any tap.
            InitializeComponent();
        }

        /// <summary>
        /// Runs after the stored value changes. Reassigning the same value does not call this
        /// again, because Xamarin.Forms raises the callback only when the value differs, but it
        /// does run the setter's PropertyChanged call.
        /// </summary>
        private static void OnTab1LayoutChange(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as KSEPrivilegeDetailPageTab;
            control.Tab1Layout = (StackLayout)newValue;
        }
        private static void OnTab1LabelChange(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as KSEPrivilegeDetailPageTab;
            control.Tab1Label = (string) newValue;
        }

        private static void OnTab2LayoutChange(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as KSEPrivilegeDetailPageTab;
            control.Tab2Layout = (StackLayout)newValue;
        }
        private static void OnTab2LabelChange(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as KSEPrivilegeDetailPageTab;
            control.Tab2Label = (string) newValue;
        }

        /// <summary>
        /// Shows Tab1Layout and hides Tab2Layout; throws NullReferenceException if either layout is
        /// still null.
        /// </summary>
        private void OnDetailTabTapped(object sender, EventArgs e)
        {
            Tab1Layout.IsVisible = true;
            Tab2Layout.IsVisible = false;
            UpdateTabDisplay(isDetail: true);
        }

        /// <summary>
        /// Mirror of the detail handler: shows Tab2Layout and hides Tab1Layout.
        /// </summary>
        private void OnConditionTab_Tapped(object sender, EventArgs e)
        {
            Tab1Layout.IsVisible = false;
            Tab2Layout.IsVisible = true;
            UpdateTabDisplay(isDetail: false);
        }

        /// <summary>
        /// When isDetail is true, only the detail underline shows, Tab1's header gets
        /// SunflowerYellowColor and Tab2's gets WhiteSevenColor; when false, all three swap.
        /// </summary>
        private void UpdateTabDisplay(bool isDetail)
        {
            DetailTabUnderline.IsVisible = isDetail;
            ConditionTabUnderline.IsVisible = !isDetail;

            // The lookup throws if the key is missing from the application resources or the stored
            // value is not a Color.
            Tab1LabelXAML.TextColor = isDetail
                ? (Color)Application.Current.Resources["SunflowerYellowColor"]
                : (Color)Application.Current.Resources["WhiteSevenColor"];

            Tab2LabelXAML.TextColor = !isDetail
                ? (Color)Application.Current.Resources["SunflowerYellowColor"]
                : (Color)Application.Current.Resources["WhiteSevenColor"];
        }
    }
}
