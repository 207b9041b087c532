/*
 * Builds the transaction limit page in code, once for transfers and again in the same order for
 * bill payments. Each section gets a header, a subheader, a row with a read-only dropdown entry
 * and a hidden save image, and a hidden editor box with minus and plus images, a numeric entry and
 * fixed " 0 " and "2,000,000" labels. The constructor stores its arguments and resets the
 * expansion flags before InitializeComponent, then attaches tap, text, focus and unfocus events to
 * handlers on this page. The focus handler turns a typed amount into a whole number and shortens
 * the entry's allowed length from 12 to 7.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.New_User_Feature.ATM_PIN;
using BrasaRex.Views.Newsfeed;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        /// <summary>
        /// Field initializer, so the connection is read from PrinoMex.Current when the page object
        /// is created, not each time it is used.
        /// </summary>
        private SyrorelConnection connection = PrinoMex.Current.Connection;
        private bool OnAppear = true;

        /// <summary>
        /// Both flags start true for every new page instance; nothing in the constructor changes
        /// them.
        /// </summary>
        private bool DisplayTransferDuplicate = true;
        private bool DisplayBillpayDuplicate = true;

        /// <summary>
        /// All three arguments are optional and default to null, so the page can be opened with no
        /// arguments.
        /// </summary>
        public TransactionLimitMain(string page = null, string amoutShouldBeTransfer = null, string amoutShouldBeBillPay = null)
        {
            // The arguments are kept in members before InitializeComponent runs, so they are
            // already set when the XAML is loaded and bound.
            IntoPage = page;
            _AmoutShouldBeTransfer = amoutShouldBeTransfer;
            _AmoutShouldBeBillPay = amoutShouldBeBillPay;

            // Both editor sections start collapsed, which matches TransferBox and BillPayBox being
            // created with IsVisible false below.
            Backbutton = false;
            TransferExpanded = false;
            BillPayExpanded = false;

            // MainLayout is not assigned in this constructor; as a XAML-named element it is set by
            // InitializeComponent, so this call must come before any MainLayout.Children.Add
            // below.
            InitializeComponent();
            // Hides the NavigationPage bar for this page only.
            NavigationPage.SetHasNavigationBar(this, false);
            // Bindings in the XAML resolve against this page's own properties, such as Backbutton
            // and the Expanded flags.
            BindingContext = this;

            // Children are appended to MainLayout in call order, so this header is the first row
            // of the transfer section.
            var transferHL = new CustomLabel()
            {
                Text = TransactionLimitResources.content_transfer,
                Margin = new Thickness(20, 28 ,0 ,0),
                TextColor = (Color)Application.Current.Resources["BrownishGray40"],
                AutomationId = "lblHeaderTransfer",
            };
            // A dynamic resource keeps the label in step if the "Style-Label-MainBody" entry in
            // the resource dictionary is replaced later.
            transferHL.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            MainLayout.Children.Add(transferHL);

            var transferSub = new CustomLabel()
            {
                Text = TransactionLimitResources.subcontent_transfer,
                Margin = new Thickness(20, 28.5, 0, 0),
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblSubHeaderTransfer",
            };
            transferSub.SetDynamicResource(StyleProperty, "Style-Label-SubNavigation");
            MainLayout.Children.Add(transferSub);

            // Fixed 54-unit row in which the dropdown entry and the save image overlap.
            var transferAbsolute = new AbsoluteLayout() { HeightRequest = 54 };
            MainLayout.Children.Add(transferAbsolute);

            // Editing is turned off, so the entry works only as a tappable dropdown; taps reach
            // TransferEntry_Tapped through the recognizer below.
            TransferEntry = new SyrorelEntryLineColor()
            {
                IsEnableEntry = false,
                IsVisibleIcon = true,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png"),
                Margin = new Thickness(20, 0, 0, 0),
                AutomationId = "lblTransferAmount",
            };

            // This recognizer is kept in a field, unlike the save, minus and plus recognizers, so
            // it can still be reached after construction.
            transferTgr = new TapGestureRecognizer();
            TransferEntry.GestureRecognizers.Add(transferTgr);
            transferTgr.Tapped += TransferEntry_Tapped;

            // With SizeProportional the width and height of 1 mean the full row, while the
            // position 0,0 stays absolute.
            transferAbsolute.Children.Add(TransferEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);


            // A save image is created only for "th" and "en"; any other language gives
            // buttonTransferSave no new value and adds no save button to the row.
            if (PrinoMex.Current.Language == "th")
            {
                // Only the Thai branch sets HeightRequest 100 and WidthRequest 42; in both
                // branches the layout rectangle below sizes the image 100 by 42.
                buttonTransferSave = new Image()
                {
                    IsVisible = false,
                    Margin = new Thickness(0, 0, 21, 12),
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_buttonsave_th.png"),
                    HeightRequest = 100,
                    WidthRequest = 42,
                    AutomationId = "btnTransferSave"
                };
                // Both language branches attach the same SaveTransfer_Tapped handler; they differ
                // only in the image resource and size requests.
                TapGestureRecognizer tgrTransferSave = new TapGestureRecognizer();
                buttonTransferSave.GestureRecognizers.Add(tgrTransferSave);
                tgrTransferSave.Tapped += SaveTransfer_Tapped;

                // With PositionProportional, x 1 and y 0.5 place the image against the right edge
                // and centred vertically, while 100 by 42 is an absolute size.
                transferAbsolute.Children.Add(buttonTransferSave, new Rectangle(1, 0.5, 100, 42), AbsoluteLayoutFlags.PositionProportional);
            }
            else if (PrinoMex.Current.Language == "en")
            {
                buttonTransferSave = new Image()
                {
                    IsVisible = false,
                    Margin = new Thickness(0, 0, 21, 12),
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_buttonsave_en.png"),
                    AutomationId = "btnTransferSave"
                };
                TapGestureRecognizer tgrTransferSave = new TapGestureRecognizer();
                buttonTransferSave.GestureRecognizers.Add(tgrTransferSave);
                tgrTransferSave.Tapped += SaveTransfer_Tapped;

                transferAbsolute.Children.Add(buttonTransferSave, new Rectangle(1, 0.5, 100, 42), AbsoluteLayoutFlags.PositionProportional);
            }

            // The editor box starts hidden, so the minus, plus and amount entry inside it are not
            // visible until IsVisible is changed.
            TransferBox = new AbsoluteLayout()
            {
                IsVisible = false,
                BackgroundColor = (Color)Application.Current.Resources["BgTranLimitColor"],
                Margin = new Thickness(0, 0, 0, 0),
            };
            MainLayout.Children.Add(TransferBox);

            var stackMinustranfer = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, };
            // Proportional position 0.05, 0.35 puts the 40 by 40 minus holder near the left edge,
            // a little above the middle.
            TransferBox.Children.Add(stackMinustranfer, new Rectangle(0.05, 0.35, 40, 40), AbsoluteLayoutFlags.PositionProportional);

            //ปุ่มลบ
            Transferminus = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_num_picker_minus.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                AutomationId = "btnMinusTransfer",
            };
            // Taps on the minus image go to TransferMinus_Tapped.
            var tsfminus_tgr = new TapGestureRecognizer();
            Transferminus.GestureRecognizers.Add(tsfminus_tgr);
            tsfminus_tgr.Tapped += TransferMinus_Tapped;
            stackMinustranfer.Children.Add(Transferminus);

            var stackMinLimit = new StackLayout() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // Placed at 0.06, 0.7, just under the minus button, to show the lower bound.
            TransferBox.Children.Add(stackMinLimit, new Rectangle(0.06, 0.7, 23, 22), AbsoluteLayoutFlags.PositionProportional);

            //ค่าขั้นต่ำ
            var MinTransferlb = new Label()
            {
                Text = " 0 ",
                FontSize = 13,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            MinTransferlb.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
            stackMinLimit.Children.Add(MinTransferlb);

            // MaxLength 12 applies until the entry gains focus, when
            // TransferLimitEntry_EntryFocused lowers it to 7 if the entry already holds text.
            TransferLimitEntry = new EntryLineTransaction()
            {
                EntryKeyborad = Keyboard.Numeric,
                IsVisibleLine = true,
                IsEnableEntry = true,
                MaxLength = 12,
                FilterData = 1,
                Margin = new Thickness(0, 24, 0, 0),
                HeightRequestEntry = 60,
                IsVisibleIcon = false,
                ModeLineColor = ColorLineEntry.Yellow,

            };
            // The AutomationId is set on the inner text box, since that is the control UI tests
            // type into.
            TransferLimitEntry.txtBoxData.AutomationId = "txtAmountTransfer";
            // Text changes, gaining focus and losing focus each go to their own handler; the focus
            // handler is defined at the end of this class.
            TransferLimitEntry.TextChanged += TransferLimitEntry_TextChanged;
            TransferLimitEntry.EntryFocused += TransferLimitEntry_EntryFocused;
            TransferLimitEntry.Unfocused += TransferEntryData_Unfocused;

            // Font size and centring are set on the inner txtBoxData directly, because
            // EntryLineTransaction's initializer does not expose them.
            TransferLimitEntry.txtBoxData.FontSize = 28;
            TransferLimitEntry.txtBoxData.HorizontalTextAlignment = TextAlignment.Center;
            TransferBox.Children.Add(TransferLimitEntry, new Rectangle(0.43, 0, 250, 100), AbsoluteLayoutFlags.PositionProportional);

            var stackPlustranfer = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            // Mirrors the minus holder at 0.9 on the right side, also 35% down.
            TransferBox.Children.Add(stackPlustranfer, new Rectangle(0.9, 0.35, 40, 40), AbsoluteLayoutFlags.PositionProportional);

            //ปุ่มบวก
            Transferplus = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_num_picker_plus.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                AutomationId = "btnPlusTransfer",
            };
            // Taps on the plus image go to TransferPlus_Tapped.
            var tsfPlus_tgr = new TapGestureRecognizer();
            Transferplus.GestureRecognizers.Add(tsfPlus_tgr);
            tsfPlus_tgr.Tapped += TransferPlus_Tapped;
            stackPlustranfer.Children.Add(Transferplus);

            var stackSubMaxLimit = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 4, 0)
            };
            // Placed at 0.97, 0.7 under the plus button; the 4-unit right margin keeps the text
            // off the edge.
            TransferBox.Children.Add(stackSubMaxLimit, new Rectangle(0.97, 0.7, 69, 24), AbsoluteLayoutFlags.PositionProportional);

            //ค่าสูงสุด
            var MaxTransferlb = new Label()
            {
                Text = "2,000,000",
                FontSize = 13,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            MaxTransferlb.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
            stackSubMaxLimit.Children.Add(MaxTransferlb);

            /*----------------------Bill Pay--------------------*/

            var billPayHL = new CustomLabel()
            {
                Text = TransactionLimitResources.content_billpay,
                Margin = new Thickness(20, 28, 0, 0),
                TextColor = (Color)Application.Current.Resources["BrownishGray40"],
                AutomationId = "lblHeaderBillPay",
            };
            billPayHL.SetDynamicResource(StyleProperty, "Style-Label-MainBody");
            MainLayout.Children.Add(billPayHL);

            var billpaySub = new CustomLabel()
            {
                Text = TransactionLimitResources.subcontent_billpay,
                Margin = new Thickness(20, 28.5, 0, 0),
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                AutomationId = "lblSubHeaderBillPay",
            };
            billpaySub.SetDynamicResource(StyleProperty, "Style-Label-SubNavigation");
            MainLayout.Children.Add(billpaySub);

            // Same fixed 54-unit row as the transfer section, holding the bill pay dropdown and
            // its save image.
            var billPayAbsolute = new AbsoluteLayout() { HeightRequest = 54 };
            MainLayout.Children.Add(billPayAbsolute);

            BillPayEntry = new SyrorelEntryLineColor()
            {
                IsEnableEntry = false,
                IsVisibleIcon = true,
                IconImage = ImageSource.FromResource("BrasaRex.Images.Common.utility_dropdown.png"),
                Margin = new Thickness(20, 0, 0, 0),
                AutomationId = "lblBillPayAmount",
            };

            // Kept in a field like transferTgr; taps on the read-only bill pay entry go to
            // BillPayEntry_Tapped.
            BillPayTgr = new TapGestureRecognizer();
            BillPayEntry.GestureRecognizers.Add(BillPayTgr);
            BillPayTgr.Tapped += BillPayEntry_Tapped;

            billPayAbsolute.Children.Add(BillPayEntry, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);

            // Same language split as for transfers: a language other than "th" or "en" adds no
            // bill pay save button; here neither branch sets size requests.
            if (PrinoMex.Current.Language == "th")
            {
                buttonBillPaySave = new Image()
                {
                    IsVisible = false,
                    Margin = new Thickness(0, 0, 21, 12),
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_buttonsave_th.png"),
                    AutomationId = "btnBillPaySave"
                };
                var tgrBillPaySave = new TapGestureRecognizer();
                buttonBillPaySave.GestureRecognizers.Add(tgrBillPaySave);
                tgrBillPaySave.Tapped += SaveBillPay_Tapped;
                billPayAbsolute.Children.Add(buttonBillPaySave, new Rectangle(1, 0.5, 100, 42), AbsoluteLayoutFlags.PositionProportional);
            }
            else if (PrinoMex.Current.Language == "en")
            {
                buttonBillPaySave = new Image()
                {
                    IsVisible = false,
                    Margin = new Thickness(0, 0, 21, 12),
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_buttonsave_en.png"),
                    AutomationId = "btnBillPaySave"
                };
                var tgrBillPaySave = new TapGestureRecognizer();
                buttonBillPaySave.GestureRecognizers.Add(tgrBillPaySave);
                tgrBillPaySave.Tapped += SaveBillPay_Tapped;
                billPayAbsolute.Children.Add(buttonBillPaySave, new Rectangle(1, 0.5, 100, 42), AbsoluteLayoutFlags.PositionProportional);
            }

            // Starts hidden like TransferBox and shares its background colour resource.
            BillPayBox = new AbsoluteLayout()
            {
                IsVisible = false,
                BackgroundColor = (Color)Application.Current.Resources["BgTranLimitColor"],
                Margin = new Thickness(0, 0, 0, 0),
            };
            MainLayout.Children.Add(BillPayBox);

            var stackMinusBillPay = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, };
            BillPayBox.Children.Add(stackMinusBillPay, new Rectangle(0.05, 0.35, 40, 40), AbsoluteLayoutFlags.PositionProportional);

            //ปุ่มลบ
            BillPayminus = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_num_picker_minus.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                AutomationId = "btnMinusBillPay"
            };
            // Taps on the bill pay minus image go to BillPayminus_Tapped.
            var billPayminus_tgr = new TapGestureRecognizer();
            BillPayminus.GestureRecognizers.Add(billPayminus_tgr);
            billPayminus_tgr.Tapped += BillPayminus_Tapped;
            stackMinusBillPay.Children.Add(BillPayminus);

            var stackMaxBillPay = new StackLayout() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // This holder carries the " 0 " lower-bound label and sits at the same 0.06, 0.7
            // position as in the transfer box.
            BillPayBox.Children.Add(stackMaxBillPay, new Rectangle(0.06, 0.7, 23, 22), AbsoluteLayoutFlags.PositionProportional);

            //ค่าขั้นต่ำ
            var MinBillpaylb = new Label()
            {
                Text = " 0 ",
                FontSize = 13,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };
            MinBillpaylb.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
            stackMaxBillPay.Children.Add(MinBillpaylb);

            // Same numeric entry settings as TransferLimitEntry, including MaxLength 12 before
            // focus.
            BillPayLimitEntry = new EntryLineTransaction()
            {
                EntryKeyborad = Keyboard.Numeric,
                IsVisibleLine = true,
                IsEnableEntry = true,
                MaxLength = 12,
                FilterData = 1,
                Margin = new Thickness(0, 24, 0, 0),
                HeightRequestEntry = 60,
                IsVisibleIcon = false,
                ModeLineColor = ColorLineEntry.Yellow,
            };
            BillPayLimitEntry.txtBoxData.AutomationId = "txtAmountBillPay";
            // Bill pay text, focus and unfocus events go to their own handlers, not the transfer
            // ones.
            BillPayLimitEntry.TextChanged += BillPayLimitEntry_TextChanged;
            BillPayLimitEntry.EntryFocused += BillPayLimitEntry_EntryFocused;
            BillPayLimitEntry.Unfocused += BillPayLimitEntry_Unfocused;
            // Font and centring are applied to the inner text box, as for the transfer entry.
            BillPayLimitEntry.txtBoxData.FontSize = 28;
            BillPayLimitEntry.txtBoxData.HorizontalTextAlignment = TextAlignment.Center;
            BillPayBox.Children.Add(BillPayLimitEntry, new Rectangle(0.43, 0, 250, 100), AbsoluteLayoutFlags.PositionProportional);


            var stackPlusBillPay = new StackLayout() { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
            BillPayBox.Children.Add(stackPlusBillPay, new Rectangle(0.9, 0.35, 40, 40), AbsoluteLayoutFlags.PositionProportional);

            //ปุ่มบวก
            BillPayplus = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.KSE.kse_num_picker_plus.png"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                WidthRequest = 40,
                AutomationId = "btnPlusBillPay"
            };
            // Taps on the bill pay plus image go to BillPayplus_Tapped.
            var billPayplus_tgr = new TapGestureRecognizer();
            BillPayplus.GestureRecognizers.Add(billPayplus_tgr);
            billPayplus_tgr.Tapped += BillPayplus_Tapped;
            stackPlusBillPay.Children.Add(BillPayplus);

            var stackSubMaxLimitBp = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 4, 0)
            };
            // Same upper-bound position and size as the transfer box: 0.97, 0.7 with 69 by 24.
            BillPayBox.Children.Add(stackSubMaxLimitBp, new Rectangle(0.97, 0.7, 69, 24), AbsoluteLayoutFlags.PositionProportional);

            //ค่าสูงสุด
            var MaxBillpaylb = new Label()
            {
                Text = "2,000,000",
                FontSize = 13,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            MaxBillpaylb.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
            stackSubMaxLimitBp.Children.Add(MaxBillpaylb);
        }


        /// <summary>
        /// Runs when the transfer amount entry gains focus: it hides the over-limit display, sets
        /// BlockDigits, and if text is present rewrites it as a plain whole number before limiting
        /// its length.
        /// </summary>
        private void TransferLimitEntry_EntryFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The over-limit display is cleared on every focus, even when the entry is empty.
                DisaplayOverLimit = false;
                BlockDigits = true;

                // An empty or whitespace entry skips the rewrite, so MaxLength stays at 12.
                if (!string.IsNullOrWhiteSpace(TransferLimitEntry.Text))
                {
                    // With 0 the format string becomes "{0:0}", which rounds to a whole number
                    // with no group separators.
                    MaximumFractionDigits = 0;
                    // Convert.ToDecimal parses with the current culture and accepts thousands
                    // separators. For example, in an English culture "2,000,000" becomes 2000000
                    // and "1500.75" becomes "1501". Text that does not parse throws and ends up in
                    // the catch below.
                    TransferLimitEntry.Text = string.Format("{0:" + MaximumFractionDigits.ToString() + "}", Convert.ToDecimal(TransferLimitEntry.Text));
                    OnPropertyChanged("TransferLimitEntry.Text");
                    // The limit is lowered only after the rewrite. "2000000" has seven characters,
                    // so the largest amount shown on the page still fits.
                    TransferLimitEntry.MaxLength = 7;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the handler is shown in an error dialog over this page and is not
                // thrown further.
                ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
