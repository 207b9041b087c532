/*
 * Picks a cell template for each FX alert list entry. Undeleted entries with a card number get an
 * alert cell, or an advance-buy cell when auto-buy is set, and every other entry, null included,
 * gets the add cell. Each template is built on first need and cached, so later calls return the
 * same instance.
 */
using BrasaRex.DTO.TravelCard;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard.FxAlert.FxAlertPageListView
{
    public class FxAlertDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// These are lazy caches, where null means that template has not been requested yet.
        /// </summary>
        private DataTemplate AddType {get; set;}
        private DataTemplate AlertType {get; set;}
        private DataTemplate AdvanceBuyType { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (item!=null)
            {
                var alert = (FXRateAdvanceBuyEntity) item;
                if (alert?.CardNumber!=null && alert?.IsAutoBuy==false && alert?.IsDel==false)
                {
                    if (this.AlertType == null)
                    {
                        this.AlertType = new DataTemplate(typeof(FxAlertViewCell));
                        // The parent binding context is set only at creation, so it keeps the
                        // container's context from the first call.
                        this.AlertType.SetValue(FxAlertViewCell.ParentBindingContextProperty, container.BindingContext);
                        return AlertType;
                    }
                    return this.AlertType;
                }
                else if (alert?.CardNumber!=null && alert?.IsAutoBuy==true && alert?.IsDel==false)
                {
                    if (this.AdvanceBuyType == null)
                    {
                        this.AdvanceBuyType = new DataTemplate(typeof(FxAlertAdvanceBuyViewCell));
                        this.AdvanceBuyType.SetValue(FxAlertAdvanceBuyViewCell.ParentBindingContextProperty
                            , container.BindingContext);
                        return AdvanceBuyType;
                    }
                    return this.AdvanceBuyType;
                }
                
                // Entries with a null card number or marked deleted land here, even when they have
                // a card number.
                if (this.AddType == null)
                {
                    this.AddType = new DataTemplate(typeof(FxAlertAddViewCell));
                    this.AddType.SetValue(FxAlertAddViewCell.ParentBindingContextProperty
                        , container.BindingContext);
                    return AddType;
                }
                return this.AddType;
            }

            // A null item shares the same cached add template.
            if (this.AddType == null)
            {
                this.AddType = new DataTemplate(typeof(FxAlertAddViewCell));
                this.AddType.SetValue(FxAlertAddViewCell.ParentBindingContextProperty, container.BindingContext);
                return AddType;
            }
            return this.AddType;


        }
    }
}
