/*
 * Loads the application data for the current JHW transaction once, fills a scrolling list of
 * caption and value rows, and enables the confirm button only after a successful load. OnAppearing
 * calls GetReviewApp with the transaction IDs held by PrinoMex.Current. A failed result either
 * goes to JHWUnsuccessPage or shows an error dialog, and the page stays unloaded. ShowData
 * rebuilds the rows through AddRow. Confirm goes on to JHWStatusPage, and Edit pops back to the
 * previous page.
 */
using System;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using Xamarin.Forms;

namespace BrasaRex.Views.OpenAccOnline.New
{
    /// <summary>
    /// Review of the open-account application after the form and FATCA steps. It shows the data
    /// the server holds for the JHW transaction (GetReviewApp) and, when confirmed, goes to the
    /// status page, which opens the next step of the application. "Edit" goes back to the form.
    /// (Written for this build: the project had no source for this page; it follows
    /// NDIDReviewOpenAccountFormPage, which reads the same GetReviewApp data.)
    /// </summary>
    public class JHWReviewOpenAccountFormPage : ContentPage
    {
        /// <summary>
        /// Holds the subtitle label plus one caption/value stack per field; ShowData clears it
        /// before refilling.
        /// </summary>
        private readonly StackLayout _rows;
        /// <summary>
        /// Starts disabled and is enabled only after data is shown, so the user cannot confirm
        /// without a successful load.
        /// </summary>
        private readonly Button _confirmButton;
        /// <summary>
        /// Set only after a successful load, so returning to this page does not fetch again, while
        /// a failed load leaves it false and the next appearance retries.
        /// </summary>
        private bool _loaded;

        public JHWReviewOpenAccountFormPage()
        {
            Title = NDIDResources.reviewopenaccountform_title;
            BackgroundColor = Color.White;

            _rows = new StackLayout { Spacing = 12, Padding = new Thickness(20, 16) };

            _confirmButton = new Button
            {
                Text = NDIDResources.reviewopenaccountform_information_correct,
                AutomationId = "btn_ReviewConfirm",
                IsEnabled = false,
                Margin = new Thickness(20, 8)
            };
            _confirmButton.Clicked += OnConfirmClicked;

            var editButton = new Button
            {
                Text = NDIDResources.reviewopenaccountform_information_edit,
                AutomationId = "btn_ReviewEdit",
                Margin = new Thickness(20, 0, 20, 16)
            };
            editButton.Clicked += async (s, e) => await Navigation.PopAsync();

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new ScrollView { Content = _rows, VerticalOptions = LayoutOptions.FillAndExpand },
                    _confirmButton,
                    editButton
                }
            };
        }

        /// <summary>
        /// Lifecycle override, so it is async void; the catch block stops any exception from
        /// escaping to the caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_loaded)
            {
                return;
            }

            FullWaitingSign.ShowWaitingSign(this);
            // The finally block removes the waiting sign on every path, including the early
            // returns and exceptions.
            try
            {
                var result = await PrinoMex.Current.Connection.GetReviewApp(PrinoMex.Current.JHWTransactionID, PrinoMex.Current.JHWGuidTransactionID);
                // A null result takes the error path but shows nothing. A result flagged
                // IsUnsuccessPage goes to JHWUnsuccessPage before any dialog is considered.
                if (result == null || result.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    if (result != null && result.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWUnsuccessPage(result), 0);
                        return;
                    }
                    if (result != null)
                    {
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                    return;
                }

                // Only a non-null, non-error result reaches here; Item1 is the entity that
                // ShowData renders.
                _loaded = true;
                ShowData(result.Item1);
                _confirmButton.IsEnabled = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void ShowData(OpenAccountKycEntity data)
        {
            // Clearing first stops repeated calls from duplicating rows. The subtitle is added
            // even when data is null, so a null entity shows only the subtitle.
            _rows.Children.Clear();
            _rows.Children.Add(new Label { Text = NDIDResources.reviewopenaccountform_subtitle, FontAttributes = FontAttributes.Bold });
            if (data == null)
            {
                return;
            }

            // Drops null or empty parts before joining with spaces, so ("Mr", "A", null, "B")
            // gives "Mr A B" rather than leaving a double space.
            string Join(params string[] parts) => string.Join(" ", Array.FindAll(parts, p => !string.IsNullOrEmpty(p)));

            AddRow(NDIDResources.reviewopenaccountform_fullname_th, Join(data.TitleTH, data.FirstNameTH, data.MiddleNameTH, data.LastNameTH));
            AddRow(NDIDResources.reviewopenaccountform_fullname_en, Join(data.TitleEN, data.FirstNameEN, data.MiddleNameEN, data.LastNameEN));
            // The formatting helpers run only on non-empty values. Empty ones pass "" and AddRow
            // then shows a dash.
            AddRow(NDIDResources.reviewopenaccountform_citizenid, string.IsNullOrEmpty(data.CitizenID) ? "" : Helper.FormatCitizenID(data.CitizenID));
            AddRow(NDIDResources.reviewopenaccountform_birthday, data.DateOfBirth.ToDateString_FullMonthFormat());
            AddRow(NDIDResources.reviewopenaccountform_tel, string.IsNullOrEmpty(data.MobileNo) ? "" : Helper.FormatMobile(data.MobileNo));
            AddRow(NDIDResources.reviewopenaccountform_email, data.Email);
            AddRow(NDIDResources.reviewopenaccountform_idcardaddress, data.IDCardAddressFull);
            AddRow(NDIDResources.reviewopenaccountform_currentaddress, data.ContactAddressFull2);
            AddRow(NDIDResources.reviewopenaccountform_accounttype, data.ProductName);
            AddRow(NDIDResources.reviewopenaccountform_branch, data.BranchName);
            AddRow(NDIDResources.reviewopenaccountform_referancenumber, data.RefNo);
        }

        /// <summary>
        /// Appends a grey caption over its value, and shows "-" when the value is null or empty.
        /// </summary>
        private void AddRow(string caption, string value)
        {
            _rows.Children.Add(new StackLayout
            {
                Spacing = 2,
                Children =
                {
                    new Label { Text = caption, FontSize = 13, TextColor = Color.Gray },
                    new Label { Text = string.IsNullOrEmpty(value) ? "-" : value, FontSize = 15 }
                }
            });
        }

        private async void OnConfirmClicked(object sender, EventArgs e)
        {
            // Disabled before the await so a second tap cannot push a second status page. The
            // finally block enables it again even if navigation throws.
            _confirmButton.IsEnabled = false;
            try
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new JHWStatusPage(), 0);
            }
            finally
            {
                _confirmButton.IsEnabled = true;
            }
        }
    }
}
