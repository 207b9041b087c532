/*
 * Collects first name, last name and a laser ID, checks them through a remote call, and then moves
 * to the next step of the existing-customer flow. Field values are restored from
 * Application.Current.Properties when the page appears and written back when it leaves, so they
 * survive navigating away and back. The Next button is enabled only when both names are non-blank
 * and the laser handler has accepted the laser ID, which it signals by showing entry_Laser's icon.
 * On a successful check, the page starts ID-card OCR, whose callback uploads the card data while
 * the next page is pushed.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDExistingUpdateCitizenInfoPage : ContentPage
    {
        public string LaserId { get; set; }
        public bool SaveIDCardStatus { get; set; }

        /// <summary>
        /// Holds the latest response from SaveLaserIDAndCheckDOPA. It is assigned on a background
        /// thread and then read inside the main-thread callback that the same call queues.
        /// </summary>
        ResultEntity dopaResult = new ResultEntity();

        public NDIDExistingUpdateCitizenInfoPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Next starts disabled, and both icons start hidden. CheckEntryText_TextChanged treats
            // the first icon as proof of a valid laser ID, so showing it early would let Next
            // enable too soon.
            btnNext.IsEnabled = false;

            entry_Laser.IsVisibleIcon = false;
            entry_Laser.IsVisibleIcon2 = false;

            var tap = new TapGestureRecognizer();

            entry_Firstname.TextChanged += CheckEntryText_TextChanged;
            entry_Lastname.TextChanged += CheckEntryText_TextChanged;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows the hardware back button, so the back control wired to
            // Navigation_Back is the only way to pop this page.
            return true;
        }

        protected override void OnAppearing()
        {
            // Restoring the saved text raises the entries' TextChanged handlers, so the laser icon
            // and the Next state are recomputed from the restored values.
            LoadCurrentUserSetting();

            if (!string.IsNullOrEmpty(entry_Firstname.Text) && !string.IsNullOrEmpty(entry_Lastname.Text) && !string.IsNullOrEmpty(entry_Laser.Text))
            {
                btnNext.IsEnabled = true;
            }

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            SaveCurrentUserSetting();

            base.OnDisappearing();
        }

        void Laser_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                NDIDExistingCasa.CheckLaserId checkLaserId = new NDIDExistingCasa.CheckLaserId();
                // Input is handled only while both the old and the new text are at most 14
                // characters; longer edits get no handling here.
                if (e.NewTextValue.Length <= 14 && e.OldTextValue.Length <= 14)
                {
                    string oldText = e.OldTextValue;
                    string newText = e.NewTextValue;
                    if (oldText == null)
                    {
                        oldText = "";
                    }
                    if (newText == null)
                    {
                        newText = "";
                    }
                    // CheckLaser returns a pair. Element 1 equal to "go" accepts the input;
                    // otherwise element 0 becomes the entry's new text.
                    string[] result = checkLaserId.CheckLaser(oldText, newText);
                    if (result[1].Equals("go"))
                    {
                        entry_Laser.IsVisibleIcon = true;
                        // Next also needs both names to be non-blank. Example: an accepted laser
                        // ID with an empty last name leaves Next disabled.
                        btnNext.IsEnabled = !string.IsNullOrWhiteSpace(entry_Firstname.Text) && !string.IsNullOrWhiteSpace(entry_Lastname.Text);
                        Application.Current.Properties["LaserId"] = result[1].ToUpper();
                    }
                    else
                    {
                        // Writing element 0 back into the entry raises this handler again with
                        // that text as the new value.
                        entry_Laser.Text = result[0];
                        entry_Laser.IsVisibleIcon = false;
                        btnNext.IsEnabled = false;
                        Application.Current.Properties.Remove("LaserId");
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        private void LoadCurrentUserSetting()
        {
            try
            {
                if (Application.Current.Properties.ContainsKey("NDIDExistingUpdateCitizenInfoPageFirstName"))
                {
                    entry_Firstname.Text = Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageFirstName"] as string;
                }

                if (Application.Current.Properties.ContainsKey("NDIDExistingUpdateCitizenInfoPageLastName"))
                {
                    entry_Lastname.Text = Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageLastName"] as string;
                }

                if (Application.Current.Properties.ContainsKey("NDIDExistingUpdateCitizenInfoPageLaser"))
                {
                    entry_Laser.Text = Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageLaser"] as string;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void SaveCurrentUserSetting()
        {
            // Null text is stored as an empty string, so LoadCurrentUserSetting always reads back
            // a string for each key once this has run.
            Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageFirstName"] = entry_Firstname.Text ?? "";
            Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageLastName"] = entry_Lastname.Text ?? "";
            Application.Current.Properties["NDIDExistingUpdateCitizenInfoPageLaser"] = entry_Laser.Text ?? "";
        }

        private void CheckEntryText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Next is enabled only when all three fields are non-blank and the laser icon is
            // visible, which only Laser_TextChanged sets after an accepted check.
            if (!string.IsNullOrEmpty(entry_Firstname.Text) && !string.IsNullOrWhiteSpace(entry_Firstname.Text) &&
                !string.IsNullOrEmpty(entry_Lastname.Text) && !string.IsNullOrWhiteSpace(entry_Lastname.Text) &&
                !string.IsNullOrEmpty(entry_Laser.Text) && !string.IsNullOrWhiteSpace(entry_Laser.Text) && entry_Laser.IsVisibleIcon)
            {
                btnNext.IsEnabled = true;
            }
            else
            {
                btnNext.IsEnabled = false;
            }
        }


        private async void Navigation_Back(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            await Navigation.PopAsync();
            FullWaitingSign.RemoveWaitingSign(this);

        }


        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            // Dashes are stripped before sending. For example, "AB1-2345678-90" is sent as
            // "AB1234567890".
            String _laser = entry_Laser.Text.Replace("-", "");
            _laser.ToLower();

            String _firstName = entry_Firstname.Text;
            String _lastName = entry_Lastname.Text;

            try
            {
                // The remote check runs off the UI thread. Navigation and alerts are queued back
                // to the main thread, because page pushes and DisplayAlert must run there.
                await Task.Run(async () =>
                {
                    this.dopaResult = await PrinoMex.Current.Connection.SaveLaserIDAndCheckDOPA(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, _firstName, _lastName, _laser);

                    Device.BeginInvokeOnMainThread(
                        async () =>
                        {
                            bool isSuccess = false;

                            this.dopaResult.ErrorCode.ToUpper();

                            // "M0386" shows the unsuccess page and posts a failure event, "M0385"
                            // shows an alert, and "0000" marks success. Any other code leaves the
                            // user on this page with no message.
                            switch (this.dopaResult.ErrorCode)
                            {
                                case "M0386":
                                    await Navigation.PushAsync(new NDIDUnsuccessPage(this.dopaResult));
                                    PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountDopaVerificationFail", this.dopaResult.ErrorMessage);

                                    break;
                                case "0000":
                                    isSuccess = true;
                                    break;
                                case "M0385":
                                    await DisplayAlert("", NDIDResources.existingupdatecitizeninfopage_displayalert_message, NDIDResources.existingupdatecitizeninfopage_displayalert_ok);
                                    break;
                                default:
                                    break;
                            }

                            // Success also needs Result to be true. DoFatcaFlag picks the next
                            // page: true goes to the FATCA questions, false goes to the
                            // customer-info page.
                            if (isSuccess && this.dopaResult.Result && this.dopaResult.DoFatcaFlag == true)
                            {
                                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);

                                await Navigation.PushAsync(new NDIDExistingFatcaQAPage());

                                // Clearing isSuccess after each branch means at most one of the
                                // two pushes and one OCR start happen per response.
                                isSuccess = false;
                            }

                            if (isSuccess && this.dopaResult.Result && this.dopaResult.DoFatcaFlag == false)
                            {
                                DependencyService.Get<IIDCardOCRService>().StartIDCardOCR(PrinoMex.Current.Language, HandleIDCardOCRServiceDelegate);

                                await Navigation.PushAsync(new NDIDExistingOpenAccountCusInfoPage());

                                isSuccess = false;
                            }
                        });
                });
            }
            catch (Exception ex)
            {

            }

            // BeginInvokeOnMainThread only queues its work, so the waiting sign can be removed
            // while the queued navigation is still running.
            FullWaitingSign.RemoveWaitingSign(this);
        }

        /// <summary>
        /// Called by the OCR service with the card image, the head image and the fields read from
        /// the card. The card data is uploaded and SaveIDCardStatus records whether the upload was
        /// accepted.
        /// </summary>
        private async void HandleIDCardOCRServiceDelegate(byte[] cardImageData, byte[] headImageData, string citizenID, string firstNameEN, string lastNameEN, string dateOfBirthEN, string dateOfBirthTH)
        {
            FullWaitingSign.ShowWaitingSign(this);

            try
            {
                await Task.Run(async () =>
                {
                    // The full name joins the two English names with one space. For example, "A"
                    // and "B" give "A B".
                    var _fullNameEN = firstNameEN + " " + lastNameEN;
                    ResultEntity resultSaveIdentity = await PrinoMex.Current.Connection.SaveRequestIDCardExisting(PrinoMex.Current.NDIDTransactionID, PrinoMex.Current.NDIDGuidTransactionID, citizenID,
                        dateOfBirthEN, dateOfBirthTH, Convert.ToBase64String(cardImageData), Convert.ToBase64String(headImageData),
                        firstNameEN, lastNameEN, _fullNameEN);

                    // The status is true only when ErrorCode is "0000" and Result is also true.
                    // Any other combination sets it to false.
                    if (resultSaveIdentity.ErrorCode.Equals("0000") && resultSaveIdentity.Result)
                    {
                        SaveIDCardStatus = true;
                    }
                    else
                    {
                        SaveIDCardStatus = false;
                    }

                    return;
                });
            }
            catch (Exception ex)
            {

            }

            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
