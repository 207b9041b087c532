/*
 * Runs a two-step money-transfer page whose step is held in _currentState: first the user picks a
 * source account, then a preview shows fees, bank, beneficiary and sender details for
 * confirmation. Choosing an account goes through _callback, which decides whether the page moves
 * on; when it agrees, fees are totalled into TransferData and the preview slides in. Back actions
 * use BackToState to step backward, or leave the page from the first step. Each show or hide
 * helper asks IAnimationService whether to animate over 250 ms or to set the final values at once.
 * The Update*InfoView methods copy TransferData into labels and hide rows that have no data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Transfer;
using BrasaRex.Services;
using BrasaRex.Helpers;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwiftTransferPage : ContentPage
    {
        /// <summary>
        /// Builds the account selection view only once, through _callback, passing a callback
        /// wrapper that points back to this page and the current FromAccount. Later calls do
        /// nothing while the field is non-null.
        /// </summary>
        private void PrepareFromAccountSelectionView()
        {
            if (FromAccountSelectionView == null)
            {
                FromAccountSelectionView = _callback?.CreateFromAccountSelectionView(new FromAccountSelectionViewCallback(this), FromAccount);
                // Pushes the view 240 units down from the top of the layout, below the header
                // area.
                FromAccountSelectionView.Margin = new Thickness(0, 240, 0, 0);

                // The flag ensures CurtainView is removed only once, even if the selection view is
                // rebuilt.
                if (!_curtainRemoved)
                {
                    // to prevent messing up z-order
                    PageLayout.Children.Remove(CurtainView);
                    _curtainRemoved = true;
                }

                // The rectangle (0,0,1,1) with SizeProportional gives full width and height at
                // position 0,0. The view is added last, so it sits above the earlier children.
                PageLayout.Children.Add(FromAccountSelectionView, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
                // Only views that implement IAccountSelectionView are told that loading has
                // started.
                if(FromAccountSelectionView is IAccountSelectionView)
                {
                    (FromAccountSelectionView as IAccountSelectionView).OnAccountSelectionLoading();
                }
            }
        }

        /// <summary>
        /// Brings every visual element into line with _currentState without animating the pointer
        /// or the panel offsets. UpdateDisplay is the fallback used by BackToState whenever it has
        /// no step-specific transition.
        /// </summary>
        private async void UpdateDisplay()
        {
            UpdateBackNavigationBar();
            UpdateFromAccountDisplay();
            UpdateToAccountDisplay();

            // The pointer sits a quarter screen width left of centre for selection and right of
            // centre for preview. For example, on a 400-wide screen it sits at -100 or +100.
            if (_currentState == SwiftTransferPageState.SelectFromAccount)
            {
                Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
                Pointer.IsVisible = false;
            }
            else if (_currentState == SwiftTransferPageState.Preview)
            {
                Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
                Pointer.IsVisible = true;
            }
            else
            {
                Pointer.IsVisible = false;
            }

            // Outside the selection step, the background and account panel shift up 55 units.
            // Title opacity is restored only in the selection step.
            if (_currentState == SwiftTransferPageState.SelectFromAccount)
            {
                BackgroundView.TranslationY = 0;
                AccountSelectionPanel.TranslationY = 0;
                PageTitleLabel.Opacity = 1;
            }
            else
            {
                BackgroundView.TranslationY = -55;
                AccountSelectionPanel.TranslationY = -55;
            }

            // States other than these two leave both the selection view and the preview panel as
            // they are.
            if (_currentState == SwiftTransferPageState.SelectFromAccount)
            {
                PrepareFromAccountSelectionView();

                if (FromAccountSelectionView != null)
                {
                    ShowFromAccountView();
                }
            }
            else if (_currentState == SwiftTransferPageState.Preview)
            {
                if (FromAccountSelectionView != null)
                {
                    HideFromAccountView();
                }
                ShowPreviewPanel();
            }

            // Runs last so the button reflects the state and Amount set above.
            UpdateNextButton();
        }

        /// <summary>
        /// FromAccount is assigned before the callback is asked, so it stays set even when the
        /// callback returns false and the page does not advance.
        /// </summary>
        public async Task OnFromAccountSelected(object account)
        {
            FromAccount = account;
            if (await _callback?.OnFromAccountSelected(this, account))
            {
                // Runs before the state change so that Amount is ready by the time
                // UpdateNextButton runs at the end.
                CalculateAmount();
                _currentState = SwiftTransferPageState.Preview;
                UpdateBackNavigationBar();
                UpdateFromAccountDisplay();
                ShowToAccountIconDisplay();
                ShowPreviewPanel();
                if (FromAccountSelectionView != null)
                {
                    HideFromAccountView();
                }
                PageTitleLabel.Text = TransferSwiftResources.swift_transfer_confirm_header;

                UpdateNextButton();
            }
        }

        /// <summary>
        /// Only the preview step confirms. The accounts are passed through "as AccountEntity", so
        /// an object of any other type arrives as null. The transfer is always sent as
        /// non-recurring.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs e)
        {
            if(_currentState == SwiftTransferPageState.Preview)
            {
                _callback?.OnPreviewConfirmed(this, FromAccount as AccountEntity, ToAccount as AccountEntity, Amount, RecurringType.None, Note);
            }
        }

        public void FromAccountImage_Tapped(object sender, EventArgs e)
        {
            BackToState(SwiftTransferPageState.SelectFromAccount);
        }

        /// <summary>
        /// Moves only backward. It returns when newState equals or comes after the current state in
        /// the enum's underlying order. For example, from Preview to SelectFromAccount it proceeds
        /// only if SelectFromAccount has the smaller value.
        /// </summary>
        public void BackToState(SwiftTransferPageState newState)
        {
            if (_currentState <= newState)
                return;

            // Any target other than account selection just sets the state and redraws.
            if(newState != SwiftTransferPageState.SelectFromAccount)
            {
                _currentState = newState;
                UpdateDisplay();
                return;
            }
            // Going back to selection clears the chosen account, then makes sure the selection
            // view exists before it is shown.
            FromAccount = null;

            PrepareFromAccountSelectionView();

            // From Preview, this plays the reverse of OnFromAccountSelected: it hides the
            // destination icons and preview and shows the selection view again. From other states
            // it falls back to UpdateDisplay.
            if (_currentState == SwiftTransferPageState.Preview)
            {
                _currentState = newState;
                UpdateFromAccountDisplay();
                UpdateToAccountDisplay();
                UpdateBackNavigationBar();
                HideToAccountIconDisplay();
                HidePreviewPanel();
                if (FromAccountSelectionView != null)
                {
                    ShowFromAccountView();
                }

                // The animations are started but not awaited, so the method returns while they are
                // still running. The non-animated branch sets the same end values that
                // UpdateDisplay uses for the selection step.
                if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
                {
                    BackgroundView.TranslateTo(0, 0, 250);
                    AccountSelectionPanel.TranslateTo(0, 0, 250);
                    PageTitleLabel.FadeTo(1, 250);
                }
                else
                {
                    BackgroundView.TranslationX = 0;
                    BackgroundView.TranslationY = 0;
                    AccountSelectionPanel.TranslationX = 0;
                    AccountSelectionPanel.TranslationY = 0;
                    PageTitleLabel.Opacity = 1;
                }

                PageTitleLabel.Text = TransferSwiftResources.swift_transfer_header;
                UpdateNextButton();
            }
            else
            {
                _currentState = newState;
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Slides the arrow and the three destination elements 50 units left and fades them out,
        /// and moves the pointer back to the left quarter position. ShowToAccountIconDisplay is its
        /// exact reverse.
        /// </summary>
        public void HideToAccountIconDisplay()
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ArrowImage.TranslateTo(-50, 0, 250);
                ToAccountImage.TranslateTo(-50, 0, 250);
                ToAccountLabel.TranslateTo(-50, 0, 250);
                ToAccountSmallLabel.TranslateTo(-50, 0, 250);

                ArrowImage.FadeTo(0, 250);
                ToAccountImage.FadeTo(0, 250);
                ToAccountLabel.FadeTo(0, 250);
                ToAccountSmallLabel.FadeTo(0, 250);

                Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0, 250);
            }
            else
            {
                ArrowImage.Opacity = 0;
                ToAccountImage.Opacity = 0;
                ToAccountLabel.Opacity = 0;
                ToAccountSmallLabel.Opacity = 0;

                ArrowImage.TranslationX = -50;
                ToAccountImage.TranslationX = -50;
                ToAccountLabel.TranslationX = -50;
                ToAccountSmallLabel.TranslationX = -50;

                Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
            }
        }

        /// <summary>
        /// Returns the destination elements to offset 0 and full opacity, and moves the pointer to
        /// the right quarter position, matching where UpdateDisplay places it for Preview.
        /// </summary>
        public void ShowToAccountIconDisplay()
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                ArrowImage.TranslateTo(0, 0, 250);
                ToAccountImage.TranslateTo(0, 0, 250);
                ToAccountLabel.TranslateTo(0, 0, 250);
                ToAccountSmallLabel.TranslateTo(0, 0, 250);

                ArrowImage.FadeTo(1, 250);
                ToAccountImage.FadeTo(1, 250);
                ToAccountLabel.FadeTo(1, 250);
                ToAccountSmallLabel.FadeTo(1, 250);

                Pointer.TranslateTo(DeviceInfo.Current.ScreenWidth / 4, 0, 250);
            }
            else
            {
                ArrowImage.TranslationX = 0;
                ToAccountImage.TranslationX = 0;
                ToAccountLabel.TranslationX = 0;
                ToAccountSmallLabel.TranslationX = 0;

                ArrowImage.Opacity = 1;
                ToAccountImage.Opacity = 1;
                ToAccountLabel.Opacity = 1;
                ToAccountSmallLabel.Opacity = 1;

                Pointer.TranslationX = DeviceInfo.Current.ScreenWidth / 4;
            }
        }

        /// <summary>
        /// The panels are made visible before they slide, so the slide back to X 0 from their
        /// hidden offset can be seen.
        /// </summary>
        public void ShowPreviewPanel()
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                AmountPanel.IsVisible = true;
                AmountPanel.TranslateTo(0, 0, 250);
                PreviewPanel.IsVisible = true;
                PreviewPanel.TranslateTo(0, 0, 250);
            }
            else
            {
                AmountPanel.TranslationX = 0;
                AmountPanel.IsVisible = true;
                PreviewPanel.TranslationX = 0;
                PreviewPanel.IsVisible = true;
            }
        }

        /// <summary>
        /// Parks both panels one screen width to the right and hides them, which is where
        /// ShowPreviewPanel slides them back from.
        /// </summary>
        public void HidePreviewPanel()
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                AmountPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                AmountPanel.IsVisible = false;
                PreviewPanel.TranslateTo(DeviceInfo.Current.ScreenWidth, 0, 250);
                PreviewPanel.IsVisible = false;
            }
            else
            {
                AmountPanel.IsVisible = false;
                AmountPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
                PreviewPanel.IsVisible = false;
                PreviewPanel.TranslationX = DeviceInfo.Current.ScreenWidth;
            }

            // Resets the preview to the top without animation, so the next preview opens at its
            // start.
            PreviewScrollView.ScrollToAsync(0,0,false);
        }

        /// <summary>
        /// Needs FromAccountSelectionView to be non-null, and every caller checks this first. Also
        /// makes the pointer visible and moves it to the left quarter position.
        /// </summary>
        public void ShowFromAccountView()
        {
            Pointer.IsVisible = true;
            FromAccountSelectionView.IsVisible = true;

            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                FromAccountSelectionView.FadeTo(1, 250);
                FromAccountSelectionView.TranslateTo(0, 0, 250);
                Pointer.TranslateTo(-DeviceInfo.Current.ScreenWidth / 4, 0, 250);
            }
            else
            {
                FromAccountSelectionView.TranslationX = 0;
                FromAccountSelectionView.TranslationY = 0;
                FromAccountSelectionView.Opacity = 1;
                Pointer.TranslationX = -DeviceInfo.Current.ScreenWidth / 4;
            }
        }

        /// <summary>
        /// Needs a non-null FromAccountSelectionView. The view slides 100 units left while fading,
        /// and it ends up hidden in both branches.
        /// </summary>
        public void HideFromAccountView()
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                FromAccountSelectionView.TranslateTo(-100, 0, 250);
                FromAccountSelectionView.FadeTo(0, 250);
            }
            else
            {
                FromAccountSelectionView.Opacity = 0;
                FromAccountSelectionView.TranslationX = -100;
                FromAccountSelectionView.TranslationY = 0;
            }
            FromAccountSelectionView.IsVisible = false;
        }
        /// <summary>
        /// Every money value goes through the same resource format string. TotalTransactionFee is
        /// filled in by CalculateAmount.
        /// </summary>
        public void UpdateAmountInfoView()
        {
            TotalAmountCCYLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.TotalAmountWithoutFeeCCY);
            CCYLbl.Text = TransferData.CCY;
            TotalAmountWithoutFeeLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.TotalAmountWithoutFee);
            TotalTransactionFeeLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.TotalTransactionFee);
            CommissionLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.Commission);
            ForeignBankChargesLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.ForeignBankCharges);
            CommissionInLieuOfExchangeLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.CommissionInLieuOfExchange);
            BahtnetFeeLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.BahtnetFee);
            // The number of rate decimals is counted from ToString split on '.', with a minimum of
            // 5. For example, 32.5 gives a count of 1 and so "{0:N5}", shown as 32.50000, while
            // 0.0123456 gives N7. If the current culture writes a comma separator, the split
            // yields one part and N5 is used.
            var rateStr = TransferData.Rate.ToString().Split('.');
            var count = rateStr.Length > 1 ? rateStr[1].Length : 0;
            var format = "{0:N" + (count < 5 ? 5 : count) + "}";
            // The rate text receives 1, the currency code and the formatted rate as its three
            // arguments.
            RateLbl.Text = string.Format(TransferSwiftResources.swift_transfer_rate,1, TransferData.CCY, string.Format(format ,TransferData.Rate));

            // These checks only ever hide rows and never show them again, so a row hidden here
            // stays hidden for this page instance.
            if(TransferData.CommissionInLieuOfExchange <= 0)
            {
                CommissionInLieuOfExchangeHeader.IsVisible = false;
                CommissionInLieuOfExchangeLbl.IsVisible = false;
                CommissionInLieuOfExchangTHBLbl.IsVisible = false;
            }
            // For a THB transfer, the foreign-currency total, the currency code and the rate rows
            // are hidden.
            if (TransferData.CCY == "THB")
            {
                TotalAmountCCYHeader.IsVisible = false;
                TotalAmountCCYLbl.IsVisible = false;
                CCYLbl.IsVisible = false;
                RateLbl.IsVisible = false;
            }
            // The foreign bank charges row remains only when the charge type ID equals 1.
            if(TransferData.BankChargeType.ID != 1)
            {
                ForeignBankChargesLbl.IsVisible = false;
                ForeignBankChargesHeader.IsVisible = false;
                ForeignBankChargesTHBLbl.IsVisible = false;
            }
            // BahtnetFee is nullable, and null removes its row. CalculateAmount counts a null fee
            // as 0.
            if(TransferData.BahtnetFee == null)
            {
                BahtnetFeeHeader.IsVisible = false;
                BahtnetFeeLbl.IsVisible = false;
                BahtnetFeeTHBLbl.IsVisible = false;
            }
        }

        /// <summary>
        /// Copies the receiving bank fields into labels, then hides the optional rows.
        /// </summary>
        public void UpdateToBankInfoView()
        {
            ToBankCountryLbl.Text = TransferData.ToBankCountry;
            ToBankNameLbl.Text = TransferData.ToBankName;
            OtherBankNameLbl.Text = TransferData.SpecifyOtherToBankName;
            BeneficiaryNoLbl.Text = TransferData.BeneficiaryAccNo;
            IBANLbl.Text = TransferData.IBAN;
            ToBankCodeLbl.Text = TransferData.ToBankCode;
            ToBankAddressLbl.Text = TransferData.ToBankAddress;
            ToBankBranchNameLbl.Text = TransferData.ToBankBranchName;

            // The other-bank-name row is kept only when ToBankName is exactly "Others", compared
            // case-sensitively.
            if (TransferData.ToBankName != "Others")
            {
                OtherBankNameHeader.IsVisible = false;
                OtherBankNameLbl.IsVisible = false;
            }
            // The branch and IBAN rows are hidden when IsNullOrEmptyOrWhiteSpace reports true for
            // the value.
            if (TransferData.ToBankBranchName.IsNullOrEmptyOrWhiteSpace())
            {
                ToBankBranchNameHeader.IsVisible = false;
                ToBankBranchNameLbl.IsVisible = false;
            }
            if (TransferData.IBAN.IsNullOrEmptyOrWhiteSpace())
            {
                IBANHeader.IsVisible = false;
                IBANLbl.IsVisible = false;
            }
        }

        public void UpdateBeneficiaryInfoView()
        {
            // A prefix, when present, is joined to the name with one space. For example, "Mr" and
            // "A B" give "Mr A B".
            BeneficiaryNameLbl.Text = TransferData.Prefix.IsNullOrEmptyOrWhiteSpace() ? TransferData.BeneficiaryName : TransferData.Prefix + " " + TransferData.BeneficiaryName;
            BeneficiaryCountryLbl.Text = TransferData.BeneficiaryCountry;
            BeneficiaryCityLbl.Text = TransferData.BeneficiaryCity;
            BeneficiaryAddressLbl.Text = TransferData.BeneficiaryAddress;
        }

        public void UpdateSenderInfoView()
        {
            SenderNameLbl.Text = TransferData.SenderName;
            SenderPurposeLbl.Text = TransferData.SenderPurpose;
            SenderPurposeOtherLbl.Text = TransferData.SenderPurposeOther;
            SenderAddressLbl.Text = TransferData.SenderAddress;
            SenderEmailLbl.Text = TransferData.SenderEmail;

            // The free-text purpose row stays visible only when PurposeOrderID is exactly the
            // string "9999".
            if (TransferData.PurposeOrderID != "9999")
            {
                SenderPurposeOtherHeader.IsVisible = false;
                SenderPurposeOtherLbl.IsVisible = false;
            }
        }

        /// <summary>
        /// The total fee is Commission + CommissionInLieuOfExchange + BahtnetFee (0 when null) +
        /// ForeignBankCharges, and TotalAmount is the pre-fee amount plus that fee. For example,
        /// 1000 + (200 + 100 + 0 + 300) gives 1600. Both results are written back into
        /// TransferData, and Amount holds the formatted total.
        /// </summary>
        public void CalculateAmount()
        {
            var fee = TransferData.BahtnetFee.HasValue ? TransferData.BahtnetFee.Value : 0;
            TransferData.TotalTransactionFee = TransferData.Commission + TransferData.CommissionInLieuOfExchange + fee + TransferData.ForeignBankCharges;
            TransferData.TotalAmount = TransferData.TotalAmountWithoutFee + TransferData.TotalTransactionFee;
            Amount = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.TotalAmount);

            // A fee of 500 or more and a fee from 50 to 499 each set their own note text. A fee
            // above 0 but below 50 leaves SpecialNote.Text unchanged but still shows it.
            if (TransferData.SpecialAccTransferFee > 0)
            {
                if (TransferData.SpecialAccTransferFee >= 500)
                {
                    SpecialNote.Text = TransferResources.confirm_service_fee_notes_500;
                }
                else if (TransferData.SpecialAccTransferFee >= 50)
                {
                    SpecialNote.Text = TravelCardResources.confirm_service_fee_notes_50;
                }
                SpecialAccFeeLbl.Text = string.Format(TransferSwiftResources.swift_transfer_money_format, TransferData.SpecialAccTransferFee);
                SpecialNote.IsVisible = true;
                SpecialAccFeeHeader.IsVisible = true;
                SpecialAccFeeLbl.IsVisible = true;
                SpecialAccFeeTHBLbl.IsVisible = true;
            }
            else
            {
                SpecialNote.IsVisible = false;
                SpecialAccFeeHeader.IsVisible = false;
                SpecialAccFeeLbl.IsVisible = false;
                SpecialAccFeeTHBLbl.IsVisible = false;
            }
        }

        /// <summary>
        /// Sends the on-screen back button through the same logic as the hardware back button.
        /// </summary>
        public void BackButtonTapped(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        /// <summary>
        /// Always returns true, so the platform's default back handling never runs and the page
        /// decides for itself. From Preview it steps back to selection. Otherwise it leaves the
        /// page, either for the overview page when PrinoMex.Current.IsNewOverviewGridPage is set or
        /// by popping the navigation stack without awaiting it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (_currentState == SwiftTransferPageState.Preview)
            {
                BackToState(SwiftTransferPageState.SelectFromAccount);
            }
            else
            {
                if (PrinoMex.Current.IsNewOverviewGridPage)
                {
                    NavigationUtils.GoToOverviewPage();
                }
                else
                {
                    this.Navigation.PopAsync();
                }
            }
            return true;
        }

        public void AmountHeaderLabel_Tapped(object sender, EventArgs e)
        {
            // Passes the tap to AmountHeaderLabelTapped subscribers with the original sender, and
            // does nothing when there are none.
            AmountHeaderLabelTapped?.Invoke(sender, e);
        }
        public void SetAmountHeaderLabel(string Lbl)
        {
            AmountHeaderLabel.Text = Lbl;
        }
        public void EnterAmountButton_Clicked(object sender, EventArgs e)
        {
            // Clearing Amount and then refreshing lets the next button reflect that no amount is
            // set.
            Amount = "";
            UpdateNextButton();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Refreshes only when the selection view exists and is a concrete
        /// FromAccountSelectionView. The token comes from a new local source that nothing here
        /// cancels.
        /// </summary>
        public async Task ReloadData()
        {
            if (FromAccountSelectionView is FromAccountSelectionView selectionView)
            {
                var cancellationSourcet = new System.Threading.CancellationTokenSource();
                await selectionView.Refresh(cancellationSourcet.Token);
            }
        }

        /// <summary>
        /// Keeps scrolling within the content. At or above the top it snaps to 0, and past the last
        /// offset (content height minus viewport height) it snaps back to that offset. For example,
        /// content of 1200 in an 800 viewport caps scrolling at 400, so a scroll to 430 returns to
        /// 400.
        /// </summary>
        public void PreviewScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (PreviewScrollView.ScrollY <= 0)
            {
                PreviewScrollView.ScrollToAsync(0, 0, false);
            }
            else
            {
                var height = PreviewScrollView.ContentSize.Height - PreviewScrollView.Height;
                if (height <= e.ScrollY)
                {
                    PreviewScrollView.ScrollToAsync(0, height, false);
                }
            }
        }

        /// <summary>
        /// Toggles the section using isToBankExpanded. With animation, collapsing is instant while
        /// expanding fades in over 250 ms. The opacity of 0 set on collapse becomes the starting
        /// point for the next fade. Without animation only visibility flips and opacity is left
        /// untouched.
        /// </summary>
        public void ToBankInfo_Tapped(object sender, EventArgs e)
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (isToBankExpanded)
                {
                    ToBankInfoContent.Opacity = 0;
                    isToBankExpanded = false;
                    ToBankInfoContent.IsVisible = false;
                }
                else
                {
                    ToBankInfoContent.IsVisible = true;
                    ToBankInfoContent.FadeTo(1, 250);
                    isToBankExpanded = true;
                }
            }
            else
            {
                isToBankExpanded = !isToBankExpanded;
                ToBankInfoContent.IsVisible = isToBankExpanded;
            }
        }

        /// <summary>
        /// Same toggle pattern as ToBankInfo_Tapped, for the beneficiary section and its
        /// isBeneficiaryExpanded flag.
        /// </summary>
        public void Beneficiary_Tapped(object sender, EventArgs e)
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (isBeneficiaryExpanded)
                {
                    BeneficiaryInfoContent.Opacity = 0;
                    isBeneficiaryExpanded = false;
                   BeneficiaryInfoContent.IsVisible = false;
                }
                else
                {
                    BeneficiaryInfoContent.IsVisible = true;
                    BeneficiaryInfoContent.FadeTo(1, 250);
                    isBeneficiaryExpanded = true;
                }
            }
            else
            {
                isBeneficiaryExpanded = !isBeneficiaryExpanded;
                BeneficiaryInfoContent.IsVisible = isBeneficiaryExpanded;
            }
        }

        /// <summary>
        /// Same toggle pattern again, for the sender section and its isSenderExpanded flag.
        /// </summary>
        public void Sender_Tapped(object sender, EventArgs e)
        {
            if (DependencyService.Get<IAnimationService>().IsAnimationEnabled())
            {
                if (isSenderExpanded)
                {
                    SenderInfoContent.Opacity = 0;
                    isSenderExpanded = false;
                    SenderInfoContent.IsVisible = false;
                }
                else
                {
                    SenderInfoContent.IsVisible = true;
                    SenderInfoContent.FadeTo(1, 250);
                    isSenderExpanded = true;
                }
            }
            else
            {
                isSenderExpanded = !isSenderExpanded;
                SenderInfoContent.IsVisible = isSenderExpanded;
            }
        }
    }
}
