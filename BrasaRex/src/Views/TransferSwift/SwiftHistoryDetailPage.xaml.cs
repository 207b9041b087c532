/*
 * Builds a read-only detail screen for one past SWIFT transfer. The constructor wraps the given
 * transfer record in a view model, sets shared flags on PrinoMex.Current, and then stacks
 * confirmation rows into MainContent in a fixed order: from/to accounts, amount with fees, three
 * expandable sections, reference number, date, an optional memo, and channel. The back button
 * either pops this page or, when the page was reached through a push notification, replaces it
 * with a fresh main page.
 */
using BrasaRex.Controllers;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.DTO.TransferTMB;
using BrasaRex.Helpers;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using Rg.Plugins.Popup.Pages;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    public partial class SwiftHistoryDetailPage : ContentPage
    {
        /// <summary>
        /// Built once in the constructor and read by AfterInitialForms for every value it shows.
        /// </summary>
        private SwiftHistoryDetailPageViewModel vm;
        /// <summary>
        /// The BindingContext is set before InitializeComponent, so bindings created there see the
        /// view model at once. AfterInitialForms runs last because it appends to MainContent, which
        /// must already exist.
        /// </summary>
        public SwiftHistoryDetailPage(TransferSwiftInfoEntity info)
        {
            vm = new SwiftHistoryDetailPageViewModel(info);
            BindingContext = vm;
            InitializeComponent();
            // Both flags live on the shared PrinoMex.Current object, so any code that reads it
            // sees this page's settings.
            PrinoMex.Current.IsEntryNo = false;
            PrinoMex.Current.IsHistory = true;
            AfterInitialForms();
        }
        private void AfterInitialForms()
        {
            // An exception here is caught and dropped. Rows added before the failure stay on
            // screen, and the rows after it are never added.
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // The nickname is used only when it has non-whitespace text. A nickname of "  "
                // falls back to SenderName.
                BrasaRex.Views.Custom.SYRORELConfirmView FromView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                        "025".GetImageFromBankCode(),
                                        TransferResources.history_detail_from,
                                        vm.Info.FrAccNickName.IsNullOrEmptyOrWhiteSpace() ? vm.Info.SenderName : vm.Info.FrAccNickName,
                                        new string[] { vm.Info.SenderAccNo.GetTypeMaskAccount() });
                ImageSource ConfirmArrow = ImageSource.FromResource(TransferSwiftResources.swift_beneficiary_icon);
                // The beneficiary account number is shown as stored. The sender number above goes
                // through GetTypeMaskAccount first.
                string toBankAccNoDisplay = vm.Info.BeneficiaryAccNo;
                // The specified name replaces ToBankName only when ToBankName is exactly "Others"
                // and the specified name is not blank. With a blank specified name, the label
                // stays "Others".
                BrasaRex.Views.Custom.SYRORELConfirmView ToView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                    ConfirmArrow,
                                    TransferResources.history_detail_to,
                                    vm.Info.ToBankName == "Others" && !vm.Info.SpecifyOtherToBankName.IsNullOrEmptyOrWhiteSpace() ? vm.Info.SpecifyOtherToBankName : vm.Info.ToBankName,
                                    new string[] { toBankAccNoDisplay });

                // The from and to views are joined into one arrow row, which is the first child
                // appended. Later rows append in code order.
                SYRORELConfirmArrow ConfFromTo = new SYRORELConfirmArrow(FromView, ToView, 0, 15);
                this.MainContent.Children.Add(ConfFromTo);

                // The main line is TotalAmount with two decimals, for example 12345.6 becomes
                // "12,345.60 THB" under an English culture. The second line is null for THB.
                // Otherwise it shows the fee-less foreign amount, such as "(350.00 USD)". Fee
                // lines come from vm.FeeDetails and are drawn in vm.FeeDetailColor.
                SYRORELConfirmView ConfAmountView = new SYRORELConfirmView(
                                                    ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
                                                    TransferResources.history_detail_amount,
                                                    $"{vm.Info.TotalAmount:N2} THB",
                                                    vm.Info.CCY == "THB" ? null : $"({vm.Info.TotalAmountWithoutFeeCCY:N2} {vm.Info.CCY})",
                                                    vm.FeeDetails.ToArray(),
                                                    0,
                                                    0,
                                                    true,
                                                    vm.FeeDetailColor);
                this.MainContent.Children.Add(ConfAmountView);

                // This is the first of three expandable sections built the same way: bank, then
                // beneficiary, then sender. Each takes its rows from a view-model list.
                SwiftDetailExpandsionView toBankInfo = new SwiftDetailExpandsionView(
                    new SwiftHistoryDetail
                    {
                        HeaderIcon = ImageSource.FromResource(TransferSwiftResources.swift_to_bank_icon),
                        Header = TransferSwiftResources.swift_to_bank_info_header,
                        isExpandable = true,
                        Details = vm.ToBankInfo
                    });
                this.MainContent.Children.Add(toBankInfo);

                SwiftDetailExpandsionView beneficiaryInfo = new SwiftDetailExpandsionView(
                    new SwiftHistoryDetail
                    {
                        HeaderIcon = ImageSource.FromResource(TransferSwiftResources.swift_history_beneficiary_icon),
                        Header = TransferSwiftResources.swift_beneficiary_info_header,
                        isExpandable = true,
                        Details = vm.BeneficiaryInfo
                    });
                this.MainContent.Children.Add(beneficiaryInfo);

                SwiftDetailExpandsionView senderInfo = new SwiftDetailExpandsionView(
                    new SwiftHistoryDetail
                    {
                        HeaderIcon = ImageSource.FromResource(TransferSwiftResources.swift_history_sender_icon),
                        Header = TransferSwiftResources.swift_sender_info_header,
                        isExpandable = true,
                        Details = vm.SenderInfo
                    });
                this.MainContent.Children.Add(senderInfo);

                BrasaRex.Views.Custom.SYRORELConfirmView ConfRefNoView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"),
                                        TransferResources.history_detail_ref_no,
                                        vm.Info.TransferRefNo);
                this.MainContent.Children.Add(ConfRefNoView);

                // The two flags passed to ToDateTimeStringFormat choose the output format.
                BrasaRex.Views.Custom.SYRORELConfirmView ConfTxnDateView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"),
                                        TransferResources.history_detail_transaction_dete,
                                        vm.Info.TransactionDateTime.ToDateTimeStringFormat(true, false));
                this.MainContent.Children.Add(ConfTxnDateView);

                // The memo row is added only when TransferMemo is not null or empty. Otherwise the
                // channel row follows the date directly.
                if (!ExtentionStaticClass.IsNullOrEmpty(vm.Info.TransferMemo))
                {
                    BrasaRex.Views.Custom.SYRORELConfirmView ConfMemoView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                            ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
                                            TransferResources.history_detail_note,
                                            vm.Info.TransferMemo);
                    this.MainContent.Children.Add(ConfMemoView);
                }

				
				// The channel row is always the final child, with the extra 0 and 30 arguments
				// passed through to the view.
				BrasaRex.Views.Custom.SYRORELConfirmView ConfChannelView = new BrasaRex.Views.Custom.SYRORELConfirmView(
                                        ImageSource.FromResource("BrasaRex.Images.Common.transfer_confchannel.png"),
                                        TransferResources.history_detail_channel,
                                        vm.Info.ChannelDisplay,
                                        null,
                                        0,
                                        30);
                this.MainContent.Children.Add(ConfChannelView);
            }
            catch (Exception)
            {

            }

            
        }

        
        /// <summary>
        /// Only pops this page off the navigation stack. The task yields the removed page.
        /// </summary>
        private Task<Page> LogOutAndClose()
        {
          return  this.Navigation.PopAsync();
        }
	/// <summary>
	/// Leaves hardware back handling entirely to the base class, unlike the on-screen button below.
	/// </summary>
	protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// There are two ways to leave the page. The special path runs only when
        /// PushNotificationInfo.Current is set and IsNewOverviewGridPage is true. It pushes a new
        /// main page and then removes this one, so going back does not return here. It clears both
        /// values afterwards, even when MainPage is null, so the next press takes the plain pop
        /// path.
        /// </summary>
        public async void BackButton_OnClicked(object sender, EventArgs e)
        {
            var mainNavigationPage = Application.Current.MainPage;
            if (PushNotificationInfo.Current != null && PrinoMex.Current.IsNewOverviewGridPage)
            {
                if (mainNavigationPage != null)
                {
                    await mainNavigationPage.Navigation.PushAsync(NavigationUtils.CreateMainPage());
                    mainNavigationPage.Navigation.RemovePage(this);
                }
                PrinoMex.Current.IsNewOverviewGridPage = false;
                PushNotificationInfo.Current = null;
            }
            else
            {
                await LogOutAndClose();
            }

        }

        /// <summary>
        /// No extra work on appearing beyond the base behaviour.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
