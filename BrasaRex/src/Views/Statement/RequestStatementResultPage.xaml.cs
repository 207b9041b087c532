/*
 * Builds the confirmation screen shown after a statement request succeeds. The constructor fills
 * the header, the transaction time, the source account and the destination email, then appends
 * period, language and reference-number rows through AddDataRow, which wraps the static
 * GetResultView. Every date string is parsed with the fixed pattern "yyyyMMdd HHmmss". An
 * unparsable transaction time falls back to the current time, while an unparsable period bound is
 * left null. The hardware back button is swallowed, so the Done button is the way off this page.
 */
using BrasaRex.DTO.Statement;
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestStatementResultPage : ContentPage
    {
        /// <summary>
        /// Parsing uses this fixed culture's format info, so the result does not depend on the
        /// device's current culture.
        /// </summary>
        private readonly DateTimeFormatInfo datetimeDefaultCulture = new CultureInfo("en-AU").DateTimeFormat;
        public RequestStatementResultPage(DTO.AccountEntity account, RequestStatementResultEntity requestStatement)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            HeaderLabel.Text = StatementResources.request_successful;
            // Defaults to the current local time, so a missing or malformed RequestTrnDateTime
            // still shows a time.
            DateTime transactionDateTime = DateTime.Now;
            if (DateTime.TryParseExact(requestStatement.RequestTrnDateTime, "yyyyMMdd HHmmss", datetimeDefaultCulture, DateTimeStyles.None, out DateTime dateValue))
            {
                transactionDateTime = dateValue;
            }
            TransactionDateLabel.Text = transactionDateTime.ToDateTimeStringFormat();
            // A null RequestAccount shows an empty account name instead of throwing.
            string AccountName = requestStatement.RequestAccount != null ? requestStatement.RequestAccount.AccountName : "";
            ImageSource imgSource = AccountUtils.GetCircleAccountImage(account);
            // The name comes from the request result, but the masked number and image come from
            // the account argument.
            SetFromAccountData(StatementResources.account, AccountName,
                AccountUtils.GetTypeMaskAccount(account.AccNo, DTO.TransactionType.None), imgSource);
            ImageSource imageEmail = ImageSource.FromResource("BrasaRex.Images.Common.icon_email.png");
            SetToEmailData(StatementResources.email, requestStatement.RequestEmail, imageEmail);
            // These stay null when parsing fails, and the null value is passed to the display
            // extension as is.
            DateTime? requestDateFrom = null, requestDateTo = null;
            // dateValue is reused: each TryParseExact overwrites it, and it is only copied when
            // that parse succeeds.
            if (DateTime.TryParseExact(requestStatement.RequestDateFrom, "yyyyMMdd HHmmss", datetimeDefaultCulture, DateTimeStyles.None, out dateValue))
            {
                requestDateFrom = dateValue;
            }
            if (DateTime.TryParseExact(requestStatement.RequestDateTo, "yyyyMMdd HHmmss", datetimeDefaultCulture, DateTimeStyles.None, out dateValue))
            {
                requestDateTo = dateValue;
            }

            AddDataRow(StatementResources.period, requestDateFrom.ToDateStringFormatDisplayOnlyAD() + " - " + requestDateTo.ToDateStringFormatDisplayOnlyAD(), "lblPeriod", "lblPeriodData");
            // Any language code other than exactly "th", including null, is shown as English.
            AddDataRow(StatementResources.language, requestStatement.RequestLanguage == "th" ? StatementResources.thai : StatementResources.eng
                , "lblLanguage", "lblLanguageData");
            AddDataRow(StatementResources.ref_no, requestStatement.RequestRefNo, "lblRefNo", "lblRefNoData");
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button does nothing
        /// on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            // PopAsync is not awaited, so the navigation to the overview page starts straight
            // away.
            Navigation.PopAsync();
            NavigationUtils.GoToOverviewPage();
        }

        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            // Each setter makes the grid visible, so calling either one alone is enough to show
            // it.
            FromToGrid.IsVisible = true;
            FromLabel.Text = label;
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
        }

        public void SetToEmailData(string label, string email, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            ToLabel.Text = label;
            ToEmailLabel.Text = email;
            ToEmailImage.Source = imageSource;
        }

        public void AddDataRow(string txtHeaderData, string txtData,
            string headerAutomationId = null, string dataAutomationId = null)
        {
            // Each row is appended to MainContent, so the order of calls in the constructor is the
            // order shown on screen.
            MainContent.Children.Add(GetResultView(txtHeaderData, txtData, "Style-Label-RoboSubBodyMedium",
                headerAutomationId, dataAutomationId));
        }

        /// <summary>
        /// Returns a one-row grid split 1:2 by star widths, with the header in column 0 and the
        /// value in column 1. A null or empty text leaves its cell empty, but the grid and its
        /// margin are still returned.
        /// </summary>
        public static Grid GetResultView(string txtHeaderData, string txtData,
            string detailStyleName = "Style-Label-RoboSubBodyMedium",
            string headerAutomationId = null, string dataAutomationId = null)
        {
            Grid resultGrid = new Grid()
            {
                Margin = new Thickness(40, 10, 20, 0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            resultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            if (txtHeaderData.IsNullOrEmpty() == false)
            {
                Label lblHeaderData = new Label()
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    AutomationId = headerAutomationId,
                    Margin = new Thickness(0, 2, 0, 0)
                };
                // A dynamic resource lets the label pick up later changes to the style in the
                // application resources.
                lblHeaderData.SetDynamicResource(StyleProperty, "Style-Label-SubBodyMedium");
                resultGrid.Children.Add(lblHeaderData, 0, 0);
            }

            if (txtData.IsNullOrEmpty() == false)
            {
                Label lblData = new Label()
                {
                    Text = txtData,
                    VerticalOptions = LayoutOptions.Start,
                    AutomationId = dataAutomationId
                };
                // The value's style is chosen by the caller, and AddDataRow always passes the same
                // name as the default.
                lblData.SetDynamicResource(StyleProperty, detailStyleName);
                resultGrid.Children.Add(lblData, 1, 0);
            }

            return resultGrid;
        }
    }
}
