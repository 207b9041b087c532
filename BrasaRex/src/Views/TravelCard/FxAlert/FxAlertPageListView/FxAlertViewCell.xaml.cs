/*
 * A list cell for FX alert rows that hands a context-menu delete to the enclosing page's view
 * model, which the cell reaches through ParentBindingContext.
 */
using System;
using BrasaRex.DTO.TravelCard;
using BrasaRex.ViewModels.TravelCard.FxAlert;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
 
namespace BrasaRex.Views.TravelCard.FxAlert.FxAlertPageListView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FxAlertViewCell : ViewCell
    {
        /// <summary>
        /// One-way bindable property with a null default; the list sets it to the page's binding
        /// context.
        /// </summary>
        public static readonly BindableProperty ParentBindingContextProperty =
          BindableProperty.Create("ParentBindingContext", typeof(object), typeof(FxAlertViewCell), null, BindingMode.OneWay);
        public object ParentBindingContext
        {
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }
        public FxAlertViewCell()
        {
            InitializeComponent();
        }
        public void Click_DEL(object sender, EventArgs e)
        {
            // A direct cast throws if the menu item's parameter is another type; a null context
            // below skips the delete silently.
            FXRateAdvanceBuyEntity item = (FXRateAdvanceBuyEntity)((MenuItem)sender).CommandParameter;
            ((FxAlertDetailViewModel)this.ParentBindingContext)?.delCommand.Execute(item);
        }
    }
}
