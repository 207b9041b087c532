/*
 * Collects a mobile number for SMS banking on one account and sends it for pre-application. As the
 * number is typed, the text-change handler keeps only digits, cuts the number to ten characters
 * and raises change notifications for the number and its validity flag. The Next handler shows a
 * waiting sign and sends the account id and number to the pre-apply call. It then shows an error
 * dialog or opens the confirmation page.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;

using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Apply.SMS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplySmsBankingMobileEntryPage : ContentPage
    {

        //--------------------------------------------------------------------//
        private readonly int accID;

        public string MobileNo { get; set; }
        public bool MobileNoValid { get; set; }
        //--------------------------------------------------------------------//


        //--------------------------------------------------------------------//
        public ApplySmsBankingMobileEntryPage(int accID)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.accID = accID;
        }

        public void MobileNoEntry_TextChanged(object sender, EventArgs e)
        {
            Int32 maxLength = 10;
            var fb = new StringBuilder();

            foreach (Char c in MobileNo)
            {
                if (Char.IsNumber(c) == true)
                {
                    fb.Append(c);
                }
            }

            var newMobileNo = fb.ToString();
            // Only non-digits are removed, so a change in length is enough to show the text was
            // altered, and only then is a notification raised.
            if (MobileNo.Length != newMobileNo.Length)
            {
                MobileNo = newMobileNo;
                OnPropertyChanged("MobileNo");
            }

            // Validity is taken before trimming, so an input of 12345678901 becomes 1234567890 but
            // this call leaves MobileNoValid false.
            Boolean validity = MobileNo.Length == maxLength;
            if (MobileNo.Length > maxLength)
            {
                MobileNo = MobileNo.Remove(maxLength);
                OnPropertyChanged("MobileNo");
            }

            MobileNoValid = validity;
            OnPropertyChanged("MobileNoValid");
        }

        public async void Next_OnClicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);

            // The number is sent as it stands, since this handler does not check MobileNoValid.
            SMSBankingEntity smsApply = await PrinoMex.Current.Connection.SmsBankingPreApply(accID, MobileNo);
            if (smsApply == null || smsApply.IsError())
            {
                ErrorUtils.ShowErrorDialog(this,smsApply);
            }
            else
            {
                // On success the returned entity is passed to the confirmation page.
                await NavigationUtils.PushPageWithoutTabBar(this, new ApplySmsBankingConfirmPage(smsApply));
            }

            // The waiting sign is removed on both paths, after the dialog or navigation call
            // returns.
            FullWaitingSign.RemoveWaitingSign(this);
        }
    }
}
