/*
 * Lays out the account-opened success page in code as three stacked layers in one AbsoluteLayout.
 * The bottom layer holds a copy of the account details, then comes a white cover, and the top grid
 * shows the details frame, a save-image tap area and a Next button.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP
{
    public partial class ESigNewCusOpenAccountSuccessPage : ContentPage
    {
        private ESigNewCusOpenAccountSuccessPage _page;
        /// <summary>
        /// Stack of the covered copy of the account details.
        /// </summary>
        private StackLayout StackSaveAccount;
        private StackLayout StackStatusBar;
        /// <summary>
        /// Framed account-details box in the visible grid.
        /// </summary>
        private CustomFrame CFCalculateLoanInfo;
        /// <summary>
        /// Builds the page in code: an off-screen copy of the account details sits under a white
        /// cover box, so it can be captured as an image while only the main grid shows.
        /// </summary>
        private void InitializeComponent()
        {
            var rootLayout = new AbsoluteLayout();
            var saveAccountOuterScroll = new ScrollView();
            var saveAccountInnerScroll = new ScrollView();
            var saveAccountStack = new StackLayout();
            var statusBarStack = new StackLayout();
            var loanInfoFrame = new CustomFrame();

            _page = this;
            StackSaveAccount = saveAccountStack;
            StackStatusBar = statusBarStack;
            CFCalculateLoanInfo = loanInfoFrame;

            BindingContext = this;
            BackgroundColor = Color.White;
            rootLayout.BackgroundColor = Color.White;
            saveAccountOuterScroll.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            saveAccountOuterScroll.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.SizeProportional);
            saveAccountInnerScroll.SetValue(Grid.RowProperty, 2);
            saveAccountInnerScroll.SetValue(Grid.ColumnProperty, 0);
            saveAccountInnerScroll.SetValue(Frame.MarginProperty, new Thickness(0));
            saveAccountInnerScroll.SetValue(Frame.PaddingProperty, new Thickness(0));
            saveAccountStack.SetValue(Frame.MarginProperty, new Thickness(20,0,20,0));
            saveAccountStack.SetValue(Frame.PaddingProperty, new Thickness(0));
            saveAccountStack.Spacing = 0;
            saveAccountStack.BackgroundColor = Color.White;
            var topSpacer = new BoxView();
            topSpacer.SetValue(VisualElement.HeightRequestProperty, 80d);
            saveAccountStack.Children.Add(topSpacer);
            var savingsImage = new Image();
            savingsImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            savingsImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            savingsImage.Source = LoadImage("BrasaRex.Images.NDID.ndid_esavings.png");
            saveAccountStack.Children.Add(savingsImage);
            var savingsImageSpacer = new BoxView();
            savingsImageSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            saveAccountStack.Children.Add(savingsImageSpacer);
            var saveTitleLabel = new Label();
            saveTitleLabel.SetValue(Frame.MarginProperty, new Thickness(0,0,0,0));
            saveTitleLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            saveTitleLabel.Text = Translate("esig_new_openaccount_success");
            saveTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            saveAccountStack.Children.Add(saveTitleLabel);
            var saveTitleSpacer = new BoxView();
            saveTitleSpacer.SetValue(VisualElement.HeightRequestProperty, 10d);
            saveAccountStack.Children.Add(saveTitleSpacer);
            var openAccountDateLabel = new Label();
            openAccountDateLabel.SetValue(Frame.MarginProperty, new Thickness(0, 0, 0, 0));
            openAccountDateLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            openAccountDateLabel.SetBinding(Label.TextProperty, new Binding("OpenAccountDate"));
            openAccountDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            openAccountDateLabel.SetValue(VisualElement.AutomationIdProperty, "lbl_OpenAccountDate");
            saveAccountStack.Children.Add(openAccountDateLabel);
            var openAccountDateSpacer = new BoxView();
            openAccountDateSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            saveAccountStack.Children.Add(openAccountDateSpacer);
            var accountInfoStack = new StackLayout();
            accountInfoStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.StartAndExpand);
            accountInfoStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
            accountInfoStack.SetValue(Frame.MarginProperty, new Thickness(20, 20, 20, 20));

            var accountInfoGrid = new Grid();
            var infoTopRow = new RowDefinition();
            infoTopRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            accountInfoGrid.RowDefinitions.Add(infoTopRow);

            var infoBottomRow = new RowDefinition();
            infoBottomRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            accountInfoGrid.RowDefinitions.Add(infoBottomRow);

            var infoCaptionColumn = new ColumnDefinition();
            infoCaptionColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            accountInfoGrid.ColumnDefinitions.Add(infoCaptionColumn);

            var infoValueColumn = new ColumnDefinition();
            infoValueColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            accountInfoGrid.ColumnDefinitions.Add(infoValueColumn);

            var accountNameCaption = new CustomLabel();
            accountNameCaption.SetValue(Grid.RowProperty, 0);
            accountNameCaption.SetValue(Grid.ColumnProperty, 0);
            accountNameCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountNameCaption.Text = Translate("esig_new_accountname");
            accountNameCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            accountNameCaption.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountNameCaption);

            var accountNameValue = new CustomLabel();
            accountNameValue.SetValue(Grid.RowProperty, 0);
            accountNameValue.SetValue(Grid.ColumnProperty, 1);
            accountNameValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountNameValue.SetBinding(Label.TextProperty, new Binding("AccountName"));
            accountNameValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            accountNameValue.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountNameValue);

            var accountTypeCaption = new CustomLabel();
            accountTypeCaption.SetValue(Grid.RowProperty, 1);
            accountTypeCaption.SetValue(Grid.ColumnProperty, 0);
            accountTypeCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountTypeCaption.Text = Translate("esig_new_accounttype");
            accountTypeCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            accountTypeCaption.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountTypeCaption);

            var accountTypeValue = new CustomLabel();
            accountTypeValue.SetValue(Grid.RowProperty, 1);
            accountTypeValue.SetValue(Grid.ColumnProperty, 1);
            accountTypeValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountTypeValue.SetBinding(Label.TextProperty, new Binding("AccountType"));
            accountTypeValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            accountTypeValue.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountTypeValue);

            var accountNoCaption = new CustomLabel();
            accountNoCaption.SetValue(Grid.RowProperty, 2);
            accountNoCaption.SetValue(Grid.ColumnProperty, 0);
            accountNoCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountNoCaption.Text = Translate("esig_new_accountno");
            accountNoCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            accountNoCaption.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountNoCaption);

            var accountNoValue = new CustomLabel();
            accountNoValue.SetValue(Grid.RowProperty, 2);
            accountNoValue.SetValue(Grid.ColumnProperty, 1);
            accountNoValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            accountNoValue.SetBinding(Label.TextProperty, new Binding("AccountNo"));
            accountNoValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            accountNoValue.IsEllipsize = true;
            accountInfoGrid.Children.Add(accountNoValue);

            accountInfoStack.Children.Add(accountInfoGrid);
            saveAccountStack.Children.Add(accountInfoStack);
            var saveAccountBottomSpacer = new BoxView();
            saveAccountBottomSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            saveAccountStack.Children.Add(saveAccountBottomSpacer);
            saveAccountInnerScroll.Content = saveAccountStack;
            saveAccountOuterScroll.Content = saveAccountInnerScroll;
            rootLayout.Children.Add(saveAccountOuterScroll);

            var coverBox = new BoxView();
            coverBox.SetValue(BoxView.ColorProperty, Color.White);
            coverBox.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            coverBox.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.SizeProportional);
            rootLayout.Children.Add(coverBox);

            var mainGrid = new Grid();
            mainGrid.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
            mainGrid.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.SizeProportional);
            mainGrid.SetValue(Grid.RowSpacingProperty, 0d);
            mainGrid.SetValue(Grid.ColumnSpacingProperty, 0d);

            mainGrid.SetValue(Grid.MarginProperty, new Thickness(0));
            mainGrid.SetValue(Grid.PaddingProperty, new Thickness(0));

            var navigationRow = new RowDefinition();
            navigationRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            mainGrid.RowDefinitions.Add(navigationRow);

            var statusBarRow = new RowDefinition();
            statusBarRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            mainGrid.RowDefinitions.Add(statusBarRow);

            var contentRow = new RowDefinition();
            contentRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            mainGrid.RowDefinitions.Add(contentRow);

            var buttonRow = new RowDefinition();
            buttonRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            mainGrid.RowDefinitions.Add(buttonRow);

            var mainColumn = new ColumnDefinition();
            mainColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            mainGrid.ColumnDefinitions.Add(mainColumn);

            //create navigation bar

            var backNavigationBar = new SyrorelBackNavigationBar();
            backNavigationBar.SetValue(Grid.RowProperty, 0);
            backNavigationBar.Clicked += BackButton_Clicked;
            backNavigationBar.SetValue(VisualElement.IsVisibleProperty, false);
            backNavigationBar.SetValue(VisualElement.IsEnabledProperty, false);
            backNavigationBar.SetValue(Element.AutomationIdProperty, "btn_Back");
            mainGrid.Children.Add(backNavigationBar);

            var statusBarSpacer = new BoxView();
            statusBarSpacer.SetValue(Grid.RowProperty, 0);
            statusBarSpacer.SetValue(Grid.ColumnProperty, 0);
            var statusBarHeight = new OnPlatform<double>();
            statusBarHeight.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = 30d });
            statusBarHeight.Platforms.Add(new On { Platform = new List<string> { "Android", "Windows" }, Value = 30d });
            statusBarSpacer.SetValue(VisualElement.HeightRequestProperty, (double)statusBarHeight);
            mainGrid.Children.Add(statusBarSpacer);

            statusBarStack.SetValue(Grid.RowProperty, 1);
            statusBarStack.SetValue(StackLayout.SpacingProperty, 0d);

            mainGrid.Children.Add(statusBarStack);

            var contentScroll = new ScrollView();
            contentScroll.SetValue(Grid.RowProperty, 2);
            contentScroll.SetValue(Grid.ColumnProperty, 0);
            contentScroll.SetValue(Frame.MarginProperty, new Thickness(0));
            contentScroll.SetValue(Frame.PaddingProperty, new Thickness(0));

            var contentStack = new StackLayout();
            contentStack.SetValue(Frame.MarginProperty, new Thickness(20, 0, 20, 0));
            contentStack.SetValue(Frame.PaddingProperty, new Thickness(0));
            contentStack.SetValue(StackLayout.SpacingProperty, 0d);

            var contentTopSpacer = new BoxView();
            contentTopSpacer.SetValue(VisualElement.HeightRequestProperty, 40d);
            contentStack.Children.Add(contentTopSpacer);
            var successImage = new Image();
            successImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            successImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            successImage.Source = LoadImage("BrasaRex.Images.DigitalLending.ESignature.opene_saving_success.png");
            contentStack.Children.Add(successImage);
            var successImageSpacer = new BoxView();
            successImageSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            contentStack.Children.Add(successImageSpacer);
            var successTitleLabel = new Label();
            successTitleLabel.SetValue(Frame.MarginProperty, new Thickness(0, 0, 0, 0));
            successTitleLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            successTitleLabel.Text = Translate("esig_new_open_account_success");
            successTitleLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            contentStack.Children.Add(successTitleLabel);
            var successTitleSpacer = new BoxView();
            successTitleSpacer.SetValue(VisualElement.HeightRequestProperty, 10d);
            contentStack.Children.Add(successTitleSpacer);
            var successDetailsLabel = new Label();
            successDetailsLabel.SetValue(Frame.MarginProperty, new Thickness(0, 0, 0, 0));
            successDetailsLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
            successDetailsLabel.Text = Translate("esig_new_open_account_success_details");
            successDetailsLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Small");
            contentStack.Children.Add(successDetailsLabel);
            var successDetailsSpacer = new BoxView();
            successDetailsSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            contentStack.Children.Add(successDetailsSpacer);

            loanInfoFrame.SetValue(Grid.RowProperty, 0);
            loanInfoFrame.SetValue(Grid.ColumnProperty, 0);
            loanInfoFrame.OutlineWidth = 1d;
            loanInfoFrame.SetValue(CustomFrame.BorderRadiusProperty, 10);
            loanInfoFrame.SetValue(Frame.HasShadowProperty, false);
            loanInfoFrame.BackgroundColor = (Color)Application.Current.Resources["LineSeparatorColor"];
            loanInfoFrame.SetValue(Frame.MarginProperty, new Thickness(15, 20, 15, 0));
            var loanInfoStack = new StackLayout();
            loanInfoStack.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
            loanInfoStack.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);

            var loanInfoGrid = new Grid();
            var loanInfoTopRow = new RowDefinition();
            loanInfoTopRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            loanInfoGrid.RowDefinitions.Add(loanInfoTopRow);

            var loanInfoBottomRow = new RowDefinition();
            loanInfoBottomRow.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            loanInfoGrid.RowDefinitions.Add(loanInfoBottomRow);

            var loanInfoCaptionColumn = new ColumnDefinition();
            loanInfoCaptionColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
            loanInfoGrid.ColumnDefinitions.Add(loanInfoCaptionColumn);

            var loanInfoValueColumn = new ColumnDefinition();
            loanInfoValueColumn.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            loanInfoGrid.ColumnDefinitions.Add(loanInfoValueColumn);

            var loanAccountNameCaption = new CustomLabel();
            loanAccountNameCaption.SetValue(Grid.RowProperty, 0);
            loanAccountNameCaption.SetValue(Grid.ColumnProperty, 0);
            loanAccountNameCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            loanAccountNameCaption.Text = Translate("esig_new_accountname");
            loanAccountNameCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            loanAccountNameCaption.IsEllipsize = true;
            loanInfoGrid.Children.Add(loanAccountNameCaption);

            var loanAccountNameValue = new CustomLabel();
            loanAccountNameValue.SetValue(Grid.RowProperty, 0);
            loanAccountNameValue.SetValue(Grid.ColumnProperty, 1);
            loanAccountNameValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
            loanAccountNameValue.SetBinding(Label.TextProperty, new Binding("AccountName"));
            loanAccountNameValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanAccountNameValue.IsEllipsize = false;
            loanAccountNameValue.LineBreakMode = LineBreakMode.WordWrap;
            loanAccountNameValue.SetValue(VisualElement.AutomationIdProperty, "lbl_AccountName");
            loanInfoGrid.Children.Add(loanAccountNameValue);

            var loanAccountTypeCaption = new CustomLabel();
            loanAccountTypeCaption.SetValue(Grid.RowProperty, 1);
            loanAccountTypeCaption.SetValue(Grid.ColumnProperty, 0);
            loanAccountTypeCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            loanAccountTypeCaption.Text = Translate("esig_new_accounttype");
            loanAccountTypeCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            loanAccountTypeCaption.IsEllipsize = true;
            loanInfoGrid.Children.Add(loanAccountTypeCaption);

            var loanAccountTypeValue = new CustomLabel();
            loanAccountTypeValue.SetValue(Grid.RowProperty, 1);
            loanAccountTypeValue.SetValue(Grid.ColumnProperty, 1);
            loanAccountTypeValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
            loanAccountTypeValue.SetBinding(Label.TextProperty, new Binding("AccountType"));
            loanAccountTypeValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanAccountTypeValue.IsEllipsize = true;
            loanAccountTypeValue.SetValue(VisualElement.AutomationIdProperty, "lbl_AccountType");
            loanInfoGrid.Children.Add(loanAccountTypeValue);

            var loanAccountNoCaption = new CustomLabel();
            loanAccountNoCaption.SetValue(Grid.RowProperty, 2);
            loanAccountNoCaption.SetValue(Grid.ColumnProperty, 0);
            loanAccountNoCaption.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            loanAccountNoCaption.Text = Translate("esig_new_accountno");
            loanAccountNoCaption.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            loanAccountNoCaption.IsEllipsize = true;
            loanInfoGrid.Children.Add(loanAccountNoCaption);

            var loanAccountNoValue = new CustomLabel();
            loanAccountNoValue.SetValue(Grid.RowProperty, 2);
            loanAccountNoValue.SetValue(Grid.ColumnProperty, 1);
            loanAccountNoValue.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
            loanAccountNoValue.SetBinding(Label.TextProperty, new Binding("AccountNo"));
            loanAccountNoValue.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            loanAccountNoValue.IsEllipsize = true;
            loanAccountNoValue.SetValue(VisualElement.AutomationIdProperty, "lbl_AccountNo");
            loanInfoGrid.Children.Add(loanAccountNoValue);

            loanInfoStack.Children.Add(loanInfoGrid);
            loanInfoFrame.Content = loanInfoStack;
            contentStack.Children.Add(loanInfoFrame);

            var loanInfoSpacer = new BoxView();
            loanInfoSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            contentStack.Children.Add(loanInfoSpacer);
            var saveImageLayout = new AbsoluteLayout();
            var arrowImage = new Image();
            arrowImage.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(80, 0, -1, -1));
            arrowImage.Source = LoadImage("BrasaRex.Images.Common.arrow_down.png");
            saveImageLayout.Children.Add(arrowImage);

            var saveAccountLabel = new Label();
            saveAccountLabel.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
            saveAccountLabel.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.5, 0, -1, -1));
            saveAccountLabel.Text = Translate("esig_new_saveaccount");
            saveAccountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Navigation");
            saveAccountLabel.SetDynamicResource(Label.TextColorProperty, "ReddishGrayColor");
            saveImageLayout.Children.Add(saveAccountLabel);

            var saveImageTapArea = new BoxView();
            saveImageTapArea.SetValue(AbsoluteLayout.LayoutFlagsProperty, AbsoluteLayoutFlags.PositionProportional);
            saveImageTapArea.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0.5, 0, 200, 40));
            saveImageTapArea.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            saveImageTapArea.SetValue(VisualElement.OpacityProperty, 0.0);
            saveImageTapArea.SetValue(Element.AutomationIdProperty, "boxView_SaveImageAccount");
            TapGestureRecognizer tapGestureRecognizer2 = new TapGestureRecognizer();
            tapGestureRecognizer2.Tapped += SaveImageAccount_Tapped;
            saveImageTapArea.GestureRecognizers.Add(tapGestureRecognizer2);
            saveImageLayout.Children.Add(saveImageTapArea);

            contentStack.Children.Add(saveImageLayout);
            var saveImageSpacer = new BoxView();
            saveImageSpacer.SetValue(VisualElement.HeightRequestProperty, 20d);
            contentStack.Children.Add(saveImageSpacer);
            contentScroll.Content = contentStack;
            mainGrid.Children.Add(contentScroll);

            var nextButton = new Button();
            nextButton.SetValue(Grid.RowProperty, 3);
            nextButton.SetValue(Grid.ColumnProperty, 0);
            nextButton.Text = Translate("esig_upload_document_titlebar");
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            nextButton.SetValue(VisualElement.IsEnabledProperty, true);
            nextButton.Clicked += NextButton_OnClicked;
            nextButton.SetValue(Element.AutomationIdProperty, "btn_Next");
            mainGrid.Children.Add(nextButton);

            rootLayout.Children.Add(mainGrid);

            Content = rootLayout;
        }

        private static string Translate(string key)
        {
            // Resolves the localized string for the key from IFinResources, with no XAML service
            // provider.
            var extension = new TranslateExtension { ClassName = "IFinResources", Text = key };
            return (string)extension.ProvideValue(null);
        }

        /// <summary>
        /// Loads the image named by the resource path through ImageResourceExtension.
        /// </summary>
        private static ImageSource LoadImage(string source)
        {
            var extension = new ImageResourceExtension { Source = source };
            return (ImageSource)extension.ProvideValue(null);
        }
    }
}
