/*
 * A FATCA yes/no question control that lays out a header, a pair of mutually exclusive Yes and No
 * options, an optional info icon and a separator line. The last answer is kept in a private flag,
 * which the Selected setter and the two change handlers update while clearing the opposite option.
 * Picking Yes also shows a warning alert, and the info icon shows the Info text in an alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Model;
using BrasaRex.EzConsent;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using ZXing;
using ZXing.Net.Mobile.Forms;
using SkiaSharp;
using ZXing.Net.Mobile.Core;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;

namespace BrasaRex.Views.OpenAccOnline.New
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JHWFatcaYesNoRadio : StackLayout
	{
		public JHWFatcaYesNoRadio()
		{
			InitializeComponent();
			BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
		}

		private string myInfo;
		/// <summary>
		/// Selected reads this flag, not the buttons, so it stays false until a handler or the
		/// setter changes it.
		/// </summary>
		private bool Choosed;

		public void HideInfoIcon()
        {
			infoIcon.IsVisible = false;
        }

		private void OnPopupInfo(object sender, EventArgs e)
		{
			// A null or empty Info makes tapping the icon do nothing.
			if (!string.IsNullOrEmpty(myInfo))
			{
				Application.Current.MainPage.DisplayAlert("", myInfo, StringResources.button_ok);
			}
		}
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
			get => this.HeaderLabel.Text;
			set => this.HeaderLabel.Text = value;
		}

		public string Info
		{
			get => this.myInfo;
			set
			{
				this.myInfo = value;
				OnPropertyChanged("Info");
			}
		}

		public bool Line
		{
			get => this.ShowLine.IsVisible;
			set => this.ShowLine.IsVisible = value;
		}

		/// <summary>
		/// Starts at -1; this class only stores it and never reads it itself.
		/// </summary>
		private int? _ID = -1;
		public int? ID
		{
			get => _ID;
			set => _ID = value;
		}

		/// <summary>
		/// The setter only changes the two buttons. Whether that raises CheckChanged, and so the
		/// Yes warning, depends on SyrorelRadioButton.
		/// </summary>
		public bool Selected
		{
			get => this.Choosed;
			set 
			{
				this.Choosed = value;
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
		/// Yes is set only when it is still unchecked. The warning alert is not awaited and shows
		/// on every call, even when Yes was already chosen.
		/// </summary>
		public void SelectYesChanged(object sender, EventArgs e)
		{
			Choosed = true;
			NoOption.Checked = false;

			if (!YesOption.Checked)
				YesOption.Checked = true;

			Application.Current.MainPage.DisplayAlert("", JHWResources.fatcaqa_warningmessage, StringResources.button_ok);
		}

		/// <summary>
		/// Mirrors SelectYesChanged but shows no alert.
		/// </summary>
		public void SelectNoChanged(object sender, EventArgs e)
        {
			Choosed = false;
			YesOption.Checked = false;

			if (!NoOption.Checked)
				NoOption.Checked = true;			
		}
	}
}
