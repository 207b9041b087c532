/*
 * Code-behind for a transfer preview screen where the user picks a source account from a sliding
 * list and edits a note. The page takes its view model from BindingContextChanged, loads accounts
 * once, and reruns the PreBillPayment check each time it reappears unless _isInitPage says to skip
 * it. The constructor, OnAppearing, the "Set_Limit_FBPAY" message and Note_Tapped all share that
 * flag. The constructor sets it, so the first appearance skips the check, and Note_Tapped sets it,
 * so returning from the note page does too. Note text comes back through MessagingCenter and is
 * written into the view model and the transfer parameters.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.ViewModels;
using BrasaRex.SAL;
using BrasaRex.DTO;

namespace BrasaRex.Views.FacebookPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FBPreviewTransferPage : ContentPage
    {
        /// <summary>
        /// Stays null until BindingContext becomes an FBPreviewTransferViewModel, yet OnAppearing
        /// and the handlers dereference it.
        /// </summary>
        private FBPreviewTransferViewModel _vm;
        private bool _isOpenAccountList = false;
        private bool _isAccountLoaded = false;
        /// <summary>
        /// When true, the next OnAppearing skips the PreBillPayment recheck; every OnAppearing
        /// clears it at its end.
        /// </summary>
        private bool _isInitPage = false;

        public FBPreviewTransferPage()
        {
            InitializeComponent();

            _isInitPage = true;

            NavigationPage.SetHasNavigationBar(this, false);
            closeButton.BindingContext = this;
            closeButton.BackTitle = BrasaRex.Resources.StringResources.button_back;
            closeButton.Command = new Command(obj => CloseAccountList());

            this.BindingContextChanged += (sender, e) =>
            {
                if (this.BindingContext is FBPreviewTransferViewModel vm)
                {
                    _vm = vm;
                }
            };

            this.SizeChanged += (sender, e) =>
            {
                if (this.Height > 0)
                {
                    AbsoluteLayout.SetLayoutFlags(bottomLayout, AbsoluteLayoutFlags.WidthProportional);
                    // bottomLayout starts 185 units down and fills the remaining height, so a
                    // height of 800 gives 615.
                    AbsoluteLayout.SetLayoutBounds(bottomLayout, new Rectangle(0, 185, 1, this.Height - 185));
                }
            };

            // Passing null as the source filter accepts the "Note" message from any
            // TransferNotePage instance.
            MessagingCenter.Subscribe<Transfer.TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                _vm.Note = arg;
                UpdateNoteDisplay();
            }, null);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<Services.IStatusBarService>().SetStatusBarHidden(true);
            }

            // The pointer sits at y 175, shifted left by a quarter of the screen width, with
            // proportional width.
            AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(-DeviceInfo.Current.ScreenWidth / 4, 175, 1, 11));
            AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.WidthProportional);

            // This subscription is registered on every appearance. The message sets _isInitPage,
            // so when it arrives while the page is away, the next appearance skips the recheck.
            MessagingCenter.Subscribe<Object>(this, "Set_Limit_FBPAY", (page) =>
            {
                _isInitPage = true;
            }, null);

            if (!_isInitPage)
            {
                // Revalidates the payment against the current FromAccount and note after the user
                // returns from another page.
                await _vm.PreBillPayment((AccountEntity)_vm.FromAccount, _vm.Note, null, true, true, true);
            }

            // Accounts load only once per page instance, with IsBusy set around the load.
            if (!_isAccountLoaded)
            {
                _vm.IsBusy = true;
                await _vm.LoadAccounts();
                _vm.IsBusy = false;
                _isAccountLoaded = true;
            }

            _isInitPage = false;
        }

        void Handle_Tapped(object sender, System.EventArgs e)
        {
            OpenAccountList();
        }

        private void OpenAccountList()
        {
            if (!_isOpenAccountList)
            {
                closeButton.IsVisible = true;
                Pointer.IsVisible = true;

                // Pointer and list start 20 units up and transparent, so they slide down and fade
                // in. None of the 250 ms animations are awaited, so they run together.
                Pointer.TranslationY = -20;
                Pointer.Opacity = 0;
                accountListContent.TranslationY = -20;
                accountListContent.Opacity = 0;
                accountListContent.IsVisible = true;
                closeButton.FadeTo(1, 250);
                previewContent.FadeTo(0, 250);
                Pointer.FadeTo(1, 250);
                Pointer.TranslateTo(0, 0, 250);
                accountListContent.FadeTo(1, 250);
                accountListContent.TranslateTo(0, 0, 250);
                previewContent.IsVisible = false;
                _isOpenAccountList = true;
            }
        }

        private async void CloseAccountList()
        {
            previewContent.IsVisible = true;
            closeButton.FadeTo(0, 250);
            previewContent.FadeTo(1, 250);
            Pointer.FadeTo(0, 250);
            Pointer.TranslateTo(0, -20, 250);
            var listFade = accountListContent.FadeTo(0, 250);
            accountListContent.TranslateTo(0, -20, 250);
            // The flag is cleared before awaiting the fade, so a reopen during those 250 ms sets
            // it back to true.
            _isOpenAccountList = false;
            await listFade;
            // If the list was reopened while fading out, its views stay visible instead of being
            // hidden.
            if (!_isOpenAccountList)
            {
                closeButton.IsVisible = false;
                Pointer.IsVisible = false;
                accountListContent.IsVisible = false;
            }
        }

        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
        }

        async void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                AccountEntity entity = e.SelectedItem as AccountEntity;
                // The selected account is validated first, and its balance is shown only when
                // PreBillPayment returns true.
                bool isPreBillPayment = await _vm.PreBillPayment(entity, _vm.Note, null, true, true, false);

                if (isPreBillPayment)
                {
                    _vm.DisplayAvailableBalance(entity);
                }
                // The list closes whether or not validation succeeded, and the selection is then
                // cleared so the same row can be picked again.
                CloseAccountList();

                ((ListView)sender).SelectedItem = null;
            }
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // The modal push is not awaited. Setting the flag keeps the return from the note page
            // from triggering a recheck.
            Navigation.PushModalAsync(new Transfer.TransferNotePage(_vm.Note, _vm.MaxLengthNote));

            if(!_isInitPage)
            {
                _isInitPage = true;
            }
        }

        private void UpdateNoteDisplay()
        {
            // An empty or null note shows the add icon and label, and any text shows the edit
            // ones.
            if (string.IsNullOrEmpty(_vm.Note))
            {
                NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                NoteDetailLabel.Text = BrasaRex.Resources.TransferResources.transfer_label_add_note;
            }
            else
            {
                NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                NoteDetailLabel.Text = BrasaRex.Resources.TransferResources.transfer_label_edit_note;
            }

            var param = (object)_vm.Parameters as ViewModels.Parameters.TransferConfirmParam;
            // The note is copied into the transaction memo, the items are reloaded, and the view
            // model is re-initialised with the same parameters without awaiting it.
            param.TransactionEntity.Memo = _vm.Note;
            param.ReloadDataItems();
            _vm.InitializeAsync(_vm.Parameters);
        }
    }
}
