/*
 * A list cell whose layout comes from compiled XAML, with a bindable slot for a context object
 * separate from the cell's own item.
 */
using BrasaRex.Customizer;
using BrasaRex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard.FxAlert.FxAlertPageListView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FxAlertAddViewCell : ViewCell
    {
        // properties helps paththrough binding Model
        public static BindableProperty ParentBindingContextProperty = BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FxAlertAddViewCell));
        /// <summary>
        /// Stored through the bindable property so XAML bindings can set it; it is null until set.
        /// </summary>
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
        public FxAlertAddViewCell()
        {
            // Builds the XAML-defined content, so it has to run before any named element is used.
            InitializeComponent();
        }
    }
}
