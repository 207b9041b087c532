/*
 * Builds a tappable header that expands or collapses a separate Grid and turns an arrow image to
 * match. HeaderText and DetailLayout are bindable properties, and each change callback writes the
 * new value back through the property's setter. OnHeaderTapped reads DetailLayout, so a Grid must
 * be assigned before the first tap.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE.Feature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KSEPrivilegeDetailHeader : StackLayout
    {
        /// <summary>
        /// Binds TwoWay by default, so values set from code flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(
            propertyName: "HeaderText",
            returnType: typeof(string),
            declaringType: typeof(KSEPrivilegeDetailHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnHeaderTextChanged);

        public string HeaderText
        {
            set
            {
                SetValue(HeaderTextProperty, value);
                OnPropertyChanged("HeaderText");
            }
            get { return (string)GetValue(HeaderTextProperty); }
        }

        /// <summary>
        /// Holds the Grid whose IsVisible each tap flips.
        /// </summary>
        public static readonly BindableProperty DetailLayoutProperty = BindableProperty.Create(
            propertyName: "DetailLayout",
            returnType: typeof(Grid),
            declaringType: typeof(KSEPrivilegeDetailHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnDetailLayoutChanged);

        public Grid DetailLayout
        {
            set
            {
                SetValue(DetailLayoutProperty, value);
                OnPropertyChanged("DetailLayout");
            }
            get { return (Grid)GetValue(DetailLayoutProperty); }
        }

        public KSEPrivilegeDetailHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting the same value again through the setter does not fire this callback a second
        /// time, so the write-back stops after one pass.
        /// </summary>
        private static void OnHeaderTextChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            (bindableObject as KSEPrivilegeDetailHeader).HeaderText = (string)newValue;
        }

        private static void OnDetailLayoutChanged(BindableObject bindableObject, object oldValue, object newValue)
        {
            (bindableObject as KSEPrivilegeDetailHeader).DetailLayout = (Grid)newValue;
        }

        void OnHeaderTapped(object sender, EventArgs e)
        {
            bool showDetail = DetailLayout.IsVisible;
            // Rotation follows the state before the toggle: a visible Grid gives -180 and is then
            // hidden, and a hidden Grid gives 0 and is then shown.
            ArrowImage.Rotation = showDetail ? -180 : 0;
            DetailLayout.IsVisible = !DetailLayout.IsVisible;
        }
    }
}
