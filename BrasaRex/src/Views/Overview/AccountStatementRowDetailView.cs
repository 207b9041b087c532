/*
 * Builds the expanded detail area shown under one account-statement row, and handles the taps on
 * its action buttons. Credit-card accounts get only a strip of installment buttons. Other accounts
 * get a wrapped description, an optional posting date and, when the statement allows it, a repeat
 * button. Tapping repeat fills in a target account from the statement and the bank list. For fixed
 * accounts it first asks for a deposit type, then opens the transfer page with the amount
 * pre-filled.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;
using BrasaRex.DTO;
using BrasaRex.SAL;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using BrasaRex.Resources;
using Xamarin.Essentials;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.Overview
{
	public class AccountStatementRowDetailView : StackLayout
    {
        /// <summary>
        /// Statement and account captured at construction; the tap handlers read them later, so
        /// they must stay set for the view's lifetime.
        /// </summary>
        StatementEntity _statement;
        AccountEntity _account;
        QuickActionButton repeatButton;
        /// <summary>
        /// Evaluated once when the view is created, so a language change afterwards does not alter
        /// text already built or choices made by the handlers.
        /// </summary>
        public bool IsThaiLanguage { get; } = PrinoMex.Current.Language == "th";

        public AccountStatementRowDetailView(StatementEntity statement, AccountEntity account)
        {
            this._statement = statement;
            this._account = account;

            this.Spacing = 0;

            var whiteColor = (Color)App.Current.Resources["WhiteColor"];

            // ============ Credit Card ============
            if (account.AccType == AccountType.CreditCard)
            {
                // Credit-card rows take a different layout: no description or posting date, only
                // the installment buttons, then the constructor returns early.
                this.BackgroundColor = (Color)App.Current.Resources["WhiteBackgroundColor"];

                var grid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = 50,
                };

                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });

                // Columns are added in a fixed order so the button positions match. With both
                // flags set the grid has three columns: star, a 1-pixel divider and star. The plan
                // button goes in column 0, the divider in 1 and the view button in 2.
                if (statement.IsPlanInstallment)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                }

                if (statement.IsPlanInstallment && statement.IsViewInstallment)
                {
                    // The 1-pixel column exists only when both buttons are present, to hold the
                    // white divider line between them.
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1) });
                }

                if (statement.IsViewInstallment)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                }

                if (statement.IsPlanInstallment)
                {
                    var planInstallmentButton = new QuickActionButton(
                        ImageSource.FromResource("BrasaRex.Images.Overview.quick_planInstallment.png"),
                        OverviewResources.detail_action_plan_installment,
                        23, 22, "", "")
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };

                    var recognizer = new TapGestureRecognizer();
                    recognizer.Tapped += PlanInstallment_Tapped;
                    planInstallmentButton.GestureRecognizers.Add(recognizer);

                    grid.Children.Add(planInstallmentButton, 0, 0);
                }

                if (statement.IsPlanInstallment && statement.IsViewInstallment)
                {
                    grid.Children.Add(new BoxView()
                    {
                        WidthRequest = 1,
                        Color = whiteColor,
                    }, 1, 0);
                }

                if (statement.IsViewInstallment)
                {
                    var viewInstallmentButton = new QuickActionButton(
                        ImageSource.FromResource("BrasaRex.Images.Overview.quick_viewInstallment.png"),
                        OverviewResources.detail_action_view_reciept,
                        23, 22, "", "")
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                    };

                    var recognizer = new TapGestureRecognizer();
                    recognizer.Tapped += ViewInstallment_Tapped;
                    viewInstallmentButton.GestureRecognizers.Add(recognizer);

                    grid.Children.Add(viewInstallmentButton, 2, 0);
                }

                // A 1-pixel white line under the button strip separates this detail from the next
                // row.
                this.Children.Add(grid);
                this.Children.Add(new BoxView()
                {
                    HeightRequest = 1,
                    Color = whiteColor,
                });
                return;
            }

            this.BackgroundColor = Color.FromHex("#f4f4f4");

            // API-factory statements use their long description in the current language. Other
            // statements use the transaction detail joined with a masked target account. For
            // example, the English text reads "<detail> To <masked TranRef>", and the Thai text
            // uses its own joining word.
            string desription =
                statement.IsApiFactoryStatement
                ? (IsThaiLanguage ? statement.LongDescriptionTH : statement.LongDescriptionEN)
                : (IsThaiLanguage ? statement.TranDetailTH + " ถึง " + AccountUtils.GetTypeMaskAccountNoHyphen(statement.TranRef) : statement.TranDetailEN + " To " + AccountUtils.GetTypeMaskAccountNoHyphen(statement.TranRef));
            // Stays null when the statement has no posting date, and that null is what later
            // suppresses the posting-date label.
            string postingDate =
                statement.PostDateTime != null
                ? OverviewResources.detail_posting_date + " " + statement.PostDateTime.ToDateStringFormat()
                : null;

            // API-factory descriptions use '|' as a line separator, so each part is shown on its
            // own line in the word-wrapped label.
            if (statement.IsApiFactoryStatement)
                desription = desription.GetValueOrDefault("").Replace("|", Environment.NewLine);

            // ============ Line 1 ============
            var descriptionLable = new Label()
            {
                Text = desription,
                TextColor = (Color)App.Current.Resources["BrownishGrayColor"],

                Margin = new Thickness(20, 10, 20, 0),
                VerticalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,

                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 80,
                AutomationId = "lblStatementDescription"
            };
            // Style is bound as a dynamic resource so the label follows the app's
            // "Style-Label-MainBody" style. The colour, margins and fixed 80-unit height set above
            // are applied alongside it.
            descriptionLable.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            this.Children.Add(descriptionLable);

            if (postingDate != null)
            {
                var postingDateLabel = new Label()
                {
                    Text = postingDate,
                    TextColor = (Color)App.Current.Resources["BrownishGrayColor"],
                    Opacity = 0.4,
                    Margin = new Thickness(20, 6, 20, 6),
                    HeightRequest = 20,
                };
                postingDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                this.Children.Add(postingDateLabel);
            }

            // The separator's top margin leaves space below the last text label, whether or not
            // the posting date was shown.
            this.Children.Add(new BoxView()
            {
                HeightRequest = 1,
                Color = whiteColor,
                Margin = new Thickness(0, 10, 0, 0)
            });

            // ============ Repeat ============
            if (statement.ShowRepeat == true)
            {
                var grid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = 50,
                };

                grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
                grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                // Stored in a field rather than a local. It carries the automation id
                // "btnRepeatTransaction" so UI tests can find it, unlike the installment buttons,
                // which pass empty ids.
                repeatButton = new QuickActionButton(
                    ImageSource.FromResource("BrasaRex.Images.Common.utility_repeat.png"),
                    OverviewResources.detail_button_repeat_transaction,
                    23, 22, "btnRepeatTransaction", "")
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                grid.Children.Add(repeatButton, 0, 0);

                var recognizer = new TapGestureRecognizer();
                recognizer.Tapped += Repeat_Tapped;
                repeatButton.GestureRecognizers.Add(recognizer);

                this.Children.Add(grid);
                this.Children.Add(new BoxView()
                {
                    HeightRequest = 1,
                    Color = whiteColor,
                });
            }
        }

        // ===============================================================================
        // Plan Installment
        // ===============================================================================
        private async void PlanInstallment_Tapped(object sender, EventArgs e)
        {
            // Get Content Page
            ContentPage contentPage = null;
            // Walks up the visual tree from this view to the nearest ContentPage, which is needed
            // to show an alert. The counter stops the loop on the 21st pass, so a deep or
            // page-less tree cannot loop forever. Once the chain runs out without a page, the
            // remaining passes do nothing until the counter ends the loop.
            Element rootContent = this.Parent;
            int limit = 0;
            while (contentPage == null)
            {
                if (rootContent != null)
                {
                    if (rootContent is ContentPage)
                    {
                        contentPage = rootContent as ContentPage;
                        break;
                    }
                    else
                    {
                        rootContent = rootContent.Parent;
                    }
                }
                else
                {
                    rootContent = null;
                }
                if (limit++ >= 20)
                    break;
            }

            // If no page was found, the tap is silently ignored.
            if (contentPage != null)
            {
                await contentPage.DisplayAlert(null, "To Do action, goto page Plan Installment.", StringResources.button_ok);
            }
        }

        private async void ViewInstallment_Tapped(object sender, EventArgs e)
        {
            // Get Content Page
            ContentPage contentPage = null;
            // Same bounded parent walk as the plan-installment handler, stopping on the 21st pass
            // or at the first ContentPage.
            Element rootContent = this.Parent;
            int limit = 0;
            while (contentPage == null)
            {
                if (rootContent != null)
                {
                    if (rootContent is ContentPage)
                    {
                        contentPage = rootContent as ContentPage;
                        break;
                    }
                    else
                    {
                        rootContent = rootContent.Parent;
                    }
                }
                else
                {
                    rootContent = null;
                }
                if (limit++ >= 20)
                    break;
            }

            if (contentPage != null)
            {
                await contentPage.DisplayAlert(null, "To Do action, goto page View Installment.", StringResources.button_ok);
            }
        }

        // ===============================================================================
        // Repeat
        // ===============================================================================
        private async void Repeat_Tapped(object sender, EventArgs e)
        {
            // Get Content Page
            var contentPage = NavigationUtils.GetContentPage(this);

			// Checks the target bank code against the "ORFT" circuit breaker, passing the page so
			// the check can report on it. When the check returns false, nothing else happens: no
			// shared flags are changed and no bank list is requested.
			if (!PrinoMex.Current.isCircuitBreaker(_statement.ToBankCode, contentPage, true, "ORFT"))
				return;

            AccountEntity toAccount = new AccountEntity();

            // These shared session flags are set before the transfer page is built, so the code
            // that reads them sees a history-based repeat rather than a fresh entry.
            PrinoMex.Current.IsEntryNo = false;
            PrinoMex.Current.IsHistory = true;

            // The account group depends only on whether the target bank is the FENLAREX bank. Anything
            // else is treated as an ORFT third-party account.
            if (AccountUtils.IsFenlarexBankCode(_statement.ToBankCode))
                toAccount.AccGroup = AccountGroup.FENLAREX3rd;
            else
                toAccount.AccGroup = AccountGroup.ORFT3rd;
            // The new transfer reuses the statement's target bank and its transaction reference as
            // the account number.
            toAccount.BankCode = _statement.ToBankCode;
            toAccount.AccNo = _statement.TranRef;
            // The original amount is passed as text so the transfer page opens with it pre-filled.
            string transferAmount = Convert.ToString(_statement.TranAmount);
            BankList list = await PrinoMex.Current.Connection.ListBank();
            // An error response shows the standard error dialog and ends the repeat flow before
            // any page is pushed.
            if (list.IsError())
            {
                await ErrorUtils.ShowErrorDialog(contentPage, list);
                return;
            }
            if (list.Bank != null)
            {
                foreach (var item in list.Bank)
                {
                    // The first bank whose code matches supplies both names, and the nickname in
                    // the current language. If no bank matches, the names stay unset and the flow
                    // still continues.
                    if (toAccount.BankCode == item.BankCode)
                    {
                        toAccount.BankNameEN = item.BankNameEN;
                        toAccount.BankNameTH = item.BankNameTH;
                        if (IsThaiLanguage)
                            toAccount.AccNickName = item.BankNameTH;
                        else
                            toAccount.AccNickName = item.BankNameEN;
                        break;
                    }
                }
            }

            ListOfValueEntity _selectedFixedDepType = null;
            // Fixed accounts need a deposit type before the transfer can start. The list is loaded
            // behind a full-screen waiting sign, which is removed before any result is checked.
            if (AccountUtils.IsFixedAccount(toAccount))
            {
                // Select Fixed Type
                Custom.FullWaitingSign.ShowWaitingSign(contentPage);
                var fixedDepTypeList = await PrinoMex.Current.Connection.ListFixedDepType();
                Custom.FullWaitingSign.RemoveWaitingSign(contentPage);

                // An empty type list shows a load-failure alert and stops, since there would be
                // nothing to choose.
                if (fixedDepTypeList.Count == 0)
                {
                    await contentPage.DisplayAlert(null, StringResources.message_cannot_load_data, StringResources.button_ok);
                    return;
                }

                // Button captions follow the same language rule as the rest of the view. The
                // position of each caption matches its item in the fetched list, which lets the
                // chosen caption be mapped back by index.
                var buttonList = new List<string>();
                foreach (var data in fixedDepTypeList)
                {
                    string fixedTyepName;
                    if (IsThaiLanguage)
                        fixedTyepName = data.ListOfValueNameTH;
                    else
                        fixedTyepName = data.ListOfValueName;
                    buttonList.Add(fixedTyepName);
                }

                // The action sheet returns the tapped caption. Cancel gives a caption that is not
                // in the list, so IndexOf yields -1 and the flow stops. A null result skips the
                // block and continues with no deposit type. If two types share a caption, IndexOf
                // picks the first.
                var fixedType = await contentPage.DisplayActionSheet(TransferResources.transfer_select_fixed_type, StringResources.button_Cancel, null, buttonList.ToArray());
                if (fixedType != null)
                {
                    var selectedFixedButtonSelectedIndex = buttonList.IndexOf(fixedType);
                    if (selectedFixedButtonSelectedIndex >= 0)
                    {
                        var selectedItem = fixedDepTypeList[selectedFixedButtonSelectedIndex];
                        _selectedFixedDepType = selectedItem;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Transfer Page -- Other to Other
            var tpc = new OtherAccountTransferPageCallback();
            tpc.SelectedFixedDepType = _selectedFixedDepType;

            // The transfer runs from the statement's own account to the rebuilt target account,
            // with the amount pre-filled. The two page states are passed through exactly as given.
            var transferPage = new TransferPage(
                TransferResources.transfer_transfer_to_other_account,
                OverviewResources.detail_title_account_detail,
                _account, toAccount,
                transferAmount,
                tpc,
                TransferPage.TransferPageState.EnterAmount,
                TransferPage.TransferPageState.SelectFromAccount);

            // Pushed without the tab bar, starting from this view. Every early return above leaves
            // the current page unchanged.
            await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
        }
    }
}
