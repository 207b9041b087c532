/*
 * A yes/no radio block with a header, an optional separator line and an info icon whose tap shows
 * the Info text in an alert. The choice is kept in the Choosed field and mirrored onto the two
 * radio controls. Selected writes both the field and the controls, and the SelectYesChanged and
 * SelectNoChanged handlers do the same from taps. OnSelectedYes and OnSelectedNo flip only the
 * controls and do not update the field.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NDIDExistingFatcaYesNoRadioPage : StackLayout
	{
		string myInfo;
		bool Choosed;
		string yesSelect = BrasaRex.Resources.NDIDResources.existingfatcayesnoradio_select;
		/// <summary>
		/// ID starts at -1 and is only stored and returned here.
		/// </summary>
		int? _ID = -1;
		public NDIDExistingFatcaYesNoRadioPage()
		{
			InitializeComponent();

			BtnIdentityShowInfo.Source = ImageSource.FromResource("BrasaRex.Images.Common.utility_info.png");
		}

		public void HideInfoIcon()
		{
			infoIcon.IsVisible = false;
		}

		void OnPopupInfo(object sender, EventArgs e)
		{
			// A null or empty Info makes the icon tap do nothing.
			if (!String.IsNullOrEmpty(myInfo))
			{
				Application.Current.MainPage.DisplayAlert("", myInfo, BrasaRex.Resources.StringResources.button_ok);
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

		public string Header
		{
			get => HeaderLabel.Text;

			set => HeaderLabel.Text = value;
		}

		public string Info
		{
			get => myInfo;

			set
			{
				myInfo = value;
				OnPropertyChanged(nameof(Info));
			}
		}

		public bool Line
		{
			get => ShowLine.IsVisible;

			set => ShowLine.IsVisible = value;
		}

		public int? ID
		{
			get => _ID;

			set => _ID = value;
		}

		public bool Selected
		{
			get => Choosed;

			set
			{
				Choosed = value;

				// After any assignment exactly one option is checked, so false means No rather
				// than neither.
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
				// Choosing yes always shows the fixed yesSelect message; the alert is not awaited.
				Application.Current.MainPage.DisplayAlert("", yesSelect, BrasaRex.Resources.StringResources.button_ok);
			}
			catch (Exception)
			{

			}
		}

		public void SelectNoChanged(object sender, EventArgs e)
		{
			try
			{
				Choosed = false;

				YesOption.Checked = false;

				// The check avoids setting No again when it is already checked.
				if (!NoOption.Checked)
				{
					NoOption.Checked = true;
				}
			}
			catch (Exception)
			{

			}
		}


	}
}
