/*
 * Shows a white, full-size list of NCB items with a centered spinner, acting as an
 * account-selection view. The owner calls OnAccountSelectionLoading, which runs Refresh on a
 * background task. Refresh fetches the list and sends each spinner, error-dialog and list update
 * back to the main thread. Tapping a row passes its item to the callback and clears the selection.
 */
using System;
using Xamarin.Forms;

using BrasaRex.ReadOTP;
using ZXing;
using BrasaRex.Services;
using System.Threading.Tasks;
using BrasaRex.Views.Transfer;
namespace BrasaRex.Views.Apply.NCB
{
    public class ApplyNcbBillerSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        ListView NcbListView;
        ActivityIndicator WaitingSign;
        IAccountSelectionViewCallback _callback;
        public ApplyNcbBillerSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            BackgroundColor = Color.White;

            NcbListView = new ListView
            {
                BackgroundColor = Color.White,
                RowHeight = 100,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(() =>
                {
                    var Cell = new ApplyNcbSelectionRow();
                    // Binding to "." gives each row the whole list item as its Package value.
                    Cell.SetBinding(ApplyNcbSelectionRow.PackageProperty, ".");
                    return new ViewCell { View = Cell };
                })
            };
            // With SizeProportional, the width and height of 1 fill the layout, while the 0,0
            // position stays absolute.
            this.Children.Add(NcbListView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            this.WaitingSign = new ActivityIndicator
            {
                Color = (Color)Application.Current.Resources["YellowColor"]
            };
            // The 0.5 position is proportional, which centers the spinner; its size stays a fixed
            // 32 by 32.
            this.Children.Add(WaitingSign,
           new Rectangle(0.5, 0.5, 32, 32),
           AbsoluteLayoutFlags.PositionProportional);
            NcbListView.ItemSelected += (s, e) =>
            {
                if (NcbListView.SelectedItem != null)
                {
                    _callback.OnAccountSelected(NcbListView.SelectedItem);
                    // Clearing the selection lets the same row be tapped again; this raises
                    // ItemSelected with null, which the check above ignores.
                    NcbListView.SelectedItem = null;
                }
            };
        }


        public void OnAccountSelectionLoading()
        {
            // Refresh runs off the UI thread, so it routes every view change through
            // BeginInvokeOnMainThread.
            Task.Run(Refresh);
        }
        public async Task Refresh()
        {

            Device.BeginInvokeOnMainThread(() =>
            {
                WaitingSign.IsVisible = true;
                WaitingSign.IsRunning = true;
            });
            var NcbListResult = await SAL.PrinoMex.Current.Connection.ListNCB();
            // The spinner is hidden whether or not the call failed.
            Device.BeginInvokeOnMainThread(() => WaitingSign.IsVisible = false);
            // On error, the list keeps the items it already had.
            if (NcbListResult.IsError()) {
                Device.BeginInvokeOnMainThread(async () =>
                 await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, NcbListResult));
               
            } else
            Device.BeginInvokeOnMainThread(() =>
            {
                NcbListView.ItemsSource = NcbListResult.Data;
            });

        }
        public void OnPageDisappearing()
        {

        }
    }
}
