/*
 * Builds the transfer result page's visual tree in code as layers in one absolute layout: a
 * receipt layout, a white cover, a header band with gradients, a white card holding a scrolling
 * summary, a circular icon, save and share actions and a done button. InitializeComponent must run
 * before any field is read, because it creates the elements, registers their names and assigns the
 * fields. Localized text, colors, styles and embedded images all go through ProvideValue. Taps and
 * clicks go to SaveActionImage_Tapped, ShareActionImage_Tapped and DoneButton_Clicked.
 */
#pragma warning disable CS0108 // Member hides inherited member; missing new keyword
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.TravelCard
{
	public partial class CardApplyTransferResultPage : ContentPage
	{
        /// <summary>
        /// Added to the root first, so the full-size white BackgroundBox added after it covers it
        /// on screen.
        /// </summary>
        global::Xamarin.Forms.AbsoluteLayout ReceiptView;
        global::Xamarin.Forms.StackLayout ReceiptMainContent;
        global::Xamarin.Forms.Label ReceiptHeaderLabel;
        global::Xamarin.Forms.Label ReceiptTransactionDateLabel;
        global::Xamarin.Forms.Label lblCopy;
        global::Xamarin.Forms.Image headerBackgroundImage;
        global::Xamarin.Forms.Image serverBackgroundImage;
        /// <summary>
        /// Its bottom margin of 184 equals the height of the bottom-anchored MainAction, so the
        /// card ends where the action strip begins.
        /// </summary>
        global::BrasaRex.Views.Custom.CustomFrame MainFrame;
        global::Xamarin.Forms.StackLayout MainContent;
        global::Xamarin.Forms.Label HeaderLabel;
        global::Xamarin.Forms.Label TransactionDateLabel;
        /// <summary>
        /// Starts hidden. Rows 0 and 3 hold the labels and names, rows 1 and 4 the round 20-unit
        /// images and account numbers, and row 2 is a fixed 20-unit gap. Columns split the width
        /// 1:2.
        /// </summary>
        global::Xamarin.Forms.Grid FromToGrid;
        global::Xamarin.Forms.Label FromLabel;
        global::Xamarin.Forms.Label ToLabel;
        global::Xamarin.Forms.Image FromAccImage;
        global::Xamarin.Forms.Image ToAccImage;
        global::Xamarin.Forms.Label FromAccNameLabel;
        global::Xamarin.Forms.Label ToAccNameLabel;
        global::Xamarin.Forms.Label FromAccNoLabel;
        global::Xamarin.Forms.Label ToAccNoLabel;
        /// <summary>
        /// At 60 by 60, placed at y 87, it sits about 6.5 units inside the 73-unit white circle
        /// placed at y 80.
        /// </summary>
        global::Xamarin.Forms.Image MainImageTransaction;
        global::Xamarin.Forms.AbsoluteLayout MainAction;
        global::Xamarin.Forms.AbsoluteLayout SaveAction;
        global::Xamarin.Forms.Image SaveActionImage;
        global::Xamarin.Forms.Label SaveActionLabel;
        global::Xamarin.Forms.AbsoluteLayout ShareAction;
        global::Xamarin.Forms.Image ShareActionImage;
        global::Xamarin.Forms.Button DoneButton;

        /// <summary>
        /// Builds the page tree in code. Each named element is registered in the page's name scope
        /// and copied to its field, so name lookups and code-behind handlers see the same
        /// instances.
        /// </summary>
        private void InitializeComponent()
        {
            global::BrasaRex.Views.Custom.NativeImage ReceiptViewBackground = new global::BrasaRex.Views.Custom.NativeImage();
            global::BrasaRex.Views.Custom.NativeImage ReceiptViewLogo = new global::BrasaRex.Views.Custom.NativeImage();
            global::BrasaRex.TranslateExtension TranslateExtension = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label ReceiptHeaderLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Label ReceiptTransactionDateLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.StackLayout ReceiptMainContent = new global::Xamarin.Forms.StackLayout();
            global::BrasaRex.TranslateExtension TranslateExtension1 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension1 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label lblCopy = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.AbsoluteLayout ReceiptView = new global::Xamarin.Forms.AbsoluteLayout();
            global::Xamarin.Forms.BoxView BackgroundBox = new global::Xamarin.Forms.BoxView();
            global::Xamarin.Forms.Image headerBackgroundImage = new global::Xamarin.Forms.Image();
            global::Xamarin.Forms.Image serverBackgroundImage = new global::Xamarin.Forms.Image();
            global::Xamarin.Forms.BoxView BlurBG = new global::Xamarin.Forms.BoxView();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.Image coverGradientImage = new global::Xamarin.Forms.Image();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension1 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.Image AppBackgroundImage = new global::Xamarin.Forms.Image();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension2 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.Image receiptShadow = new global::Xamarin.Forms.Image();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension3 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.Image receiptFooter = new global::Xamarin.Forms.Image();
            global::BrasaRex.TranslateExtension TranslateExtension2 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension2 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label HeaderLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Label TransactionDateLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.ColumnDefinition ColumnDefinition = new global::Xamarin.Forms.ColumnDefinition();
            global::Xamarin.Forms.ColumnDefinition ColumnDefinition1 = new global::Xamarin.Forms.ColumnDefinition();
            global::Xamarin.Forms.RowDefinition RowDefinition = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.RowDefinition RowDefinition1 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.RowDefinition RowDefinition2 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.RowDefinition RowDefinition3 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.RowDefinition RowDefinition4 = new global::Xamarin.Forms.RowDefinition();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension3 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension4 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::BrasaRex.TranslateExtension TranslateExtension3 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Label FromLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension5 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension6 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::BrasaRex.TranslateExtension TranslateExtension4 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Label ToLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Image FromAccImage = new global::Xamarin.Forms.Image();
            global::Xamarin.Forms.Frame FromAccImageView = new global::Xamarin.Forms.Frame();
            global::Xamarin.Forms.Image ToAccImage = new global::Xamarin.Forms.Image();
            global::Xamarin.Forms.Frame ToAccImageView = new global::Xamarin.Forms.Frame();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension7 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label FromAccNameLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension8 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label ToAccNameLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension9 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension10 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label FromAccNoLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension11 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension12 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.Label ToAccNoLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.Grid FromToGrid = new global::Xamarin.Forms.Grid();
            global::Xamarin.Forms.Xaml.StaticResourceExtension StaticResourceExtension13 = new global::Xamarin.Forms.Xaml.StaticResourceExtension();
            global::Xamarin.Forms.BoxView LineSeparator = new global::Xamarin.Forms.BoxView();
            global::Xamarin.Forms.StackLayout MainContent = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.ScrollView mainScrollView = new global::Xamarin.Forms.ScrollView();
            global::BrasaRex.Views.Custom.CustomFrame MainFrame = new global::BrasaRex.Views.Custom.CustomFrame();
            global::Xamarin.Forms.BoxView MainImageBackground = new global::Xamarin.Forms.BoxView();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension4 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.Image MainImageTransaction = new global::Xamarin.Forms.Image();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension5 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.TapGestureRecognizer SaveActionGestureImage = new global::Xamarin.Forms.TapGestureRecognizer();
            global::Xamarin.Forms.Image SaveActionImage = new global::Xamarin.Forms.Image();
            global::BrasaRex.TranslateExtension TranslateExtension5 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Label SaveActionLabel = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.AbsoluteLayout SaveAction = new global::Xamarin.Forms.AbsoluteLayout();
            global::BrasaRex.ImageResourceExtension ImageResourceExtension6 = new global::BrasaRex.ImageResourceExtension();
            global::Xamarin.Forms.TapGestureRecognizer ShareGestureRecognizer = new global::Xamarin.Forms.TapGestureRecognizer();
            global::Xamarin.Forms.Image ShareActionImage = new global::Xamarin.Forms.Image();
            global::BrasaRex.TranslateExtension TranslateExtension6 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Label ShareOverlay = new global::Xamarin.Forms.Label();
            global::Xamarin.Forms.AbsoluteLayout ShareAction = new global::Xamarin.Forms.AbsoluteLayout();
            global::Xamarin.Forms.StackLayout ActionLayout = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.StackLayout MessageLayout = new global::Xamarin.Forms.StackLayout();
            global::Xamarin.Forms.AbsoluteLayout MainAction = new global::Xamarin.Forms.AbsoluteLayout();
            global::BrasaRex.TranslateExtension TranslateExtension7 = new global::BrasaRex.TranslateExtension();
            global::Xamarin.Forms.Button DoneButton = new global::Xamarin.Forms.Button();
            global::Xamarin.Forms.AbsoluteLayout RootLayout = new global::Xamarin.Forms.AbsoluteLayout();
            CardApplyTransferResultPage rootPage = this;
            global::Xamarin.Forms.Internals.INameScope nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(rootPage);
            if (nameScope == null)
                nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(rootPage, nameScope);
            nameScope.RegisterName("ReceiptView", ReceiptView);
            if (ReceiptView.StyleId == null)
                ReceiptView.StyleId = "ReceiptView";
            nameScope.RegisterName("ReceiptMainContent", ReceiptMainContent);
            if (ReceiptMainContent.StyleId == null)
                ReceiptMainContent.StyleId = "ReceiptMainContent";
            nameScope.RegisterName("ReceiptHeaderLabel", ReceiptHeaderLabel);
            if (ReceiptHeaderLabel.StyleId == null)
                ReceiptHeaderLabel.StyleId = "ReceiptHeaderLabel";
            nameScope.RegisterName("ReceiptTransactionDateLabel", ReceiptTransactionDateLabel);
            if (ReceiptTransactionDateLabel.StyleId == null)
                ReceiptTransactionDateLabel.StyleId = "ReceiptTransactionDateLabel";
            nameScope.RegisterName("lblCopy", lblCopy);
            if (lblCopy.StyleId == null)
                lblCopy.StyleId = "lblCopy";
            nameScope.RegisterName("headerBackgroundImage", headerBackgroundImage);
            if (headerBackgroundImage.StyleId == null)
                headerBackgroundImage.StyleId = "headerBackgroundImage";
            nameScope.RegisterName("serverBackgroundImage", serverBackgroundImage);
            if (serverBackgroundImage.StyleId == null)
                serverBackgroundImage.StyleId = "serverBackgroundImage";
            nameScope.RegisterName("MainFrame", MainFrame);
            if (MainFrame.StyleId == null)
                MainFrame.StyleId = "MainFrame";
            nameScope.RegisterName("MainContent", MainContent);
            if (MainContent.StyleId == null)
                MainContent.StyleId = "MainContent";
            nameScope.RegisterName("HeaderLabel", HeaderLabel);
            if (HeaderLabel.StyleId == null)
                HeaderLabel.StyleId = "HeaderLabel";
            nameScope.RegisterName("TransactionDateLabel", TransactionDateLabel);
            if (TransactionDateLabel.StyleId == null)
                TransactionDateLabel.StyleId = "TransactionDateLabel";
            nameScope.RegisterName("FromToGrid", FromToGrid);
            if (FromToGrid.StyleId == null)
                FromToGrid.StyleId = "FromToGrid";
            nameScope.RegisterName("FromLabel", FromLabel);
            if (FromLabel.StyleId == null)
                FromLabel.StyleId = "FromLabel";
            nameScope.RegisterName("ToLabel", ToLabel);
            if (ToLabel.StyleId == null)
                ToLabel.StyleId = "ToLabel";
            nameScope.RegisterName("FromAccImage", FromAccImage);
            if (FromAccImage.StyleId == null)
                FromAccImage.StyleId = "FromAccImage";
            nameScope.RegisterName("ToAccImage", ToAccImage);
            if (ToAccImage.StyleId == null)
                ToAccImage.StyleId = "ToAccImage";
            nameScope.RegisterName("FromAccNameLabel", FromAccNameLabel);
            if (FromAccNameLabel.StyleId == null)
                FromAccNameLabel.StyleId = "FromAccNameLabel";
            nameScope.RegisterName("ToAccNameLabel", ToAccNameLabel);
            if (ToAccNameLabel.StyleId == null)
                ToAccNameLabel.StyleId = "ToAccNameLabel";
            nameScope.RegisterName("FromAccNoLabel", FromAccNoLabel);
            if (FromAccNoLabel.StyleId == null)
                FromAccNoLabel.StyleId = "FromAccNoLabel";
            nameScope.RegisterName("ToAccNoLabel", ToAccNoLabel);
            if (ToAccNoLabel.StyleId == null)
                ToAccNoLabel.StyleId = "ToAccNoLabel";
            nameScope.RegisterName("MainImageTransaction", MainImageTransaction);
            if (MainImageTransaction.StyleId == null)
                MainImageTransaction.StyleId = "MainImageTransaction";
            nameScope.RegisterName("MainAction", MainAction);
            if (MainAction.StyleId == null)
                MainAction.StyleId = "MainAction";
            nameScope.RegisterName("SaveAction", SaveAction);
            if (SaveAction.StyleId == null)
                SaveAction.StyleId = "SaveAction";
            nameScope.RegisterName("SaveActionImage", SaveActionImage);
            if (SaveActionImage.StyleId == null)
                SaveActionImage.StyleId = "SaveActionImage";
            nameScope.RegisterName("SaveActionLabel", SaveActionLabel);
            if (SaveActionLabel.StyleId == null)
                SaveActionLabel.StyleId = "SaveActionLabel";
            nameScope.RegisterName("ShareAction", ShareAction);
            if (ShareAction.StyleId == null)
                ShareAction.StyleId = "ShareAction";
            nameScope.RegisterName("ShareActionImage", ShareActionImage);
            if (ShareActionImage.StyleId == null)
                ShareActionImage.StyleId = "ShareActionImage";
            nameScope.RegisterName("DoneButton", DoneButton);
            if (DoneButton.StyleId == null)
                DoneButton.StyleId = "DoneButton";
            this.ReceiptView = ReceiptView;
            this.ReceiptMainContent = ReceiptMainContent;
            this.ReceiptHeaderLabel = ReceiptHeaderLabel;
            this.ReceiptTransactionDateLabel = ReceiptTransactionDateLabel;
            this.lblCopy = lblCopy;
            this.headerBackgroundImage = headerBackgroundImage;
            this.serverBackgroundImage = serverBackgroundImage;
            this.MainFrame = MainFrame;
            this.MainContent = MainContent;
            this.HeaderLabel = HeaderLabel;
            this.TransactionDateLabel = TransactionDateLabel;
            this.FromToGrid = FromToGrid;
            this.FromLabel = FromLabel;
            this.ToLabel = ToLabel;
            this.FromAccImage = FromAccImage;
            this.ToAccImage = ToAccImage;
            this.FromAccNameLabel = FromAccNameLabel;
            this.ToAccNameLabel = ToAccNameLabel;
            this.FromAccNoLabel = FromAccNoLabel;
            this.ToAccNoLabel = ToAccNoLabel;
            this.MainImageTransaction = MainImageTransaction;
            this.MainAction = MainAction;
            this.SaveAction = SaveAction;
            this.SaveActionImage = SaveActionImage;
            this.SaveActionLabel = SaveActionLabel;
            this.ShareAction = ShareAction;
            this.ShareActionImage = ShareActionImage;
            this.DoneButton = DoneButton;
            ReceiptView.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            ReceiptView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            ReceiptView.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            ReceiptViewBackground.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            ReceiptViewBackground.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            ReceiptViewBackground.SetValue(NativeImage.FileNameProperty, "receipt_bg_new.png");
            ReceiptViewBackground.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
            ReceiptView.Children.Add(ReceiptViewBackground);
            ReceiptMainContent.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
            ReceiptMainContent.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, -1.0));
            ReceiptMainContent.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            ReceiptViewLogo.SetValue(NativeImage.FileNameProperty, "receipt_logo.png");
            ReceiptViewLogo.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 80.0);
            ReceiptViewLogo.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 125.0);
            ReceiptViewLogo.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            ReceiptViewLogo.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(30.0, 0.0, 0.0, 10.0));
            ReceiptViewLogo.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.Fill);
            ReceiptMainContent.Children.Add(ReceiptViewLogo);
            ReceiptHeaderLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(30.0, 0.0, 30.0, 0.0));
            TranslateExtension.ClassName = "TransferResources";
            TranslateExtension.Text = "receipt_header_transaction_receipt";
            ReceiptHeaderLabel.Text = (string)ProvideValue(TranslateExtension, Xamarin.Forms.Label.TextProperty, nameScope, ReceiptHeaderLabel, ReceiptMainContent, ReceiptView, RootLayout, rootPage);
            ReceiptHeaderLabel.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-SubMain");
            StaticResourceExtension.Key = "BlackTwoColor";
            ReceiptHeaderLabel.TextColor = (Color)ProvideValue(StaticResourceExtension, Xamarin.Forms.Label.TextColorProperty, nameScope, ReceiptHeaderLabel, ReceiptMainContent, ReceiptView, RootLayout, rootPage);
            ReceiptMainContent.Children.Add(ReceiptHeaderLabel);
            ReceiptTransactionDateLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(30.0, -10.0, 30.0, 10.0));
            ReceiptTransactionDateLabel.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-MainBody");
            ReceiptMainContent.Children.Add(ReceiptTransactionDateLabel);
            ReceiptView.Children.Add(ReceiptMainContent);
            TranslateExtension1.ClassName = "TransferResources";
            TranslateExtension1.Text = "receipt_header_transaction_copy";
            lblCopy.Text = (string)ProvideValue(TranslateExtension1, Xamarin.Forms.Label.TextProperty, nameScope, lblCopy, ReceiptView, RootLayout, rootPage);
            lblCopy.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.9, 0.1, 0.2, 0.2));
            lblCopy.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            lblCopy.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.All);
            lblCopy.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-MainBody");
            StaticResourceExtension1.Key = "BlackTwoColor";
            lblCopy.TextColor = (Color)ProvideValue(StaticResourceExtension1, Xamarin.Forms.Label.TextColorProperty, nameScope, lblCopy, ReceiptView, RootLayout, rootPage);
            ReceiptView.Children.Add(lblCopy);
            RootLayout.Children.Add(ReceiptView);
            BackgroundBox.SetValue(Xamarin.Forms.BoxView.ColorProperty, Xamarin.Forms.Color.White);
            BackgroundBox.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            BackgroundBox.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            RootLayout.Children.Add(BackgroundBox);
            headerBackgroundImage.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
            headerBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 332.0));
            headerBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            RootLayout.Children.Add(headerBackgroundImage);
            serverBackgroundImage.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
            serverBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 332.0));
            serverBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            RootLayout.Children.Add(serverBackgroundImage);
            BlurBG.SetValue(Xamarin.Forms.BoxView.ColorProperty, new Xamarin.Forms.Color(0.0, 0.0, 0.0, 0.2980392277240753));
            BlurBG.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 332.0));
            BlurBG.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            RootLayout.Children.Add(BlurBG);
            coverGradientImage.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.Fill);
            ImageResourceExtension.Source = "BrasaRex.Images.Overview.cover_gradient.png";
            coverGradientImage.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension, Xamarin.Forms.Image.SourceProperty, nameScope, coverGradientImage, RootLayout, rootPage);
            coverGradientImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 272.0, 1.0, 60.0));
            coverGradientImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            RootLayout.Children.Add(coverGradientImage);
            AppBackgroundImage.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.Fill);
            ImageResourceExtension1.Source = "BrasaRex.Images.Transfer.transfer_gradient.png";
            AppBackgroundImage.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension1, Xamarin.Forms.Image.SourceProperty, nameScope, AppBackgroundImage, RootLayout, rootPage);
            AppBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 332.0, 1.0, 60.0));
            AppBackgroundImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            RootLayout.Children.Add(AppBackgroundImage);
            receiptShadow.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            receiptShadow.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            receiptShadow.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0.0, 104.0, 0.0, 144.0));
            ImageResourceExtension2.Source = "BrasaRex.Images.Transfer.result_shadow.png";
            receiptShadow.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension2, Xamarin.Forms.Image.SourceProperty, nameScope, receiptShadow, RootLayout, rootPage);
            receiptShadow.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.Fill);
            RootLayout.Children.Add(receiptShadow);
            receiptFooter.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 1.0, 1.0, 67.0));
            receiptFooter.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional | Xamarin.Forms.AbsoluteLayoutFlags.YProportional);
            receiptFooter.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(12.0, 0.0, 12.0, 0.0));
            receiptFooter.SetValue(Xamarin.Forms.VisualElement.TranslationYProperty, -164.0);
            receiptFooter.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.Fill);
            ImageResourceExtension3.Source = "BrasaRex.Images.Transfer.result_footer.png";
            receiptFooter.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension3, Xamarin.Forms.Image.SourceProperty, nameScope, receiptFooter, RootLayout, rootPage);
            RootLayout.Children.Add(receiptFooter);
            MainFrame.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 0.0, 1.0, 1.0));
            MainFrame.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.SizeProportional);
            MainFrame.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.White);
            MainFrame.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0.0));
            MainFrame.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            MainFrame.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(12.0, 104.0, 12.0, 184.0));
            MainFrame.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 4.0f);
            MainContent.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
            TranslateExtension2.ClassName = "TransferResources";
            TranslateExtension2.Text = "result_transfer_successful";
            HeaderLabel.Text = (string)ProvideValue(TranslateExtension2, Xamarin.Forms.Label.TextProperty, nameScope, HeaderLabel, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            HeaderLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0.0, 50.0, 0.0, 0.0));
            HeaderLabel.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            HeaderLabel.FontSize = (double)new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("22");
            StaticResourceExtension2.Key = "BlackTwoColor";
            HeaderLabel.TextColor = (Color)ProvideValue(StaticResourceExtension2, Xamarin.Forms.Label.TextColorProperty, nameScope, HeaderLabel, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            HeaderLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
            HeaderLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            MainContent.Children.Add(HeaderLabel);
            TransactionDateLabel.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0.0, -4.0, 0.0, 10.0));
            TransactionDateLabel.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-SubBody");
            TransactionDateLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
            TransactionDateLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
            MainContent.Children.Add(TransactionDateLabel);
            FromToGrid.SetValue(Xamarin.Forms.VisualElement.IsVisibleProperty, new Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("false"));
            FromToGrid.SetValue(Xamarin.Forms.Grid.RowSpacingProperty, 0.0);
            FromToGrid.SetValue(Xamarin.Forms.Grid.ColumnSpacingProperty, 0.0);
            FromToGrid.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(40.0, 10.0, 20.0, 0.0));
            ColumnDefinition.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("*"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.ColumnDefinition>)FromToGrid.ColumnDefinitions).Add(ColumnDefinition);
            ColumnDefinition1.SetValue(Xamarin.Forms.ColumnDefinition.WidthProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2*"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.ColumnDefinition>)FromToGrid.ColumnDefinitions).Add(ColumnDefinition1);
            RowDefinition.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.RowDefinition>)FromToGrid.RowDefinitions).Add(RowDefinition);
            RowDefinition1.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.RowDefinition>)FromToGrid.RowDefinitions).Add(RowDefinition1);
            RowDefinition2.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.RowDefinition>)FromToGrid.RowDefinitions).Add(RowDefinition2);
            RowDefinition3.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.RowDefinition>)FromToGrid.RowDefinitions).Add(RowDefinition3);
            RowDefinition4.SetValue(Xamarin.Forms.RowDefinition.HeightProperty, new Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("auto"));
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.RowDefinition>)FromToGrid.RowDefinitions).Add(RowDefinition4);
            FromLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
            FromLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
            StaticResourceExtension3.Key = "Style-Label-SubBodyMedium";
            ((Xamarin.Forms.NavigableElement)FromLabel).Style = (Style)ProvideValue(StaticResourceExtension3, Xamarin.Forms.VisualElement.StyleProperty, nameScope, FromLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            StaticResourceExtension4.Key = "WarmGrayColor";
            FromLabel.TextColor = (Color)ProvideValue(StaticResourceExtension4, Xamarin.Forms.Label.TextColorProperty, nameScope, FromLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            TranslateExtension3.ClassName = "TransferResources";
            TranslateExtension3.Text = "result_label_from";
            FromLabel.Text = (string)ProvideValue(TranslateExtension3, Xamarin.Forms.Label.TextProperty, nameScope, FromLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            FromLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            FromLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            FromToGrid.Children.Add(FromLabel);
            ToLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
            ToLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
            StaticResourceExtension5.Key = "Style-Label-SubBodyMedium";
            ((Xamarin.Forms.NavigableElement)ToLabel).Style = (Style)ProvideValue(StaticResourceExtension5, Xamarin.Forms.VisualElement.StyleProperty, nameScope, ToLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            StaticResourceExtension6.Key = "WarmGrayColor";
            ToLabel.TextColor = (Color)ProvideValue(StaticResourceExtension6, Xamarin.Forms.Label.TextColorProperty, nameScope, ToLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            TranslateExtension4.ClassName = "TransferResources";
            TranslateExtension4.Text = "result_label_to";
            ToLabel.Text = (string)ProvideValue(TranslateExtension4, Xamarin.Forms.Label.TextProperty, nameScope, ToLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            ToLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            ToLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            FromToGrid.Children.Add(ToLabel);
            FromAccImageView.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
            FromAccImageView.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
            FromAccImageView.SetValue(Xamarin.Forms.Frame.BorderColorProperty, Xamarin.Forms.Color.Transparent);
            FromAccImageView.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            FromAccImageView.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 20.0);
            FromAccImageView.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 20.0);
            FromAccImageView.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 10.0f);
            FromAccImageView.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            FromAccImageView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            FromAccImageView.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            FromAccImageView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0.0));
            FromAccImageView.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            FromAccImage.Aspect = Xamarin.Forms.Aspect.AspectFill;
            FromAccImage.WidthRequest = 20.0;
            FromAccImage.HeightRequest = 20.0;
            FromAccImageView.SetValue(Xamarin.Forms.ContentView.ContentProperty, FromAccImage);
            FromToGrid.Children.Add(FromAccImageView);
            ToAccImageView.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
            ToAccImageView.SetValue(Xamarin.Forms.Grid.ColumnProperty, 0);
            ToAccImageView.SetValue(Xamarin.Forms.Frame.BorderColorProperty, Xamarin.Forms.Color.Transparent);
            ToAccImageView.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.Transparent);
            ToAccImageView.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 20.0);
            ToAccImageView.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 20.0);
            ToAccImageView.SetValue(Xamarin.Forms.Frame.CornerRadiusProperty, 10.0f);
            ToAccImageView.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            ToAccImageView.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Start);
            ToAccImageView.SetValue(Xamarin.Forms.Frame.HasShadowProperty, false);
            ToAccImageView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Xamarin.Forms.Thickness(0.0));
            ToAccImageView.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            ToAccImage.Aspect = Xamarin.Forms.Aspect.AspectFill;
            ToAccImage.WidthRequest = 20.0;
            ToAccImage.HeightRequest = 20.0;
            ToAccImageView.SetValue(Xamarin.Forms.ContentView.ContentProperty, ToAccImage);
            FromToGrid.Children.Add(ToAccImageView);
            FromAccNameLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 0);
            FromAccNameLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            StaticResourceExtension7.Key = "Style-Label-RoboSubBodyMedium";
            ((Xamarin.Forms.NavigableElement)FromAccNameLabel).Style = (Style)ProvideValue(StaticResourceExtension7, Xamarin.Forms.VisualElement.StyleProperty, nameScope, FromAccNameLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            FromAccNameLabel.Text = "Jane Sample";
            FromAccNameLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            FromAccNameLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            FromAccNameLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
            FromToGrid.Children.Add(FromAccNameLabel);
            ToAccNameLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 3);
            ToAccNameLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            StaticResourceExtension8.Key = "Style-Label-RoboSubBodyMedium";
            ((Xamarin.Forms.NavigableElement)ToAccNameLabel).Style = (Style)ProvideValue(StaticResourceExtension8, Xamarin.Forms.VisualElement.StyleProperty, nameScope, ToAccNameLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            ToAccNameLabel.Text = "JOHN EXAMPLE";
            ToAccNameLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            ToAccNameLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            ToAccNameLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
            FromToGrid.Children.Add(ToAccNameLabel);
            FromAccNoLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
            FromAccNoLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            StaticResourceExtension9.Key = "Style-Label-Small";
            ((Xamarin.Forms.NavigableElement)FromAccNoLabel).Style = (Style)ProvideValue(StaticResourceExtension9, Xamarin.Forms.VisualElement.StyleProperty, nameScope, FromAccNoLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            FromAccNoLabel.Text = "000-0-00000-1";
            StaticResourceExtension10.Key = "BrownishGrayColor";
            FromAccNoLabel.TextColor = (Color)ProvideValue(StaticResourceExtension10, Xamarin.Forms.Label.TextColorProperty, nameScope, FromAccNoLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            FromAccNoLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            FromAccNoLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            FromAccNoLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
            FromToGrid.Children.Add(FromAccNoLabel);
            ToAccNoLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 4);
            ToAccNoLabel.SetValue(Xamarin.Forms.Grid.ColumnProperty, 1);
            StaticResourceExtension11.Key = "Style-Label-Small";
            ((Xamarin.Forms.NavigableElement)ToAccNoLabel).Style = (Style)ProvideValue(StaticResourceExtension11, Xamarin.Forms.VisualElement.StyleProperty, nameScope, ToAccNoLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            ToAccNoLabel.Text = "000-0-00000-2";
            StaticResourceExtension12.Key = "BrownishGrayColor";
            ToAccNoLabel.TextColor = (Color)ProvideValue(StaticResourceExtension12, Xamarin.Forms.Label.TextColorProperty, nameScope, ToAccNoLabel, FromToGrid, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            ToAccNoLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Start;
            ToAccNoLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Start");
            ToAccNoLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.WordWrap;
            FromToGrid.Children.Add(ToAccNoLabel);
            MainContent.Children.Add(FromToGrid);
            LineSeparator.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 1.0);
            StaticResourceExtension13.Key = "LineSeparatorColor";
            LineSeparator.Color = (Color)ProvideValue(StaticResourceExtension13, Xamarin.Forms.BoxView.ColorProperty, nameScope, LineSeparator, MainContent, mainScrollView, MainFrame, RootLayout, rootPage);
            LineSeparator.SetValue(Xamarin.Forms.View.MarginProperty, new Xamarin.Forms.Thickness(0.0, 16.0, 0.0, 10.0));
            MainContent.Children.Add(LineSeparator);
            mainScrollView.Content = MainContent;
            MainFrame.SetValue(Xamarin.Forms.ContentView.ContentProperty, mainScrollView);
            RootLayout.Children.Add(MainFrame);
            MainImageBackground.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 80.0, 73.0, 73.0));
            MainImageBackground.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            MainImageBackground.SetValue(Xamarin.Forms.BoxView.ColorProperty, Xamarin.Forms.Color.White);
            MainImageBackground.SetValue(Xamarin.Forms.BoxView.CornerRadiusProperty, new Xamarin.Forms.CornerRadiusTypeConverter().ConvertFromInvariantString("36.5"));
            RootLayout.Children.Add(MainImageBackground);
            MainImageTransaction.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 87.0, 60.0, 60.0));
            MainImageTransaction.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            MainImageTransaction.SetValue(Xamarin.Forms.Image.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
            ImageResourceExtension4.Source = "BrasaRex.Images.Transfer.transfer_success.png";
            MainImageTransaction.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension4, Xamarin.Forms.Image.SourceProperty, nameScope, MainImageTransaction, RootLayout, rootPage);
            RootLayout.Children.Add(MainImageTransaction);
            MainAction.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 1.0, 1.0, 184.0));
            MainAction.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional | Xamarin.Forms.AbsoluteLayoutFlags.YProportional);
            MessageLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
            MessageLayout.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 46.0, 1.0, 64.0));
            MessageLayout.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            ActionLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            ActionLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
            ActionLayout.SetValue(Xamarin.Forms.StackLayout.SpacingProperty, 0.0);
            SaveAction.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            SaveAction.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 112.0);
            SaveAction.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 64.0);
            SaveActionImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 0.0, 40.0, 40.0));
            SaveActionImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            ImageResourceExtension5.Source = "BrasaRex.Images.Transfer.result_save.png";
            SaveActionImage.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension5, Xamarin.Forms.Image.SourceProperty, nameScope, SaveActionImage, SaveAction, ActionLayout, MessageLayout, MainAction, RootLayout, rootPage);
            SaveActionGestureImage.Tapped += new global::System.EventHandler(this.SaveActionImage_Tapped);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>)((global::Xamarin.Forms.View)SaveActionImage).GestureRecognizers).Add(SaveActionGestureImage);
            SaveAction.Children.Add(SaveActionImage);
            SaveActionLabel.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 48.0, 1.2, 40.0));
            SaveActionLabel.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional | Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            SaveActionLabel.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-Action");
            SaveActionLabel.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
            TranslateExtension5.ClassName = "TransferResources";
            TranslateExtension5.Text = "result_action_save_receipt";
            SaveActionLabel.Text = (string)ProvideValue(TranslateExtension5, Xamarin.Forms.Label.TextProperty, nameScope, SaveActionLabel, SaveAction, ActionLayout, MessageLayout, MainAction, RootLayout, rootPage);
            SaveAction.Children.Add(SaveActionLabel);
            ActionLayout.Children.Add(SaveAction);
            ShareAction.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
            ShareAction.SetValue(Xamarin.Forms.VisualElement.WidthRequestProperty, 112.0);
            ShareAction.SetValue(Xamarin.Forms.VisualElement.HeightRequestProperty, 64.0);
            ShareActionImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 0.0, 40.0, 40.0));
            ShareActionImage.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional);
            ImageResourceExtension6.Source = "BrasaRex.Images.Transfer.result_share.png";
            ShareActionImage.Source = (Xamarin.Forms.ImageSource)ProvideValue(ImageResourceExtension6, Xamarin.Forms.Image.SourceProperty, nameScope, ShareActionImage, ShareAction, ActionLayout, MessageLayout, MainAction, RootLayout, rootPage);
            ShareGestureRecognizer.Tapped += new global::System.EventHandler(this.ShareActionImage_Tapped);
            ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.IGestureRecognizer>)((global::Xamarin.Forms.View)ShareActionImage).GestureRecognizers).Add(ShareGestureRecognizer);
            ShareAction.Children.Add(ShareActionImage);
            ShareOverlay.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.5, 48.0, 1.2, 40.0));
            ShareOverlay.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.XProportional | Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
            ShareOverlay.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Label-Action");
            ShareOverlay.HorizontalTextAlignment = (TextAlignment)new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center");
            TranslateExtension6.ClassName = "TransferResources";
            TranslateExtension6.Text = "result_action_share";
            ShareOverlay.Text = (string)ProvideValue(TranslateExtension6, Xamarin.Forms.Label.TextProperty, nameScope, ShareOverlay, ShareAction, ActionLayout, MessageLayout, MainAction, RootLayout, rootPage);
            ShareAction.Children.Add(ShareOverlay);
            ActionLayout.Children.Add(ShareAction);
            MessageLayout.Children.Add(ActionLayout);
            MainAction.Children.Add(MessageLayout);
            RootLayout.Children.Add(MainAction);
            DoneButton.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutBoundsProperty, new Xamarin.Forms.Rectangle(0.0, 1.0, 1.0, 54.0));
            DoneButton.SetValue(Xamarin.Forms.AbsoluteLayout.LayoutFlagsProperty, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional | Xamarin.Forms.AbsoluteLayoutFlags.YProportional);
            DoneButton.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "Style-Button-Primary");
            TranslateExtension7.ClassName = "TransferResources";
            TranslateExtension7.Text = "result_button_done";
            DoneButton.Text = (string)ProvideValue(TranslateExtension7, Xamarin.Forms.Button.TextProperty, nameScope, DoneButton, RootLayout, rootPage);
            DoneButton.Clicked += new global::System.EventHandler(this.DoneButton_Clicked);
            RootLayout.Children.Add(DoneButton);
            Content = RootLayout;
        }

        /// <summary>
        /// Parents are passed innermost first, ending at the page, so resource lookups walk outward
        /// from the target element.
        /// </summary>
        private static object ProvideValue(global::Xamarin.Forms.Xaml.IMarkupExtension extension, object targetProperty, global::Xamarin.Forms.Internals.INameScope nameScope, params object[] parents)
        {
            global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueTargetProvider = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(parents, targetProperty, nameScope);
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
            serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), valueTargetProvider);
            // The same provider also answers reference lookups, resolving names through the shared
            // name scope.
            serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), valueTargetProvider);
            // Callers cast this object to the property's type, so an extension that returns
            // another type fails at that cast.
            return extension.ProvideValue(serviceProvider);
        }
	}
}
