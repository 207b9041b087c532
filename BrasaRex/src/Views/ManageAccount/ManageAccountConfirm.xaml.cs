/*
 * Builds a confirmation screen for one of two hold requests, on a card or on an account, and then
 * starts the OTP step for it. Each constructor takes its own confirmation entity and records the
 * page type. It turns the entity's fields into rows of the nested CustomGridListDetail grid and
 * appends a remark block under them. Missing fields are shown as blank and clear
 * CheckGetDataComplete, which the page exposes by making itself its BindingContext. The page type
 * set in the constructor later decides, in NextButton_Clicked, which OTP request is sent and which
 * callback goes to the OTP page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BrasaRex.DTO.ManageAccount;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.Views.ManageAccount.ManageAccountHelper;
using Image = Xamarin.Forms.Image;

namespace BrasaRex.Views.ManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageAccountConfirm : ContentPage
    {
        /// <summary>
        /// Set only by the two constructors; NextButton_Clicked reads it to choose both the OTP
        /// request and the callback object.
        /// </summary>
        PageType pageType;
        /// <summary>
        /// The constructors only ever set this to false, as soon as any displayed field is null or
        /// empty. The setter raises PropertyChanged under this exact name, so bindings against the
        /// page, whose BindingContext is itself, see the change.
        /// </summary>
        public bool CheckGetDataComplete
        {
            get => checkGetDataComplete;
            set
            {
                checkGetDataComplete = value;
                OnPropertyChanged("CheckGetDataComplete");
            }
        }
        /// <summary>
        /// Defaults to true, so a page counts as complete until a constructor finds a missing
        /// value.
        /// </summary>
        private bool checkGetDataComplete = true;

        /// <summary>
        /// Hold-card constructor. InitializeComponent must run before anything touches layoutMain,
        /// which comes from the XAML. When hlcConfirm is null, no detail rows are added and
        /// CheckGetDataComplete stays true, but the remark block below is still built.
        /// </summary>
        public ManageAccountConfirm(HLCConfirmEntity hlcConfirm)
        {
            pageType = PageType.HoldCard;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            ImageSource imgSource = ImageSource.FromResource("BrasaRex.Images.Common.transfer_dalviro.png");
            if (hlcConfirm != null)
            {
                string account;
                // Every field follows the same pattern. A non-empty value is shown, with numbers
                // masked first. A null or empty one becomes "" and marks the data incomplete, and
                // its row is still added.
                if (hlcConfirm.Account.AccName != null && hlcConfirm.Account.AccName != "")
                    account = hlcConfirm.Account.AccName;
                else
                {
                    account = "";
                    CheckGetDataComplete = false;
                }
                string accountType;
                // The raw account number is never displayed; the account row's detail line gets
                // whatever AccountUtils.GetTypeMaskAccount returns for it.
                if (hlcConfirm.Account.AccNo != null && hlcConfirm.Account.AccNo != "")
                    accountType = AccountUtils.GetTypeMaskAccount(hlcConfirm.Account.AccNo);
                else
                {
                    accountType = "";
                    CheckGetDataComplete = false;
                }
                ImageSource imgSourceHoldCard = ImageSource.FromResource("BrasaRex.Images.ManageAccount.HoldCardIcon.png");
                string txtCardNo;
                // The card number goes through ManageAccountHelper.GetCardNoByMaskSetting before
                // it reaches the card row.
                if (hlcConfirm.CardNo != null && hlcConfirm.CardNo != "")
                    txtCardNo = ManageAccountHelper.GetCardNoByMaskSetting(hlcConfirm.CardNo);
                else
                {
                    txtCardNo = "";
                    CheckGetDataComplete = false;
                }
                string refNo;
                if (hlcConfirm.RefNo != null && hlcConfirm.RefNo != "")
                    refNo = hlcConfirm.RefNo;
                else
                {
                    refNo = "";
                    CheckGetDataComplete = false;
                }
                ImageSource imgSourceRefNo = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png");

                string transDate;
                if (hlcConfirm.TransDate != null && hlcConfirm.TransDate != "")
                {
                    // DateTime.Now is the fallback. If the text does not match the exact pattern
                    // (eight date digits, a space, six time digits), TryParseExact returns false
                    // and the current time is displayed instead, while CheckGetDataComplete is
                    // left unchanged.
                    DateTime transDateConvert = DateTime.Now;
                    // Parsing uses en-AU format info with a fixed numeric pattern and
                    // DateTimeStyles.None, so surrounding whitespace makes the parse fail and
                    // triggers the fallback above.
                    if (DateTime.TryParseExact(hlcConfirm.TransDate, "yyyyMMdd HHmmss",
                        new CultureInfo("en-AU").DateTimeFormat, DateTimeStyles.None, out var dateTime))
                        transDateConvert = dateTime;
                    transDate = transDateConvert.ToDateTimeStringFormat(true, false, 0, false);
                }
                else
                {
                    transDate = "";
                    CheckGetDataComplete = false;
                }

                ImageSource imgSourceTransDate = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png");
                // Rows are added in display order: account, card, reference, date. Only the
                // account row passes a detail value, so only its grid gets a third row, for the
                // masked number. The last two arguments are the top and bottom margins: 14 for the
                // first row and 28 for the ones after it.
                layoutMain.Children.Add(new CustomGridListDetail(imgSource, ManageAccountResources.account,
                    "lblAccountTitle", account, "lblAccountName", accountType, "lblAccountNumber", 14, 0));
                layoutMain.Children.Add(new CustomGridListDetail(imgSourceHoldCard, ManageAccountResources.card_no,
                    "lblCardTitle", txtCardNo, "lblCardNumber", null, null, 28, 0));
                layoutMain.Children.Add(new CustomGridListDetail(imgSourceRefNo, ManageAccountResources.ref_no,
                    "lblReferenceNumberTitle", refNo, "lblReferenceNumber", null, null, 28, 0));
                layoutMain.Children.Add(new CustomGridListDetail(imgSourceTransDate, ManageAccountResources.transaction_date,
                    "lblTransactionDateTitle", transDate, "lblTransactionDate", null, null, 28, 0));
            }

            // These casts require the resources to exist with exactly these types, Style and
            // Color; the same lookups are repeated in the hold-account constructor.
            var styleRemark = (Style) Application.Current.Resources["Style-Label-SubBody"];
            var marginRemark = new Thickness(20, 36, 20, 0);
            var standardColor = (Color) Application.Current.Resources["BrownishGreyTwo"];

            layoutMain.Children.Add(new Label
            {
                Text = ManageAccountResources.remark,
                Style = (Style) Application.Current.Resources["Style-Label-SubNavigationMedium"],
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = marginRemark,
                AutomationId = "lblRemarkTitle",
            });
            // Two-column grid for the hold-card remarks. Column 0 is auto-sized to the 7-unit
            // bullet plus its margins, and column 1 takes the remaining width for text. Rows 0 and
            // 1 are bulleted items, rows 2 and 3 are sub-items without bullets, and row 4 is the
            // closing note.
            Grid gridRemarkLists = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0, 0, 0, 0),
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto},

                },
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            var imgBullet = ImageSource.FromResource("BrasaRex.Images.ManageAccount.bullet.png");
            var margin = new Thickness(0, 1, 0, 0);
            // The bullet's top margin of 7, against the label's 1, moves the dot down from the top
            // of its row. VerticalOptions.Start keeps it beside the first line when the text
            // wraps.
            var marginBullet = new Thickness(0, 7, 10, 0);

            gridRemarkLists.Children.Add(new Image
                {Source = imgBullet, HeightRequest = 7, WidthRequest = 7, Margin = marginBullet, VerticalOptions = LayoutOptions.Start}, 0, 0);
            gridRemarkLists.Children.Add(new Label
            {
                Text = ManageAccountResources.remark_hold_card1,
                Style = styleRemark,
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = margin,
                AutomationId = "lblRemarkHoldCard1",
            }, 1, 0);

            gridRemarkLists.Children.Add(new Image
                {Source = imgBullet, HeightRequest = 7, WidthRequest = 7, Margin = marginBullet, VerticalOptions = LayoutOptions.Start}, 0, 1);
            gridRemarkLists.Children.Add(new Label
            {
                Text = ManageAccountResources.remark_hold_card2,
                Style = styleRemark,
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = margin,
                AutomationId = "lblRemarkHoldCard2"
            },1, 1);

            // The margin variable is reassigned before each group. The two sub-items get an
            // 18-unit left indent inside column 1, so they sit inward of the bulleted text above
            // them and have no bullet of their own.
            margin = new Thickness(18, 1, 0, 0);
            gridRemarkLists.Children.Add(new Label
            {
                Text = ManageAccountResources.remark_hold_card3Detail1,
                Style = styleRemark,
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = margin,
                AutomationId = "lblRemarkHoldCard2SubDetail1",
            }, 1, 2);
            gridRemarkLists.Children.Add(new Label
            {
                Text = ManageAccountResources.remark_hold_card3Detail2,
                Style = styleRemark,
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = margin,
                AutomationId = "lblRemarkHoldCard2SubDetail2",
            }, 1, 3);
            gridRemarkLists.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The note gets a 15-unit top gap and goes into column 1 of row 4, so it aligns with
            // the remark text rather than with the bullets.
            margin = new Thickness(0, 15, 0, 0);
            gridRemarkLists.Children.Add(new Label
            {
                Text = ManageAccountResources.note_hold_card,
                Style = styleRemark,
                TextColor = standardColor,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = margin,
                AutomationId = "lblNoteHoldCard",
            }, 1, 4);

            layoutMain.Children.Add(gridRemarkLists);
            // BindingContext is assigned last, after all the checks, so XAML bindings to
            // CheckGetDataComplete read the value computed above.
            BindingContext = this;
        }

        /// <summary>
        /// Hold-account constructor. hlaConfirm and its Account must be non-null, since their
        /// members are read directly. It has no card row, adds a header note, and builds its
        /// remarks with the local helper functions below.
        /// </summary>
        public ManageAccountConfirm(HLAConfirmEntity hlaConfirm)
        {
            pageType = PageType.HoldAccount;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Places a note in row 1 of the XAML header grid; the top margin of -10 draws it up
            // toward the row above.
            layoutHeader.Children.Add(new Label
            {
                Margin = new Thickness(20, -10, 20, 0),
                VerticalOptions = LayoutOptions.Start,
                Text = ManageAccountResources.header_note,
                Style = (Style) Application.Current.Resources["Style-Label-Small"],
                AutomationId = "lblHeaderNote",
                TextColor = (Color) Application.Current.Resources["BrownishGreyTwo"],
            }, 0, 1);
            Style styleRemark = (Style) Application.Current.Resources["Style-Label-SubBody"];
            Color standardColor = (Color) Application.Current.Resources["BrownishGreyTwo"];
            ImageSource imgSource = ImageSource.FromResource("BrasaRex.Images.Common.transfer_dalviro.png");
            string account;
            if (hlaConfirm.Account.AccName != null && hlaConfirm.Account.AccName != "")
                account = hlaConfirm.Account.AccName;
            else
            {
                account = "";
                CheckGetDataComplete = false;
            }
            string accountType;
            if (hlaConfirm.Account.AccNo != null && hlaConfirm.Account.AccNo != "")
                accountType = AccountUtils.GetTypeMaskAccount(hlaConfirm.Account.AccNo);
            else
            {
                accountType = "";
                CheckGetDataComplete = false;
            }

            string refNo;
            if (hlaConfirm.RefNo != null && hlaConfirm.RefNo != "")
                refNo = hlaConfirm.RefNo;
            else
            {
                refNo = "";
                CheckGetDataComplete = false;
            }
            ImageSource imgSourceRefNo = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png");

            string transDate;
            if (hlaConfirm.TransDate != null && hlaConfirm.TransDate != "")
            {
                DateTime transDateConvert = DateTime.Now;
                if (DateTime.TryParseExact(hlaConfirm.TransDate, "yyyyMMdd HHmmss",
                    new CultureInfo("en-AU").DateTimeFormat,
                    DateTimeStyles.None, out var resultDate))
                    transDateConvert = resultDate;
                transDate = transDateConvert.ToDateTimeStringFormat(true, false, 0, false);
            }
            else
            {
                transDate = "";
                CheckGetDataComplete = false;
            }

            ImageSource imgSourceTransDate = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png");
            
            // The top margins here are 21 for the account row and 23 for the reference row,
            // compared with 14 and 28 in the hold-card layout.
            layoutMain.Children.Add(new CustomGridListDetail(imgSource, ManageAccountResources.account,
                "lblAccountTitle", account, "lblAccountName", accountType, "lblAccountNumber", 21, 0));
            layoutMain.Children.Add(new CustomGridListDetail(imgSourceRefNo, ManageAccountResources.ref_no,
                "lblReferenceNumberTitle", refNo, "lblReferenceNumber", null, null, 23, 0));
            layoutMain.Children.Add(new CustomGridListDetail(imgSourceTransDate, ManageAccountResources.transaction_date,
                "lblTransactionDateTitle", transDate, "lblTransactionDate", null, null, 28, 0));

            // These aliases, together with imageBulletSource, are captured by the local functions
            // below. C# requires captured locals to be definitely assigned at each call of a local
            // function, so the AddRemark calls must stay after these assignments.
            var styleRemarkList1 = styleRemark;
            var colorRemarkList1 = standardColor;
            layoutMain.Children.Add(new Label
            {
                Text = ManageAccountResources.remark,
                Style = (Style) Application.Current.Resources["Style-Label-SubNavigationMedium"],
                TextColor = colorRemarkList1,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 36, 20, 0)
            });

            // Vertical stack of remark entries with no spacing; each entry is either a bulleted
            // grid or a plain indented label.
            StackLayout remarkLists = new StackLayout()
            {
                Spacing = 0,
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };


            ImageSource imageBulletSource = ImageSource.FromResource("BrasaRex.Images.ManageAccount.bullet.png");
            // Three indent levels come from left margins: 0, 14 and 28. Entries at the first two
            // levels get a bullet in a fixed 15-unit column, so their text starts 15 further in.
            // For example, level-2 text starts at 14 + 15 = 29, while level-3 lines have no bullet
            // and start at 28.
            Thickness lv2SpaceFirst = new Thickness(0, 0, 0, 0);
            remarkLists.Children.Add(AddRemarkListGrid(ManageAccountResources.remark_hold_account1, lv2SpaceFirst, "lblRemarkHoldAcc1"));
            remarkLists.Children.Add(AddRemarkListGrid(ManageAccountResources.remark_hold_account2, lv2SpaceFirst, "lblRemarkHoldAcc2"));
            Thickness lv2Space = new Thickness(14, 0, 0, 0);
            remarkLists.Children.Add(AddRemarkListGrid(ManageAccountResources.remark_hold_account2_1, lv2Space, "lblRemarkHoldAcc2_1"));
            remarkLists.Children.Add(AddRemarkListGrid(ManageAccountResources.remark_hold_account2_2, lv2Space, "lblRemarkHoldAcc2_2"));
            remarkLists.Children.Add(AddRemarkListGrid(ManageAccountResources.remark_hold_account2_3, lv2Space, "lblRemarkHoldAcc2_3"));
            Thickness lv3Space = new Thickness(28, 0, 0, 0);
            remarkLists.Children.Add(AddRemarkListText(ManageAccountResources.remark_hold_account2_3_1, lv3Space, "lblRemarkHoldAcc2_3_1"));
            remarkLists.Children.Add(AddRemarkListText(ManageAccountResources.remark_hold_account2_3_2, lv3Space, "lblRemarkHoldAcc2_3_2"));

            // Builds one bulleted entry: a single-row grid, indented by margin, with a fixed
            // 15-unit bullet column and a star text column. The label comes from AddRemarkListText
            // with a top margin of 1, so the automation id ends up on the label, not on the grid.
            View AddRemarkListGrid(string text, Thickness margin, string automationId)
            {
                Grid gridContainer = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Padding = new Thickness(0, 0, 0, 0),
                    Margin = margin,
                    RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition {Height = GridLength.Auto},
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition {Width = new GridLength(15, GridUnitType.Absolute)},
                        new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                    }
                };

                // The bullet's right margin of 8 plus its width of 7 exactly fill the 15-unit
                // column (7 + 8 = 15). The top margin of 6 drops the dot below the row's top edge.
                gridContainer.Children.Add(
                    new Image
                    {
                        Source = imageBulletSource,
                        Margin = new Thickness(0, 6, 8, 0),
                        HeightRequest = 7,
                        WidthRequest = 7,
                        VerticalOptions = LayoutOptions.Start
                    }, 0, 0);
                gridContainer.Children.Add(AddRemarkListText(text,
                    new Thickness(0, 1, 0, 0), automationId), 1, 0);

                return gridContainer;
            }
            // Creates one remark label with the shared style and colour. It is used directly for
            // level-3 lines and inside AddRemarkListGrid for bulleted ones.
            View AddRemarkListText(string text, Thickness margin, string automationId)
            {
                return new Label()
                {
                    Text = text,
                    Style = styleRemarkList1,
                    TextColor = colorRemarkList1,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = margin,
                    AutomationId = automationId
                };
            }
            layoutMain.Children.Add(remarkLists);
            BindingContext = this;
        }

        /// <summary>
        /// Pops a page only when the navigation stack holds at least one page; otherwise the tap
        /// does nothing.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            if (Navigation.NavigationStack.Count > 0)
                await Navigation.PopAsync();
        }

        /// <summary>
        /// Requests an OTP for the hold type chosen at construction. On success it pushes
        /// ConfirmOTPNewPage with the OTP reference number, the mobile number from the response and
        /// the matching callback object.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            // The waiting sign stays up across the awaited request and the push or error dialog,
            // and it is removed afterwards in both branches.
            FullWaitingSign.ShowWaitingSign(this);
            MngAccOTPEntity mngAccOTPEntity = null;
            ConfirmOTPCallbackNew confirmOTPCallback = null;
            // A pageType other than these two leaves both variables null, which leads to the error
            // branch below.
            if (pageType == PageType.HoldAccount)
            {
                mngAccOTPEntity = await PrinoMex.Current.Connection.MngAccHoldAccountOTP();
                confirmOTPCallback = new HoldAccountOTPCallback();
            }
            else if (pageType == PageType.HoldCard)
            {
                mngAccOTPEntity = await PrinoMex.Current.Connection.MngAccHoldCardOTP();
                confirmOTPCallback = new HoldCardOTPCallback();
            }

            // A null entity and one whose IsError returns true both lead to the error dialog,
            // which receives the entity as is, null included.
            if (mngAccOTPEntity != null && !mngAccOTPEntity.IsError())
            {
                await Navigation.PushAsync(new ConfirmOTPNewPage(
                    StringResources.button_back, StringResources.OTPPage_header_page,
                    mngAccOTPEntity.OTPRefNo, confirmOTPCallback, SyrorelOTPBox.OTPFlow.Normal, null, mngAccOTPEntity.MobileNo,
                    false, false, false));
            }
            else
            {
                await ErrorUtils.ShowErrorDialog(this, mngAccOTPEntity);
            }
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Icon-plus-text row used for each confirmation detail. Column 0 holds a 30x30 icon
        /// spanning all rows; column 1 stacks the header, the value and an optional detail line.
        /// Its label styles are read from application resources once per instance, as the fields
        /// initialise.
        /// </summary>
        private class CustomGridListDetail : Grid
        { 
            private Image imgIcon;
            private Style LblHeaderData = (Style)Application.Current.Resources["Style-Label-Small"];
            private Style LblData = (Style)Application.Current.Resources["Style-Label-RoboSubBodyMedium"];
            private Style LblDetail = (Style)Application.Current.Resources["Style-Label-SubBody"];

            public CustomGridListDetail(ImageSource imgPath, string txtHeaderData, string txtIDHeaderData, string txtData, string txtIDData, string detail, string txtIDdetail, double marginTop = 15.0, double marginBotton = .0, bool circleIcon = false, Color? detailTextColor = null)
            {
                RowSpacing = 0;
                ColumnSpacing = 0;
                // The horizontal margins are fixed at 20; only the top and bottom margins come
                // from the caller.
                Margin = new Thickness(20, marginTop, 20, marginBotton);
                Padding = new Thickness(0, 0, 0, 0);
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The icon spans 2 rows for header and value, or 3 when a detail is given. The
                // third row definition is only added in the detail branch below, so these two must
                // change together.
                int rowDataSpan = detail != null ? 3 : 2;
                imgIcon = new Image
                {
                    Source = imgPath,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(0, 0, 20, 0),
                };

                // A bottom margin of -3 on both the header and value labels pulls the following
                // row slightly closer.
                var lblHeaderData = new Label
                {
                    Text = txtHeaderData.GetValueOrDefault("").Trim(),
                    Style = LblHeaderData,
                    TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"],
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, -3),
                    AutomationId = txtIDHeaderData,
                };

                var lblData = new Label
                {
                    Text = txtData.GetValueOrDefault("").Trim().GetValueOrDefault(" "),
                    Style = LblData,
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, -3),
                    AutomationId = txtIDData,
                };

                Children.Add(imgIcon, 0, 0);
                SetRowSpan(imgIcon, rowDataSpan);
                Children.Add(lblHeaderData, 1, 0);
                Children.Add(lblData, 1, 1);

                // Only null skips this branch. An empty string, such as the blank account type
                // when AccNo is missing, still adds the third row with empty text.
                if (detail != null)
                {
                    // detailTextColor is nullable so callers can omit it; when it is null, the
                    // same grey resource used for the header text is applied.
                    if (detailTextColor == null)
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"];
                    RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    var lblDetailDatas = new Label
                    {
                        Text = detail.Trim(),
                        Style = LblDetail,
                        TextColor = detailTextColor.Value,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(0, 0, 0, 0),
                        AutomationId = txtIDdetail,
                    };
                    Children.Add(lblDetailDatas, 1, 2);
                }
            }
        }
    }
}
