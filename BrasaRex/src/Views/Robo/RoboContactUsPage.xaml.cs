/*
 * Collects a mobile number, email, topic and free-text detail for a contact request, then sends
 * them with GenLead and opens a result page. The page is its own binding context, so the
 * properties below are what the XAML entries read and write, and each setter raises
 * OnPropertyChanged to keep them in step. Text-changed handlers filter input and call
 * ChangeColorButton, which enables Next only when mobile, email and a real topic are all present.
 * Tapping Next validates first, then runs the request on a background task.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Robo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoboContactUsPage : ContentPage
    {
        private string _txtMobileNo;
        public string txtMobileNo
        {
            get { return _txtMobileNo; }
            set 
            { 
                _txtMobileNo = value;
                OnPropertyChanged("txtMobileNo");
            }
        }

        private string _txtEmail;
        public string txtEmail
        {
            get { return _txtEmail; }
            set
            {
                _txtEmail = value;
                OnPropertyChanged("txtEmail");
            }
        }

        /// <summary>
        /// Holds the picker's items, chosen from temp_en or temp_th by the current language in the
        /// constructor.
        /// </summary>
        private string[] _optionList;
        public string[] Robo_ContactUs_OptionList
        {
            get { return _optionList; }
            set
            {
                _optionList = value;
                OnPropertyChanged("Robo_ContactUs_OptionList");
            }
        }

        private string ContactTopic_Prop { get; set; }

        /// <summary>
        /// Always taken from temp_th at the picked index, so the Thai label is sent whatever
        /// language the picker shows.
        /// </summary>
        private string ContactTopic_SendEmail { get; set; }

        private string _contactDetail;
        public string ContactDetail_Prop
        {
            get              
            {
                return _contactDetail;
            }
            set 
            { 
                _contactDetail = value;
                OnPropertyChanged("ContactDetail_Prop");
            }
        }

        /// <summary>
        /// Message name that SubscribeMessagingCenterClose listens for from RoboContactUsResult.
        /// </summary>
        private string MSG_Close = "RoboContactUsPage_Close";

        /// <summary>
        /// Index 0 is a placeholder; ChangeColorButton and ContactTopic_SelectedIndexChanged treat
        /// index 0 as no topic chosen. Both arrays must keep the same order and length, because the
        /// picked index is looked up in temp_th.
        /// </summary>
        private string[] temp_en = new string[]{
            "Please Specify",
            "Inquiry Mutual Fund's detail",
            "Additional Investment Advisory",
            "Account Opening and Subscription",
            "Others"
        };

        private string[] temp_th = new string[]{
            "โปรดเลือก",
            "สอบถามข้อมูลกองทุนเพิ่มเติม",
            "รับคำแนะนำการลงทุนเพิ่มเติม",
            "การเปิดบัญชีและการซื้อขายกองทุน",
            "อื่นๆ"
        };

        public RoboContactUsPage(RoboEntity robo)
        {
            txtMobileNo = PrinoMex.Current.CustomerProfile.MobileNoOTP;
            txtEmail = PrinoMex.Current.CustomerProfile.Email;

            // The language check is case-insensitive, so "en" and "EN" both give English; any
            // other value gives Thai.
            Robo_ContactUs_OptionList = PrinoMex.Current.Language.ToUpper().Equals("EN") ? temp_en : temp_th;


            // The properties are set before InitializeComponent so the bindings pick up the
            // profile values when BindingContext is assigned.
            InitializeComponent();

            BindingContext = this;

            // Must run after InitializeComponent, because it reads ContactTopic and btnNext.
            ChangeColorButton();
        }

        private void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }

        private void btnNext_Clicked(object sender, EventArgs e)
        {

            if (ValidateMaxLength())
            {
                // The call runs off the UI thread; navigation is marshalled back with
                // BeginInvokeOnMainThread. Any exception only removes the waiting sign, so the
                // user stays on this page.
                Task.Run(async () =>
                {
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        await PrinoMex.Current.Connection.GenLead(txtMobileNo, txtEmail, ContactTopic_SendEmail, ContactDetail_Prop);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new RoboContactUsResult());
                        });

                        // BeginInvokeOnMainThread only queues the push, so the sign can be removed
                        // before the result page appears.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
            }

        }

        private void EntryMobileNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            StringBuilder numeric = new StringBuilder();

            // Keeps only ASCII digits, e.g. "08-123 4567" becomes "081234567".
            foreach (char word in txtMobileNo)
            {
                if (word >= '0' && word <= '9')
                {
                    numeric.Append(word);
                }
            }
            string eng = numeric.ToString();

            // Writes back only when something was stripped; if the binding raises this handler
            // again, the second pass finds nothing to remove and stops.
            if (txtMobileNo.Length != eng.Length)
            {
                txtMobileNo = eng;
            }

            ChangeColorButton();
        }

        private void EntryEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            ChangeColorButton();
        }

        private void ChangeColorButton()
        {
            // SelectedIndex 0 is the placeholder, so it counts as no topic.
            if (!this.txtMobileNo.IsNullOrEmpty() && !this.txtEmail.IsNullOrEmpty() && this.ContactTopic.ctrPicker.SelectedIndex != 0)
            {
                this.btnNext.IsEnabled = true;
            }
            else
            {
                this.btnNext.IsEnabled = false;
            }
        }

        private bool ValidateMaxLength()
        {
            // The pattern is not anchored, so a match anywhere in the text passes; it needs word
            // characters, an "@" and at least one dot after it.
            Regex regex = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");

            // Numbers shorter than nine digits are rejected, e.g. eight digits fails. Only the
            // first failing field is marked red and reported; DisplayAlert is not awaited.
            if (!txtMobileNo.IsNullOrEmpty() && txtMobileNo.Length < 9)
            {
                this.EntryMobileNo.ModeLineColor = ColorLineEntry.Red;

                DisplayAlert(RegisterResources.ErrorAlertMessage,
                                            RoboResources.Error_MobileNoValid,
                                            RegisterResources.OK);

                return false;
            }
            if (!txtEmail.IsNullOrEmpty() && !regex.IsMatch(txtEmail))
            {
                this.EntryEmail.ModeLineColor = ColorLineEntry.Red;

                DisplayAlert(RegisterResources.ErrorAlertMessage,
                                            RegisterResources.Error_EmailValid,
                                            RegisterResources.OK);

                return false;
            }

            return true;
        }

        #region MessagingCenterService

        private void SubscribeMessagingCenterClose()
        {
            // Pops this page when RoboContactUsResult sends MSG_Close.
            MessagingCenter.Subscribe<RoboContactUsResult>(this, MSG_Close, (RoboContactUsResult) =>
            {
                NavigationUtils.PopPage(this);
            });
        }
        #endregion

        private void ContactTopic_SelectedIndexChanged(object sender, object e)
        {
            SelectedIndexChangedEventArgs eventArgs = e as SelectedIndexChangedEventArgs;

            // Choosing the placeholder disables Next but leaves the previously stored topic values
            // in place.
            if (eventArgs.SelectedIndex == 0)
            {
                this.btnNext.IsEnabled = false;
            }
            else
            {
                ContactTopic_Prop = eventArgs.SelectedItem.ToString();
                ContactTopic_SendEmail = temp_th[eventArgs.SelectedIndex];
                this.btnNext.IsEnabled = !this.txtMobileNo.IsNullOrEmpty() && !this.txtEmail.IsNullOrEmpty();
            }
        }

        private void ContactDetail_TextChanged(object sender, TextChangedEventArgs e)
        {
            string input = e.NewTextValue;
            // Allowed characters are Thai and ASCII digits, Latin letters, Thai letters and marks,
            // and ".?, ". Anything else is dropped.
            string acceptString = "๑๒๓๔๕๖๗๘๙๐1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ" +
                "กขฃคฅฆงจฉชซฌญฎฏฐฑฒณดตถทธนบปผฝพฟภมยรฤลฦวศษสหฬอฮฯะัาำิีึืฺุูเแโใไๅๆ็่้๋๊์ํ๎" +
                ".?, ";
            string res = "";

            for (int i = 0; i < input.Length; i++)
            {
                for (int j = 0; j < acceptString.Length; j++)
                {
                    // Each input character is compared with every allowed character and appended
                    // when one matches, e.g. "Hi!" becomes "Hi".
                    if (input[i].Equals(acceptString[j]))
                    {
                        if (input[i].Equals(' '))
                        {
                            res += " ";
                        }
                        else
                        {
                            res += input[i].ToString();
                        }
                    }
                }
            }

            // Setting the property updates the bound editor with the filtered text.
            ContactDetail_Prop = res;
        }

        private void ContactDetail_Focused(object sender, FocusEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Neither scroll is awaited, so the second call, to y = 150, starts while the
                // first may still be animating.
                SV_Main.ScrollToAsync(ContactDetail, ScrollToPosition.Center, true);
                SV_Main.ScrollToAsync(0, 150, true);
            }
        }
    }
}
