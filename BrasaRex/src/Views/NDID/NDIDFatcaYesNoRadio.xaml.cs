/*
 * A yes/no question control with two option views whose Checked states are kept mutually
 * exclusive. It also has a header label, an optional separator line and an info icon that pops up
 * stored text. A private flag holds the answer; the Selected setter and the two change handlers
 * update it, while the tap handlers only flip the option views. Choosing yes through the change
 * handler also shows a warning alert.
 */
using System;
using Xamarin.Forms;
using BrasaRex.Resources;

namespace BrasaRex.Views.NDID
{
    public partial class NDIDFatcaYesNoRadio : StackLayout
    {
        /// <summary>
        /// _ID starts at -1 rather than null and is only stored and returned through ID.
        /// </summary>
        int? _ID = -1;
        string myInfo;
        bool Choosed;
        public NDIDFatcaYesNoRadio()
        {
            InitializeComponent();
            BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
        }
        public void HideInfoIcon()
        {
            infoIcon.IsVisible = false;
        }
        private void OnPopupInfo(object sender, EventArgs e)
        {
            // A null or empty Info shows no alert; the returned task is not awaited.
            if (!string.IsNullOrEmpty(myInfo))
            {
                Application.Current.MainPage.DisplayAlert("", myInfo, StringResources.button_ok);
            }
        }
        /// <summary>
        /// The tap handlers change only the two Checked states, not the flag that Selected returns.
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
            get
            {
                return HeaderLabel.Text;
            }
            set
            {
                HeaderLabel.Text = value;
            }
        }
        public string Info
        {
            get
            {
                return myInfo;
            }
            set
            {
                myInfo = value;
                // Only Info raises a property change; Header and Line write straight to child
                // views.
                OnPropertyChanged(nameof(Info));
            }
        }
        public bool Line
        {
            get
            {
                return ShowLine.IsVisible;
            }
            set
            {
                ShowLine.IsVisible = value;
            }
        }
        public int? ID
        {
            get
            {
                return _ID;
            }
            set
            {
                _ID = value;
            }
        }
        public bool Selected
        {
            get
            {
                return Choosed;
            }
            set
            {
                // Setting false checks No rather than clearing both, so one answer is always shown
                // after this setter runs.
                Choosed = value;
                if (Choosed)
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
        }
        /// <summary>
        /// No is cleared before Yes is ensured. The warning alert shows on every call, even when
        /// Yes was already chosen.
        /// </summary>
        public void SelectYesChanged(object sender, EventArgs e)
        {
            Choosed = true;
            NoOption.Checked = false;
            if (!YesOption.Checked)
            {
                YesOption.Checked = true;
            }
			Application.Current.MainPage.DisplayAlert("", NDIDResources.fatcaqa_warningmessage, StringResources.button_ok);
        }
        public void SelectNoChanged(object sender, EventArgs e)
        {
            Choosed = false;
            YesOption.Checked = false;
            // Checked is set only when it is not already true.
            if (!NoOption.Checked)
            {
                NoOption.Checked = true;
            }
        }
    }
}
