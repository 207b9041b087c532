/*
 * Collects the amount and beneficiary bank details for a SWIFT transfer, and opens
 * TransferInfoPage only after local checks and the view model's server checks pass. The
 * constructor builds a TransferSwiftSpecifyAmountPageViewModel from the passed lists, or from
 * fixed in-code lists when the mode is "sim", and binds the page to it. The UI handlers write into
 * vm.Info and call the view model's rate lookups and calculations. The chosen currency drives the
 * rest: changing it clears the country and bank fields and reloads the rates, and the country then
 * decides whether the bank name is typed in or picked from the vostro list. When favorite info is
 * given, SetFavoriteData replays the currency and country choices while isInitialFavInfo is true,
 * so the currency handler skips its reset and CountryChanged restores the saved bank.
 */
using BrasaRex.DTO.Entity;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Validation;
using BrasaRex.ViewModels.Custom;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferSwiftSpecifyAmountPage : DisableDarkModePage
    {
        /// <summary>
        /// The constructor points these callbacks at CountryChanged and VostroChanged, and they are
        /// passed to the selection pages. Those pages use them to report what the user picked back
        /// to this page.
        /// </summary>
        public Func<CountrySwiftEntity, Task> CountrySelected;
        public Func<VostroBankEntity, Task> VostroSelected;
        /// <summary>
        /// The bound view model. vm.Info holds the transfer being built and is read by every
        /// handler below.
        /// </summary>
        private TransferSwiftSpecifyAmountPageViewModel vm;
        /// <summary>
        /// This is a re-entry guard for NextButton_Clicked. It is set on entry and cleared in the
        /// finally block, so a second tap during the async checks is ignored.
        /// </summary>
        private bool isProcessing = false;
        /// <summary>
        /// This is true only while favorite data is being replayed. It makes
        /// CurrencyPicker_SelectedIndexChanged return early, and it makes CountryChanged and
        /// VostroChanged restore the saved bank instead of clearing it. SetFavoriteData clears it
        /// when it finishes.
        /// </summary>
        private bool isInitialFavInfo = false;

        /// <summary>
        /// favoriteInfo is optional. When it is null, the page starts empty and the user fills
        /// every field.
        /// </summary>
        public TransferSwiftSpecifyAmountPage(ListCountrySwift countries, ListCurrencySwift currencies, ListVostroBank vostroBanks, ListBankChargeTypeSwift bankChargeTypes, TransferSwiftInfoEntity favoriteInfo = null)
        {
            // In "sim" mode the four lists passed in are ignored and replaced by the fixed lists
            // below, before the view model is built from them.
            if (PrinoMex.Current.Mode == "sim")
            {
                countries = new ListCountrySwift()
                {
                    Countries = new List<CountrySwiftEntity>()
                    {
                        new CountrySwiftEntity()
                        {
                             CountryName = "JAPAN",
                             CountryCode = "JPY",
                             FlagImagePath = "https://bank-uat.example/resource/Currency/JPY.png",
                        },
                        new CountrySwiftEntity()
                        {
                             CountryName = "LAOS",
                             CountryCode = "VTE",
                             FlagImagePath = "",
                        },
                    }
                };

                currencies = new ListCurrencySwift()
                {
                    Currencies = new List<CurrencySwiftEntity>()
                    {
                        new CurrencySwiftEntity()
                        {
                            CurrencyCode = "AUD",
                            CurrencyID = 1,
                            CurrencyName = "AUD",
                            CurrencyNameTH = "AUD"
                        },
                        new CurrencySwiftEntity()
                        {
                            CurrencyCode = "JPY",
                            CurrencyID = 1,
                            CurrencyName = "JPY",
                            CurrencyNameTH = "JPY"
                        },
                        new CurrencySwiftEntity()
                        {
                            CurrencyCode = "THB",
                            CurrencyID = 1,
                            CurrencyName = "THB",
                            CurrencyNameTH = "THB"
                        },
                    }
                };

                // The charge types here are added through a collection initializer on
                // BankChargeTypes, not assigned a new list. This relies on ListBankChargeTypeSwift
                // creating that list itself.
                bankChargeTypes = new ListBankChargeTypeSwift()
                {
                    BankChargeTypes =
                    {
                        new BankChargeTypeSwiftEntity()
                        {
                            NameEN = "Charge Our (Paid by Sender)",
                            NameTH = "ผู้โอนเงิน (Sender)",
                            ID = 1,
                            DisplayName = PrinoMex.Current.Language == "th" ? "ผู้โอนเงิน (Sender)" : "Charge Our (Paid by Sender)"
                        },
                        new BankChargeTypeSwiftEntity()
                        {
                            NameEN = "Charge Share",
                            NameTH = "ผู้รับเงิน (Beneficiary)",
                            ID = 2,
                            DisplayName = PrinoMex.Current.Language == "th" ? "ผู้รับเงิน (Beneficiary)" : "Charge Share"
                        }
                    }
                };

                vostroBanks = new ListVostroBank()
                {
                    VostroBanks = new List<VostroBankEntity>() {
                        new VostroBankEntity()
                        {
                            VostroBankID = 1,
                            VostroBankName = "BANK OF TOKYO-MITSUBISHI UFJ",
                            Status = true,
                        },
                        new VostroBankEntity()
                        {
                            VostroBankID = 2,
                            VostroBankName = "Others",
                            Status = true
                        }
                    }
                };
            }

            NavigationPage.SetHasNavigationBar(this, false);
            // The flag is set before the view model and controls exist. The picker events raised
            // during setup then see the favorite-replay state.
            isInitialFavInfo = favoriteInfo != null;
            // The view model is created before InitializeComponent, and BindingContext is set only
            // after it. The XAML controls must exist before the binding can attach to them.
            vm = new TransferSwiftSpecifyAmountPageViewModel(countries, currencies, vostroBanks, bankChargeTypes, favoriteInfo);
            InitializeComponent();
            BindingContext = vm;

            // This step needs InitializeComponent to have run, because it reaches into
            // CurrencyPicker's grid. It fixes the second column at 52 units wide.
            CurrencyPicker.ColumnDefinitions[1].Width = 52;
            SetPickerStyle();

            // The first bank charge type is selected by default, so a charge type is set even if
            // the user never changes it.
            if (vm.BankChargeTypes != null)
            {
                vm.BankChargeType_Selected(vm.BankChargeTypes[0]);
            }
            // The callbacks are wired before SetFavoriteData runs, because that method's
            // CountryChanged chain may call VostroChanged.
            CountrySelected = new Func<CountrySwiftEntity, Task>(CountryChanged);
            VostroSelected = new Func<VostroBankEntity, Task>(VostroChanged);
            // SetFavoriteData is async void. The constructor returns at its first await, and the
            // rest of the replay finishes later on the UI thread.
            if (favoriteInfo != null)
            {
                SetFavoriteData(favoriteInfo);
            }
        }

        /// <summary>
        /// This gives the picker's display label the "Style-Label-MainBodyBold" style from the
        /// application resources.
        /// </summary>
        private void SetPickerStyle()
        {
            CurrencyPicker.lblDisplayData.Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
        }

        /// <summary>
        /// Clamps the scroll offset to the content bounds. For example, with content 1200 high and
        /// a view 800 high, maxScrollY is 400. Any scroll at or past 400 is snapped back to 400,
        /// and any scroll at or below 0 is snapped to 0.
        /// </summary>
        public void MainScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (MainScrollView.ScrollY <= 0)
            {
                MainScrollView.ScrollToAsync(0, 0, false);
            }
            else
            {
                // This is the largest offset at which the bottom of the content still fills the
                // view.
                var maxScrollY = MainScrollView.ContentSize.Height - MainScrollView.Height;
                if (maxScrollY <= e.ScrollY)
                {
                    MainScrollView.ScrollToAsync(0, maxScrollY, false);
                }
            }
        }

        /// <summary>
        /// Opens the country list. The chosen country comes back through the CountrySelected
        /// callback, which is CountryChanged.
        /// </summary>
        public async void CountrySearchClicked(object sender, EventArgs e)
        {
            // Taps are ignored while the view model reports itself disabled.
            if (!vm.IsEnabled)
                return;

            // The underline returns to its neutral color here. This clears the red set by a failed
            // Next validation.
            CountryLine.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];
            await NavigationUtils.PushPageWithoutTabBar(this, new TransferSwiftSelectCountryPage(vm.Countries, CountrySelected, TransferSwiftResources.swift_country_select));
        }

        /// <summary>
        /// Stores the chosen country in vm.Info and updates the country row. It then picks how the
        /// bank is entered from the current currency and the country code. For THB to any country
        /// other than "VTE", the bank comes from the vostro list. In every other case the bank name
        /// is typed into ToBankNameEntry. A null country changes nothing.
        /// </summary>
        public async Task CountryChanged(CountrySwiftEntity country)
        {
            if (country != null)
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailCountry", "Y");
                vm.Info.ToBankCountry = country.CountryName?.Trim();
                vm.Info.BankCountryCode = country.CountryCode?.Trim();

                SearchLabel.IsVisible = false;
                CountryLabel.IsVisible = true;
                CountryIcon.IsVisible = true;
                CountryIcon.Source = country.FlagImage;
                CountryLabel.Text = country.CountryName;

                // CurrencyPicker.SelectedItem is read through ToString, so this branch assumes a
                // currency is already selected.
                if (CurrencyPicker.SelectedItem.ToString() == "THB" && country.CountryCode != "VTE")
                {
                    //Another Country
                    ToBankNameEntry.IsVisible = false;
                    VostroSearchLabel.IsVisible = true;
                    VostroLabel.IsVisible = false;
                    VostroLabel.Text = null;
                    vm.VostroBankLabel = null;
                    vm.Info.VostroBankID = null;
                    VostroBankView.IsVisible = true;

                    // During favorite replay, the saved ToBankName is looked up in the vostro list
                    // and applied as if the user had picked it. Otherwise any earlier bank entry
                    // is cleared.
                    if (isInitialFavInfo)
                    {
                        await VostroChanged(vm.GetVostroBankByName(vm.Info.ToBankName));
                    }
                    else
                    {
                        vm.Info.ToBankName = null;
                        vm.Info.SpecifyOtherToBankName = null;
                    }
                }
                else if (CurrencyPicker.SelectedItem.ToString() == "THB" && country.CountryCode == "VTE")
                {
                    //Laos Country
                    vm.Info.ToBankName = null;
                    // The vostro fields are reset in this branch so that a vostro bank chosen for
                    // another country cannot carry over.
                    vm.VostroBankLabel = null;
                    vm.Info.VostroBankID = null;
                    vm.Info.SpecifyOtherToBankName = null;
                    ToBankNameEntry.IsVisible = true;
                    VostroBankView.IsVisible = false;
                    OtherBankNameEntry.IsVisible = false;
                }
                else
                {
                    // For non-THB currencies, the bank is always typed in. Any vostro state and
                    // other-bank name are cleared.
                    vm.Info.ToBankName = null;
                    vm.VostroBankLabel = null;
                    vm.Info.VostroBankID = null;
                    vm.Info.SpecifyOtherToBankName = null;
                    ToBankNameEntry.IsVisible = true;
                    VostroBankView.IsVisible = false;
                    OtherBankNameEntry.IsVisible = false;
                }

                // The Laos/vostro check runs again after each country change. Its error is shown
                // only when CheckIsLaosOrVostro returns true and vm.LaosError has been set.
                if (await vm.CheckIsLaosOrVostro() && vm.LaosError != null)
                {
                    await ErrorUtils.ShowErrorDialog(this, vm.LaosError);
                }
            }


        }

        /// <summary>
        /// Opens the vostro bank list. The choice comes back through VostroSelected, which is
        /// VostroChanged.
        /// </summary>
        public async void VostroSearchClicked(object sender, EventArgs e)
        {
            if (!vm.IsEnabled)
                return;

            VostroLine.BackgroundColor = (Color)Application.Current.Resources["LightGrayColor"];
            await NavigationUtils.PushPageWithoutTabBar(this, new TransferSwiftSelectVostroBankPage(vm.VostroBanks, VostroSelected));
        }

        /// <summary>
        /// Applies a vostro bank choice to the label and to vm.Info. It is called both from the
        /// selection page and from the favorite replay in CountryChanged.
        /// </summary>
        public async Task VostroChanged(VostroBankEntity vostro)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailBankReceiever", "Y");
            VostroSearchLabel.IsVisible = false;
            VostroLabel.IsVisible = true;

            // A saved favorite whose bank resolves to the entry with ID 999 reopens the free-text
            // field. The favorite's stored ToBankName is copied into SpecifyOtherToBankName.
            if (isInitialFavInfo && vostro.VostroBankID == 999)
            {
                OtherBankNameEntry.IsVisible = true;
                vm.Info.SpecifyOtherToBankName = vm.Info.ToBankName;
            }

            VostroLabel.Text = vostro.VostroBankName;
            // An entry with ID 999 is never stored as VostroBankID. vm.Info.VostroBankID stays
            // null for it.
            if (vostro.VostroBankID != 999)
            {
                vm.Info.VostroBankID = vostro.VostroBankID;
            }
            else
            {
                vm.Info.VostroBankID = null;
            }
            // VostroBankLabel is set only for THB transfers. NextButton_Clicked later copies this
            // label into ToBankName whenever the vostro view is visible.
            if (vm.Info.CCY == "THB")
            {
                vm.VostroBankLabel = vostro.VostroBankName;
            }

            // OtherBankNameEntry appears only when the label reads exactly "Others". Any other
            // choice hides it.
            if (vm.VostroBankLabel == "Others")
            {
                OtherBankNameEntry.IsVisible = true;
            }
            else
            {
                OtherBankNameEntry.IsVisible = false;
            }

            if (await vm.CheckIsLaosOrVostro() && vm.LaosError != null)
            {
                await ErrorUtils.ShowErrorDialog(this, vm.LaosError);
            }


        }

        /// <summary>
        /// Resets all country and bank state for the new currency, then reloads rates. The exchange
        /// rate comes first. The charge rate is fetched only when CheckIsLaosOrVostro returns
        /// false, and each failure shows its own error dialog.
        /// </summary>
        public async void CurrencyPicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            // This returns early during favorite replay, because SetFavoriteData sets
            // SelectedIndex itself and loads the rates on its own. It also returns early while the
            // page is disabled.
            if (isInitialFavInfo || !IsEnabled)
                return;

            // The view model clears its own data first. The lines below then reset the view-side
            // country and bank controls to match.
            vm.ClearData();
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailCurrency", "Y");
            string currencyCode = CurrencyPicker.SelectedItem as string;
            vm.Info.CCY = currencyCode?.Trim();

            SearchLabel.IsVisible = true;
            CountryLabel.IsVisible = false;
            CountryIcon.IsVisible = false;
            CountryIcon.Source = null;
            CountryLabel.Text = null;
            vm.Info.ToBankCountry = null;
            vm.Info.BankCountryCode = null;

            vm.Info.ToBankName = null;
            vm.ToBankName = null;
            vm.Info.VostroBankID = null;
            vm.VostroBankLabel = null;
            vm.Info.SpecifyOtherToBankName = null;
            ToBankNameEntry.IsVisible = true;
            VostroBankView.IsVisible = false;
            OtherBankNameEntry.IsVisible = false;
            
            vm.CommissionInLieuOfExchangeIsVisible = false;

            // The order matters: no charge rate is requested unless the exchange rate loaded. A
            // Laos or vostro case shows vm.LaosError instead of loading a charge rate.
            if (await vm.GetExchangeRate(currencyCode))
            {
                if (!await vm.CheckIsLaosOrVostro())
                {
                    if (!await vm.GetChargeRate(currencyCode))
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.ChargeRate);
                    }
                }
                else
                {
                    if (vm.LaosError != null)
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.LaosError);
                    }
                }
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, vm.ExchangeRate);
            }
        }

        /// <summary>
        /// Runs on each keystroke in the amount field. It parses the text and recalculates the THB
        /// amount, the foreign fee, the THB-only commission and the total.
        /// </summary>
        private void CcyAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            // If parsing fails, amount stays 0. "0.00" is well under the limit, so the new text is
            // still accepted.
            decimal.TryParse(e.NewTextValue, out decimal amount);
            // This limits the formatted length to 18 characters. With comma grouping,
            // 123,456,789,012.34 is 18 characters and is accepted. 1,234,567,890,123.45 is 20
            // characters, so the edit is reverted to the old text and nothing is recalculated.
            if (string.Format("{0:N2}", amount).Length > 18)
            {
                vm.CcyAmountLbl = e.OldTextValue;
            }
            else
            {
                vm.CcyAmountLbl = e.NewTextValue;
                vm.CalculateTHBAmount();
                vm.CalculateForeignFee();
                if (vm.Info.CCY == "THB")
                {
                    vm.CalculateCommissionFee();
                }

                vm.CalculateTotalAmount();
            }
        }

        /// <summary>
        /// On leaving the field, the display is rewritten as a two-decimal value from
        /// vm.Info.TotalAmountWithoutFeeCCY. The Laos/vostro check runs, and then the same
        /// calculation chain as TextChanged runs again.
        /// </summary>
        public async void CcyAmount_Unfocused(object sender, FocusEventArgs e)
        {
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailAmount", "Y");
            vm.CcyAmountLbl = string.Format("{0:N2}", vm.Info.TotalAmountWithoutFeeCCY);

            if (await vm.CheckIsLaosOrVostro() && vm.LaosError != null)
            {
                await ErrorUtils.ShowErrorDialog(this, vm.LaosError);
            }

            vm.CalculateTHBAmount();
            vm.CalculateForeignFee();
            if (vm.Info.CCY == "THB")
            {
                vm.CalculateCommissionFee();
            }
            vm.CalculateTotalAmount();
        }

        /// <summary>
        /// When the field gains focus, a whole amount loses its ".00" so it is easier to edit. For
        /// example, 1500.00 shows as "1,500" and 0 shows as an empty field. A fractional value such
        /// as 12.50 is left as it is.
        /// </summary>
        private void CcyAmount_Focused(object sender, FocusEventArgs e)
        {
            //Check that if decimal is an surprisingly whole number
            if (vm.Info.TotalAmountWithoutFeeCCY % 1 == 0)
            {
                if (vm.Info.TotalAmountWithoutFeeCCY > 0)
                {
                    vm.CcyAmountLbl = string.Format("{0:N0}", vm.Info.TotalAmountWithoutFeeCCY);
                }
                else
                {
                    vm.CcyAmountLbl = string.Empty;
                }
            }
        }

        /// <summary>
        /// Checks the form and, if it passes, fetches the transfer detail and opens
        /// TransferInfoPage. A waiting sign covers the page for the whole run. The finally block
        /// always removes it and clears isProcessing, even when an exception is thrown.
        /// </summary>
        public async void NextButton_Clicked(object sender, EventArgs args)
        {
            if (isProcessing)
                return;

            try
            {
                isProcessing = true;
                FullWaitingSign.ShowWaitingSign(this);

                PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferDetailNext", "Y");
                Color redColor = (Color)Application.Current.Resources["RedColor"];

                // ToBankName is resolved from whichever input is showing. The vostro label is used
                // when the vostro view is visible. The typed vm.ToBankName is used when neither
                // the vostro view nor the other-bank entry is showing. Otherwise the existing
                // value is kept.
                if (VostroBankView.IsVisible)
                {
                    vm.Info.ToBankName = vm.VostroBankLabel;
                }
                else if (!VostroBankView.IsVisible && OtherBankNameEntry.IsVisible == false)
                {
                    vm.Info.ToBankName = vm.ToBankName;
                }

                if (vm.Info != null)
                {
                    // The form fails if the bank name, account number, bank address, country,
                    // country code or bank code is blank. It also fails if "Others" is chosen with
                    // no other-bank name, or if the amount is not positive.
                    if ((ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankName) && !VostroBankView.IsVisible) ||
                        (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankName) && VostroBankView.IsVisible) ||
                        (VostroBankView.IsVisible && vm.Info.ToBankName == "Others" && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.SpecifyOtherToBankName)) ||
                        ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.BeneficiaryAccNo) ||
                        ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankAddress) ||
                        ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankCountry) ||
                        ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankCode) || 
                        ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.BankCountryCode) ||
                        vm.Info.TotalAmountWithoutFeeCCY <= 0)
                    {
                        // Only the first matching bank-name problem is marked, because this is an
                        // else-if chain. The field checks that follow are independent, so every
                        // blank field among them turns red.
                        if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankName) && !VostroBankView.IsVisible)
                        {
                            ToBankNameEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }
                        else if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankName) && VostroBankView.IsVisible)
                        {
                            VostroLine.BackgroundColor = redColor;
                        }
                        else if (VostroBankView.IsVisible && vm.Info.ToBankName == "Others" && ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.SpecifyOtherToBankName))
                        {
                            OtherBankNameEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }

                            if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.BeneficiaryAccNo))
                        {
                            ToBankNoEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }
                        if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankCode))
                        {
                            ToBankCodeEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }
                        if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankAddress))
                        {
                            ToBankAddressEntry.ModeLineColor = BrasaRex.Views.Custom.ColorLineEntry.Red;
                        }

                        // The country underline turns red if either the country name or the
                        // country code is missing.
                        if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankCountry) || ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.BankCountryCode))
                        {
                            CountryLine.BackgroundColor = redColor;
                        }
                        // Of all the failures, only a non-positive amount also shows an alert. The
                        // others are shown only by red underlines.
                        if (vm.Info.TotalAmountWithoutFeeCCY <= 0)
                        {
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferSwiftResources.swift_invalid_amount);
                            await DisplayAlert(string.Empty, TransferSwiftResources.swift_invalid_amount, StringResources.button_ok);
                        }
                    }
                    else
                    {
                        // bankInfoLimit joins the bank name (or the other-bank name for "Others"),
                        // the country code, and the branch plus address (or the address alone).
                        // For example, a 40-character name, a 3-character code, and a
                        // 100-character address total 143, which exceeds the 140 limit.
                        string bankInfoLimit = string.Empty;
                        string receiverAddress = string.Empty;
                        if (VostroBankView.IsVisible && vm.Info.ToBankName == "Others")
                        {
                            bankInfoLimit += vm.Info.SpecifyOtherToBankName;
                        }
                        else
                        {
                            bankInfoLimit += vm.Info.ToBankName;
                        }

                        bankInfoLimit += vm.Info.BankCountryCode;

                        // receiverAddress is filled only when a branch name exists, so the
                        // 100-character check below applies only in that case. For example, a
                        // 60-character branch and a 45-character address give 60 + 1 + 45 = 106,
                        // which is rejected.
                        if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(vm.Info.ToBankBranchName))
                        {
                            receiverAddress = vm.Info.ToBankBranchName + " " + vm.Info.ToBankAddress;
                            bankInfoLimit += receiverAddress;
                        }
                        else
                        {
                            bankInfoLimit += vm.Info.ToBankAddress;
                        }


                        // The address-length message takes priority. The combined 140-character
                        // check runs only when the branch-plus-address text is within 100.
                        if (receiverAddress.Length > 100)
                        {
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferSwiftResources.swift_specify_address_over_length);
                            await DisplayAlert(string.Empty, TransferSwiftResources.swift_specify_address_over_length, StringResources.button_ok);
                        }
                        else if (bankInfoLimit.Length > 140)
                        {
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferSwiftResources.swift_invalid_bank_info);
                            await DisplayAlert(string.Empty, TransferSwiftResources.swift_invalid_bank_info, StringResources.button_ok);
                        }
                        else
                        {
                            // ValidateTransfer runs only after the local checks pass.
                            // GetTransferObjectList runs only if ValidateTransfer returns true.
                            if (await vm.ValidateTransfer())
                            {
                                var transferDetail = await vm.GetTransferObjectList();

                                // A null result or one that reports IsError goes to the error
                                // path. MappingError and ShowErrorDialog then receive that same
                                // object.
                                if (transferDetail != null && !transferDetail.IsError())
                                {
                                    await NavigationUtils.PushPageWithoutTabBar(this, new TransferInfoPage(vm.Info, transferDetail, vm.Countries));
                                }
                                else
                                {
                                    PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(transferDetail));
                                    await ErrorUtils.ShowErrorDialog(this, transferDetail);
                                }
                            }
                            else
                            {
                                PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(vm.Validate));

                                // Error code "M0531" leads to a full CardApplyErrorPage built from
                                // the server's message, not to a dialog. The push is queued on the
                                // main thread.
                                if (vm.Validate != null && vm.Validate.ErrorCode == "M0531")
                                {
                                    var errorMessage = vm.Validate.ErrorMessage;
                                    var page = new ViewModels.TravelCard.CardApplyErrorPageViewModel(errorMessage, null, TransferSwiftResources.swift_unsuccessful, TravelCardResources.card_apply_retry, TravelCardResources.card_apply_alert_failed_image, DTO.TravelCard.NextPageMode.ToOverview);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await Navigation.PushAsync(new TravelCard.CardApplyErrorPage(page));
                                    });
                                }
                                else
                                {
                                    await ErrorUtils.ShowErrorDialog(this, vm.Validate);
                                }
                            }
                        }
                    }
                }


            }
            catch (Exception)
            {

            }
            finally
            {
                // This runs on success, on failure and after a swallowed exception, so the page is
                // never left locked or covered.
                FullWaitingSign.RemoveWaitingSign(this);
                isProcessing = false;
            }

        }

        /// <summary>
        /// Replays a saved favorite transfer. It selects its currency, zeroes both amount labels,
        /// loads the exchange and charge rates as the currency handler would, and then applies the
        /// saved country. It must run while isInitialFavInfo is true, and the flag is cleared only
        /// at the end.
        /// </summary>
        public async void SetFavoriteData(TransferSwiftInfoEntity favoriteInfo)
        {
            //specify Amount
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailCurrency", "Y");
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailBankReceiever", "Y");
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverAccountNo", "Y");
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverBankCode", "Y");
            PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverBankAddress", "Y");
            // The IBAN element is posted only when the favorite has a non-blank IBAN.
            if (!ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(favoriteInfo.IBAN))
            {
                PrinoMex.Current.PostElement("SwiftTransfer", "SwiftTransferDetailReceieverIban", "Y");
            }

            // Setting SelectedIndex raises CurrencyPicker_SelectedIndexChanged. That handler
            // returns at once because isInitialFavInfo is still true, so the favorite's bank
            // fields in vm.Info are not cleared.
            CurrencyPicker.SelectedIndex = vm.GetCurrencyIndexByCurrencyCode(favoriteInfo.CCY);
            vm.CcyAmountLbl = string.Format("0.00");
            vm.THBAmountLbl = string.Format("0.00");

            // The rate sequence matches the currency handler: exchange rate first, then the charge
            // rate only when CheckIsLaosOrVostro returns false.
            if (await vm.GetExchangeRate(favoriteInfo.CCY))
            {
                if (!await vm.CheckIsLaosOrVostro())
                {
                    if (!await vm.GetChargeRate(favoriteInfo.CCY))
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.ChargeRate);
                    }
                }
                else
                {
                    if (vm.LaosError != null)
                    {
                        await ErrorUtils.ShowErrorDialog(this, vm.LaosError);
                    }
                }
            }
            else
            {

                await ErrorUtils.ShowErrorDialog(this, vm.ExchangeRate);
            }

            // With isInitialFavInfo still true, a THB transfer to a country other than "VTE"
            // restores the saved vostro bank by name instead of clearing ToBankName.
            await CountryChanged(vm.GetCountryByCountryCode(favoriteInfo.BankCountryCode));
            // From here on, currency changes reset the form and country changes clear the bank
            // fields as normal.
            isInitialFavInfo = false;
        }

        /// <summary>
        /// The page view is posted each time the page appears, including on return from the
        /// country, vostro and TransferInfoPage pages.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            PrinoMex.Current.PostPageView("SwiftTransferDetail", "SwiftTransfer");
        }
    }
}
