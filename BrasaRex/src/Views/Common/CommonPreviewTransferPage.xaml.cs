/*
 * A transfer preview page that can swap its preview content for an animated account list and back.
 * The view model arrives through the binding context, and OnAppearing loads its accounts once.
 * Tapping opens the list, and choosing an account runs PreBillPayment on the view model before the
 * list closes. Note text is edited on a modal note page and comes back through MessagingCenter
 * under the "Note" message.
 */
using System;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    public partial class CommonPreviewTransferPage : ContentPage
    {
        // Inited in constructors
        private CommonPreviewTransferViewModel _vm;

        // Variables
        private bool _isOpenAccountList = false;
        /// <summary>
        /// Set after the first load so that later appearances of the page reuse the accounts
        /// already loaded.
        /// </summary>
        private bool _isAccountLoaded = false;
        private bool _isInitPage;

        public CommonPreviewTransferPage()
        {
            InitializeComponent();
            _isInitPage = true;

            NavigationPage.SetHasNavigationBar(this, false);

            this.closeButton.BindingContext = this;
            this.closeButton.BackTitle = BrasaRex.Resources.StringResources.button_back;
            // The close button only ever closes the account list; it is hidden whenever the list
            // is closed.
            this.closeButton.Command = new Command(obj =>
            {
                CloseAccountList();
            });

            // Binding when view model was created
            this.BindingContextChanged += (sender, e) =>
            {
                // The as-cast yields null for any other context type, and in that case _vm keeps
                // its previous value.
                var vm = this.BindingContext as CommonPreviewTransferViewModel;
                if (vm != null)
                {
                    _vm = vm;
                }
            };

            // Binding layout size when view show
            this.SizeChanged += (sender, e) =>
            {
                if (this.Height > 0)
                {
                    AbsoluteLayout.SetLayoutFlags(this.bottomLayout, AbsoluteLayoutFlags.WidthProportional);
                    // The bottom layout starts 185 units down, spans the full width and fills the
                    // rest of the height. For example, a page height of 700 gives bounds (0, 185,
                    // 1.0, 515).
                    AbsoluteLayout.SetLayoutBounds(this.bottomLayout, new Rectangle(0, 185, 1.0, this.Height - 185));
                }
            };

            // The handler writes into _vm, so it relies on the binding context having been set
            // before a note is sent.
            MessagingCenter.Subscribe<Transfer.TransferNotePage, string>(
                this,
                "Note",
                (sender, arg) =>
                {
                    _vm.Note = arg;
                    UpdateNoteDisplay();
                }
            );
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();

            // The same name, the prefix joined with the view model's BillerNameTagEN, is passed as
            // both arguments.
            SAL.PrinoMex.Current.PostPageView("TopuupPayment" + _vm.BillerNameTagEN, "TopuupPayment" + _vm.BillerNameTagEN);

            // The pointer's x is minus a quarter of the screen width. For example, a width of 400
            // gives (-100, 175), with full proportional width and a height of 11.
            AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(-SAL.DeviceInfo.Current.ScreenWidth / 4d, 175, 1, 11));
            AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.WidthProportional);

            if (!_isAccountLoaded)
            {
                _vm.IsBusy = true;
                await _vm.LoadAccounts();
                _vm.IsBusy = false;

                _isAccountLoaded = true;
            }
        }

        /// <summary>
        /// Handles the tapped.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event args.</param>
        private void Handle_Tapped(object sender, EventArgs e)
        {
            OpenAccountList();
        }

        /// <summary>
        /// Opens the account list.
        /// </summary>
        private void OpenAccountList()
        {
            // The guard stops a second tap from restarting the opening animations while the list
            // is already shown.
            if (!_isOpenAccountList)
            {
                // Title and Image        
                this.closeButton.IsVisible = true;
                Pointer.IsVisible = true;

                // Pointer and background of account list
                Pointer.TranslationY = -20;
                Pointer.Opacity = 0;
                this.accountListContent.TranslationY = -20;
                this.accountListContent.Opacity = 0;
                this.accountListContent.IsVisible = true;

                // Animate the view
                this.closeButton.FadeTo(1, 250);
                this.previewContent.FadeTo(0, 250);
                Pointer.FadeTo(1, 250);
                Pointer.TranslateTo(0, 0, 250);
                this.accountListContent.FadeTo(1, 250);
                this.accountListContent.TranslateTo(0, 0, 250);
                this.previewContent.IsVisible = false;

                _isOpenAccountList = true;
            }
        }

        /// <summary>
        /// Closes the account list.
        /// </summary>
        private async void CloseAccountList()
        {
            // The preview is made visible before its fade-in starts so that the fade can be seen.
            this.previewContent.IsVisible = true;

            this.closeButton.FadeTo(0, 250);
            this.previewContent.FadeTo(1, 250);
            Pointer.FadeTo(0, 250);
            Pointer.TranslateTo(0, -20, 250);
            this.accountListContent.FadeTo(0, 250);

            // The flag is cleared before the await. That lets OpenAccountList, whose guard tests
            // it, reopen the list during the fade.
            _isOpenAccountList = false;

            // Hidden after the fade unless the list was opened again meanwhile, so the faded
            // list and buttons take no taps over the preview.
            await this.accountListContent.TranslateTo(0, -20, 250);
            if (!_isOpenAccountList)
            {
                this.closeButton.IsVisible = false;
                Pointer.IsVisible = false;
                this.accountListContent.IsVisible = false;
            }
        }

        /// <summary>
        /// Handles the account item selected.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">The event args.</param>
        private async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, and this
            // check ignores that call.
            if (e.SelectedItem != null)
            {
                var account = e.SelectedItem as DTO.AccountEntity;

                // The list closes only after PreBillPayment has finished.
                await _vm.PreBillPayment(account);
                CloseAccountList();

                // Clear the selection.
                ((ListView)sender).SelectedItem = null;
            }
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // The note page gets the current note and its length limit. The edited text returns
            // through the MessagingCenter subscription in the constructor.
            this.Navigation.PushModalAsync(new Transfer.TransferNotePage(_vm.Note, _vm.MaxLengthNote));
        }

        private void UpdateNoteDisplay()
        {
            var isEmpty = string.IsNullOrEmpty(_vm.Note);
        }
    }
}
