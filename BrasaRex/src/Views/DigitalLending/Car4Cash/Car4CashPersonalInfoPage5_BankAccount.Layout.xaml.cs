/*
 * Builds the bank-account step of the form entirely in code as a five-row grid: back bar, status
 * area, header, a scrolling form in the star row, and a Next button pinned below it. The form
 * stacks a bank selector bound to SelectedBank, a hidden bank list, an account picker that starts
 * visible and a hidden numeric entry for another account, then two payment radio buttons. The
 * wired handlers drive selection and any later visibility changes; this code only sets the
 * starting states. Text, colors and images are fetched once through the static helpers, when each
 * control is created.
 */
using BrasaRex.Model;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashPersonalInfoPage5_BankAccount : ContentPage
    {
        /// <summary>
        /// Row of the bank list: the bank's circle logo and its name, bound to a BankEntity.
        /// </summary>
        private sealed class BankItemTemplate
        {
            public Car4CashPersonalInfoPage5_BankAccount root;

            /// <summary>
            /// DataTemplate calls this for each row it creates, and the bindings resolve against
            /// that row's item, reading its CircleImageSource and BankName.
            /// </summary>
            public object LoadDataTemplate()
            {
                var logo = new Image { WidthRequest = 30, HeightRequest = 30, VerticalOptions = LayoutOptions.Center };
                logo.SetBinding(Image.SourceProperty, "CircleImageSource");
                var name = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
                name.SetBinding(Label.TextProperty, "BankName");
                name.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Padding = new Thickness(20, 0, 20, 0),
                        Spacing = 15,
                        Children = { logo, name }
                    }
                };
            }
        }

        private SyrorelBackNavigationBar BackNavigationBar;
        private SyrorelEntryLineColor BankEntry;
        private ListView BankListView;
        private Label LblSubTitle3;
        private Button NextButton;
        private SyrorelRadioButton RSBymyself;
        private SyrorelRadioButton RSDeduction;
        private StackLayout STStatusBar;
        private ScrollView ScrollViewPage;
        private StackLayout dalviroAccount;
        private StackLayout dalviromethod;
        private StackLayout dataview;
        private SyrorelEntryLineColor entry_otherAccount;
        private StackLayout otherAccount;
        private SyrorelBindablePicker picker_dalviroAccount;
        /// <summary>
        /// The bank selector overlays three views in a 58-high AbsoluteLayout: the disabled
        /// BankEntry fills it, the logo sits at 20,14, and the name label starts 70 in. A tap on
        /// any of the three raises Bank_Tapped.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var mainGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Navigation bar
            BackNavigationBar = new SyrorelBackNavigationBar();
            Grid.SetRow(BackNavigationBar, 0);
            Grid.SetColumn(BackNavigationBar, 0);
            BackNavigationBar.Text = Translate("backbutton");
            mainGrid.Children.Add(BackNavigationBar);

            // Status bar
            STStatusBar = new StackLayout { Margin = new Thickness(10, 10, 10, 0) };
            Grid.SetRow(STStatusBar, 1);
            Grid.SetColumn(STStatusBar, 0);
            mainGrid.Children.Add(STStatusBar);

            // Header
            var headerLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_header"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 25, 20, 0),
                AutomationId = "lbl_baybankaccount_c4c"
            };
            Grid.SetRow(headerLabel, 2);
            Grid.SetColumn(headerLabel, 0);
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            mainGrid.Children.Add(headerLabel);

            // Scrollable content
            ScrollViewPage = new ScrollView();
            Grid.SetRow(ScrollViewPage, 3);
            Grid.SetColumn(ScrollViewPage, 0);

            dataview = new StackLayout { Margin = new Thickness(20, 20, 0, 0) };
            Grid.SetRow(dataview, 1);
            Grid.SetColumn(dataview, 0);

            var receiveSubHeaderLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_receive_subheader"),
                VerticalOptions = LayoutOptions.Center,
                TextColor = ResourceColor("BrownishGrayColor"),
                AutomationId = "lbl_baybankaccountinformation_c4c"
            };
            receiveSubHeaderLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            dataview.Children.Add(receiveSubHeaderLabel);

            var bankLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_bank_receive_credit"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0),
                TextColor = ResourceColor("WarmGrayColor"),
                AutomationId = "lbl_baybankaccountbank_c4c"
            };
            Grid.SetRow(bankLabel, 0);
            Grid.SetColumn(bankLabel, 0);
            bankLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            dataview.Children.Add(bankLabel);

            // Bank selector
            var bankLayout = new AbsoluteLayout { HeightRequest = 58 };

            BankEntry = new SyrorelEntryLineColor();
            AbsoluteLayout.SetLayoutBounds(BankEntry, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(BankEntry, AbsoluteLayoutFlags.SizeProportional);
            BankEntry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            BankEntry.SetValue(SyrorelEntryLineColor.HeightRequestEntryProperty, 57d);
            BankEntry.IconImage = ResourceImage("BrasaRex.Images.Common.utility_dropdown.png");
            var bankEntryTap = new TapGestureRecognizer();
            bankEntryTap.Tapped += Bank_Tapped;
            BankEntry.GestureRecognizers.Add(bankEntryTap);
            bankLayout.Children.Add(BankEntry);

            var bankImage = new CircleImage();
            AbsoluteLayout.SetLayoutBounds(bankImage, new Rectangle(20, 14, 30, 30));
            bankImage.SetBinding(Image.SourceProperty, "SelectedBank.CircleImageSource");
            var bankImageTap = new TapGestureRecognizer();
            bankImageTap.Tapped += Bank_Tapped;
            bankImage.GestureRecognizers.Add(bankImageTap);
            bankLayout.Children.Add(bankImage);

            var bankNameLabel = new CustomLabel
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(70, 0, 40, 0),
                IsEllipsize = true,
                AutomationId = "lst_baybankaccountbank_c4c"
            };
            AbsoluteLayout.SetLayoutBounds(bankNameLabel, new Rectangle(0, 0, 1, 57));
            AbsoluteLayout.SetLayoutFlags(bankNameLabel, AbsoluteLayoutFlags.WidthProportional);
            bankNameLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            bankNameLabel.SetBinding(Label.TextProperty, "SelectedBank.BankName");
            var bankNameTap = new TapGestureRecognizer();
            bankNameTap.Tapped += Bank_Tapped;
            bankNameLabel.GestureRecognizers.Add(bankNameTap);
            bankLayout.Children.Add(bankNameLabel);

            dataview.Children.Add(bankLayout);

            // Bank list
            BankListView = new ListView
            {
                IsVisible = false,
                HeightRequest = 175,
                RowHeight = 50,
                BackgroundColor = ResourceColor("WhiteGrayColor"),
                SeparatorVisibility = SeparatorVisibility.None
            };
            BankListView.ItemSelected += Bank_Selected;
            var bankItemTemplate = new BankItemTemplate { root = this };
            BankListView.ItemTemplate = new DataTemplate(bankItemTemplate.LoadDataTemplate);
            dataview.Children.Add(BankListView);

            // Own bank account
            dalviroAccount = new StackLayout { IsVisible = true };

            var dalviroAccountGrid = new Grid();
            dalviroAccountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dalviroAccountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dalviroAccountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var dalviroAccountLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_accountno_receive_credit"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = ResourceColor("WarmGrayColor"),
                Margin = new Thickness(0, 10, 0, 0),
                AutomationId = "lst_baybankaccountnumber_c4c"
            };
            Grid.SetRow(dalviroAccountLabel, 0);
            Grid.SetColumn(dalviroAccountLabel, 0);
            dalviroAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            dalviroAccountGrid.Children.Add(dalviroAccountLabel);

            picker_dalviroAccount = new SyrorelBindablePicker
            {
                Margin = new Thickness(0, -5, 0, 0),
                AutomationId = "lst_baybankaccountnumber_c4c"
            };
            Grid.SetRow(picker_dalviroAccount, 1);
            Grid.SetColumn(picker_dalviroAccount, 0);
            picker_dalviroAccount.SetValue(SyrorelBindablePicker.TitleProperty, "");
            picker_dalviroAccount.SetValue(SyrorelBindablePicker.IsAddPleaseSelectProperty, false);
            picker_dalviroAccount.IconImage = ResourceImage("BrasaRex.Images.DigitalLending.utilityDropDown.png");
            picker_dalviroAccount.Unfocused += picker_dalviroAccount_Unfocused;
            picker_dalviroAccount.SelectedIndexChanged += SelectAccount_SelectedIndexChanged;
            dalviroAccountGrid.Children.Add(picker_dalviroAccount);

            dalviroAccount.Children.Add(dalviroAccountGrid);
            dataview.Children.Add(dalviroAccount);

            // Other bank account
            otherAccount = new StackLayout { IsVisible = false };

            var otherAccountGrid = new Grid();
            otherAccountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            otherAccountGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            otherAccountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var otherAccountLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_accountno_receive_credit"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0),
                TextColor = ResourceColor("WarmGrayColor"),
                AutomationId = "lst_baybankaccountnumber_c4c"
            };
            Grid.SetRow(otherAccountLabel, 0);
            Grid.SetColumn(otherAccountLabel, 0);
            otherAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            otherAccountGrid.Children.Add(otherAccountLabel);

            entry_otherAccount = new SyrorelEntryLineColor
            {
                Margin = new Thickness(0, -5, 0, 0),
                AutomationId = "txt_baybankaccountnumber_c4c"
            };
            Grid.SetRow(entry_otherAccount, 1);
            Grid.SetColumn(entry_otherAccount, 0);
            entry_otherAccount.SetValue(SyrorelEntryLineColor.IsVisibleIconProperty, false);
            entry_otherAccount.EntryKeyborad = Keyboard.Numeric;
            entry_otherAccount.Unfocused += entry_otherAccount_Unfocused;
            entry_otherAccount.TextChanged += OtherAccount_TextChanged;
            otherAccountGrid.Children.Add(entry_otherAccount);

            otherAccount.Children.Add(otherAccountGrid);
            dataview.Children.Add(otherAccount);

            // Payment method
            dalviromethod = new StackLayout
            {
                IsVisible = true,
                Margin = new Thickness(0, 20, 0, 10)
            };

            var paymentMethodLabel = new Label
            {
                IsVisible = false,
                Text = Translate("car4cashpersonalinfopage5_bankaccount_paymentmethod"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 0),
                TextColor = ResourceColor("WarmGrayColor"),
                AutomationId = "lbl_baybankaccountpayment_c4c"
            };
            paymentMethodLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            dalviromethod.Children.Add(paymentMethodLabel);

            var paymentGrid = new Grid { Margin = new Thickness(0, 0, 0, 10) };
            paymentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            paymentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            LblSubTitle3 = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_payment_subheader"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = "lbl_baybankaccountselfpaymentinformation_c4c"
            };
            Grid.SetRow(LblSubTitle3, 0);
            Grid.SetColumn(LblSubTitle3, 0);
            Grid.SetColumnSpan(LblSubTitle3, 2);
            LblSubTitle3.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            paymentGrid.Children.Add(LblSubTitle3);

            RSBymyself = new SyrorelRadioButton
            {
                HorizontalOptions = LayoutOptions.Start,
                AutomationId = "rdo_baybankaccountselfpayment_c4c"
            };
            Grid.SetRow(RSBymyself, 1);
            Grid.SetColumn(RSBymyself, 0);
            RSBymyself.CheckChanged += RSBymyself_SelectChanged;
            paymentGrid.Children.Add(RSBymyself);

            var byMyselfLabel = new Label
            {
                Text = Translate("car4cashpersonalinfopage5_bankaccount_bymyself_radio"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(byMyselfLabel, 1);
            Grid.SetColumn(byMyselfLabel, 1);
            byMyselfLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            paymentGrid.Children.Add(byMyselfLabel);

            RSDeduction = new SyrorelRadioButton
            {
                Margin = new Thickness(0, -10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                AutomationId = "rdo_baybankaccountautodebit_c4c"
            };
            Grid.SetRow(RSDeduction, 2);
            Grid.SetColumn(RSDeduction, 0);
            RSDeduction.CheckChanged += RSDeduction_SelectChanged;
            paymentGrid.Children.Add(RSDeduction);

            var deductionLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                Text = Translate("car4cashpersonalinfopage5_bankaccount_deduction_radio"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(deductionLabel, 2);
            Grid.SetColumn(deductionLabel, 1);
            deductionLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            paymentGrid.Children.Add(deductionLabel);

            dalviromethod.Children.Add(paymentGrid);
            dataview.Children.Add(dalviromethod);

            ScrollViewPage.Content = dataview;
            mainGrid.Children.Add(ScrollViewPage);

            // Next button
            var buttonGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Grid.SetRow(buttonGrid, 4);
            Grid.SetColumn(buttonGrid, 0);
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            NextButton = new Button { Text = Translate("nextbutton") };
            NextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            NextButton.Clicked += NextButton_Clicked;
            buttonGrid.Children.Add(NextButton);

            mainGrid.Children.Add(buttonGrid);

            Content = mainGrid;
        }

        private static string Translate(string key)
        {
            // ProvideValue gets a null service provider.
            return (string)new TranslateExtension { ClassName = "Car4CashResources", Text = key }.ProvideValue(null);
        }

        private static Color ResourceColor(string key)
        {
            // Throws if the key is missing from application resources.
            return (Color)Application.Current.Resources[key];
        }

        private static ImageSource ResourceImage(string source)
        {
            return (ImageSource)new ImageResourceExtension { Source = source }.ProvideValue(null);
        }
    }
}
