/*
 * Shows a management menu for one account and runs the action chosen from it. The constructor
 * derives a display name, a masked number, images and option visibility from the given account,
 * then binds the page to itself so the XAML reads the bindable properties below. All tap handlers
 * share the isTappingMenu flag, so only one menu action runs at a time. The nickname flow pushes
 * an editing page and subscribes to two one-shot MessagingCenter messages; the values they store
 * are applied in OnAppearing when this page shows again. The hold actions call the connection
 * service and open a confirm page or an error dialog.
 */
namespace BrasaRex.Views.ManageAccount
{
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using static BrasaRex.ExtentionStaticClass;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageAccountMenu : ContentPage
    {
        /// <summary>
        /// Message name used by both MessagingCenter subscriptions in the nickname flow; a sender
        /// must publish under this exact string for the callbacks to fire.
        /// </summary>
        public const string Message = "ManageAccountMenu";

        private string accountName;
        public string AccountName
        {
            get => accountName;
            set
            {
                accountName = value;
                OnPropertyChanged();
            }
        }

        private string accountNoDisplay;
        public string AccountNoDisplay
        {
            get => accountNoDisplay;
            set
            {
                accountNoDisplay = value;
                OnPropertyChanged();
            }
        }

        private ImageSource accountImage;
        public ImageSource AccountImage
        {
            get => accountImage;
            set
            {
                accountImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set only for credit cards, together with AccountImageURL; for other account types both
        /// stay null and their image views are hidden.
        /// </summary>
        private ImageSource accountImageByte;
        public ImageSource AccountImageByte
        {
            get => accountImageByte;
            set
            {
                accountImageByte = value;
                OnPropertyChanged();
            }
        }

        private ImageSource accountImageURL;
        public ImageSource AccountImageURL
        {
            get => accountImageURL;
            set
            {
                accountImageURL = value;
                OnPropertyChanged();
            }
        }

        private bool isHoldAccountVisible;
        public bool IsHoldAccountVisible
        {
            get => isHoldAccountVisible;
            set
            {
                isHoldAccountVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isHoldCardVisible;
        public bool IsHoldCardVisible
        {
            get => isHoldCardVisible;
            set
            {
                isHoldCardVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isESavingAccountVisible;
        public bool IsESavingAccountVisible
        {
            get => isESavingAccountVisible;
            set
            {
                isESavingAccountVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Re-entry guard shared by every tap handler; each handler clears it on its normal path
        /// and in its catch block so the menu does not lock up.
        /// </summary>
        private bool isTappingMenu;
        /// <summary>
        /// Set by the ResultEntity message callback and consumed once in OnAppearing.
        /// </summary>
        private bool isReloadAccountName;
        /// <summary>
        /// Trimmed nickname from the string message, or null when that message was blank; it keeps
        /// its previous value, null at first, if no message arrives.
        /// </summary>
        private string newAccName;

        /// <summary>
        /// True for both eSaving and DSaving accounts; it is read only once, in the constructor, to
        /// set IsESavingAccountVisible.
        /// </summary>
        private bool isESavingAccount;

        /// <summary>
        /// Stays null when the constructor receives a null account, and then the display properties
        /// keep their defaults.
        /// </summary>
        private readonly DTO.AccountEntity account;

        /// <summary>
        /// The two flags default to false and only decide whether the hold-account and hold-card
        /// options are shown.
        /// </summary>
        public ManageAccountMenu(DTO.AccountEntity account, bool isShowHoldAcc = false, bool isShowHoldCard = false)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            if (account != null)
            {
                this.account = account;

                // A nickname that is null, empty or whitespace falls back to the display name of
                // the account type.
                if (!string.IsNullOrWhiteSpace(account.AccNickName))
                {
                    this.AccountName = account.AccNickName.Trim();
                }
                else
                {
                    this.AccountName = Services.AccountUtils.GetDisplayAccountType(account);
                }
                // Prepaid cards show no number unless their status is OPEN_CARD, HOT_CARD or
                // LOST_CARD; every other account shows the masked number.
                if (account.AccType == DTO.AccountType.PrepaidCard &&
                    account.CardStatus != DTO.TravelCard.CardStatus.OPEN_CARD &&
                    account.CardStatus != DTO.TravelCard.CardStatus.HOT_CARD &&
                    account.CardStatus != DTO.TravelCard.CardStatus.LOST_CARD)
                {
                    this.AccountNoDisplay = string.Empty;
                }
                else
                {
                    this.AccountNoDisplay = Services.AccountUtils.GetTypeMaskAccount(account.AccNo);
                }

                //Account Image
                if (account.AccType == DTO.AccountType.CreditCard)
                {
                    // Credit cards get three images from GetBigAccountImage, each built with a
                    // different pair of flags, and all three image views are shown.
                    this.imgAccByte.IsVisible = true;
                    this.imgAccURL.IsVisible = true;
                    this.AccountImage = Services.AccountUtils.GetBigAccountImage(account, true, false);
                    this.AccountImageByte = Services.AccountUtils.GetBigAccountImage(account, false, false);
                    this.AccountImageURL = Services.AccountUtils.GetBigAccountImage(account, false, true);
                }
                else
                {
                    this.imgAccByte.IsVisible = false;
                    this.imgAccURL.IsVisible = false;
                    this.AccountImage = Services.AccountUtils.GetBigAccountImage(account, true, false);
                }

                if (account.AccType == DTO.AccountType.eSaving
                    || account.AccType == DTO.AccountType.DSaving)
                {
                    isESavingAccount = true;
                }
            }

            // These run outside the null check, so a null account still gets the hold flags while
            // the eSaving option stays hidden.
            IsHoldAccountVisible = isShowHoldAcc;
            IsHoldCardVisible = isShowHoldCard;
            IsESavingAccountVisible = isESavingAccount;

            // Set last, so bindings first read properties that are already filled.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The flag is cleared first so the reload runs once for each ResultEntity message, not
            // on every later appearance.
            if (isReloadAccountName)
            {
                isReloadAccountName = false;

                if (account != null)
                {
                    // Writes the new name into the passed account object, so other holders of that
                    // object also see the change.
                    account.AccNickName = newAccName;

                    if (!ExtentionStaticClass.IsNullOrWhiteSpace(account.AccNickName))
                    {
                        // The update is queued on the main thread, where bound UI properties are
                        // changed.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            AccountName = account.AccNickName.Trim();
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => {
                            AccountName = Services.AccountUtils.GetDisplayAccountType(account);
                        });
                    }
                }
            }
        }

        private async void buttonBack_Clicked(object sender, EventArgs e)
        {
            // Pops only when the stack is not empty.
            if (Navigation.NavigationStack.Count > 0)
            {
                await Navigation.PopAsync();
            }
        }

        private async void stackLayoutChangeNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Taps that arrive while another menu action is running are ignored.
                if (!isTappingMenu)
                {
                    isTappingMenu = true;
                    StackLayout stackLayout = sender as StackLayout;
                    // AnimateButtonTap is not awaited, so the fade runs alongside the navigation
                    // that follows.
                    AnimateButtonTap(stackLayout);

                    if (stackLayout.IsEnabled)
                    {
                        // The row stays disabled while the push is in progress and is re-enabled
                        // afterwards.
                        stackLayout.IsEnabled = false;

                        // PushAsync completes once the page is shown, not when it closes, so the
                        // subscriptions below are registered while the nickname page is open;
                        // messages published before this point are not received.
                        await Navigation.PushAsync(new Loan.LoanManageAccount.SetAccountNicknamePage(account));

                        // Each callback unsubscribes itself after its first message, so one tap
                        // receives at most one result and one name; the next tap subscribes again.
                        MessagingCenter.Subscribe<DTO.ResultEntity>(this, ManageAccountMenu.Message, (result) => {
                            isReloadAccountName = result.Result;
                            MessagingCenter.Unsubscribe<DTO.ResultEntity>(this, ManageAccountMenu.Message);
                        }, null);

                        MessagingCenter.Subscribe<string>(this, ManageAccountMenu.Message, (newName) => {
                            // A name that is blank after trimming is stored as null, so
                            // OnAppearing falls back to the account type name; for example "
                            // Savings " is stored as "Savings".
                            newAccName = newName.GetValueOrDefault("").Trim() == "" ? null : newName.Trim();
                            MessagingCenter.Unsubscribe<string>(this, ManageAccountMenu.Message);
                        }, null);

                        stackLayout.IsEnabled = true;
                    }

                    isTappingMenu = false;
                }
            }
            catch (Exception)
            {
                // Re-enables the row and clears the guard so a failed push leaves the menu usable.
                if (sender is StackLayout stackLayout)
                {
                    stackLayout.IsEnabled = true;
                }
                isTappingMenu = false;
            }
        }

        private async void stackLayoutSuspendAccount_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!isTappingMenu)
                {
                    isTappingMenu = true;
                    AnimateButtonTap(sender as StackLayout);

                    // The waiting sign covers the service call and is removed on success, on an
                    // error result and in the catch block.
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    var result = await SAL.PrinoMex.Current.Connection.MngAccHoldAccount();
                    // A null result goes to the error dialog together with error results; only a
                    // successful result is passed to ManageAccountConfirm.
                    if (result == null || result.IsError())
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        await Navigation.PushAsync(new ManageAccountConfirm(result));
                    }
                    Custom.FullWaitingSign.RemoveWaitingSign(this);

                    isTappingMenu = false;
                }
            }
            catch (Exception ex)
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
                isTappingMenu = false;
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Same flow as the suspend-account handler, but it calls MngAccHoldCard instead of
        /// MngAccHoldAccount.
        /// </summary>
        private async void stackLayoutSuspendDebitCard_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!isTappingMenu)
                {
                    isTappingMenu = true;
                    AnimateButtonTap(sender as StackLayout);
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    var result = await SAL.PrinoMex.Current.Connection.MngAccHoldCard();
                    if (result == null || result.IsError())
                    {
                        await Services.ErrorUtils.ShowErrorDialog(this, result);
                    }
                    else
                    {
                        await Navigation.PushAsync(new ManageAccountConfirm(result));
                    }
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                    isTappingMenu = false;
                }
            }
            catch (Exception ex)
            {
                Custom.FullWaitingSign.RemoveWaitingSign(this);
                isTappingMenu = false;
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Drops the opacity to 0.6, then fades back to 1 over 200 ms; a null view, as from a
        /// sender that is not a StackLayout, is ignored.
        /// </summary>
        private async void AnimateButtonTap(View v)
        {
            if (v == null) return;

            v.Opacity = 0.6;
            await v.FadeTo(1, 200);
        }

        private async void stackLayoutCloseAccount_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!isTappingMenu)
                {
                    isTappingMenu = true;
                    AnimateButtonTap(sender as StackLayout);

                    // DSaving accounts go to the JHW close-account waiting page; every other
                    // account type goes to the NDID one.
                    if (account.AccType == DTO.AccountType.DSaving)
                    {
                        await Navigation.PushAsync(new OpenAccOnline.CloseAccount.JHWCloseAccountWaitingPage(account));
                    }
                    else
                    {
                        await Navigation.PushAsync(new NDID.CloseAccount.NDIDCloseAccountWaitingPage(account));
                    }

                    isTappingMenu = false;
                }
            }
            catch (Exception)
            {
                isTappingMenu = false;
            }
        }

        private async void stackLayoutESavingBookBank_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (!isTappingMenu)
                {
                    isTappingMenu = true;
                    AnimateButtonTap(sender as StackLayout);

                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    // Only the account number is passed on; the waiting sign is removed once the
                    // push has completed.
                    await Navigation.PushAsync(new ManageAccountESavingBookBank(account.AccNo));
                    Custom.FullWaitingSign.RemoveWaitingSign(this);

                    isTappingMenu = false;
                }
            }
            catch (Exception)
            {
                // On failure only the guard is cleared, so the menu accepts taps again.
                isTappingMenu = false;
            }
        }
    }
}
