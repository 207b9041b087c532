/*
 * Builds the auto-pay biller picker with two tappable entries, one for adding a new biller and one
 * for choosing a biller category, each of which opens a modal search page. After either page is
 * pushed, the view listens on the messaging center for a chosen biller or a close notice. A chosen
 * biller is handed to the callback given at construction. Both listeners are removed on the first
 * matching message, and a flag keeps them from being registered twice while a modal page is open.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Bills;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.Apply.AutoPay
{
    public class ApplyAutoPayBillerSelectionView : AbsoluteLayout, IAccountSelectionView
    {
        /// <summary>
        /// Receives the chosen biller; it is held for the view's lifetime and called from the
        /// messaging-center handler.
        /// </summary>
        IAccountSelectionViewCallback _callback;
        /// <summary>
        /// True while both messaging-center listeners are registered, so repeated taps do not add
        /// duplicate handlers.
        /// </summary>
        bool subscribed;

        public ApplyAutoPayBillerSelectionView(IAccountSelectionViewCallback callback)
        {
            _callback = callback;
            this.BackgroundColor = Color.White;

            var stackLayout = new StackLayout
            {
                Spacing = 0
            };

            var addRow = new AccountSelectionActionRow(
                TransferResources.payment_action_add_a_new_biller,
                ImageSource.FromResource("BrasaRex.Images.Common.utility_search.png"),
                19,
                19
            );

            var selectGroup = new AccountSelectionGroupHeaderRow(
                ApplyResources.apply_autopay_select_biller_category
            );

            // Text entry is disabled and a dropdown icon is shown, so the row acts as a tap target
            // rather than an input field.
            var selectRow = new SyrorelEntryLineColor
            {
                IsEnableEntry = false,
                IsVisibleIcon = true,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png"),
                Text = ApplyResources.apply_autopay_please_select,
                Margin = new Thickness(20, 0, 0, 0)
            };

            stackLayout.Children.Add(addRow);

            stackLayout.Children.Add(selectGroup);
            stackLayout.Children.Add(selectRow);

            // SizeProportional with width and height of 1 makes the stack fill the whole layout,
            // placed at the top-left corner.
            this.Children.Add(
                stackLayout,
                new Rectangle(0, 0, 1, 1),
                AbsoluteLayoutFlags.SizeProportional
            );

            var addTap = new TapGestureRecognizer();
            addTap.Tapped += AddRow_Tapped;
            addRow.GestureRecognizers.Add(addTap);

            var selectTap = new TapGestureRecognizer();
            selectTap.Tapped += SelectRow_Tapped;
            selectRow.GestureRecognizers.Add(selectTap);
        }

        public void OnAccountSelectionLoading()
        {
        }

        /// <summary>
        /// PushModalAsync completes once the modal page is shown, not when it closes, so the
        /// listeners are registered while the search page is still open.
        /// </summary>
        public async void AddRow_Tapped(object s, EventArgs e)
        {
            await Navigation.PushModalAsync(new NavigationPage(new SearchAddFavBillPage(BillerFlow.FromAutoPay)));
            SubscribeBillerSelection();
        }

        public async void SelectRow_Tapped(object s, EventArgs e)
        {
            PrinoMex.Current.EvdemexEvent("autudebit.select", "Auto debit", "", "Select any biller on biller selector", DateTime.Now);
            await Navigation.PushModalAsync(new NavigationPage(new BillerCatePage(BillerFlow.FromAutoPay)));
            SubscribeBillerSelection();
        }

        /// <summary>
        /// Registers listeners for the two messages that end a selection, and returns early if they
        /// are already registered.
        /// </summary>
        private void SubscribeBillerSelection()
        {
            if (subscribed)
            {
                return;
            }
            subscribed = true;

            MessagingCenter.Subscribe<Object, BillerEntity>(
                this,
                "selected-biller-autopay",
                (sender, b) =>
                {
                    // Listeners are removed before the callback runs, so a repeated message cannot
                    // report a second selection; a later tap registers them again.
                    UnsubscribeBillerSelection();
                    _callback.OnAccountSelected(b);
                });
            MessagingCenter.Subscribe<Object>(
                this,
                "AddBillerPage-close",
                (sender) =>
                {
                    // Closing the add-biller page ends the wait without a selection and clears the
                    // flag so the next tap can subscribe again.
                    UnsubscribeBillerSelection();
                });
        }

        /// <summary>
        /// Removes both listeners together and resets the flag, so the next tap can register them
        /// again.
        /// </summary>
        private void UnsubscribeBillerSelection()
        {
            MessagingCenter.Unsubscribe<Object, BillerEntity>(this, "selected-biller-autopay");
            MessagingCenter.Unsubscribe<Object>(this, "AddBillerPage-close");
            subscribed = false;
        }

        public void OnPageDisappearing()
        {
        }
    }
}
