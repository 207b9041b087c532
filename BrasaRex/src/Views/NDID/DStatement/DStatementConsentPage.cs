/*
 * Builds a consent screen from one IDPEntity, showing the request name, objective, requested data,
 * request date, and the customer's name and citizen ID, then sends the customer's yes or no
 * through the connection. Both buttons route to SendConsent, which disables them and shows the
 * waiting sign while it calls the server. A decline or any failed call replaces the stack with a
 * result page. A successful consent whose account list loads swaps this page for the request page,
 * carrying the same entity and the accounts. The finally block always clears the waiting sign and
 * re-enables the buttons.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;

namespace BrasaRex.Views.NDID.DStatement
{
    /// <summary>
    /// Consent to an NDID statement request (reached from DStatementUtils.ConsentdStatement): the
    /// request and the customer it names are shown, and the answer is sent with
    /// ActionConsentDStatement. Consenting lists the accounts the statement can be sent for
    /// (DStatementAccountList) and opens DStatementRequestPage; declining, or a failed call, ends on
    /// DStatementResultPage. (Written for this build; the project had no source for this page.)
    /// </summary>
    public class DStatementConsentPage : ContentPage
    {
        /// <summary>
        /// The entity shown on screen is kept so it can be handed on to DStatementRequestPage after
        /// consent.
        /// </summary>
        private readonly IDPEntity _idpEntity;
        private readonly Button _agreeButton;
        private readonly Button _disagreeButton;

        public DStatementConsentPage(IDPEntity idpEntity)
        {
            _idpEntity = idpEntity;
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = StringResources.button_back };
            backBar.Clicked += async (s, e) => await Navigation.PopAsync();

            var rows = new StackLayout { Spacing = 12, Padding = new Thickness(20, 16) };
            // Every field is a caption label followed by a bold value label. A null or empty value
            // shows as "-", so no row is left blank.
            void AddRow(string caption, string value)
            {
                rows.Children.Add(new Label { Text = caption, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] });
                rows.Children.Add(new Label { Text = string.IsNullOrEmpty(value) ? "-" : value, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] });
            }
            // Every read below tolerates a null entity or null customer info: the ?. chains yield
            // null, which AddRow shows as "-".
            var cust = idpEntity?.DataCustInfo;
            // Falls back to BankName only when request_name is null (not empty). If both are null
            // the heading label is blank.
            rows.Children.Add(new Label { Text = idpEntity?.request_name ?? idpEntity?.BankName, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] });
            AddRow(NDIDResources.dstatement_list_objective, idpEntity?.Objective);
            AddRow(NDIDResources.dstatement_list_request_data, idpEntity?.RequestData);
            // When idpEntity is null the ?. short-circuits the whole chain, so the formatting
            // extension is never called and the row shows "-".
            AddRow(NDIDResources.dstatement_list_request_date, idpEntity?.RequestDate.ToDateTimeStringFormat());
            // string.Join treats null parts as empty, and Trim drops the spaces left at the ends
            // when the title or last name is missing.
            AddRow(NDIDResources.dstatement_consent_label_name, cust == null ? null : string.Join(" ", cust.TitleTH, cust.FirstNameTH, cust.LastNameTH).Trim());
            // The citizen ID is formatted only when present; otherwise null is passed so the row
            // shows "-".
            AddRow(NDIDResources.dstatement_consent_label_cid, string.IsNullOrEmpty(cust?.CitizenID) ? null : Helper.FormatCitizenID(cust.CitizenID));

            _agreeButton = new Button { Text = StringResources.button_agree, Margin = new Thickness(20, 8), Style = (Style)Application.Current.Resources["Style-Button-Primary"] };
            // Both buttons share SendConsent, and the flag passed here is the answer that goes to
            // the server.
            _agreeButton.Clicked += (s, e) => SendConsent(true);
            _disagreeButton = new Button { Text = StringResources.button_disagree, Margin = new Thickness(20, 0, 20, 16), Style = (Style)Application.Current.Resources["Style-Button-Secondary"] };
            _disagreeButton.Clicked += (s, e) => SendConsent(false);

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    backBar,
                    new ScrollView { Content = rows, VerticalOptions = LayoutOptions.FillAndExpand },
                    _agreeButton,
                    _disagreeButton
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // DStatementUtils leaves its waiting sign up when it opens this page.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// There is no catch here, so an exception from either call still passes through finally
        /// before it leaves the method.
        /// </summary>
        private async void SendConsent(bool acceptFlag)
        {
            // Both buttons are disabled before the call so a second tap cannot send a second
            // answer while the first is pending.
            _agreeButton.IsEnabled = _disagreeButton.IsEnabled = false;
            FullWaitingSign.ShowWaitingSign(this);
            try
            {
                ResultEntity result = await PrinoMex.Current.Connection.ActionConsentDStatement(acceptFlag);
                // A decline ends here even when the call succeeds. The result page receives the
                // server's answer whether it was an error or an accepted decline.
                if (result.IsError() || !acceptFlag)
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(result), 1);
                    return;
                }
                // The account list is fetched only after a successful consent, using the session's
                // ReferenceID.
                AccountList accounts = await PrinoMex.Current.Connection.DStatementAccountList(PrinoMex.Current.ReferenceID);
                if (accounts.IsError())
                {
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new DStatementResultPage(accounts), 1);
                    return;
                }
                // Only this page is replaced, so going back from the request page returns to
                // whatever came before the consent page.
                await NavigationUtils.PushAndRemoveCurrentPage(this, new DStatementRequestPage(_idpEntity, accounts));
            }
            finally
            {
                // This runs on every path, including after navigating away, so the waiting sign is
                // never left up and the buttons work again if the page reappears.
                FullWaitingSign.RemoveWaitingSign(this);
                _agreeButton.IsEnabled = _disagreeButton.IsEnabled = true;
            }
        }
    }
}
