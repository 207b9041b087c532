/*
 * Builds the credit card register detail page in code: a back bar, a title, and a scrolling form.
 * The form holds name entries, gender and marital-status choices, phone and e-mail entries, and a
 * bill-by-e-mail checkbox. A busy indicator and a Next button sit in the bottom bar. Static
 * helpers give each label, field pair, choice grid, radio image and divider the same margins and
 * styles, with every text translated from the page's resource class. The radio and checkbox images
 * take their Source from BindingContext properties. Taps on a choice's label and on its image go
 * to the same handler of the class.
 */
using Newtonsoft.Json;
using BrasaRex.Helpers;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage1_New : ContentPage
    {
        /// <summary>
        /// Starts hidden, under the rectangle image that shares its checkbox cell.
        /// </summary>
        private Image Checkboxtoggle;
        private Label EmailLabel;
        /// <summary>
        /// This is the divider below the checkbox area; the e-mail entry's own line is turned off.
        /// </summary>
        private BoxView EmailLineColor;
        private Label MobileLabel;
        /// <summary>
        /// Divider between the single and married options, spanning both columns of the status
        /// grid.
        /// </summary>
        private BoxView RadioButtonLineColor0;
        /// <summary>
        /// Closes the marital-status block, placed in the form stack below the status grid.
        /// </summary>
        private BoxView RadioButtonLineColor1;
        /// <summary>
        /// Closes the gender block, placed in the form stack below the gender grid rather than
        /// inside it.
        /// </summary>
        private BoxView RadioFemaleButtonLineColor;
        /// <summary>
        /// Divider between the male and female rows, in row 3 of the gender grid.
        /// </summary>
        private BoxView RadioMaleButtonLineColor;
        private Label StatusCoupleLabel;
        private Label StatusGenderFemaleLabel;
        private Label StatusGenderLabel;
        private Label StatusGenderMaleLabel;
        private Label StatusMarriedLabel;
        private Label StatusSingleLabel;
        private Label lblFname;
        private Label lblLname;
        private SyrorelBackNavigationBar BackNavigationBar;
        private Grid CheckboxView;
        /// <summary>
        /// Has no underline, and its TextChanged event runs SetToDefault on every edit.
        /// </summary>
        private SyrorelEntryLineColor EntryEmail;
        private SyrorelEntryLineColor EntryFname;
        private SyrorelEntryLineColor EntryLname;
        /// <summary>
        /// Limited to 10 characters, with a numeric keyboard and FilterData set to 1.
        /// </summary>
        private SyrorelEntryLineColor EntryPhoneNumber;
        private Button NextButton;
        private Label ReceiveEmailLabel;
        private ScrollView ScrollViewList;
        private Label SubTitleLabel;
        private Label TitleLabel;
        /// <summary>
        /// Builds the page in code. Root rows: 0 back bar, 1 title, 2 scrolling form, 3 empty star
        /// filler, 4 bottom bar. The busy indicator and the Next button grid share row 4, and the
        /// button grid is added last, so it is drawn on top.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Navigation bar
            BackNavigationBar = new SyrorelBackNavigationBar
            {
                Text = Translate("back"),
                Margin = new Thickness(0, 0, 0, 0),
                IsVisible = true
            };
            BackNavigationBar.Clicked += BackButton_Clicked;
            Grid.SetRow(BackNavigationBar, 0);
            Grid.SetColumn(BackNavigationBar, 0);
            rootGrid.Children.Add(BackNavigationBar);

            // Title
            TitleLabel = new Label
            {
                Text = Translate("registerdetail_page1_main_title"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(18, 0, 0, 0)
            };
            TitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            Grid.SetRow(TitleLabel, 1);
            Grid.SetColumn(TitleLabel, 0);
            rootGrid.Children.Add(TitleLabel);

            // Scrollable form
            ScrollViewList = new ScrollView
            {
                Margin = new Thickness(0, 20, 0, 0)
            };
            Grid.SetRow(ScrollViewList, 2);
            Grid.SetColumn(ScrollViewList, 0);

            var formStack = new StackLayout();

            SubTitleLabel = new Label
            {
                Text = Translate("registerdetail_page1_subtitle"),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 15, 0, 0),
                TextColor = Color.FromHex("#6F5F5E")
            };
            SubTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            formStack.Children.Add(SubTitleLabel);

            // First name
            lblFname = CreateFieldLabel("registerdetail_page5_name_en");
            EntryFname = new SyrorelEntryLineColor();
            EntryFname.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 40);
            formStack.Children.Add(CreateFieldGrid(lblFname, EntryFname));

            // Last name
            lblLname = CreateFieldLabel("registerdetail_page5_surname_en");
            EntryLname = new SyrorelEntryLineColor();
            EntryLname.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 40);
            formStack.Children.Add(CreateFieldGrid(lblLname, EntryLname));

            // Gender
            var genderGrid = CreateChoiceGrid();

            StatusGenderLabel = CreateHeadingLabel("confirmprofile_gender");
            genderGrid.Children.Add(StatusGenderLabel);

            StatusGenderMaleLabel = CreateOptionLabel("registerdetail_page5_gender_male", 2, GenderMale_Tapped);
            genderGrid.Children.Add(StatusGenderMaleLabel);
            genderGrid.Children.Add(CreateRadioImage("imgMale", 2, GenderMale_Tapped));

            RadioMaleButtonLineColor = CreateLine();
            Grid.SetRow(RadioMaleButtonLineColor, 3);
            Grid.SetColumnSpan(RadioMaleButtonLineColor, 2);
            Grid.SetColumn(RadioMaleButtonLineColor, 0);
            genderGrid.Children.Add(RadioMaleButtonLineColor);

            StatusGenderFemaleLabel = CreateOptionLabel("registerdetail_page5_gender_female", 5, GenderFemale_Tapped);
            genderGrid.Children.Add(StatusGenderFemaleLabel);
            genderGrid.Children.Add(CreateRadioImage("imgFemale", 5, GenderFemale_Tapped));

            formStack.Children.Add(genderGrid);

            RadioFemaleButtonLineColor = CreateLine();
            formStack.Children.Add(RadioFemaleButtonLineColor);

            // Marital status
            var statusGrid = CreateChoiceGrid();

            StatusCoupleLabel = CreateHeadingLabel("registerdetail_page1_status_couple");
            statusGrid.Children.Add(StatusCoupleLabel);

            StatusSingleLabel = CreateOptionLabel("registerdetail_page1_status_single", 2, LabelUpper0_Tapped);
            statusGrid.Children.Add(StatusSingleLabel);
            statusGrid.Children.Add(CreateRadioImage("imgYes0", 2, LabelUpper0_Tapped));

            RadioButtonLineColor0 = CreateLine();
            Grid.SetRow(RadioButtonLineColor0, 3);
            Grid.SetColumnSpan(RadioButtonLineColor0, 2);
            Grid.SetColumn(RadioButtonLineColor0, 0);
            statusGrid.Children.Add(RadioButtonLineColor0);

            StatusMarriedLabel = CreateOptionLabel("registerdetail_page1_status_married", 5, LabelLower0_Tapped);
            statusGrid.Children.Add(StatusMarriedLabel);
            statusGrid.Children.Add(CreateRadioImage("imgNo0", 5, LabelLower0_Tapped));

            formStack.Children.Add(statusGrid);

            RadioButtonLineColor1 = CreateLine();
            formStack.Children.Add(RadioButtonLineColor1);

            // Mobile phone number
            MobileLabel = CreateFieldLabel("registerdetail_page1_mobile_phone_number");
            EntryPhoneNumber = new SyrorelEntryLineColor();
            EntryPhoneNumber.SetValue(SyrorelEntryLineColor.MaxLengthProperty, 10);
            EntryPhoneNumber.SetValue(SyrorelEntryLineColor.FilterDataProperty, 1);
            EntryPhoneNumber.EntryKeyborad = Keyboard.Numeric;
            formStack.Children.Add(CreateFieldGrid(MobileLabel, EntryPhoneNumber));

            // E-mail
            EmailLabel = CreateFieldLabel("registerdetail_page1_email");
            EntryEmail = new SyrorelEntryLineColor();
            EntryEmail.TextChanged += SetToDefault;
            EntryEmail.SetValue(SyrorelEntryLineColor.IsVisibleLineProperty, false);
            formStack.Children.Add(CreateFieldGrid(EmailLabel, EntryEmail));

            // Receive bill by e-mail
            CheckboxView = new Grid();
            CheckboxView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CheckboxView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CheckboxView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CheckboxView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            CheckboxView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var topSpacer = new BoxView
            {
                HeightRequest = 6,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(topSpacer, 0);
            Grid.SetColumnSpan(topSpacer, 2);
            CheckboxView.Children.Add(topSpacer);

            Checkboxtoggle = CreateCheckboxImage("check");
            Checkboxtoggle.IsVisible = false;
            CheckboxView.Children.Add(Checkboxtoggle);

            CheckboxView.Children.Add(CreateCheckboxImage("rectangle"));

            ReceiveEmailLabel = new Label
            {
                Text = Translate("registerdetail_page1_need_receive_bill_from_email"),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            ReceiveEmailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            Grid.SetRow(ReceiveEmailLabel, 1);
            Grid.SetColumn(ReceiveEmailLabel, 1);
            AddTap(ReceiveEmailLabel, Checkbox_Tapped);
            CheckboxView.Children.Add(ReceiveEmailLabel);

            var bottomSpacer = new BoxView
            {
                HeightRequest = 12,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(bottomSpacer, 2);
            Grid.SetColumnSpan(bottomSpacer, 2);
            CheckboxView.Children.Add(bottomSpacer);

            formStack.Children.Add(CheckboxView);

            EmailLineColor = CreateLine();
            formStack.Children.Add(EmailLineColor);

            formStack.Children.Add(new BoxView { HeightRequest = 80 });

            ScrollViewList.Content = formStack;
            rootGrid.Children.Add(ScrollViewList);

            // Busy indicator
            var indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = GetColor("YellowColor")
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsIndicatorRunning");
            Grid.SetRow(indicator, 4);
            Grid.SetColumn(indicator, 0);
            rootGrid.Children.Add(indicator);

            // Next button
            var buttonGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            buttonGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Grid.SetRow(buttonGrid, 4);
            Grid.SetColumn(buttonGrid, 0);

            NextButton = new Button
            {
                Text = Translate("next")
            };
            NextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            NextButton.Clicked += NextButton_Clicked;
            buttonGrid.Children.Add(NextButton);

            rootGrid.Children.Add(buttonGrid);

            Content = rootGrid;
        }

        /// <summary>
        /// Every visible string on the page goes through this and is looked up under
        /// DigitalLendingCreditCardResources. Each call builds a fresh extension, so no state
        /// carries between lookups.
        /// </summary>
        private static string Translate(string key)
        {
            var extension = new TranslateExtension
            {
                ClassName = "DigitalLendingCreditCardResources",
                Text = key
            };
            // No service provider is passed, so the translate extension must resolve the text from
            // ClassName and Text alone.
            return (string)extension.ProvideValue(null);
        }

        private static Color GetColor(string key)
        {
            // Throws if the key is missing from the application resources, and fails the cast if
            // the value there is not a Color.
            return (Color)Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call adds another recognizer. Calling it twice on one view would make a single tap
        /// raise the handler twice.
        /// </summary>
        private static void AddTap(View view, EventHandler handler)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// The top margin of 19 spaces the field label away from the control above it.
        /// </summary>
        private static Label CreateFieldLabel(string key)
        {
            // Grey, left-aligned field caption with a 20 left indent, the same indent as the
            // headings and dividers.
            var label = new Label
            {
                Text = Translate(key),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 19, 0, 0),
                TextColor = Color.FromHex("#999999")
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
            return label;
        }

        /// <summary>
        /// Stacks a caption over its entry. The grid's -5 top margin offsets the label's 19, so the
        /// caption starts 14 below the control above. The entry then sits 5 higher than its row,
        /// under the caption.
        /// </summary>
        private static Grid CreateFieldGrid(Label label, SyrorelEntryLineColor entry)
        {
            var grid = new Grid
            {
                Margin = new Thickness(0, -5, 0, 0)
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            Grid.SetRow(label, 0);
            Grid.SetColumn(label, 0);
            grid.Children.Add(label);

            // This replaces any margin the entry already had. The negative top margin pulls the
            // entry up toward its label.
            entry.Margin = new Thickness(19, -5, 0, 0);
            Grid.SetRow(entry, 1);
            Grid.SetColumn(entry, 0);
            grid.Children.Add(entry);

            return grid;
        }

        /// <summary>
        /// Two columns: the option text in the star column, and the radio image in the Auto column
        /// at its right.
        /// </summary>
        private static Grid CreateChoiceGrid()
        {
            var grid = new Grid
            {
                Margin = new Thickness(0, 5, 0, 0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Callers depend on this row layout: 0 heading, 2 first option, 3 divider, 4 spacer, 5
            // second option. Rows 2 and 5 are fixed at 61 so both options get the same tap height.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(61) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        private static Label CreateHeadingLabel(string key)
        {
            var label = new Label
            {
                Text = Translate(key),
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigation");
            // The heading always sits in row 0, column 0, above both options.
            Grid.SetRow(label, 0);
            return label;
        }

        /// <summary>
        /// The label and its radio image share the row and the handler, so a tap on either picks
        /// the same option.
        /// </summary>
        private static Label CreateOptionLabel(string key, int row, EventHandler tapped)
        {
            var label = new Label
            {
                Text = Translate(key),
                Margin = new Thickness(20, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 0);
            AddTap(label, tapped);
            return label;
        }

        /// <summary>
        /// Width 19 with a 20 margin on each side sets how wide the grid's Auto image column
        /// becomes.
        /// </summary>
        private static Image CreateRadioImage(string sourcePath, int row, EventHandler tapped)
        {
            var image = new Image
            {
                Margin = new Thickness(20, 0),
                WidthRequest = 19
            };
            // The path names a property on the page's BindingContext, so the radio image follows
            // whichever value that model exposes for it.
            image.SetBinding(Image.SourceProperty, sourcePath);
            Grid.SetRow(image, row);
            Grid.SetColumn(image, 1);
            AddTap(image, tapped);
            return image;
        }

        /// <summary>
        /// Unlike the other helpers this one is not static, because it wires the page's
        /// Checkbox_Tapped handler.
        /// </summary>
        private Image CreateCheckboxImage(string sourcePath)
        {
            var image = new Image
            {
                Margin = new Thickness(20, 0),
                HeightRequest = 25,
                WidthRequest = 23
            };
            image.SetBinding(Image.SourceProperty, sourcePath);
            // Both checkbox images use this cell, so they overlap, and the one added later is
            // drawn above the earlier.
            Grid.SetRow(image, 1);
            Grid.SetColumn(image, 0);
            AddTap(image, Checkbox_Tapped);
            return image;
        }

        /// <summary>
        /// A one-unit divider with the same 20 left indent as the labels. Its colour comes from the
        /// app resources through GetColor, so a missing key throws here.
        /// </summary>
        private static BoxView CreateLine()
        {
            return new BoxView
            {
                HeightRequest = 1,
                Color = GetColor("PinkishGrayColor"),
                Margin = new Thickness(20, 0, 0, 0)
            };
        }
    }
}
