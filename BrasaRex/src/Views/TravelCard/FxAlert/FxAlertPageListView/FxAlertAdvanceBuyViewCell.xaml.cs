/*
 * List cell for an advance-buy FX rate entry, whose menu action hands that entry to a delete
 * command on a view model supplied through a bindable property.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO.TravelCard;

namespace BrasaRex.Views.TravelCard.FxAlert.FxAlertPageListView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FxAlertAdvanceBuyViewCell : ViewCell
    {
        /// <summary>
        /// The click handler casts this to FxAlertDetailViewModel. Null makes the click do nothing,
        /// and any other type throws.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(propertyName: "ParentBindingContext",
                returnType: typeof(object),
                declaringType: typeof(FxAlertAdvanceBuyViewCell),
                defaultValue: default(object));
        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public FxAlertAdvanceBuyViewCell()
        {
            InitializeComponent();
        }

        public void Click_DEL(object sender, EventArgs e)
        {
            // The sender must be a MenuItem whose CommandParameter holds an
            // FXRateAdvanceBuyEntity, or the cast throws.
            FXRateAdvanceBuyEntity casaAccnInfo = (FXRateAdvanceBuyEntity)((MenuItem)sender).CommandParameter;
            ((BrasaRex.ViewModels.TravelCard.FxAlert.FxAlertDetailViewModel)ParentBindingContext)?.delCommand.Execute(casaAccnInfo);
        }
    }
}
