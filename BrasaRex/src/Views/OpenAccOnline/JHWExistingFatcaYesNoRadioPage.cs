/*
 * A yes/no radio control built on a StackLayout, with a header label, an optional divider line and
 * an info icon that shows the Info text in an alert. YesOption and NoOption are kept mutually
 * exclusive by every handler and by the Selected setter. The answer lives in a private flag, which
 * is set either through Selected or by the change handlers. Picking yes also pops a resource
 * message, while picking no does not.
 */
using System;

using Xamarin.Forms;
using Xamarin.Essentials;

using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Plugin.Permissions;

namespace BrasaRex.Views.OpenAccOnline
{
    public partial class JHWExistingFatcaYesNoRadioPage : StackLayout
    {
        /// <summary>
        /// Text for the info alert; while it is null or empty, tapping the icon shows nothing.
        /// </summary>
        private String myInfo;
        /// <summary>
        /// Backing flag for Selected, where true means yes; both change handlers write it as well
        /// as the setter.
        /// </summary>
        private bool Choosed;
        /// <summary>
        /// ID reads -1 until a caller assigns it.
        /// </summary>
        private int? _ID = -1;
        private String yesSelect = JHWResources.existingfatcayesnoradio_select;

        public JHWExistingFatcaYesNoRadioPage()
        {
            InitializeComponent();

            BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
        }

        public void HideInfoIcon()
        {
            infoIcon.IsVisible = false;
        }

        #region Event
        void OnPopupInfo(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(this.myInfo))
            {
                Application.Current.MainPage.DisplayAlert("", myInfo, StringResources.button_ok);
            }
        }
        void OnSelectedYes(object sender, EventArgs e)
        {
            YesOption.Checked = true;
            NoOption.Checked = false;
        }
        void OnSelectedNo(object sender, EventArgs e)
        {
            YesOption.Checked = false;
            NoOption.Checked = true;
        }
        #endregion Event

        #region Properties
        public String Header
        {
            get { return HeaderLabel.Text; }
            set { HeaderLabel.Text = value; }
        }
        public String Info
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

        public bool Selected
        {
            get { return Choosed; }
            // Writing both boxes leaves exactly one checked, so Selected = false shows No rather
            // than clearing both.
            set
            {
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
        /// The flag is set first, then No is cleared, and Yes is checked only if it is not already.
        /// The yesSelect alert appears every time this runs.
        /// </summary>
        public void SelectYesChanged(object sender, EventArgs e)
        {
            try
            {
                Choosed = true;

                NoOption.Checked = false;

                if (!YesOption.Checked)
                {
                    YesOption.Checked = true;
                }

                Application.Current.MainPage.DisplayAlert("", yesSelect, StringResources.button_ok);

            }
            catch (Exception ex)
            {

            }

        }


        /// <summary>
        /// Same steps as SelectYesChanged but for No, and with no alert.
        /// </summary>
        public void SelectNoChanged(object sender, EventArgs e)
        {
            try
            {
                Choosed = false;

                YesOption.Checked = false;

                if (!NoOption.Checked)
                {
                    NoOption.Checked = true;

                }

            }
            catch (Exception ex)
            {

            }

        }

        #endregion Properties
    }
}
