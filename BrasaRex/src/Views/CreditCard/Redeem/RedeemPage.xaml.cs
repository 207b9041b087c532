/*
 * Drives a multi-step gift redemption screen. Its state moves from choosing a gift product, to
 * typing a unit amount on a numeric pad, to choosing how to redeem and confirming. Work that
 * depends on the product goes to an IRedeemPageCallback: it fills in the product display, builds
 * the product picker view, checks the submitted amount and fills the preview labels, and receives
 * the final confirmation. UpdateDisplay and UpdateNextButton recompute visibility, layout offsets
 * and button enablement from _currentState, while BackToState and NextButton_Clicked move between
 * states with short slide and fade animations. MessagingCenter messages let other code refresh the
 * picker or close the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

using BrasaRex.Resources;
using BrasaRex.Views.CreditCard.GetCash;
using System.Text.RegularExpressions;

namespace BrasaRex.Views.CreditCard.Redeem
{
    public partial class RedeemPage : ContentPage
    {
        /// <summary>
        /// Chains to the full constructor with no title, product, account or callback, starting and
        /// bottoming out at SelectGiftProduct; with a null callback the picker view is never
        /// created and the amount step can never be submitted.
        /// </summary>
        public RedeemPage() : this(null, null, null, null, null, null, RedeemPageState.SelectGiftProduct, RedeemPageState.SelectGiftProduct, null, false)
        {

        }

        private string _pageTitle;
        private string _unitAmount;
        private string _backButtonLabel;
        /// <summary>
        /// Copy of the typed amount taken just before it is reformatted on entering RedeemBy;
        /// BackToState restores it and resets it to null, so null means there is nothing to
        /// restore.
        /// </summary>
        private string SavedUnitAmount;
        /// <summary>
        /// Redeem method picked in the RedeemBy step: 1 for the points option, 2 for points plus
        /// cash, 0 when neither is selected; Confirm is enabled only while it is above zero and
        /// name, address and phone are all filled.
        /// </summary>
        int typeSelect;

        /// <summary>
        /// _minimumState is the earliest state the page may step back to; at that state the back
        /// label shows the caller's text and pressing back pops the page.
        /// </summary>
        RedeemPageState _currentState, _minimumState;
        IRedeemPageCallback _callback;
        View GiftProductSelectionView;
        /// <summary>
        /// Styles and colors are read from the application resources when the page is constructed,
        /// so a missing key makes construction throw.
        /// </summary>
        Style nextButton_number = (Style)Xamarin.Forms.Application.Current.Resources["Style-Button-NumpadNext"];
        Style nextButton_confirm = (Style)Xamarin.Forms.Application.Current.Resources["Style-Button-Primary"];
        public Color _lineGray = (Color)Xamarin.Forms.Application.Current.Resources["LightGrayColor"];
        Color _lineYellow = (Color)Xamarin.Forms.Application.Current.Resources["YellowColor"];

        public RedeemPage(string pageTitle, string backButtonLabel, object fromAccount, object giftProduct, string unitAmount, IRedeemPageCallback callback, RedeemPageState initialState = RedeemPageState.SelectGiftProduct, RedeemPageState minimumState = RedeemPageState.SelectGiftProduct, string txtUnitHeader = null, bool fixedGiftProduct = false)
        {
            this.PageTitle = pageTitle;
            this.BackButtonLabel = backButtonLabel;
            this.GiftProduct = giftProduct;
            this.FromAccount = fromAccount;
            this._callback = callback;
            this._currentState = initialState;
            this._minimumState = minimumState;
            this.FixedGiftProduct = fixedGiftProduct;

            // UnitAmount starts as an empty string rather than null, so NumPad_Clicked can read
            // its Length and the digit check in UpdateNextButton always has input.
            this.UnitAmount = "";
            if (!string.IsNullOrEmpty(unitAmount))
                this.UnitAmount = unitAmount;

            InitializeComponent();
            // Binding to the page itself makes PageTitle, UnitAmount and BackButtonLabel visible
            // to the XAML bindings; values set above are picked up when the context is assigned.
            this.BindingContext = this;

            this.NextButton.Style = nextButton_number;
            this.ConfirmButton.Style = nextButton_confirm;

            this.PageTitleLabel.IsVisible = true;

            // Only a non-null header replaces the label text; otherwise the XAML text stays.
            if (txtUnitHeader != null)
                this.AmountHeaderLabel.Text = txtUnitHeader;


            NavigationPage.SetHasNavigationBar(this, false);

            // One recognizer is shared by the image and both labels, so tapping any of them
            // returns to product selection unless the product is fixed.
            var ProductImageTapGesture = new TapGestureRecognizer();
            ProductImageTapGesture.Tapped += ProductImage_Tapped;
            this.FromAccountImage.GestureRecognizers.Add(ProductImageTapGesture);
            this.FromAccountLabel.GestureRecognizers.Add(ProductImageTapGesture);
            this.FromAccountSmallLabel.GestureRecognizers.Add(ProductImageTapGesture);

            // Queued on the main thread instead of run inline, so the first display pass happens
            // after the constructor has finished.
            Device.BeginInvokeOnMainThread(UpdateDisplay);

            // The message carries an int array whose first two elements go to the picker's Refresh
            // together with CatalogueID; it is ignored until the picker exists and is a
            // GiftProductSelectionView.
            MessagingCenter.Subscribe<object, int[]>(this, "redeem-select-point", (arg1, arg2) =>
            {
                if (this.GiftProductSelectionView != null && this.GiftProductSelectionView is GiftProductSelectionView)
                {
                    ((GiftProductSelectionView)this.GiftProductSelectionView).Refresh(CatalogueID, arg2[0], arg2[1]);
                }
            });
            // On "redeem-done" the page removes itself from the navigation stack on the UI thread
            // and drops both its subscriptions.
            MessagingCenter.Subscribe<object>(this, "redeem-done", (page) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.Navigation.RemovePage(this);
                    MessagingCenter.Unsubscribe<object, int[]>(this, "redeem-select-point");
                    MessagingCenter.Unsubscribe<object>(this, "redeem-done");
                });
            });


            this.BackgroundImageView.Source = CoverImageUtils.GetImageCoverTransaction();

            // Prefills the delivery details from the customer profile; with no profile they stay
            // empty, which keeps Confirm disabled whenever typeSelect is above zero.
            var profile =
                BrasaRex.SAL.PrinoMex.Current.CustomerProfile;
            if (profile != null)
            {
                var fullName = "";
                // The name in the current language is tried first ("th" selects the Thai fields),
                // and the other language's name is passed as the GetValueOrDefault fallback.
                if (BrasaRex.SAL.PrinoMex.Current.Language == "th")
                {
                    fullName = (((profile.FirstNameTH ?? "") + " " + (profile.LastNameTH ?? "")).Trim()).GetValueOrDefault((profile.FirstNameEN ?? "") + " " + (profile.LastNameEN ?? ""));
                }
                else
                {
                    fullName = (((profile.FirstNameEN ?? "") + " " + (profile.LastNameEN ?? ""))).Trim().GetValueOrDefault((profile.FirstNameTH ?? "") + " " + (profile.LastNameTH ?? ""));
                }


                this.DT_Address.Text = profile.Address;
                this.DT_Phone.Text = profile.MobileNoOTP;
                this.DT_Name.Text = fullName ?? "";
                // Buttons are recomputed now that the detail fields hold values.
                this.UpdateNextButton();
            }
        }

        protected void UpdateBackNavigationBar()
        {
            // Only at the minimum state does the back label show the caller's text, because back
            // there leaves the page; at later states it steps back one state.
            if (this._currentState == this._minimumState)
                this.BackNavigationBar.Text = this.BackButtonLabel;
            else
                this.BackNavigationBar.Text = StringResources.button_back;
        }

        /// <summary>
        /// In EnterUnit, Next needs a non-empty AvailableLabel, filled by the callback, and at
        /// least one digit in UnitAmount, e.g. "0" passes and "" fails. In EnterUnit and RedeemBy,
        /// Confirm needs typeSelect above zero plus all three detail fields. Any other state
        /// disables both buttons.
        /// </summary>
        protected void UpdateNextButton()
        {
            if (this._currentState == RedeemPageState.EnterUnit)
            {
                // The pattern matches a digit anywhere in the string, not the whole string.
                if (!string.IsNullOrEmpty(AvailableLabel.Text) && (new Regex(@"\d{1,}").IsMatch(UnitAmount)))
                {
                    this.NextButton.IsEnabled = true;
                }
                else
                {
                    this.NextButton.IsEnabled = false;
                }

                var IsValid = true;
                if (typeSelect > 0)
                { // แลกของ
                    IsValid = false;
                    if (!string.IsNullOrEmpty(DT_Name.Text) &&
                        !string.IsNullOrEmpty(DT_Address.Text) &&
                        !string.IsNullOrEmpty(DT_Phone.Text)
                        )
                        IsValid = true;
                }
                else
                {
                    IsValid = false;
                }
                this.ConfirmButton.IsEnabled = IsValid;
            }
            else if (this._currentState == RedeemPageState.RedeemBy)
            {
                var IsValid = true;
                if (typeSelect > 0)
                { // แลกของ
                    IsValid = false;
                    if (!string.IsNullOrEmpty(DT_Name.Text) &&
                        !string.IsNullOrEmpty(DT_Address.Text) &&
                        !string.IsNullOrEmpty(DT_Phone.Text)
                        )
                        IsValid = true;
                }
                else
                {
                    IsValid = false;
                }
                this.ConfirmButton.IsEnabled = IsValid;
            }
            else
            {
                this.NextButton.IsEnabled = false;
                this.ConfirmButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Sets layout without animation; it runs on first show and on state changes that
        /// BackToState does not animate.
        /// </summary>
        protected void UpdateDisplay()
        {
            this.UpdateBackNavigationBar();
            this.UpdateGiftProductDisplay();

            if (this._currentState == RedeemPageState.SelectGiftProduct) this.Pointer.IsVisible = true;
            else this.Pointer.IsVisible = false;

            if (this._currentState == RedeemPageState.SelectGiftProduct)
            {
                this.BackgroundView.TranslationY = 0;
                this.AccountSelectionPanel.TranslationY = 0;
                this.PageTitleLabel.Opacity = 1;
            }
            else
            {
                // Outside product selection the background and account panel sit 55 units higher
                // and the title is hidden; BackToState animates them back to 0 and opacity 1.
                this.BackgroundView.TranslationY = -55;
                this.AccountSelectionPanel.TranslationY = -55;
                this.PageTitleLabel.Opacity = 0;
            }

            if (this._currentState == RedeemPageState.SelectGiftProduct)
            {
                // The picker is created lazily on the first pass through product selection.
                this.PrepareGiftProductSelectionView();
                if (this.GiftProductSelectionView != null)
                {
                    this.GiftProductSelectionView.IsVisible = true;
                    this.GiftProductSelectionView.Opacity = 1;
                }
            }

            this.UpdateNextButton();
        }


        protected void UpdateGiftProductDisplay()
        {
            // With no callback nothing is drawn; otherwise the callback fills the image and labels
            // from FromAccount and SelectProduct.
            if (this._callback != null)
                this._callback.UpdateGiftProductDisplay(
                    this.FromAccountImage,
                    this.FromAccountLabel,
                    this.FromAccountSmallLabel,
                    AvailableLabel,
                    this.FromAccount,
                    this.SelectProduct
                );
        }

        /// <summary>
        /// Builds the picker once; later calls do nothing while the view exists. A null result from
        /// the callback leaves the field null, so the next call tries again.
        /// </summary>
        protected void PrepareGiftProductSelectionView()
        {
            if (this.GiftProductSelectionView == null)
            {
                this.GiftProductSelectionView = this._callback?.CreateGiftProductSelectionView(
                    new GpftProductSelectionViewCallback(this),
                    this.FromAccount,
                    this.GiftProduct
                );
                if (this.GiftProductSelectionView == null)
                    return;
                // The 240-unit top margin pushes the picker below the header area.
                this.GiftProductSelectionView.Margin = new Thickness(0, 240, 0, 0);
                if (this.GiftProductSelectionView != null && this.PageLayout.Children.Count > 0)
                {
                    AbsoluteLayout.SetLayoutBounds(this.GiftProductSelectionView, new Rectangle(0, 0, 1, 1));
                    AbsoluteLayout.SetLayoutFlags(this.GiftProductSelectionView, AbsoluteLayoutFlags.All);
                    // Inserting at Count - 1 places the picker before the last existing child, so
                    // that child keeps drawing above it.
                    this.PageLayout.Children.Insert(this.PageLayout.Children.Count - 1, this.GiftProductSelectionView);
                }
                else
                    PageLayout.Children.Add(this.GiftProductSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);

                // Pickers that also implement IAccountSelectionView are told that loading has
                // started.
                if (this.GiftProductSelectionView is IAccountSelectionView)
                {
                    ((IAccountSelectionView)this.GiftProductSelectionView).OnAccountSelectionLoading();
                }
            }
        }

        //main logic for button navigation 
        public void BackToState(RedeemPageState newState)
        {
            // Requests for the current state or for a state before the minimum are ignored; this
            // relies on the enum's declared order.
            if (_currentState == newState) return;
            if (newState < _minimumState) return;

            // Each transition through here shows Next and hides Confirm.
            this.NextButton.IsVisible = true;
            this.ConfirmButton.IsVisible = false;

            // Leaving EnterUnit or a later state restores the unformatted amount saved in
            // NextButton_Clicked, then clears the copy so it is restored only once.
            if (_currentState >= RedeemPageState.EnterUnit && this.SavedUnitAmount != null)
            {
                this.UnitAmount = this.SavedUnitAmount;
                this.OnPropertyChanged(nameof(UnitAmount));
                this.SavedUnitAmount = null;
            }

            if (newState == RedeemPageState.SelectGiftProduct)
            {
                // Clearing the chosen product makes the display show no selection.
                this.SelectProduct = null;
                this.PrepareGiftProductSelectionView();

                this.NextButton.IsEnabled = true;
                // From EnterUnit or RedeemBy the change is animated over 250 ms: amount panels
                // slide up 50, the picker fades in, and the background, account panel and title
                // return to the SelectGiftProduct layout that UpdateDisplay would snap to. From
                // other states UpdateDisplay snaps instead.
                if (_currentState == RedeemPageState.EnterUnit ||
                    _currentState == RedeemPageState.RedeemBy)
                {
                    this._currentState = newState;
                    this.UpdateGiftProductDisplay();
                    this.UpdateBackNavigationBar();
                    this.Pointer.IsVisible = true;

                    // TranslateTo and FadeTo are not awaited, so all animations run at the same
                    // time.
                    this.AmountPanel.TranslateTo(0, -50, 250);
                    this.AmountEntryPanel.TranslateTo(0, -50, 250);

                    if (this.GiftProductSelectionView != null)
                    {
                        this.GiftProductSelectionView.Opacity = 0;
                        this.GiftProductSelectionView.IsVisible = true;
                        this.GiftProductSelectionView.FadeTo(1, 250);
                        this.GiftProductSelectionView.TranslationX = 0;
                    }

                    this.BackgroundView.TranslateTo(0, 0, 250);
                    this.AccountSelectionPanel.TranslateTo(0, 0, 250);
                    this.PageTitleLabel.FadeTo(1, 250);
                }
                else
                {
                    this._currentState = newState;
                    this.UpdateDisplay();
                }
            }
            else if (newState == RedeemPageState.EnterUnit)
            {
                this.NextButton.IsEnabled = true;
                // From RedeemBy, the preview slides off by one screen width and the amount
                // controls slide back to 0, reversing the offsets set in NextButton_Clicked.
                if (_currentState == RedeemPageState.RedeemBy)
                {
                    this._currentState = newState;
                    this.UpdateBackNavigationBar();
                    this.UpdateNextButton();

                    this.PreviewPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                    this.AmountPanel.TranslateTo(0, 0, 250);
                    this.NumPad.TranslateTo(0, 0, 250);
                    this.AmountSelectionView.TranslateTo(0, 0, 250);
                    this.AmountSelectionLabel.TranslateTo(0, 0, 250);
                }
                else
                {
                    this._currentState = newState;
                    this.UpdateDisplay();
                }
            }
            else
            {
                this._currentState = newState;
                this.UpdateDisplay();
            }
        }

        public void ProductImage_Tapped(object sender, EventArgs e)
        {
            // A fixed product cannot be changed, so the tap is ignored.
            if (!this.FixedGiftProduct)
                this.BackToState(RedeemPageState.SelectGiftProduct);
        }

        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            this.NextButton.IsVisible = true;
            this.ConfirmButton.IsVisible = false;

            // In SelectGiftProduct this handler only hides both buttons and rechecks them; the
            // state is not changed here.
            if (this._currentState == RedeemPageState.SelectGiftProduct)
            {
                this.NextButton.IsVisible = false;
                this.ConfirmButton.IsVisible = false;
                this.UpdateNextButton();
            }

            if (this._currentState == RedeemPageState.EnterUnit)
            {
                this.NextButton.IsVisible = false;
                this.ConfirmButton.IsVisible = true;

                // The callback checks the amount and fills the preview labels. The buttons were
                // already swapped above, so a false result or a null callback leaves Confirm
                // showing while the state stays EnterUnit.
                if (this._callback == null || !await this._callback.OnUnitAmountSubmitted(
                    this,
                    FromAccountSmallLabel,
                    SelectionRedeemPoint,
                    SelectionRedeemPointCash,
                    RO_TotalUnit,
                    RO_PointsRequired,
                    RO_CashRequired,
                    RO_RemainingPoints,
                    UnitAmount
                    ))
                {
                    return;
                }
                SelectionRedeem(1);

                // The points option is selected by default on entering RedeemBy, matching
                // typeSelect 1.
                this.typeSelect = 1;

                this.ConfirmButton.IsEnabled = false;
                this.UpdateNextButton();

                // Saved before reformatting so stepping back shows exactly what was typed.
                this.SavedUnitAmount = this.UnitAmount;
                try
                {
                    // Round-trips through decimal to normalise the text, e.g. "0012" becomes "12";
                    // if the conversion throws, the amount stays as typed.
                    this.UnitAmount = string.Format("{0}", Convert.ToDecimal(this.UnitAmount));
                    this.OnPropertyChanged("Amount");
                }
                catch (Exception ex)
                {

                }

                this._currentState = RedeemPageState.RedeemBy;

                this.UpdateBackNavigationBar();

                // The preview starts one screen width to the right and slides in, while the amount
                // panel moves 300 units left and the pad and selections 100.
                this.PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                this.PreviewPanel.IsVisible = true;
                this.PreviewPanel.TranslateTo(0, 0, 250);
                this.AmountPanel.TranslateTo(-300, 0, 250);
                this.NumPad.TranslateTo(-100, 0, 250);
                this.AmountSelectionView.TranslateTo(-100, 0, 250);
                this.AmountSelectionLabel.TranslateTo(-100, 0, 250);
            }
            else if (this._currentState == RedeemPageState.RedeemBy)
            {
                // Everything the callback needs to finish the redemption is passed here, with the
                // method in typeSelect and the delivery details; the state is not changed here.
                this._callback?.OnRedeemByConfirmed(
                    this,
                    this.FromAccount,
                    this.SelectProduct,
                    this.UnitAmount,
                    this.typeSelect,
                    this.DT_Name.Text,
                    this.DT_Address.Text,
                    this.DT_Phone.Text
                );
            }
        }

        public void NumPad_Clicked(object sender, EventArgs e)
        {
            // "<" deletes the last character; any other key is appended while the amount is
            // shorter than 10 characters, and a lone "0" is replaced first. E.g. "0" then "5"
            // gives "5"; "123" then "<" gives "12".
            if (e is NumPadEventArgs) {
                var keyValue = ((NumPadEventArgs)e).KeyValue;
                if (keyValue == "<")
                {
                    if (this.UnitAmount.Length > 0)
                        this.UnitAmount = this.UnitAmount.Substring(0, this.UnitAmount.Length - 1);
                }
                else
                {
                    if (this.UnitAmount == "0")
                        this.UnitAmount = "";
                    if (this.UnitAmount.Length < 10)
                        this.UnitAmount += keyValue;
                }
                this.UpdateNextButton();
            }
        }




        public void BackButtonTapped(object sender, EventArgs e)
        {
            this.OnBackButtonPressed();
        }

        protected override bool OnBackButtonPressed()
        {
            // At or before the minimum state back leaves the page, dropping only the
            // "redeem-select-point" subscription; returning true marks the press as handled.
            if (this._currentState <= this._minimumState)
            {
                MessagingCenter.Unsubscribe<object, int[]>(this, "redeem-select-point");
                this.Navigation.PopAsync();
                return true;
            }
            // Later states step back one at a time: RedeemBy to EnterUnit, EnterUnit to
            // SelectGiftProduct.
            if (this._currentState == RedeemPageState.RedeemBy)
            {
                this.BackToState(RedeemPageState.EnterUnit);
            }
            else if (this._currentState == RedeemPageState.EnterUnit)
            {
                this.BackToState(RedeemPageState.SelectGiftProduct);
            }
            else
            {
                MessagingCenter.Unsubscribe<object, int[]>(this, "redeem-select-point");
                this.Navigation.PopAsync();
            }
            return true;
        }





        #region Properties

        public object GiftProduct { get; set; }

        public object SelectProduct { get; set; }

        public object FromAccount { get; set; }

        public bool FixedGiftProduct { get; set; }

        /// <summary>
        /// Passed to the picker's Refresh when "redeem-select-point" arrives; it is not set in this
        /// file.
        /// </summary>
        public string CatalogueID { get; set; }

        public string PageTitle
        {
            get
            {
                return this._pageTitle;
            }
            set
            {
                this._pageTitle = value;
                this.OnPropertyChanged("PageTitle");
            }
        }

        /// <summary>
        /// Raises a change on every set so the bound amount text follows each key press.
        /// </summary>
        public string UnitAmount
        {
            get
            {
                return this._unitAmount;
            }
            set
            {
                this._unitAmount = value;
                this.OnPropertyChanged("UnitAmount");
            }
        }

        public string BackButtonLabel
        {
            get
            {
                return this._backButtonLabel;
            }
            set
            {
                this._backButtonLabel = value;
                this.OnPropertyChanged("BackButtonLabel");
            }
        }

        #endregion

        /// <summary>
        /// Acts only while the points-plus-cash option is visible. It deselects that option and
        /// sets typeSelect to 1, or to 0 if points was just turned off so neither is selected, then
        /// rechecks Confirm.
        /// </summary>
        protected void SelectionRedeemPoint_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                if (SelectionRedeemPointCash.IsVisible)
                {
                    this.SelectionRedeemPointCash.Selected = false;
                    this.typeSelect = 1;
                    if ((!this.SelectionRedeemPoint.Selected) && (!this.SelectionRedeemPointCash.Selected)) this.typeSelect = 0;
                    this.SelectionRedeem(this.typeSelect);
                    this.UpdateNextButton();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Mirrors the points handler: it deselects points and sets typeSelect to 2, or to 0 when
        /// neither option ends up selected.
        /// </summary>
        protected void SelectionRedeemPointCash_SelectChanged(object sender, EventArgs e)
        {
            try
            {
                if (SelectionRedeemPointCash.IsVisible)
                {
                    this.SelectionRedeemPoint.Selected = false;
                    this.typeSelect = 2;
                    if ((!this.SelectionRedeemPoint.Selected) && (!this.SelectionRedeemPointCash.Selected)) this.typeSelect = 0;
                    this.SelectionRedeem(this.typeSelect);
                    this.UpdateNextButton();
                }
            }
            catch (Exception ex) { }
        }
    }
}
