/*
 * Builds the coloured header shown above an account's detail page: an account image, a type label,
 * a masked account number, a divider and up to three rows of left and right balances, each row
 * made of a title, an amount and a currency. The constructor creates the labels and layouts once.
 * RefreshView then fills their texts from the bound Account, choosing titles and values by account
 * type, and runs again whenever Account, SumMarketValue or SumRealizePL changes. SetTopVisible and
 * SetTopOpacity let a hosting page hide or fade matching groups of these views per type. Two tap
 * handlers open a credit card detail page or a debit card application page, and a loading flag
 * keeps the debit card button check to a single run.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.CreditCard;
using BrasaRex.Views.Custom;
using BrasaRex.Views.OpenAccOnline.ApplyDebitCard;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.Overview
{
    /// <summary>
    /// Children sit at fixed offsets: the image at y 6, the account number at 38, the divider at
    /// 75, and the balance rows at 76, 154 and 192. Each row is 80 high, but its content uses only
    /// the top 62 units (titles at 16, amount stacks from 32 with height 30), so rows that start 38
    /// apart do not overlap visibly.
    /// </summary>
    public class AccountDetailHeader : AbsoluteLayout
    {
        /// <summary>
        /// Total market value shown as the left amount for Securities accounts only; null there
        /// shows the not-available text. A change triggers a full RefreshView.
        /// </summary>
        public static readonly BindableProperty SumMarketValueProperty = BindableProperty.Create(
            propertyName: "SumMarketValue",
            returnType: typeof(decimal?),
            defaultValue: null,
            declaringType: typeof(AccountDetailHeader),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnSumMarketValueChanged
        );

        /// <summary>
        /// Realized profit and loss shown as the right amount for Securities accounts, always
        /// without a currency; null shows the not-available text and a change triggers RefreshView.
        /// </summary>
        public static readonly BindableProperty SumRealizePLProperty = BindableProperty.Create(
            propertyName: "SumRealizePL",
            returnType: typeof(decimal?),
            defaultValue: null,
            declaringType: typeof(AccountDetailHeader),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnSumRealizePLChanged
        );

        /// <summary>
        /// Three images share the rectangle (20, 6, 75, 60). The default one is added in the
        /// constructor. accountImage and accountImageUri are added only for credit cards outside
        /// "sim" mode, and they draw above it because later children are drawn over earlier ones.
        /// </summary>
        private Image accountImageDefault = null;
        private Image accountImage = null;
        private Image accountImageUri = null;
        private Label accountTypeLabel = null;
        private Label accountNoLabel = null;
        private BoxView line = null;

        /// <summary>
        /// First balance row: titles fill the left and right halves at y 16, and the
        /// amount-over-currency stacks sit at y 32.
        /// </summary>
        private AbsoluteLayout balanceView = null;
        private Label leftTitleLabel = null;
        private Label rightTitleLabel = null;

        private Label leftAmountLabel = null;
        private Label rightAmountLabel = null;

        private Label leftCurrencyLabel = null;
        private Label rightCurrencyLabel = null;
        /// <summary>
        /// Second balance row, filled by loan and credit card types; loan branches move it from y
        /// 154 up to 134.
        /// </summary>
        private AbsoluteLayout bottomBalanceView = null;
        private Label bottomLeftTitleLabel = null;
        private Label bottomRightTitleLabel = null;

        private Label bottomLeftAmountLabel = null;
        private Label bottomRightAmountLabel = null;

        private Label bottomLeftCurrencyLabel = null;
        private Label bottomRightCurrencyLabel = null;
        /// <summary>
        /// Third balance row, hidden by the constructor and made visible only by the two loan
        /// branches of RefreshView.
        /// </summary>
        private AbsoluteLayout extraBalanceView = null;
        private Label extraLeftTitleLabel = null;
        private Label extraRightTitleLabel = null;

        private Label extraLeftAmountLabel = null;
        private Label extraRightAmountLabel = null;

        private Label extraLeftCurrencyLabel = null;
        private Label extraRightCurrencyLabel = null;
        /// <summary>
        /// Info icon created by RefreshView for credit cards; tapping it opens the credit card
        /// detail page.
        /// </summary>
        private Image accountActionDetailImage = null;
        /// <summary>
        /// Created by LoadDSavingApplyButton when the debit card check returns a true Result;
        /// tapping it starts the debit card application.
        /// </summary>
        private Image DSavingDebitRegisterImage = null;

        /// <summary>
        /// Set at the start of LoadDSavingApplyButton and never cleared in this class, so the body
        /// of that method runs at most once per header instance.
        /// </summary>
        private bool _DSavingApplyLoading = false;

        public decimal? SumMarketValue
        {
            get => (decimal?)GetValue(SumMarketValueProperty);
            set => SetValue(SumMarketValueProperty, value);
        }

        public decimal? SumRealizePL
        {
            get => (decimal?)GetValue(SumRealizePLProperty);
            set => SetValue(SumRealizePLProperty, value);
        }

        /// <summary>
        /// Invoked by the bindable property system after the value changes: it writes the new value
        /// back to the same property, then redraws. The cast assumes the bindable is an
        /// AccountDetailHeader.
        /// </summary>
        private static void OnSumMarketValueChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as AccountDetailHeader).SumMarketValue = (decimal?)newvalue;
            (bindable as AccountDetailHeader).RefreshView();
        }

        /// <summary>
        /// Same pattern for the realized profit and loss that feeds the Securities right amount.
        /// </summary>
        private static void OnSumRealizePLChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            (bindable as AccountDetailHeader).SumRealizePL = (decimal?)newvalue;
            (bindable as AccountDetailHeader).RefreshView();
        }

        public AccountDetailHeader()
        {
            // Added to the 2-unit top margin of every currency label; with the value assigned on
            // both paths, that margin is 2 on every platform.
            double androidPaddingExtra = 0f;
            if (Device.RuntimePlatform == "Android")
                androidPaddingExtra = 0f;

            // define default account detail header

            accountImageDefault = new Image { Aspect = Aspect.AspectFit };
            // A rectangle with no flags uses absolute x, y, width and height, so the image is 75
            // by 60 at (20, 6).
            Children.Add(accountImageDefault, new Rectangle(20, 6, 75, 60));

            accountImage = new Image { Aspect = Aspect.AspectFit };
            accountImageUri = new Image { Aspect = Aspect.AspectFit };
            // The 108 left margin keeps the text clear of the image, which ends at x 95 (20 + 75).
            // The label spans the full header width (1 with WidthProportional) from y -4 and is
            // ellipsized when too long.
            accountTypeLabel = new Custom.CustomLabel { TextColor = Color.White, Margin = new Thickness(108, 0, 0, 0), IsEllipsize = true, VerticalTextAlignment = TextAlignment.Start, AutomationId = "lblAccountType" };
            accountTypeLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubMain");
            Children.Add(accountTypeLabel, new Rectangle(0, -4, 1, 50), AbsoluteLayoutFlags.WidthProportional);

            // Height -1 lets the label size itself to its text; the margin matches the type label
            // on the left and adds 20 on the right.
            accountNoLabel = new Label { TextColor = Color.White, Margin = new Thickness(108, 0, 20, 0), AutomationId = "lblAccountNo" };
            accountNoLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            Children.Add(accountNoLabel, new Rectangle(0, 38, 1, -1), AbsoluteLayoutFlags.WidthProportional);
            
            // A 1-high white divider whose leading 33 in the ARGB hex makes it partly transparent,
            // indented 20 from the left; for credit cards RefreshView shifts it down with
            // TranslationY.
            line = new BoxView { Color = Color.FromHex("#33ffffff"), Margin = new Thickness(20, 0, 0, 0) };
            Children.Add(line, new Rectangle(0, 75, 1, 1), AbsoluteLayoutFlags.WidthProportional);

            // define balance left/right layout
            balanceView = new AbsoluteLayout();
            // x is absolute (20) while width is proportional (1), so the row is as wide as the
            // header but starts 20 in.
            Children.Add(balanceView, new Rectangle(20, 76, 1, 80), AbsoluteLayoutFlags.WidthProportional);

            leftTitleLabel = new Label { TextColor = Color.White, AutomationId = "lblLeftTitle" };
            leftTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            balanceView.Children.Add(leftTitleLabel, new Rectangle(0, 16, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

            rightTitleLabel = new Label { TextColor = Color.White, AutomationId = "lblRightTitle" };
            rightTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            // x 1 with XProportional pins the right title to the row's right edge, so the two
            // half-width titles sit side by side.
            balanceView.Children.Add(rightTitleLabel, new Rectangle(1, 16, 0.5, 20), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // Each side stacks its amount above its currency, with 3 units between them.
            StackLayout leftStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };
            StackLayout rightStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };

            leftAmountLabel = new Label { TextColor = Color.White, AutomationId = "lblLeftAmount" };
            leftAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            leftStack.Children.Add(leftAmountLabel);

            // The currency label's top margin comes from androidPaddingExtra, so all six currency
            // labels share the same offset.
            leftCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0), AutomationId = "lblLeftCurrency" };
            leftCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            leftStack.Children.Add(leftCurrencyLabel);

            rightAmountLabel = new Label { TextColor = Color.White, AutomationId = "lblRightAmount" };
            rightAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            rightStack.Children.Add(rightAmountLabel);

            rightCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0), AutomationId = "lblRightCurrency" };
            rightCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            rightStack.Children.Add(rightCurrencyLabel);

            // The stacks are 30 high from y 32, just below the 20-high titles placed at y 16.
            balanceView.Children.Add(leftStack, new Rectangle(0, 32, 0.5, 30), AbsoluteLayoutFlags.WidthProportional);
            balanceView.Children.Add(rightStack, new Rectangle(1, 32, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // define bottom balance layout
            bottomBalanceView = new AbsoluteLayout();
            // The second row starts at 154; the loan and iFinLoan branches of RefreshView move it
            // to 134.
            Children.Add(bottomBalanceView, new Rectangle(20, 154, 1, 80), AbsoluteLayoutFlags.WidthProportional);

            // The bottom and extra rows repeat the first row's structure but set no AutomationId.
            bottomLeftTitleLabel = new Label { TextColor = Color.White };
            bottomLeftTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            bottomBalanceView.Children.Add(bottomLeftTitleLabel, new Rectangle(0, 16, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

            bottomRightTitleLabel = new Label { TextColor = Color.White };
            bottomRightTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            bottomBalanceView.Children.Add(bottomRightTitleLabel, new Rectangle(1, 16, 0.5, 20), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            StackLayout bottomLeftStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };
            StackLayout bottomRightStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };

            bottomLeftAmountLabel = new Label { TextColor = Color.White };
            bottomLeftAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            bottomLeftStack.Children.Add(bottomLeftAmountLabel);
            bottomLeftCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0) };
            bottomLeftCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            bottomLeftStack.Children.Add(bottomLeftCurrencyLabel);

            bottomRightAmountLabel = new Label { TextColor = Color.White };
            bottomRightAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            bottomRightStack.Children.Add(bottomRightAmountLabel);
            bottomRightCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0) };
            bottomRightCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            bottomRightStack.Children.Add(bottomRightCurrencyLabel);

            bottomBalanceView.Children.Add(bottomLeftStack, new Rectangle(0, 32, 0.5, 30), AbsoluteLayoutFlags.WidthProportional);
            bottomBalanceView.Children.Add(bottomRightStack, new Rectangle(1, 32, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // define extra balance layout
            extraBalanceView = new AbsoluteLayout();
            // The third row starts at 192, below the second row's content whether that row sits at
            // 134 or 154.
            Children.Add(extraBalanceView, new Rectangle(20, 192, 1, 80), AbsoluteLayoutFlags.WidthProportional);

            extraLeftTitleLabel = new Label { TextColor = Color.White };
            extraLeftTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            extraBalanceView.Children.Add(extraLeftTitleLabel, new Rectangle(0, 16, 0.5, 20), AbsoluteLayoutFlags.WidthProportional);

            extraRightTitleLabel = new Label { TextColor = Color.White };
            extraRightTitleLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            extraBalanceView.Children.Add(extraRightTitleLabel, new Rectangle(1, 16, 0.5, 20), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            StackLayout extraLeftStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };
            StackLayout extraRightStack = new StackLayout { Orientation = StackOrientation.Vertical, Spacing = 3 };

            extraLeftAmountLabel = new Label { TextColor = Color.White };
            extraLeftAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            extraLeftStack.Children.Add(extraLeftAmountLabel);
            extraLeftCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0) };
            extraLeftCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            extraLeftStack.Children.Add(extraLeftCurrencyLabel);

            extraRightAmountLabel = new Label { TextColor = Color.White };
            extraRightAmountLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-AvailableAmount");
            extraRightStack.Children.Add(extraRightAmountLabel);
            extraRightCurrencyLabel = new Label { TextColor = Color.White, Margin = new Thickness(0, 2 + androidPaddingExtra, 0, 0) };
            extraRightCurrencyLabel.SetDynamicResource(Label.StyleProperty, "Style-Label-SubBody");
            extraRightStack.Children.Add(extraRightCurrencyLabel);

            extraBalanceView.Children.Add(extraLeftStack, new Rectangle(0, 32, 0.5, 30), AbsoluteLayoutFlags.WidthProportional);
            extraBalanceView.Children.Add(extraRightStack, new Rectangle(1, 32, 0.5, 30), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

            // Hiding the container hides all its labels, whatever their own IsVisible; a loan
            // branch of RefreshView shows it.
            extraBalanceView.IsVisible = false;
        }

        /// <summary>
        /// The account whose data fills the header; SetTopVisible, SetTopOpacity and RefreshView
        /// all return early while it is null.
        /// </summary>
        public AccountEntity Account
        {
            get { return (AccountEntity)GetValue(AccountProperty); }
            set { SetValue(AccountProperty, value); }
        }

        /// <summary>
        /// Assigning a new Account redraws through RefreshView; with the default null, RefreshView
        /// returns at once and the labels keep no text.
        /// </summary>
        public static readonly BindableProperty AccountProperty = BindableProperty.Create(
            propertyName: "Account",
            returnType: typeof(AccountEntity),
            declaringType: typeof(AccountDetailHeader),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = (AccountDetailHeader)bindable;
                control.RefreshView();
            }
        );

        /// <summary>
        /// Shows or hides the header parts for the current account type so a hosting page can
        /// collapse it. Each branch touches a different set of views, and none touches the extra
        /// row.
        /// </summary>
        public void SetTopVisible(bool visible)
        {
            if (Account == null)
                return; // xam bug: if not check, it will still draw the page without data

            // Loan types, KPCLoan included here, toggle the header and both first and second
            // balance rows.
            if (Account.AccType == AccountType.PersonalLoan ||
                Account.AccType == AccountType.HomeLoan ||
                Account.AccType == AccountType.SmileCashLine2 ||
                Account.AccType == AccountType.KPCLoan)
            {
                accountImageDefault.IsVisible = visible;
                accountImage.IsVisible = visible;
                accountTypeLabel.IsVisible = visible;
                accountNoLabel.IsVisible = visible;
                line.IsVisible = visible;

                leftTitleLabel.IsVisible = visible;
                rightTitleLabel.IsVisible = visible;

                leftAmountLabel.IsVisible = visible;
                rightAmountLabel.IsVisible = visible;

                leftCurrencyLabel.IsVisible = visible;
                rightCurrencyLabel.IsVisible = visible;

                bottomLeftTitleLabel.IsVisible = visible;
                bottomRightTitleLabel.IsVisible = visible;

                bottomLeftAmountLabel.IsVisible = visible;
                bottomRightAmountLabel.IsVisible = visible;

                bottomLeftCurrencyLabel.IsVisible = visible;
                bottomRightCurrencyLabel.IsVisible = visible;
            }
            else if (Account.AccType == AccountType.CreditCard)
            {
                // Credit cards toggle the header and the first balance row but leave the second
                // row as it is.
                accountImageDefault.IsVisible = visible;
                accountImage.IsVisible = visible;
                accountTypeLabel.IsVisible = visible;
                accountNoLabel.IsVisible = visible;
                line.IsVisible = visible;

                leftTitleLabel.IsVisible = visible;
                rightTitleLabel.IsVisible = visible;

                leftAmountLabel.IsVisible = visible;
                rightAmountLabel.IsVisible = visible;

                leftCurrencyLabel.IsVisible = visible;
                rightCurrencyLabel.IsVisible = visible;
            }
            else if (Account.AccType == AccountType.iFinLoan)
            {
                // iFinLoan toggles the same views as the loan group except the default image.
                accountImage.IsVisible = visible;
                accountTypeLabel.IsVisible = visible;
                accountNoLabel.IsVisible = visible;
                line.IsVisible = visible;

                leftTitleLabel.IsVisible = visible;
                rightTitleLabel.IsVisible = visible;

                leftAmountLabel.IsVisible = visible;
                rightAmountLabel.IsVisible = visible;

                leftCurrencyLabel.IsVisible = visible;
                rightCurrencyLabel.IsVisible = visible;

                bottomLeftTitleLabel.IsVisible = visible;
                bottomRightTitleLabel.IsVisible = visible;

                bottomLeftAmountLabel.IsVisible = visible;
                bottomRightAmountLabel.IsVisible = visible;

                bottomLeftCurrencyLabel.IsVisible = visible;
                bottomRightCurrencyLabel.IsVisible = visible;
            }
            else
            {
                // Any other type toggles only the images, labels and divider; the balance rows
                // keep their visibility.
                accountImageDefault.IsVisible = visible;
                accountImage.IsVisible = visible;
                accountTypeLabel.IsVisible = visible;
                accountNoLabel.IsVisible = visible;
                line.IsVisible = visible;
            }
        }

        /// <summary>
        /// Fades the same kinds of views as SetTopVisible. Here KPCLoan is grouped with iFinLoan,
        /// so its default image keeps its opacity, while SetTopVisible toggles it with the other
        /// loans.
        /// </summary>
        public void SetTopOpacity(double opacity)
        {
            if (Account == null)
                return; // xam bug: if not check, it will still draw the page without data

            if (Account.AccType == AccountType.PersonalLoan ||
                Account.AccType == AccountType.HomeLoan ||
                Account.AccType == AccountType.SmileCashLine2)
            {
                accountImageDefault.Opacity = opacity;
                accountImage.Opacity = opacity;
                accountTypeLabel.Opacity = opacity;
                accountNoLabel.Opacity = opacity;
                line.Opacity = opacity;

                leftTitleLabel.Opacity = opacity;
                rightTitleLabel.Opacity = opacity;

                leftAmountLabel.Opacity = opacity;
                rightAmountLabel.Opacity = opacity;

                leftCurrencyLabel.Opacity = opacity;
                rightCurrencyLabel.Opacity = opacity;

                bottomLeftTitleLabel.Opacity = opacity;
                bottomRightTitleLabel.Opacity = opacity;

                bottomLeftAmountLabel.Opacity = opacity;
                bottomRightAmountLabel.Opacity = opacity;

                bottomLeftCurrencyLabel.Opacity = opacity;
                bottomRightCurrencyLabel.Opacity = opacity;
            }
            else if (Account.AccType == AccountType.CreditCard)
            {
                accountImageDefault.Opacity = opacity;
                accountImage.Opacity = opacity;
                accountTypeLabel.Opacity = opacity;
                accountNoLabel.Opacity = opacity;
                line.Opacity = opacity;

                leftTitleLabel.Opacity = opacity;
                rightTitleLabel.Opacity = opacity;

                leftAmountLabel.Opacity = opacity;
                rightAmountLabel.Opacity = opacity;

                leftCurrencyLabel.Opacity = opacity;
                rightCurrencyLabel.Opacity = opacity;
            }
            else if (Account.AccType == AccountType.iFinLoan ||
                     Account.AccType == AccountType.KPCLoan)
            {
                accountImage.Opacity = opacity;
                accountTypeLabel.Opacity = opacity;
                accountNoLabel.Opacity = opacity;
                line.Opacity = opacity;

                leftTitleLabel.Opacity = opacity;
                rightTitleLabel.Opacity = opacity;

                leftAmountLabel.Opacity = opacity;
                rightAmountLabel.Opacity = opacity;

                leftCurrencyLabel.Opacity = opacity;
                rightCurrencyLabel.Opacity = opacity;

                bottomLeftTitleLabel.Opacity = opacity;
                bottomRightTitleLabel.Opacity = opacity;

                bottomLeftAmountLabel.Opacity = opacity;
                bottomRightAmountLabel.Opacity = opacity;

                bottomLeftCurrencyLabel.Opacity = opacity;
                bottomRightCurrencyLabel.Opacity = opacity;
            }
            else
            {
                accountImageDefault.Opacity = opacity;
                accountImage.Opacity = opacity;
                accountTypeLabel.Opacity = opacity;
                accountNoLabel.Opacity = opacity;
                line.Opacity = opacity;
            }
        }

        /// <summary>
        /// Recomputes every label from Account in three steps: the display type and number, then
        /// per-type titles, amounts and currencies into locals, then all label writes and the
        /// amount font size. Each type branch must assign all twelve first-row and second-row
        /// locals, because C# requires definite assignment before the label writes. The six
        /// extra-row strings start empty, so only loan branches need to set them.
        /// </summary>
        public void RefreshView()
        {
            if (Account == null)
                return; // xam bug: if not check, it will still draw the page without data

            String accountType = "";
            // Securities take their type text from a resource; every other type uses
            // AccountUtils.GetDisplayAccountType.
            if (Account.AccType == AccountType.Securities)
            {
                accountType = OverviewResources.overview_accounttype_securities;
            }
            else
            {
                accountType = AccountUtils.GetDisplayAccountType(Account);
            }

            String accountNo = "";
            // Mutual funds with an MF_ACC_STATUS other than 1 use the mutual fund formatter;
            // status 1 falls through to the generic mask in the last branch.
            if (Account.AccType == AccountType.MutualFund && Account.MF_ACC_STATUS != 1)
            {
                accountNo = AccountUtils.GetDisplayAccountNoForMutualFund(Account);
            }
            else if (Account.AccType == AccountType.Securities)
            {
                // Masks each run of digits on its own and keeps the separators. For "12-3456",
                // fullstr is "12-3456 ". At "-" the run "12" is replaced by
                // GetTypeMaskAccountNoHyphen("12"). The appended space gives the loop a final
                // non-digit, so the last run "3456" is replaced too, and Trim then drops that
                // space.
                string fullstr = Account.AccNo + " ";
                string resutStr = "";
                foreach (var letters in fullstr)
                {
                    int num;
                    // Parsing a one-character string succeeds only for a digit, so letters,
                    // hyphens and spaces all end the current run.
                    bool result = int.TryParse(letters.ToString(), out num);

                    if (result == true)
                    {
                        resutStr += letters.ToString();
                    }
                    else
                    {
                        if (resutStr != "")
                        {
                            var maskedDigits = AccountUtils.GetTypeMaskAccountNoHyphen(resutStr);
                            // Each replacement builds on the previous result, so every run
                            // ends up masked in fullstr.
                            fullstr = fullstr.Replace(resutStr, maskedDigits);
                        }
                        // Reset on every non-digit, including consecutive separators, so an empty
                        // run is never passed to the masking call.
                        resutStr = "";
                    }
                }
                accountNo = fullstr.Trim();
            }
            else
            {
                accountNo = AccountUtils.GetTypeMaskAccount(Account.AccNo);
            }

            // A nickname, when set, replaces the type text for any account type, including the
            // card name below.
            if (!string.IsNullOrEmpty(Account.AccNickName))
            {
                accountType = Account.AccNickName;
            }
            else
            {
                string displayNameCard = "";
                // Picks the card name for the current language, passing the other language's name
                // as the fallback argument; the result replaces the type text only for credit
                // cards.
                if (PrinoMex.Current.Language == "th")
                    displayNameCard = Account.CardNameTH.GetValueOrDefault(Account.CardNameEN);
                else
                    displayNameCard = Account.CardNameEN.GetValueOrDefault(Account.CardNameTH);

                if (Account.AccType == AccountType.CreditCard && !string.IsNullOrEmpty(displayNameCard))
                {
                    accountType = displayNameCard;
                }
            }

            // The extra row defaults to empty, so types other than the loan groups write blank
            // extra labels.
            string extraLeftTitle = "";
            string extraRightTitle = "";
            string extraLeftAmount = "";
            string extraLeftCurrency = "";
            string extraRightAmount = "";
            string extraRightCurrency = "";

            // left/right balance / left bottom balance
            string leftTitle;
            string rightTitle;
            string leftAmount;
            string rightAmount;
            string leftCurrency;
            string rightCurrency;
            string leftBottomTitle;
            string rightBottomTitle;
            string leftBottomAmount;
            string rightBottomAmount;
            string leftBottomCurrency;
            string rightBottomCurrency;

            // Deposit-style accounts show the ledger balance on the left and the available balance
            // on the right. Each side shows the not-available text with no currency when its value
            // is missing or the account has an error. Otherwise it shows two decimals with group
            // separators in the current culture, for example 1234.5 as "1,234.50" under en-US, and
            // the account currency, or THB when that is empty.
            if (Account.AccType == AccountType.Saving || Account.AccType == AccountType.eSaving || Account.AccType == AccountType.Current ||
                Account.AccType == AccountType.Fixed || Account.AccType == AccountType.EWallet)
            {
                leftTitle = OverviewResources.detail_current_balance;
                rightTitle = OverviewResources.detail_available_balance;

                if (Account.LedgerBal.HasValue == false || Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                else
                {
                    leftAmount = string.Format("{0:N2}", Account.LedgerBal.Value);
                    leftCurrency = string.IsNullOrEmpty(Account.CurrencyCode) ? "THB" : Account.CurrencyCode;
                }

                if (Account.AvailBal.HasValue == false || Account.IsError())
                {
                    rightAmount = OverviewResources.overview_not_available;
                    rightCurrency = "";
                }
                else
                {
                    rightAmount = string.Format("{0:N2}", Account.AvailBal.Value);
                    rightCurrency = string.IsNullOrEmpty(Account.CurrencyCode) ? "THB" : Account.CurrencyCode;
                }

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }
            else if (Account.AccType == AccountType.MutualFund)
            {
                // DisplayDetailRobo, when set, replaces the portfolio title, and isShowDisplayLeft
                // decides whether any left title is shown.
                string title = OverviewResources.detail_portfolio_value;
                if (!string.IsNullOrEmpty(Account.DisplayDetailRobo))
                {
                    title = Account.DisplayDetailRobo;
                }
                leftTitle = Account.isShowDisplayLeft ? title : "";
                rightTitle = "";
                // string.Format turns a null AvailBal into an empty string, so a missing value
                // leaves the amount blank instead of showing not-available.
                leftAmount = string.Format("{0:N2}", Account.AvailBal);
                rightAmount = "";//value only show in NAV 0001 account
                // Forces the right currency label visible, which undoes an earlier hide by
                // SetTopVisible; its text is still empty.
                rightCurrencyLabel.IsVisible = true;
                leftCurrency = "";
                rightCurrency = "";

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }
            else if (Account.AccType == AccountType.PersonalLoan ||
                     Account.AccType == AccountType.HomeLoan ||
                     Account.AccType == AccountType.SmileCashLine2)
            {
                // Loans fill all three rows. Amounts are formatted first, then each field is
                // replaced by the not-available text (and loses its currency) when its source
                // value is missing or the account has an error.
                leftTitle = OverviewResources.detail_loan_limit;
                rightTitle = OverviewResources.detail_outstanding_principle;

                leftAmount = string.Format("{0:N2}", Account.LoanLimit);
                rightAmount = string.Format("{0:N2}", Account.OutstandingPrincipal);
                leftCurrency = "THB";
                rightCurrency = "THB";

                leftBottomTitle = OverviewResources.detail_payment_due_amount;
                rightBottomTitle = OverviewResources.detail_payment_due_date;
                leftBottomAmount = string.Format("{0:N2}", Account.TotalBalanceDue);
                // A null NextPaymentDate gives a null string, which the check below replaces. The
                // format is day, short month name and four-digit year in the current culture.
                rightBottomAmount = Account.NextPaymentDate?.ToString("dd MMM yyyy");
                leftBottomCurrency = "THB";
                rightBottomCurrency = "";

                if (Account.LoanLimit.HasValue == false || Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                if (Account.OutstandingPrincipal.HasValue == false || Account.IsError())
                {
                    rightAmount = OverviewResources.overview_not_available;
                    rightCurrency = "";
                }
                // Whether the second-row left amount is available depends on PayOff, while the
                // amount itself comes from TotalBalanceDue.
                if (Account.PayOff.HasValue == false || Account.IsError())
                {
                    leftBottomAmount = OverviewResources.overview_not_available;
                    leftBottomCurrency = "";
                }
                if (Account.NextPaymentDate.HasValue == false || Account.IsError())
                {
                    rightBottomAmount = OverviewResources.overview_not_available;
                }

                // move the middle container upward to bottom header
                AbsoluteLayout.SetLayoutBounds(bottomBalanceView, new Rectangle(20, 154 - 20, 1, 80));

                // extra balance container
                extraLeftTitle = OverviewResources.detail_total_payment_due_2;
                // Only the left side of the extra row is used here: PaySum in THB, or
                // not-available on a missing value or an error.
                extraRightTitle = "";
                extraLeftAmount = string.Format("{0:N2}", Account.PaySum);
                extraLeftCurrency = "THB";
                extraRightAmount = "";
                extraRightCurrency = "";

                if (Account.PaySum.HasValue == false || Account.IsError())
                {
                    extraLeftAmount = OverviewResources.overview_not_available;
                    extraLeftCurrency = "";
                }

                // Shows the third row that the constructor hid.
                extraBalanceView.IsVisible = true;
            }
            else if (Account.AccType == AccountType.CreditCard)
            {
                //relayout 
                if (Account != null && Account.AccType == AccountType.CreditCard)
                {
                    // The type label is re-added at width 0.8 from y 2, so the right 0.2 is free
                    // for the info icon placed at x 1.
                    Children.Remove(accountTypeLabel);
                    Children.Add(accountTypeLabel, new Rectangle(0, 2, 0.8, 40), AbsoluteLayoutFlags.WidthProportional);
                    accountActionDetailImage = new Image
                    {
                        HeightRequest = 22,
                        Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info_white.png"),
                        Margin = new Thickness(0, 0, 20, 0)
                    };
                    // A tap runs AccountActionDetail_Tapped, which finds the enclosing page and
                    // opens the credit card details.
                    var RegisterApplyPageTapped = new TapGestureRecognizer();
                    RegisterApplyPageTapped.Tapped += AccountActionDetail_Tapped;
                    accountActionDetailImage.GestureRecognizers.Add(RegisterApplyPageTapped);
                    Children.Add(accountActionDetailImage, new Rectangle(1, 10, 0.2, 23), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
                }

                leftTitle = OverviewResources.detail_available_credit_limit;
                rightTitle = OverviewResources.detail_bonus_points;
                // GetValueOrDefault shows missing values as 0.00 and 0 points rather than
                // not-available; only IsError switches these fields. N0 prints whole points with
                // group separators, for example 12345 as "12,345" under en-US.
                leftAmount = string.Format("{0:N2}", Account.AvailCreditLimit.GetValueOrDefault());
                rightAmount = string.Format("{0:N0}", Account.CardPoint.GetValueOrDefault());
                leftCurrency = "THB";
                rightCurrency = OverviewResources.detail_points;

                leftBottomTitle = OverviewResources.detail_total_balance_due;
                rightBottomTitle = OverviewResources.detail_due_date;
                leftBottomAmount = string.Format("{0:N2}", Account.CreditUse.GetValueOrDefault());
                rightBottomAmount = Account.DueDate?.ToString("dd MMM yyyy");
                leftBottomCurrency = "THB";
                rightBottomCurrency = "";

                if (Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    rightAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                    rightCurrency = "";

                    leftBottomAmount = OverviewResources.overview_not_available;
                    rightBottomAmount = OverviewResources.overview_not_available;
                    leftBottomCurrency = "";
                    rightBottomCurrency = "";
                }
                // TranslationY draws the divider 75 below its layout y of 75, so it appears at
                // 150.
                line.TranslationY = 75;
            }
            else if (Account.AccType == AccountType.iFinLoan ||
                     Account.AccType == AccountType.KPCLoan)
            {
                // iFinLoan and KPCLoan fill all three rows, with installment and revolving credit
                // lines instead of a single loan limit.
                leftTitle = OverviewResources.detail_installment_credit_line;
                rightTitle = OverviewResources.detail_outstanding_principle;

                leftAmount = string.Format("{0:N2}", Account.LoanLimit);
                rightAmount = string.Format("{0:N2}", Account.OutstandingPrincipal);
                leftCurrency = "THB";
                rightCurrency = "THB";

                leftBottomTitle = OverviewResources.detail_minimum_due_amount;
                rightBottomTitle = OverviewResources.detail_payment_due_date_ifin;
                leftBottomAmount = string.Format("{0:N2}", Account.TotalBalanceDue);
                rightBottomAmount = Account.DueDate?.ToString("dd MMM yyyy");
                leftBottomCurrency = "THB";
                rightBottomCurrency = "";

                if (Account.LoanLimit.HasValue == false || Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                if (Account.OutstandingPrincipal.HasValue == false || Account.IsError())
                {
                    rightAmount = OverviewResources.overview_not_available;
                    rightCurrency = "";
                }
                // An error shows not-available with no currency. When TotalBalanceDue is missing
                // without an error, the amount shows "0.00".
                if (Account.IsError())
                {
                    leftBottomAmount = OverviewResources.overview_not_available;
                    leftBottomCurrency = "";
                }
                else if (Account.TotalBalanceDue.HasValue == false)
                {
                    leftBottomAmount = "0.00";
                }
                if(Account.IsError())
                {
                    rightBottomAmount = OverviewResources.overview_not_available;
                }
                else if(Account.NextPaymentDate.HasValue == false)
                {
                    // The date cell keeps the formatted DueDate unless NextPaymentDate has no
                    // value; in that case it is blanked rather than marked not-available.
                    rightBottomAmount = "";
                }

                // move the middle container upward to bottom header
                AbsoluteLayout.SetLayoutBounds(bottomBalanceView, new Rectangle(20, 154 - 20, 1, 80));

                // extra balance container
                extraLeftTitle = OverviewResources.detail_revolving_credit_line;
                extraRightTitle = OverviewResources.detail_available_revolving_credit_line;
                // The extra row shows Reserve2 on the left and AvailBal on the right, each in THB
                // or as not-available.
                extraLeftAmount = string.Format("{0:N2}", Account.Reserve2);
                extraRightAmount = string.Format("{0:N2}", Account.AvailBal);
                extraLeftCurrency = "THB";
                extraRightCurrency = "THB";

                if (Account.Reserve2.HasValue == false || Account.IsError())
                {
                    extraLeftAmount = OverviewResources.overview_not_available;
                    extraLeftCurrency = "";
                }
                if (Account.AvailBal.HasValue == false || Account.IsError())
                {
                    extraRightAmount = OverviewResources.overview_not_available;
                    extraRightCurrency = "";
                }

                extraBalanceView.IsVisible = true;
            }
            else if (Account.AccType == AccountType.Securities)
            {
                // Securities values come from the bindable sums, not from Account, so this branch
                // redraws when SumMarketValue or SumRealizePL arrives.
                if (Account.IsError() || SumMarketValue.HasValue == false)
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                else
                {
                    leftAmount = string.Format("{0:N2}", SumMarketValue);
                    leftCurrency = "THB";
                }
                if (Account.IsError() || SumRealizePL.HasValue == false)
                {
                    rightAmount = OverviewResources.overview_not_available;
                }
                else
                {
                    rightAmount = string.Format("{0:N2}", SumRealizePL);
                }
                leftTitle = QUAVARIAResources.quavaria_total_value;
                rightTitle = QUAVARIAResources.quavaria_total_pl;
                // The profit and loss amount never carries a currency.
                rightCurrency = "";

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }
            else if (Account.AccType == AccountType.AutoLoan)
            {
                // The balance comes from AccountUtils.GetDisplayBalance and is formatted with the
                // invariant culture, so 1234.5 always shows as "1,234.50" whatever the device
                // language.
                decimal? balance = AccountUtils.GetDisplayBalance(Account);
                if (balance.HasValue == false || Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                else
                {
                    leftAmount = balance.Value.ToString("N2", CultureInfo.InvariantCulture);
                    leftCurrency = string.IsNullOrEmpty(Account.CurrencyCode) ? "THB" : Account.CurrencyCode;
                }

                leftTitle = BELNERIOResources.belnerio_outstanding_balance_head;
                rightTitle = "";
                rightAmount = "";
                rightCurrency = "";

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }
            else if (Account.AccType == AccountType.DSaving)
            {                
                // Sends an event through EvdemexEvent each time RefreshView runs for this type,
                // not once per page.
                PrinoMex.Current.EvdemexEvent("jadhai.overview", "Active page", "", "active Jad Hai acc overview page", DateTime.Now);
                leftTitle = OverviewResources.detail_current_balance;
                rightTitle = OverviewResources.detail_available_balance;
                //relayout 
                Children.Remove(accountTypeLabel);
                // The type label is re-added at width 0.8 from y -4, leaving the right fifth for
                // the button LoadDSavingApplyButton places at x 1 with width 0.2.
                Children.Add(accountTypeLabel, new Rectangle(0, -4, 0.8, 40), AbsoluteLayoutFlags.WidthProportional);
                if (Account.LedgerBal.HasValue == false || Account.IsError())
                {
                    leftAmount = OverviewResources.overview_not_available;
                    leftCurrency = "";
                }
                else
                {
                    leftAmount = string.Format("{0:N2}", Account.LedgerBal.Value);
                    leftCurrency = string.IsNullOrEmpty(Account.CurrencyCode) ? "THB" : Account.CurrencyCode;
                }

                if (Account.AvailBal.HasValue == false || Account.IsError())
                {
                    rightAmount = OverviewResources.overview_not_available;
                    rightCurrency = "";
                }
                else
                {
                    rightAmount = string.Format("{0:N2}", Account.AvailBal.Value);
                    rightCurrency = string.IsNullOrEmpty(Account.CurrencyCode) ? "THB" : Account.CurrencyCode;
                }

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }
            else
            {
                // Types with no branch of their own blank both balance rows.
                leftTitle = "";
                rightTitle = "";
                leftAmount = "";
                rightAmount = "";
                leftCurrency = "";
                rightCurrency = "";

                leftBottomTitle = "";
                rightBottomTitle = "";
                leftBottomAmount = "";
                rightBottomAmount = "";
                leftBottomCurrency = "";
                rightBottomCurrency = "";
            }

            // The default image source is fetched only while it is null, so later refreshes keep
            // the first one.
            if (accountImageDefault.Source == null)
            {
                accountImageDefault.Source = AccountUtils.GetBigAccountImage(Account, isDefaultImage: true, loadImageURL: false);
            }

            // Outside "sim" mode, credit cards get a bundled card image and a URL-loaded one, each
            // fetched only while its source is null.
            if (Account != null && Account.AccType == AccountType.CreditCard && PrinoMex.Current.Mode != "sim")
            {
                if (accountImage.Source == null)
                {
                    accountImage.Source = AccountUtils.GetBigAccountImage(Account, isDefaultImage: false, loadImageURL: false);
                }
                // Both images go in the default image's rectangle and draw above it; the URL
                // image, added last, covers the other two wherever it has content.
                Children.Add(accountImage, new Rectangle(20, 6, 75, 60));
                if (accountImageUri.Source == null)
                {
                    accountImageUri.Source = AccountUtils.GetBigAccountImage(Account, isDefaultImage: false, loadImageURL: true);
                }
                Children.Add(accountImageUri, new Rectangle(20, 6, 75, 60));
            }

            // All labels are written after the branches, so each refresh replaces the previous
            // texts; a null string, such as a missing due date, leaves the label empty.
            accountTypeLabel.Text = accountType;
            accountNoLabel.Text = accountNo;

            leftTitleLabel.Text = leftTitle;
            rightTitleLabel.Text = rightTitle;

            leftAmountLabel.Text = leftAmount;
            leftCurrencyLabel.Text = leftCurrency;
            rightAmountLabel.Text = rightAmount;
            rightCurrencyLabel.Text = rightCurrency;

            bottomLeftTitleLabel.Text = leftBottomTitle;
            bottomRightTitleLabel.Text = rightBottomTitle;

            bottomLeftAmountLabel.Text = leftBottomAmount;
            bottomLeftCurrencyLabel.Text = leftBottomCurrency;
            bottomRightAmountLabel.Text = rightBottomAmount;
            bottomRightCurrencyLabel.Text = rightBottomCurrency;

            extraLeftTitleLabel.Text = extraLeftTitle;
            extraRightTitleLabel.Text = extraRightTitle;

            extraLeftAmountLabel.Text = extraLeftAmount;
            extraLeftCurrencyLabel.Text = extraLeftCurrency;
            extraRightAmountLabel.Text = extraRightAmount;
            extraRightCurrencyLabel.Text = extraRightCurrency;

            // resize font if balance is too big
            int fontSizeThreshold;
            int largeFontSize;

            // The amount length limit and the font size depend on screen width and on whether the
            // enlarged font setting is on.
            if (DeviceInfo.Current.ScreenWidth < 375) // iPhone 5 family.
            {
                fontSizeThreshold = PrinoMex.Current.EnlargeFont ? 11 : 12;
                largeFontSize = 14;
            }
            else if (DeviceInfo.Current.ScreenWidth < 414) // iPhone X
            {
                fontSizeThreshold = PrinoMex.Current.EnlargeFont ? 10 : 13;
                largeFontSize = 17;
            }
            else // all other device.
            {
                fontSizeThreshold = PrinoMex.Current.EnlargeFont ? 12 : 13;
                largeFontSize = 19;
            }

            // Only the first-row amounts are measured, but all six amount labels get the new size.
            // For example, on a 414-wide screen without the enlarged font the limit is 13, so
            // "123,456,789.00" (14 characters) switches to size 19 while "12,345,678.90" (13) does
            // not.
            if (leftAmount.Length > fontSizeThreshold || rightAmount.Length > fontSizeThreshold)
            {
                leftAmountLabel.FontSize = largeFontSize;
                rightAmountLabel.FontSize = largeFontSize;

                bottomLeftAmountLabel.FontSize = largeFontSize;
                bottomRightAmountLabel.FontSize = largeFontSize;

                extraLeftAmountLabel.FontSize = largeFontSize;
                extraRightAmountLabel.FontSize = largeFontSize;
            }
        }

        /// <summary>
        /// Walks up the Parent chain to the nearest ContentPage and pushes the credit card detail
        /// page for the current Account onto it. When no page is found, the tap does nothing.
        /// </summary>
        async void AccountActionDetail_Tapped(object sender, EventArgs e)
        {
            ContentPage parentPage = null;

            Element pageCurrent = this.Parent;
            int maximumTries = 0;
            while (parentPage == null && pageCurrent != null)
            {
                if (pageCurrent != null)
                {
                    if (pageCurrent is ContentPage)
                    {
                        parentPage = pageCurrent as ContentPage;
                    }
                    else
                    {
                        pageCurrent = pageCurrent.Parent;
                    }
                }
                else
                {
                    pageCurrent = null;
                }
                // The counter grows once per step without a match, so at most 21 elements are
                // checked before the loop gives up.
                if (maximumTries >= 20)
                {
                    // reached limit.
                    break;
                }
                else
                {
                    maximumTries++;
                }
            }
            if (parentPage != null)
            {
                // Navigation goes through the page found in the parent chain rather than the app's
                // current page.
                await NavigationUtils.PushPageWithoutTabBar(parentPage, new CreditCardDetailPage(Account));
            }
        }

        /// <summary>
        /// Shows a waiting sign on the current page, checks the debit card circuit breaker, and
        /// opens the application page for this account's number when the check allows it.
        /// </summary>
        async void ApplyDebitcardAction_Tapped(object sender, EventArgs e)
        {
            Page currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);

            // The circuit breaker result is cached on PrinoMex.Current and fetched again only when
            // it is missing or marked as an error.
            if (PrinoMex.Current.DCardCircuitBreakers == null || PrinoMex.Current.DCardCircuitBreakers.IsError())
            {
                PrinoMex.Current.DCardCircuitBreakers = await PrinoMex.Current.Connection.GetDCardCircuitBreaker();
            }
            // The push happens only when CheckCircuitBreakerDCard returns false for the Apply_Card
            // menu on the current page.
            if (!PrinoMex.Current.Connection.CheckCircuitBreakerDCard(PrinoMex.Current.DCardCircuitBreakers, JHWDebitcardMenu.Apply_Card, currentPage, true))
            {
                // When JHWFlow is 3, a page view is posted before the push.
                if(PrinoMex.Current.JHWFlow == 3)
                {
                    PrinoMex.Current.PostPageViewJadhai("JHDebitApplyCardbotton", "JHApplyDebit_NewCust");
                }
                await NavigationUtils.PushPageWithoutTabBar(currentPage, new ApplyDebitCardPage(Account.AccNo));
            }

            // Removed after the push has been awaited, or at once when navigation was skipped.
            FullWaitingSign.RemoveWaitingSign(currentPage);
        }
        /// <summary>
        /// Asks the server whether the debit card button should be shown and, on a true result,
        /// adds a tappable register image at the header's right. A spinner marks the area while the
        /// call runs.
        /// </summary>
        private async Task LoadDSavingApplyButton()
        {
            if (_DSavingApplyLoading)
                return;
            _DSavingApplyLoading = true;

            var activityIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Color = (Color)Xamarin.Forms.Application.Current.Resources["SunflowerYellowColor"]
            };
            // Children changes are posted to the main thread, so the spinner is added
            // asynchronously, possibly after the network call has started.
            Device.BeginInvokeOnMainThread(() =>
            {
                Children.Add(activityIndicator, new Rectangle(0.95, 10, 0.1, 35), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
            });

            // Removal of the spinner is queued before the result is inspected, so it is removed on
            // success and on error alike.
            var checkHavingDbc = await PrinoMex.Current.Connection.CheckHaveDebitCard();
            Device.BeginInvokeOnMainThread(() =>
            {
                Children.Remove(activityIndicator);
            });


            // On an error nothing is added, and because the loading flag stays set, this method
            // does not retry the check.
            if (!checkHavingDbc.IsError())
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (checkHavingDbc.Result == true)
                    {
                        // The tappable image is built inside the main-thread callback because it
                        // is added to Children straight away.
                        DSavingDebitRegisterImage = new Image
                        {
                            Source = ImageSource.FromResource(JHWResources.register_debitcard_icon),
                            Margin = new Thickness(0, 0, 0, 0),
                            HeightRequest = 50
                        };

                        var RegisterOpenDSACPageTapped = new TapGestureRecognizer();
                        RegisterOpenDSACPageTapped.Tapped += ApplyDebitcardAction_Tapped;
                        RegisterOpenDSACPageTapped.NumberOfTapsRequired = 1;
                        DSavingDebitRegisterImage.GestureRecognizers.Add(RegisterOpenDSACPageTapped);

                        // Placed at the right edge, 0.2 wide and 50 high from y 10, in the space
                        // the DSaving branch of RefreshView frees by narrowing the type label.
                        Children.Add(DSavingDebitRegisterImage, new Rectangle(1, 10, 0.2, 50), AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

                        // The event is sent only when the button is added, after the image is
                        // already in the layout.
                        PrinoMex.Current.EvdemexEvent("jadhai.overview_no card", "Active page", "", "customer no card active Jad Hai acc overview page", DateTime.Now);
                    }
                });
            }
        }
    }
}
