/*
 * Collects a citizen ID and a birthday, checks them, and sends them through the shared connection
 * to pre-apply for an e-wallet. The page binds to itself, so the entry text and header label pass
 * through setters that raise change notifications. Typing strips the ID down to ASCII letters and
 * digits and cuts it to 13 characters, and both text and date changes re-evaluate the Next button.
 * On Next, a waiting sign appears and the two checks run in order. The request then runs on a
 * background task, and the result either shows an error dialog or pushes a confirmation page on
 * the main thread.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BrasaRex.Views.EWallet
{
    public partial class PreApplyEWalletPage : ContentPage
    {
        /// <summary>
        /// This value is both the cap applied while typing and the minimum checked on Next, so a
        /// submitted ID has exactly 13 characters.
        /// </summary>
        private const int maxLengthCitizen = 13;
        private string _txtCitizen;
        private string _lblSubMain;

        public DateTime? DateBDay { get; set; }
        public string txtCitizen
        {
            get
            {
                return _txtCitizen;
            }
            set
            {
                _txtCitizen = value;
                // The notification lets the bound entry show the value when the TextChanged
                // handler rewrites it.
                OnPropertyChanged(nameof(txtCitizen));
            }
        }

        public string lblSubMain 
        { 
            get
            { 
                return _lblSubMain;
            }
            set
            {
                _lblSubMain = value;
                OnPropertyChanged(nameof(lblSubMain));
            }
        }

        SyrorelConnection connection = PrinoMex.Current.Connection;

        public PreApplyEWalletPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Binding to the page itself lets XAML bindings to txtCitizen and lblSubMain resolve
            // against these properties.
            BindingContext = this;
            lblSubMain = EWalletResource.EWallet_Haeder;
        }

        private void ButtonNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The sign is shown before validation, so each failing check below must remove it;
                // on success the background task removes it after the call returns.
                FullWaitingSign.ShowWaitingSign(this);
                bool valid = true;
                if (valid)
                {
                    valid = ValidateEmptyData();
                    if (!valid)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                if (valid)
                {
                    valid = ValidateMaxLength();
                    if (!valid)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
                if (valid)
                {
                    // The request runs off the UI thread so the handler returns at once, and later
                    // UI work is sent back through BeginInvokeOnMainThread.
                    _ = Task.Run(async () =>
                      {
                          AccountBankEntity accBank = new AccountBankEntity();
                          accBank = await connection.PreApplyEWallet(txtCitizen, DateBDay);
                          FullWaitingSign.RemoveWaitingSign(this);

                          // The returned entity decides the path, and on success the same entity
                          // is handed to the confirmation page.
                          if (accBank.IsError())
                          {
                              Device.BeginInvokeOnMainThread(async () =>
                              {
                                  await ErrorUtils.ShowErrorDialog(this, accBank);
                              });
                          }
                          else
                          {

                              Device.BeginInvokeOnMainThread(async () =>
                              {
                                  await NavigationUtils.PushPageWithoutTabBar(this, new ConfirmApplyEWalletPage(accBank));

                              });
                          }
                      });
                }
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }

        }

        //Validate Message
        private bool ValidateEmptyData(DTO.RegisterProduct reg = DTO.RegisterProduct.DebitATM)
        {
            // The birthday is checked first, so when both fields are missing only the birthday
            // alert appears.
            if (!DateBDay.HasValue)
            {
                DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Birthday, RegisterResources.OK);
                return false;
            }
            if (txtCitizen.IsNullOrEmpty())
            {
                EntryCitizen.ModeLineColor = ColorLineEntry.Red;
                DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_Citizen, RegisterResources.OK);
                return false;
            }

            return true;
        }

        private bool ValidateMaxLength(DTO.RegisterProduct reg = DTO.RegisterProduct.DebitATM)
        {
            if (!DateBDay.HasValue)
            {
                DisplayAlert("Error Message", "Please input birthday", "OK");
                return false;
            }
            //Citizen
            if (!txtCitizen.IsNullOrEmpty())
            {
                // An ID shorter than 13 characters, such as "12345" with length 5, is rejected; an
                // empty ID passes here because ValidateEmptyData has already caught it.
                if (txtCitizen.Length < maxLengthCitizen)
                {
                    EntryCitizen.ModeLineColor = ColorLineEntry.Red;
                    DisplayAlert(RegisterResources.ErrorAlertMessage, RegisterResources.Error_CitizenValid, RegisterResources.OK);
                    return false;
                }
            }

            return true;
        }

        private void EntryCitizen_TextChanged(object sender, TextChangedEventArgs e)
        {
            StringBuilder newText = new StringBuilder();
            // Only ASCII letters and digits are kept, so "12-34 5" becomes "12345".
            foreach (char c in txtCitizen)
            {
                if ((c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z'))
                    newText.Append(c);
            }

            var value = newText.ToString();

            // Assigning txtCitizen raises TextChanged again, but the second pass finds nothing to
            // strip, so no further assignment happens and the handler does not loop.
            if (txtCitizen.Length != value.Length)
            {
                txtCitizen = value;
            }
            if (txtCitizen.Length > maxLengthCitizen)
            {
                // Remove(13) keeps the first 13 characters, so a pasted 15-character ID loses its
                // last two.
                txtCitizen = txtCitizen.Remove(maxLengthCitizen);
            }

            ChangeColorButton();
        }

        private void ChangeColorButton()
        {
            // The button is disabled only when both the ID and the birthday are empty; either one
            // enables it, and the checks on Next handle the rest.
            if (txtCitizen.IsNullOrEmpty() && !DateBDay.HasValue)
            {
                btnNext.IsEnabled = false;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
        }
        public void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Any exception from removing the page is swallowed, so the close button never
                // raises an error.
                Navigation.RemovePage(this);
            }
            catch (Exception)
            {
            }
        }

        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ChangeColorButton();
        }
    }
}
