 /*
  * Displays one row of an activity history list as either a month heading or an activity's
  * details. Binding an ActivityHistoryItem to HistoryBarSourceProperty runs
  * HistoryBarSourcePropertyChanged, which stores the item and passes it to MapData. MapData fills
  * the matching labels and makes only that layout visible.
  */
 using System;
 using BrasaRex.DTO.Prime;
 using BrasaRex.Repository.Prime;
 using BrasaRex.RepositoryRealService.Prime;
 using Xamarin.Forms;
 using Xamarin.Forms.Xaml;

 namespace BrasaRex.Views.Prime.ActivityBooking
 {
     [XamlCompilation(XamlCompilationOptions.Compile)]
     public partial class ActivityHistoryTabBar : ContentView
     {
         public ActivityHistoryTabBar()
         {
             try
             {
                 InitializeComponent();
                 // Both layouts start hidden, so the row shows nothing until an item is bound.
                 HistoryStack.IsVisible = false;
                 MonthGroupStack.IsVisible = false;
             }
             catch (Exception)
             {
             }
         }

         /// <summary>
         /// The bindable property has a null default and one-way binding, and every change goes
         /// through HistoryBarSourcePropertyChanged.
         /// </summary>
         public static readonly BindableProperty HistoryBarSourceProperty = BindableProperty.Create(nameof(HistoryBarSource),
             typeof(ActivityHistoryItem), typeof(ActivityHistoryItem), null, BindingMode.OneWay, null,
             HistoryBarSourcePropertyChanged);

         /// <summary>
         /// Setting this property directly only stores the item; the labels are filled only when
         /// the bindable property changes.
         /// </summary>
         public ActivityHistoryItem HistoryBarSource
         {
             set => _historyBarSource = value;
         }

         private ActivityHistoryItem _historyBarSource = null;

         /// <summary>
         /// Only a non-null ActivityHistoryItem is mapped; any other value, including null, puts
         /// the old item back in the field and leaves the shown content as it was.
         /// </summary>
         private static void HistoryBarSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
         {
             if (bindable is ActivityHistoryTabBar historyBar)
             {
                 if (newValue is ActivityHistoryItem newActivityHistoryItem)
                 {
                     historyBar.HistoryBarSource = newActivityHistoryItem;
                     historyBar.MapData(newActivityHistoryItem);
                 }
                 else
                 {
                     historyBar.HistoryBarSource = oldValue as ActivityHistoryItem;
                 }
             }
         }

         private void MapData(ActivityHistoryItem historyItem)
         {
             // IsMonth picks the layout: false fills the activity labels, true fills only the
             // month heading.
             if (!historyItem.IsMonth)
             {
                 PrivilegeNameLbl.Text = historyItem.PrivilegeName;
                 SpeakerLbl.Text = historyItem.SpeakerName;
                 DateTimeLbl.Text = historyItem.SeminarDateTime;
                 PrivilegeImage.Source = historyItem.IconImage;
                 LocationLbl.Text = historyItem.SeminarLocation;
                 StatusLbl.Text = historyItem.SeminarStatusText;
                 // Only EXPIRE and UNKNOW change the status colour; any other status leaves the
                 // label's current TextColor as it is.
                 if (historyItem.CodeStatus == HistoryStatus.EXPIRE ||
                     historyItem.CodeStatus == HistoryStatus.UNKNOW)
                 {
                     StatusLbl.TextColor =
                         (Color) Application.Current.Resources["KSEANPRedeemGrey"];
                 }

                 // The month heading layout is only hidden, so this row can show a month again.
                 MonthGroupStack.IsVisible = false;
                 HistoryStack.IsVisible = true;
             }
             else
             {
                 // The activity layout is only hidden, so this row can show an activity again.
                 HistoryStack.IsVisible = false;
                 MonthLbl.Text = historyItem.MonthGroup;
                 MonthGroupStack.IsVisible = true;
             }
         }
     }
 }
