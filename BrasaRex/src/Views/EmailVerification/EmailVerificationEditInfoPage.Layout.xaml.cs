/*
 * Builds the edit-information page entirely in code: a grid with a back bar, a title, a scrolling
 * block of photos and read-only name, e-mail and address rows, a busy overlay and a bottom button
 * row. It then stores the views it needs later in fields. Text comes from translation resources,
 * colours and styles from application resources, and the shown values from bindings to the page's
 * binding context.
 */
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.EmailVerification
{
    public partial class EmailVerificationEditInfoPage : ContentPage
    {
        // Views created by the InitializeComponent below (this hand-written layout is the one built; the
        // page's XAML lacks the e-mail row's tap, the photo taps and the Done handler).
        SyrorelBackNavigationBar BackSave;
        Label BackDone;
        Label topicedit;
        ScrollView editpage;
        SyrorelEntryLineColor DataFullName;
        Label VerEmail;
        Label NotVerEmail;
        SyrorelEntryLineColor DataEmail;
        StackLayout AddressFlow1;
        StackLayout AddressFlow2;
        CustomLabel DataAddress;
        Button Save;
        Button Done;

        /// <summary>
        /// Builds the page in code. Back bar and label, save and done buttons, and both status
        /// labels share grid cells and are kept in fields.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)StaticResource("WhiteBackgroundColor");

            var rootGrid = new Grid
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Navigation bar
            var backSave = new SyrorelBackNavigationBar();
            Grid.SetRow(backSave, 0);
            Grid.SetColumn(backSave, 0);
            backSave.Text = Translate("UserProfileResources", "EditProfile_page_my_profile");
            backSave.Clicked += CloseButton_Clicked;
            backSave.AutomationId = "btn_backEditInfo_VerEmail";
            rootGrid.Children.Add(backSave);

            var backDone = new Label { HeightRequest = 44 };
            Grid.SetRow(backDone, 0);
            Grid.SetColumn(backDone, 0);
            rootGrid.Children.Add(backDone);

            // Title
            var topicLabel = new Label
            {
                HeightRequest = 64,
                Margin = new Thickness(20, 0, 20, 0),
                Text = Translate("UserProfileResources", "EditProfile_label_edit_information"),
                AutomationId = "lbl_titleEditInfo_VerEmail"
            };
            Grid.SetRow(topicLabel, 1);
            Grid.SetColumn(topicLabel, 0);
            topicLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            rootGrid.Children.Add(topicLabel);

            // Scrollable content
            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 2);
            Grid.SetColumn(scrollView, 0);

            var contentStack = new StackLayout();

            // Photos
            var photoStack = new StackLayout();

            var coverImage = new Image
            {
                Aspect = Aspect.AspectFill,
                Margin = new Thickness(0),
                HeightRequest = 232,
                AutomationId = "img_coverEditInfo_VerEmail"
            };
            coverImage.SetBinding(Image.SourceProperty, "CoverPhotoImage");
            coverImage.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "CoverImageLayout");
            AbsoluteLayout.SetLayoutFlags(coverImage, AbsoluteLayoutFlags.WidthProportional);
            photoStack.Children.Add(coverImage);

            var profileStack = new StackLayout { Margin = new Thickness(0, -57.5, 0, 0) };
            profileStack.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "ProfileImageLayout");
            AbsoluteLayout.SetLayoutFlags(profileStack, AbsoluteLayoutFlags.WidthProportional);

            var profileGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            profileGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var defaultProfileImage = new CircleImage
            {
                Source = ImageResource("BrasaRex.Images.UserProfile.icon_Profile_default_Small.png"),
                WidthRequest = 96,
                HeightRequest = 95,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            Grid.SetRow(defaultProfileImage, 0);
            profileGrid.Children.Add(defaultProfileImage);

            var profileImage = new CircleImage
            {
                WidthRequest = 96,
                HeightRequest = 95,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                AutomationId = "img_imgProfileEditInfo_VerEmail"
            };
            profileImage.SetBinding(Image.SourceProperty, "ImageProfile");
            profileImage.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "ProfileImageLayout");
            AbsoluteLayout.SetLayoutFlags(profileImage, AbsoluteLayoutFlags.WidthProportional);
            Grid.SetRow(profileImage, 0);
            profileGrid.Children.Add(profileImage);

            profileStack.Children.Add(profileGrid);
            photoStack.Children.Add(profileStack);

            var editPhotoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -90, 0, 0)
            };
            editPhotoStack.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "ProfileImageLayout");
            AbsoluteLayout.SetLayoutFlags(editPhotoStack, AbsoluteLayoutFlags.WidthProportional);

            var editCoverImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.UserProfile.icon_EditProfilePic.png"),
                WidthRequest = 34,
                HeightRequest = 34,
                Margin = new Thickness(0, 0, 11, 11),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Aspect = Aspect.AspectFill
            };
            var coverTap = new TapGestureRecognizer { AutomationId = "btn_uploadImgCoverEditInfo_VerEmail" };
            coverTap.Tapped += ActionCoverPhoto_OnTapped;
            editCoverImage.GestureRecognizers.Add(coverTap);
            editPhotoStack.Children.Add(editCoverImage);

            var editProfileImage = new Image
            {
                Source = ImageResource("BrasaRex.Images.UserProfile.icon_EditProfilePic.png"),
                WidthRequest = 34,
                HeightRequest = 34,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(60, 0, 0, 0),
                VerticalOptions = LayoutOptions.EndAndExpand,
                Aspect = Aspect.AspectFill
            };
            var profileTap = new TapGestureRecognizer { AutomationId = "btn_uploadImgProfileEditInfo_VerEmail" };
            profileTap.Tapped += ActionImageProfile_OnTapped;
            editProfileImage.GestureRecognizers.Add(profileTap);
            editPhotoStack.Children.Add(editProfileImage);

            photoStack.Children.Add(editPhotoStack);
            contentStack.Children.Add(photoStack);

            // Information
            var infoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0),
                Spacing = 0
            };

            var infoGrid = new Grid();
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            infoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Name
            var nameSection = new StackLayout { Spacing = 17 };
            Grid.SetRow(nameSection, 0);

            var nameGrid = new Grid();
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            nameGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var nameTitleStack = new StackLayout { Margin = new Thickness(0, -5, 0, 0) };
            Grid.SetRow(nameTitleStack, 0);
            var nameTitle = new Label
            {
                Text = Translate("EmailVerificationResources", "Edit_Info_Name"),
                TextColor = (Color)StaticResource("MaroonColor"),
                LineBreakMode = LineBreakMode.NoWrap,
                AutomationId = "lbl_nameTitleEditInfo_VerEmail"
            };
            nameTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigationMedium");
            nameTitleStack.Children.Add(nameTitle);
            nameGrid.Children.Add(nameTitleStack);

            var nameValueStack = new StackLayout { Margin = new Thickness(0, -10, 0, 0) };
            Grid.SetRow(nameValueStack, 1);
            var dataFullName = new SyrorelEntryLineColor();
            dataFullName.SetBinding(SyrorelEntryLineColor.TextProperty, "Full_Name");
            dataFullName.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            nameValueStack.Children.Add(dataFullName);
            nameGrid.Children.Add(nameValueStack);

            nameSection.Children.Add(nameGrid);
            infoGrid.Children.Add(nameSection);

            // Email
            var emailSection = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 0),
                Spacing = 17
            };
            Grid.SetRow(emailSection, 1);
            var emailTap = new TapGestureRecognizer();
            emailTap.Tapped += EmailVerification_Tapped;
            emailSection.GestureRecognizers.Add(emailTap);

            var emailGrid = new Grid();
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            emailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var emailTitleStack = new StackLayout();
            Grid.SetRow(emailTitleStack, 0);

            var emailTitleGrid = new Grid();
            emailTitleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            emailTitleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var emailTitle = new Label
            {
                Text = Translate("EmailVerificationResources", "Edit_Info_Email"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = (Color)StaticResource("MaroonColor"),
                LineBreakMode = LineBreakMode.NoWrap,
                AutomationId = "lbl_emailTitleEditInfo_VerEmail"
            };
            Grid.SetColumn(emailTitle, 0);
            emailTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigationMedium");
            emailTitleGrid.Children.Add(emailTitle);

            var verEmail = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 20, 0)
            };
            Grid.SetColumn(verEmail, 1);
            verEmail.SetBinding(Label.TextProperty, "Ver_Email");
            verEmail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigationMedium");
            verEmail.TextColor = Color.FromHex("#44D7B6");
            verEmail.LineBreakMode = LineBreakMode.NoWrap;
            verEmail.AutomationId = "lbl_verifyEmailEditInfo_VerEmail";
            emailTitleGrid.Children.Add(verEmail);

            var notVerEmail = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 20, 0)
            };
            Grid.SetColumn(notVerEmail, 1);
            notVerEmail.SetBinding(Label.TextProperty, "Ver_Email");
            notVerEmail.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigationMedium");
            notVerEmail.TextColor = Color.FromHex("#E02020");
            notVerEmail.LineBreakMode = LineBreakMode.NoWrap;
            notVerEmail.AutomationId = "lbl_verifyEmailEditInfo_VerEmail";
            emailTitleGrid.Children.Add(notVerEmail);

            emailTitleStack.Children.Add(emailTitleGrid);
            emailGrid.Children.Add(emailTitleStack);

            var emailValueStack = new StackLayout { Margin = new Thickness(0, -10, 0, 0) };
            Grid.SetRow(emailValueStack, 1);
            var dataEmail = new SyrorelEntryLineColor();
            dataEmail.SetBinding(SyrorelEntryLineColor.TextProperty, "Data_Email");
            dataEmail.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            emailValueStack.Children.Add(dataEmail);
            emailGrid.Children.Add(emailValueStack);

            emailSection.Children.Add(emailGrid);
            infoGrid.Children.Add(emailSection);

            // Address
            var addressSection = new StackLayout
            {
                Margin = new Thickness(0, 5, 0, 10),
                Spacing = 17
            };
            Grid.SetRow(addressSection, 2);

            var addressGrid = new Grid();
            addressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            addressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            addressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var addressTitleStack = new StackLayout();
            Grid.SetRow(addressTitleStack, 0);
            var addressTitle = new Label
            {
                Text = Translate("EmailVerificationResources", "Edit_Info_Address"),
                TextColor = (Color)StaticResource("MaroonColor"),
                LineBreakMode = LineBreakMode.NoWrap,
                AutomationId = "lbl_addressTitleEditInfo_VerEmail"
            };
            addressTitle.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubNavigationMedium");
            addressTitleStack.Children.Add(addressTitle);
            addressGrid.Children.Add(addressTitleStack);

            var addressFlow1 = new StackLayout { Margin = new Thickness(0, -24, 0, 0) };
            Grid.SetRow(addressFlow1, 1);
            var addressEntry = new SyrorelEntryLineColor();
            addressEntry.SetBinding(SyrorelEntryLineColor.TextProperty, "Data_Address");
            addressEntry.SetValue(SyrorelEntryLineColor.IsEnableEntryProperty, false);
            addressEntry.SetValue(SyrorelEntryLineColor.IsVisibleLineProperty, false);
            addressEntry.AutomationId = "lbl_addressEditInfo_VerEmail";
            addressEntry.Margin = new Thickness(0);
            addressFlow1.Children.Add(addressEntry);
            addressGrid.Children.Add(addressFlow1);

            var addressFlow2 = new StackLayout { Orientation = StackOrientation.Horizontal };
            Grid.SetRow(addressFlow2, 1);
            var dataAddress = new CustomLabel();
            dataAddress.SetBinding(Label.TextProperty, "Data_Address");
            dataAddress.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            dataAddress.TextColor = (Color)StaticResource("MaroonColor");
            dataAddress.AutomationId = "lbl_addressEditInfo_VerEmail";
            dataAddress.Margin = new Thickness(0, 0, 10, 0);
            addressFlow2.Children.Add(dataAddress);
            addressGrid.Children.Add(addressFlow2);

            var addressLineStack = new StackLayout { Margin = new Thickness(0, 8, 0, 0) };
            Grid.SetRow(addressLineStack, 2);
            var addressLine = new BoxView { Style = (Style)StaticResource("LineListView") };
            addressLineStack.Children.Add(addressLine);
            addressGrid.Children.Add(addressLineStack);

            addressSection.Children.Add(addressGrid);
            infoGrid.Children.Add(addressSection);

            infoStack.Children.Add(infoGrid);
            contentStack.Children.Add(infoStack);
            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            // Waiting sign
            var waitingSign = new FullWaitingSign();
            waitingSign.SetBinding(VisualElement.IsVisibleProperty, "IsFullWaitingSignRunning");
            Grid.SetRow(waitingSign, 2);
            Grid.SetColumn(waitingSign, 0);
            AbsoluteLayout.SetLayoutBounds(waitingSign, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(waitingSign, AbsoluteLayoutFlags.All);
            rootGrid.Children.Add(waitingSign);

            // Buttons
            var saveButton = new Button();
            Grid.SetRow(saveButton, 3);
            Grid.SetColumn(saveButton, 0);
            saveButton.Clicked += UpdateProfile_Clicked;
            saveButton.Text = Translate("StringResources", "button_SAVE");
            saveButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            saveButton.SetBinding(VisualElement.IsEnabledProperty, "IsEnable_Button_Next");
            saveButton.AutomationId = "btn_doneEditInfo_VerEmail";
            rootGrid.Children.Add(saveButton);

            var doneButton = new Button();
            Grid.SetRow(doneButton, 3);
            Grid.SetColumn(doneButton, 0);
            doneButton.Clicked += Done_Clicked;
            doneButton.Text = Translate("StringResources", "button_DONE");
            doneButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            doneButton.AutomationId = "btn_doneEditInfo_VerEmail";
            rootGrid.Children.Add(doneButton);

            BackSave = backSave;
            BackDone = backDone;
            topicedit = topicLabel;
            editpage = scrollView;
            DataFullName = dataFullName;
            VerEmail = verEmail;
            NotVerEmail = notVerEmail;
            DataEmail = dataEmail;
            AddressFlow1 = addressFlow1;
            AddressFlow2 = addressFlow2;
            DataAddress = dataAddress;
            Save = saveButton;
            Done = doneButton;

            Content = rootGrid;
        }

        /// <summary>
        /// Passes a null service provider, so the extension must not need one.
        /// </summary>
        private static string Translate(string className, string text)
        {
            // ClassName picks the resource set and Text the key; for example,
            // "UserProfileResources" with "EditProfile_page_my_profile" gives the back bar's text.
            return (string)((IMarkupExtension)new TranslateExtension { ClassName = className, Text = text }).ProvideValue(null);
        }

        private static ImageSource ImageResource(string source)
        {
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }

        /// <summary>
        /// Needs Application.Current set; a missing key throws KeyNotFoundException.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }
    }
}
