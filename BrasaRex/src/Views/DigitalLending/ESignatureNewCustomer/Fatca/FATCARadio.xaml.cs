/*
 * Provides a yes/no radio control for a FATCA question, built from the XAML-named parts YesOption,
 * NoOption, HeaderLabel and ShowLine. The Selected property sets the two options directly from a
 * nullable answer. The tap handlers SelectYesChanged and SelectNoChanged record the answer and
 * broadcast it over MessagingCenter to any subscriber. A constructor flag decides whether a tap
 * also sends a "fatca-enablebutton" message, and Info holds text that OnPopupInfo shows in an
 * alert.
 */
using BrasaRex.Resources;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.Fatca
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FATCARadio : StackLayout
    {
        #region Variable

        private string myInfo;
        private Page page;
        /// <summary>
        /// Holds the current answer, where null means unanswered; only Selected and the two Select
        /// handlers write it.
        /// </summary>
        private bool? Choosed;
        private bool checkbutton;

        public string StkFATCARadio { get; } = "StkFATCARadio";
        public string LblHeader { get; } = "LblHeader";
        public string RdoBtnRadioYes { get; } = "RdoBtnRadioYes";
        public string LblRadioYes { get; } = "LblRadioYes";
        public string BtnRadioYes { get; } = "BtnRadioYes";
        public string RdoBtnRadioNo { get; } = "RdoBtnRadioNo";
        public string LblRadioNo { get; } = "LblRadioNo";
        public string BtnRadioNo { get; } = "BtnRadioNo";
        public string BoxViewseparateLine { get; } = "BoxViewseparateLine";

        #endregion
        /// <summary>
        /// Starts at -1 rather than null, so ID reads -1 until a caller assigns it.
        /// </summary>
        private int? _ID = -1;
        /// <summary>
        /// The flag is stored before InitializeComponent and is read later by the Select handlers
        /// to decide whether to send the enable-button message.
        /// </summary>
        public FATCARadio(bool checkbutton = false)
        {
            this.checkbutton = checkbutton;

            InitializeComponent();
        }

        private void OnPopupInfo(object sender, EventArgs e)
        {
            // With a null or empty Info, a tap on the info element does nothing.
            if (!String.IsNullOrEmpty(myInfo))
                Xamarin.Forms.Application.Current.MainPage.DisplayAlert("", myInfo, StringResources.button_ok);
        }
        /// <summary>
        /// Changes only the checked states, leaving Choosed as it was.
        /// </summary>
        private void OnSelectedYes(object sender, EventArgs e)
        {
            YesOption.Checked = true;
            NoOption.Checked = false;
        }

        private void OnSelectedNo(object sender, EventArgs e)
        {
            YesOption.Checked = false;
            NoOption.Checked = true;
        }

        public string Header
        {
            get { return HeaderLabel.Text; }
            set { HeaderLabel.Text = value; }
        }

        public string Info
        {
            get { return myInfo; }
            set
            {
                myInfo = value;
                OnPropertyChanged("Info");
            }
        }

        public bool Line
        {
            get { return ShowLine.IsVisible; }
            set { ShowLine.IsVisible = value; }
        }
        public int? ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public bool? Selected
        {
            get { return Choosed; }
            set
            {
                Choosed = value;
                // A null value clears both options, so neither appears chosen.
                if (Choosed != null)
                {
                    if (Choosed.Value)
                    {
                        YesOption.Checked = true;
                        NoOption.Checked = false;
                    }
                    else
                    {
                        YesOption.Checked = false;
                        NoOption.Checked = true;
                    }
                }
                else
                {
                    YesOption.Checked = false;
                    NoOption.Checked = false;
                }
            }
        }
        public void SelectYesChanged(object sender, EventArgs e)
        {
            
            Choosed = true;
            NoOption.Checked = false;
            // Sets Checked only when it is not already set, since the tapped option may already be
            // checked.
            if (!YesOption.Checked)
                YesOption.Checked = true;

            if (YesOption.Checked) {
                var answer = true;
                // Subscribers identify the sender as this control and must listen for the
                // "fatca-answer-yes" key to get the true answer.
                MessagingCenter.Send((object)this, "fatca-answer-yes", answer);
            }

            // The message carries the flag itself, which is true whenever this branch runs.
            if (checkbutton){
              
                var enablebutton = checkbutton;
                MessagingCenter.Send((object)this, "fatca-enablebutton", enablebutton);
            }

        }

        public void SelectNoChanged(object sender, EventArgs e)
        {
            
            // Mirrors the yes path, but it uses the separate "fatca-answer-no" key with false, so
            // a page needs both subscriptions to see every answer.
            Choosed = false;
            YesOption.Checked = false;
            if (!NoOption.Checked)
                NoOption.Checked = true;

            if (NoOption.Checked)
            {
                var answer = false;
                MessagingCenter.Send((object)this, "fatca-answer-no", answer);
            }

            if (checkbutton)
            {
                var enablebutton = checkbutton;
                MessagingCenter.Send((object)this, "fatca-enablebutton", enablebutton);
            }


        }

    }
}
