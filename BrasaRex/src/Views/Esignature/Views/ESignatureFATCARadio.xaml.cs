/*
 * Shows a yes/no question as a StackLayout built from XAML, with a header label, a separator line,
 * an info popup and two option controls, YesOption and NoOption. The tri-state Selected property
 * records the answer: true, false or null for unanswered. Setting Selected and the change handlers
 * keep exactly one option checked, or neither when it is null. When the control is built with
 * checkbutton true, each user selection also sends a "fatca-enablebutton" message through
 * MessagingCenter.
 */
using System;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Esignature.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureFATCARadio : StackLayout
    {
        public ESignatureFATCARadio(bool checkbutton = false)
        {
            // The flag only decides whether the selection handlers send the MessagingCenter
            // message.
            this.checkbutton = checkbutton;
            InitializeComponent();
        }

        private string myInfo;
        private Page page;
        /// <summary>
        /// Backing value for Selected; null means no answer has been chosen.
        /// </summary>
        bool? Choosed;
        bool checkbutton;
        /// <summary>
        /// Starts at -1 until a caller assigns ID.
        /// </summary>
        int? _ID = -1;

        void OnPopupInfo(object sender, System.EventArgs e)
        {
            // A null or empty Info shows no alert.
            if (!string.IsNullOrEmpty(this.myInfo))
            {
                Application.Current.MainPage.DisplayAlert("", this.myInfo, StringResources.button_ok);
            }
        }

        /// <summary>
        /// Only toggles the check marks and leaves Choosed, and so Selected, unchanged.
        /// </summary>
        void OnSelectedYes(object sender, System.EventArgs e)
        {
            YesOption.Checked = true;
            NoOption.Checked = false;
        }

        void OnSelectedNo(object sender, System.EventArgs e)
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
            get { return this.myInfo; }
            set { this.myInfo = value; OnPropertyChanged("Info"); }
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
                // Setting this in code sends no MessagingCenter message, even when checkbutton is
                // true.
                Choosed = value;
                if (Choosed.HasValue)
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
            // Checks YesOption only if it is not already checked.
            if (!YesOption.Checked)
            {
                YesOption.Checked = true;
            }

            if (checkbutton)
            {
                // Sent with this control as the sender; the payload is always true, because the
                // send runs only when checkbutton is true.
                MessagingCenter.Send((object)this, "fatca-enablebutton", checkbutton);
            }
        }

        public void SelectNoChanged(object sender, EventArgs e)
        {
            Choosed = false;
            YesOption.Checked = false;
            if (!NoOption.Checked)
            {
                NoOption.Checked = true;
            }

            if (checkbutton)
            {
                MessagingCenter.Send((object)this, "fatca-enablebutton", checkbutton);
            }
        }
    }


}
