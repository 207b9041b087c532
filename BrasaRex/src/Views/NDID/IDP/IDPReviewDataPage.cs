/*
 * Loads the customer's held data once, when the page first appears, and fills a scrolling list of
 * caption and value rows. The accept and decline buttons stay disabled until that load succeeds.
 * The _loaded flag makes later appearances skip the fetch, so rows are never added twice.
 * SendAnswer posts the choice: accepting replaces this page with the selfie step, and declining
 * clears the stack to the rejection page. An error either routes to the unsuccess page or shows a
 * dialog with the buttons re-enabled for another try.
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

namespace BrasaRex.Views.NDID.IDP
{
    /// <summary>
    /// Self-enrollment step after the laser ID check (IDPLaserPage): the customer reviews the data
    /// the bank holds (GetIDPReviewData) and accepts or declines it (AcceptIDPReviewData). Accepting
    /// goes on to the enrollment selfie (IDPSelfiePage); declining ends on the rejection page.
    /// (Written for this build in the way of NDIDReviewOpenAccountFormPage; the project had no
    /// source for this page.)
    /// </summary>
    public class IDPReviewDataPage : ContentPage
    {
        /// <summary>
        /// Filled by AddRow once the data arrives, and empty until then.
        /// </summary>
        private readonly StackLayout _rows;
        private readonly Button _acceptButton;
        private readonly Button _declineButton;
        /// <summary>
        /// Set only after a successful load, so a failed load is tried again the next time the page
        /// appears.
        /// </summary>
        private bool _loaded;

        public IDPReviewDataPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            BackgroundColor = Color.White;

            var backBar = new SyrorelBackNavigationBar { Text = StringResources.button_back };
            backBar.Clicked += async (s, e) => await Navigation.PopAsync();

            _rows = new StackLayout { Spacing = 12, Padding = new Thickness(20, 16) };
            // Starts disabled; OnAppearing enables both buttons only after the rows are built, so
            // no answer is sent for data that was never shown.
            _acceptButton = new Button { Text = NDIDResources.reviewopenaccountform_information_correct, IsEnabled = false, Margin = new Thickness(20, 8), Style = (Style)Application.Current.Resources["Style-Button-Primary"] };
            _acceptButton.Clicked += (s, e) => SendAnswer(true);
            _declineButton = new Button { Text = NDIDResources.reviewopenaccountform_information_edit, IsEnabled = false, Margin = new Thickness(20, 0, 20, 16), Style = (Style)Application.Current.Resources["Style-Button-Secondary"] };
            _declineButton.Clicked += (s, e) => SendAnswer(false);

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    backBar,
                    new ScrollView { Content = _rows, VerticalOptions = LayoutOptions.FillAndExpand },
                    _acceptButton,
                    _declineButton
                }
            };
        }

        /// <summary>
        /// The base call runs first, and then the fetch is awaited.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_loaded)
            {
                return;
            }
            FullWaitingSign.ShowWaitingSign(this);
            OpenAccountKycEntity data = await PrinoMex.Current.Connection.GetIDPReviewData();
            FullWaitingSign.RemoveWaitingSign(this);
            // A null result counts as a failure too. Only a non-null result with IsUnsuccessPage
            // true goes to the unsuccess page; anything else, null included, goes to the error
            // dialog.
            if (data == null || data.IsError())
            {
                if (data != null && data.IsUnsuccessPage == true)
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(data), 1);
                else
                    await ErrorUtils.ShowErrorDialog(this, data);
                return;
            }
            // Marked as loaded before the rows are added, so an appearance that follows cannot
            // fetch again.
            _loaded = true;

            _rows.Children.Add(new Label { Text = NDIDResources.reviewopenaccountform_subtitle, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] });
            // The parts are joined with single spaces, and Replace collapses the pair left by an
            // empty part. For example, "Mr.", "A", "", "B" joins to "Mr. A  B" and becomes "Mr. A
            // B"; Trim then clears the ends.
            AddRow(NDIDResources.reviewopenaccountform_fullname_th, string.Join(" ", data.TitleTH, data.FirstNameTH, data.MiddleNameTH, data.LastNameTH).Replace("  ", " ").Trim());
            AddRow(NDIDResources.reviewopenaccountform_fullname_en, string.Join(" ", data.TitleEN, data.FirstNameEN, data.MiddleNameEN, data.LastNameEN).Replace("  ", " ").Trim());
            // An empty string rather than a formatted ID; AddRow shows it as "-" as well.
            AddRow(NDIDResources.reviewopenaccountform_citizenid, string.IsNullOrEmpty(data.CitizenID) ? "" : Helper.FormatCitizenID(data.CitizenID));
            AddRow(NDIDResources.reviewopenaccountform_birthday, data.DOB.ToDateString_FullMonthFormat());
            AddRow(NDIDResources.reviewopenaccountform_nationality, data.Nationality);
            AddRow(NDIDResources.reviewopenaccountform_tel, data.MobileNo);
            AddRow(NDIDResources.reviewopenaccountform_idcardaddress, data.IDCardAddressFull);
            AddRow(NDIDResources.reviewopenaccountform_currentaddress, data.ContactAddressFull);
            AddRow(NDIDResources.reviewopenaccountform_officeaddress, data.OfficeAddressFull);
            // The buttons are enabled last, once every row is in place.
            _acceptButton.IsEnabled = _declineButton.IsEnabled = true;
        }

        /// <summary>
        /// Every value row shows "-" for null or empty, so each caption always has a visible value
        /// beneath it.
        /// </summary>
        private void AddRow(string caption, string value)
        {
            _rows.Children.Add(new Label { Text = caption, Style = (Style)Application.Current.Resources["Style-Label-SubBody"] });
            _rows.Children.Add(new Label { Text = string.IsNullOrEmpty(value) ? "-" : value, Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"] });
        }

        private async void SendAnswer(bool isAccept)
        {
            // Both buttons stay disabled for the whole call so only one answer goes out.
            _acceptButton.IsEnabled = _declineButton.IsEnabled = false;
            FullWaitingSign.ShowWaitingSign(this);
            ResultEntity result = await PrinoMex.Current.Connection.AcceptIDPReviewData(isAccept);
            FullWaitingSign.RemoveWaitingSign(this);
            // The buttons come back only on the error path; on success the page is left, so they
            // stay disabled.
            if (result.IsError())
            {
                _acceptButton.IsEnabled = _declineButton.IsEnabled = true;
                // IsUnsuccessPage is compared with true, so only an explicit true routes to the
                // unsuccess page; null or false shows a dialog.
                if (result.IsUnsuccessPage == true)
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPUnsuccessPage(result), 1);
                else
                    await ErrorUtils.ShowErrorDialog(this, result);
            }
            else if (isAccept)
            {
                // Only this page is replaced, so going back from the selfie step skips the review.
                await NavigationUtils.PushAndRemoveCurrentPage(this, new IDPSelfiePage());
            }
            else
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new IDPIdentificationRejectPage(), 1);
            }
        }
    }
}
