/*
 * Builds a withdraw-consent menu from a WithdrawResultEntity: header and footer text go through
 * PDPAHelper, an optional footer link opens a URL, and each withdraw group becomes a tappable row.
 * Tapping a row requests that group's withdraw consent from the connection. Depending on the
 * response, it shows an error or pushes a WithdrawConsentPage. All rows share the isTappingMenu
 * flag, so only one tap is handled at a time. Both the back button and the hardware back press pop
 * the page.
 */
namespace BrasaRex.Views.PDPA
{
    using BrasaRex.DTO.PDPA;
    using BrasaRex.Services;
    using BrasaRex.SAL;
    using BrasaRex.Views;
    using BrasaRex.Views.Custom;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConsentMenuPage : ContentPage
    {
        /// <summary>
        /// This flag is shared by every group row. It stays set while one row's tap is being
        /// handled, so taps on any row are ignored until that request and any page push finish.
        /// </summary>
        private bool isTappingMenu = false;

        public WithdrawConsentMenuPage(WithdrawResultEntity withdrawResult)
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            InitializeContent(withdrawResult);
        }


        private void InitializeContent(WithdrawResultEntity withdrawResult)
        {
            // With a null result, the page keeps only its XAML content, and no header, footer or
            // group rows are added.
            if (withdrawResult == null)
            {
                return;
            }

            PDPAHelper.AddContentWithCustomTag(headerLayout
                , withdrawResult.ConsentHeader
                , PDPAHelper.SpanFontType.Dalviro
                , new Thickness(22, 0, 22, 0)
                , "lblHeader"
                , 1.65);

            PDPAHelper.AddContentWithCustomTag(footerLayout
                , withdrawResult.ConsentFooter
                , PDPAHelper.SpanFontType.ThongTerm
                , new Thickness(0, 0, 0, 0)//no margin left right
                , "lblFooter");

            // The link layout stays hidden unless link text is present. The tap opens
            // ConsentFooterLinkUrl rather than the displayed text, and does nothing when
            // GetValidUri returns null.
            if (!string.IsNullOrWhiteSpace(withdrawResult.ConsentFooterLink))
            {
                var tapLink = new TapGestureRecognizer();
                tapLink.Tapped += (sender, e) =>
                {
                    var uri = PDPAHelper.GetValidUri(withdrawResult.ConsentFooterLinkUrl);
                    if (uri != null)
                        Launcher.OpenAsync(uri);
                };

                PDPAHelper.AddContentWithCustomTag(new PDPAHelper.ContentWithCustomTagParam()
                {
                    ContentLayout = footerLinkLayout
                    , ContentWithCustomTag = withdrawResult.ConsentFooterLink
                    , FontType = PDPAHelper.SpanFontType.ThongTerm
                    , LabelGroupMargin = new Thickness(0, 0, 0, 0)//no margin left right
                    , AutomationIdPrefix = "lblFooterLink"
                    , SpanGesture = tapLink
                });

                footerLinkLayout.IsVisible = true;
            }


            // Numbering starts at 1 and follows list order, so the first group's controls get the
            // automation ids lblGroupHeader1 and imgArrowGroupHeader1. A null WithdrawGroup adds
            // no rows.
            int groupNumber = 1;
            withdrawResult.WithdrawGroup?.ForEach(group =>
            {
                AddWithdrawConsentGroupMenu(group.GroupHeader, group.GroupID, $"GroupHeader{groupNumber}");
                groupNumber++;
            });
        }

        /// <summary>
        /// Builds one row as a vertical stack: a header grid, then a separator line. The row is
        /// appended to withdrawGroupMenuLayout, so rows appear in the order this method is called.
        /// </summary>
        private void AddWithdrawConsentGroupMenu(string groupHeaderText, string groupId, string automationIdSuffix)
        {
            var groupMenuLayout = new StackLayout()
            {
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 16, 0, 0)
            };

            var tapLink = new TapGestureRecognizer();
            tapLink.Tapped += async (sender, e) =>
            {
                if (isTappingMenu == false)
                {
                    isTappingMenu = true;

                    PDPAHelper.AnimateButtonTap(groupMenuLayout);

                    // The row is disabled while the request and push are awaited, then re-enabled
                    // once GoToWithdrawConsent completes.
                    if (groupMenuLayout.IsEnabled)
                    {
                        groupMenuLayout.IsEnabled = false;

                        await GoToWithdrawConsent(groupId);

                        groupMenuLayout.IsEnabled = true;
                    }

                    this.isTappingMenu = false;
                }
            };
            groupMenuLayout.GestureRecognizers.Add(tapLink);


            // Column 0 is star-sized, so the ellipsized header text takes whatever width the fixed
            // 32-unit arrow column leaves.
            var groupHeaderLayout = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width= GridLength.Star},
                    new ColumnDefinition{ Width = 32 }
                }
            };

            CustomLabel lblMenuHeader = new CustomLabel()
            {
                Text = groupHeaderText,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Margin = new Thickness(20, 0, 0, 0),
                IsEllipsize = true,
                AutomationId = $"lbl{automationIdSuffix}"
            };
            // No column is set here, so the label defaults to column 0.
            groupHeaderLayout.Children.Add(lblMenuHeader);

            Image imgArrow = new Image()
            {
                Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_back_bkk_right.png"),
                HeightRequest = 23,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                AutomationId = $"imgArrow{automationIdSuffix}"
            };
            groupHeaderLayout.Children.Add(imgArrow);
            Grid.SetColumn(imgArrow, 1);


            BoxView boxMenuLine = new BoxView()
            {
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 15, 0, 0)
            };

            groupMenuLayout.Children.Add(groupHeaderLayout);
            groupMenuLayout.Children.Add(boxMenuLine);

            withdrawGroupMenuLayout.Children.Add(groupMenuLayout);
        }


        /// <summary>
        /// There are three outcomes. A null or IsError response shows the error dialog, and a false
        /// WithdrawResult shows the unexpected-error popup. Otherwise, WithdrawConsentPage is
        /// pushed with the response. The waiting sign shown first is removed after whichever branch
        /// ran, including after the push completes.
        /// </summary>
        private async Task GoToWithdrawConsent(string groupId)
        {
            FullWaitingSign.ShowWaitingSign(this);

            WithdrawResultEntity withdrawResult = await PrinoMex.Current.Connection.GetWithdrawConsent(groupId);

            if (withdrawResult == null || withdrawResult.IsError())
            {
                ErrorUtils.ShowErrorDialog(this, withdrawResult);
            }
            else
            {
                if (withdrawResult.WithdrawResult == false)
                {
                    ErrorUtils.PopupUnexcpectedError(this, withdrawResult);
                }
                else
                {
                    await this.SafePushAsync(new WithdrawConsentPage(withdrawResult));
                }
            }

            FullWaitingSign.RemoveWaitingSign(this);
        }


        /// <summary>
        /// Routes the on-page back button through the same pop logic as the hardware back press.
        /// </summary>
        private void BackButton_Clicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the page is popped only through
        /// PopPage and not also by the default handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            this.PopPage();
            return true;
        }
    }
}
