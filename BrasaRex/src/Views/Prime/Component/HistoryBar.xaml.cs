/*
 * Shows one row of a redemption history list, either as a month heading or as a history entry,
 * depending on the bound RedemptionHistoryItem. Setting the bindable property runs the change
 * callback, which stores the item and calls MapData. MapData fills the labels and chooses which of
 * the two stacks is visible. Both stacks start hidden, so nothing shows until a non-null item is
 * bound. Exceptions in construction, binding and mapping are caught and dropped.
 */
using System;
using BrasaRex.DTO.Prime;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Prime.Component
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryBar : ContentView
    {
        public HistoryBar()
        {
            try
            {
                InitializeComponent();
                // Both sections stay hidden until MapData picks one of them.
                HistoryStack.IsVisible = false;
                MonthGroupStack.IsVisible = false;
            }
            catch (Exception err)
            {
            }
        }
        /// <summary>
        /// Bindings go through this property, and its change callback, not the CLR setter below,
        /// updates the display.
        /// </summary>
        public static readonly BindableProperty HistoryBarSourceProperty =
            BindableProperty.Create("HistoryBarSource", typeof(RedemptionHistoryItem),
        typeof(RedemptionHistoryItem), null, propertyChanged: HistoryBarSourcePropertyChanged);

        private RedemptionHistoryItem _historyBarSource;
        /// <summary>
        /// This property is write-only, and only the change callback assigns it.
        /// </summary>
        public RedemptionHistoryItem HistoryBarSource
        {
            set { _historyBarSource = value; }
        }

        private static void HistoryBarSourcePropertyChanged(BindableObject bindable,
            object oldValue, object newValue)
        {
            try
            {
                var control = bindable as HistoryBar;
                if (control != null)
                {
                    var source = newValue as RedemptionHistoryItem;
                    // A null value, or one of another type, keeps the previous item and skips
                    // MapData, so the labels go on showing the earlier entry.
                    if (source != null)
                    {
                        control.HistoryBarSource = source;
                        control.MapData(source);
                    }
                    else
                    {
                        control.HistoryBarSource = oldValue as RedemptionHistoryItem;
                    }
                }
            }
            catch (Exception err)
            {
            }
        }

        private void MapData(RedemptionHistoryItem historyItem)
        {
            try
            {
                // IsMonth chooses the layout: false fills the entry row, and true shows only the
                // month heading.
                if (!historyItem.IsMonth)
                {
                    //set history
                    PrivilegeNameLbl.Text = historyItem.PrivilegeName;
                    MenuLbl.Text = historyItem.Menu;
                    DateTimeLbl.Text = historyItem.TransDate;
                    PrivilegeImage.Source = historyItem.IconImage;

                    // Only CANCEL and EXPIRE set a colour. VIEW_CODE and REDEEM keep whatever
                    // TextColor the label already had, and any other status leaves the label's
                    // text and colour unchanged.
                    switch (historyItem.CodeStatus)
                    {
                        case HistoryStatus.CANCEL:
                            StatusLbl.TextColor = (Color)Application.Current.Resources["KSEANPRedeemGrey"];
                            StatusLbl.Text = BrasaRex.Resources.PrimeResources.redemption_history_cancel;
                            break;
                        case HistoryStatus.EXPIRE:
                            StatusLbl.TextColor = (Color)Application.Current.Resources["KSERed"];
                            StatusLbl.Text = BrasaRex.Resources.PrimeResources.redemption_history_expired;
                            break;
                        case HistoryStatus.VIEW_CODE:
                            StatusLbl.Text = BrasaRex.Resources.PrimeResources.redemption_history_view_code;
                            break;
                        case HistoryStatus.REDEEM:
                            StatusLbl.Text = BrasaRex.Resources.PrimeResources.redemption_history_redeem;
                            break;
                    }

                    // Hiding the heading matters when this control was last bound to a month item.
                    MonthGroupStack.IsVisible = false;
                    HistoryStack.IsVisible = true;
                }
                else
                {
                    // The history row is only hidden, not cleared, so its labels are still there if
                    // this control is later rebound to a non-month item.
                    HistoryStack.IsVisible = false;

                    MonthLbl.Text = historyItem.MonthGroup;
                    MonthGroupStack.IsVisible = true;
                }
            }
            catch (Exception err)
            {
            }
        }
    }
}
