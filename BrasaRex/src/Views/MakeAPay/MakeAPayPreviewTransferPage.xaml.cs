/*
 * Code-behind for a bill payment preview page that lets the user pick the source account from an
 * animated overlay list and edit a note on a modal page. The view model is taken from
 * BindingContextChanged, so the binding context must be set before the page appears, an account is
 * tapped or a note comes back. The _isInitPage flag decides whether OnAppearing reruns
 * PreBillPayment. It is set at construction, by the "Set_Limit_MakeAPay" message and when the note
 * page opens, and it is cleared at the end of every OnAppearing.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.MakeAPay;
using BrasaRex.ViewModels.Parameters;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MakeAPay
{
    public partial class MakeAPayPreviewTransferPage : ContentPage
    {
        private MakeAPayPreviewTransferViewModel _vm;
        /// <summary>
        /// Keeps OpenAccountList from restarting its animations, and lets CloseAccountList notice
        /// that the list was reopened while it was still closing.
        /// </summary>
        private bool _isOpenAccountList;
        /// <summary>
        /// Makes LoadAccounts run only on the first appearance that completes it.
        /// </summary>
        private bool _isAccountLoaded;
        /// <summary>
        /// When true, the next OnAppearing skips the PreBillPayment refresh.
        /// </summary>
        private bool _isInitPage;

        public MakeAPayPreviewTransferPage()
        {
            InitializeComponent();

            _isInitPage = true;

            NavigationPage.SetHasNavigationBar(this, false);

            closeButton.BindingContext = this;
            closeButton.BackTitle = StringResources.button_back;
            closeButton.Command = new Command((obj) =>
            {
                this.CloseAccountList();
            });

            this.BindingContextChanged += (sender, e) =>
            {
                if (this.BindingContext is MakeAPayPreviewTransferViewModel vm)
                {
                    _vm = vm;
                }
            };

            this.SizeChanged += (sender, e) =>
            {
                // Size events can fire before layout, while Height is still zero or less, so no
                // bounds are set then.
                if (this.Height > 0)
                {
                    AbsoluteLayout.SetLayoutFlags(bottomLayout, AbsoluteLayoutFlags.WidthProportional);
                    // Places bottomLayout at full width from y=185 to the bottom of the page; for
                    // example, a page height of 800 gives a layout 615 high.
                    AbsoluteLayout.SetLayoutBounds(bottomLayout, new Rectangle(0, 185, 1, this.Height - 185));
                }
            };

            MessagingCenter.Subscribe<Transfer.TransferNotePage, string>(this, "Note", (sender, arg) =>
            {
                // Relies on _vm already being set from the binding context.
                _vm.Note = arg;
                UpdateNoteDisplay();
            });
        }

        private bool _isAppearing = true;

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (Device.RuntimePlatform == Device.iOS)
            {
                DependencyService.Get<IStatusBarService>().SetStatusBarHidden(true);
            }

            // Shifts the pointer left by a quarter of the screen width at y=175 with a height of
            // 11; for example, a screen width of 400 gives x=-100.
            AbsoluteLayout.SetLayoutBounds(Pointer, new Rectangle(-(DeviceInfo.Current.ScreenWidth / 4), 175, 1, 11));
            AbsoluteLayout.SetLayoutFlags(Pointer, AbsoluteLayoutFlags.WidthProportional);

            MessagingCenter.Subscribe<object>(this, "Set_Limit_MakeAPay", (page) =>
            {
                _isInitPage = true;
            });

            // Skipped on the first appearance and when returning from the note page, where the
            // Note message has already reinitialized the view model. Otherwise it re-runs the
            // check for the current source account.
            if (!_isInitPage)
            {
                var result = await _vm.PreBillPayment((AccountEntity)_vm.FromAccount, _vm.Note, null, true, true, true);
            }

            if (!_isAccountLoaded)
            {
                _vm.IsBusy = true;
                await _vm.LoadAccounts();
                _vm.IsBusy = false;

                _isAccountLoaded = true;
            }

            _isInitPage = false; // Mặc định người dụng ko vòa từ note ( trang không load )
        }

        private void Handle_Tapped(object sender, EventArgs e)
        {
            OpenAccountList();
        }

        private void OpenAccountList()
        {
            // The animations are not awaited, so they all run together over 250 ms. previewContent
            // is hidden at once, so its fade is not seen.
            if (!_isOpenAccountList)
            {
                closeButton.IsVisible = true;

                Pointer.IsVisible = true;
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
            // The preview is made visible first so its fade back in can be seen.
            previewContent.IsVisible = true;

            closeButton.FadeTo(0, 250);
            previewContent.FadeTo(1, 250);

            Pointer.FadeTo(0, 250);
            Pointer.TranslateTo(0, -20, 250);

            accountListContent.FadeTo(0, 250);

            _isOpenAccountList = false;

            await accountListContent.TranslateTo(0, -20, 250);

            // If OpenAccountList ran during the 250 ms slide, the flag is true again and the list
            // must stay visible.
            if (!_isOpenAccountList)
            {
                accountListContent.IsVisible = false;
                closeButton.IsVisible = false;
            }
        }

        private void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {


        }

        private async void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                AccountEntity accountEntity = e.SelectedItem as AccountEntity;
                
                // The balance display changes only when the check succeeds.
                if (await _vm.PreBillPayment(accountEntity, _vm.Note, null, true, true, false))
                {
                    _vm.DisplayAvailableBalance(accountEntity);
                }                
                
                // The list closes and the selection is cleared either way. Clearing the selection
                // raises this handler again with null, which the null check ignores.
                this.CloseAccountList();

                ((ListView)sender).SelectedItem = null;
            }
        }

        public void Note_Tapped(object sender, EventArgs e)
        {
            // The push is not awaited, so the flag is set while the note page is opening. The
            // OnAppearing that follows on return then skips PreBillPayment.
            Navigation.PushModalAsync(new Views.Transfer.TransferNotePage(_vm.Note, _vm.MaxLengthNote));

            if (!_isInitPage)
            {
                _isInitPage = true;
            }
        }

        private void UpdateNoteDisplay()
        {
            if (string.IsNullOrEmpty(_vm.Note))
            {
                NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note.png");
                NoteDetailLabel.Text = TransferResources.transfer_label_add_note;
            }
            else
            {
                NoteIconImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_note_edited.png");
                NoteDetailLabel.Text = TransferResources.transfer_label_edit_note;
            }

            // Assumes Parameters is a MakeAPayTransferConfirmParam; any other type gives null
            // here.
            var viewModelParameter = _vm.Parameters as MakeAPayTransferConfirmParam;
            viewModelParameter.TransactionEntity.Memo = _vm.Note;
            viewModelParameter.ReloadDataItems();

            // InitializeAsync is not awaited, so this method returns before the reload finishes.
            _vm.InitializeAsync(_vm.Parameters);
        }
    }
}
