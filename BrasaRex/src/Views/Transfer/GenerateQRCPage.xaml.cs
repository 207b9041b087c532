/*
 * Shows a QR code image for a transaction, with the sender account's masked type and its name in
 * the current language. The first time the page appears, it requests the image on a background
 * task and shows a waiting sign around that call. On the main thread it then either shows an error
 * dialog or decodes the Base64 image into the view. Both back controls remove the page, and the
 * button goes to the overview page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.Transfer
{
	public partial class GenerateQRCPage : ContentPage
	{
		/// <summary>
		/// Set after the first load, so returning to this page does not request the image again.
		/// </summary>
		public bool loaddata = false;

		public TransactionEntity _trans { get; set; }

		public GenerateQRCPage(TransactionEntity trans){
			_trans = trans;
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar (this, false);
			ToAccountSmallLabel.Text = BrasaRex.Services.AccountUtils.GetTypeMask (trans.FrAccNo);
			// The Thai name is used when the current language is "th", and the English name
			// otherwise.
			ToAccountNameLabel.Text = BrasaRex.SAL.PrinoMex.Current.Language == "th" ? trans.FrAccNameTH : trans.FrAccNameEN;
		}

		protected override void OnAppearing () {
			base.OnAppearing ();
			if (!loaddata) {
				loadImage ();
				loaddata = true;
			}
		}

		private void loadImage (){
			try {
				Task.Run (async() => {
					Custom.FullWaitingSign.ShowWaitingSign (this);
					// The call takes no arguments, so _trans is not sent with the request.
					TransactionEntity transaction = await BrasaRex.SAL.PrinoMex.Current.Connection.GenerateQRCImage (); 
					Custom.FullWaitingSign.RemoveWaitingSign(this);

					// The dialog and the image source are set on the main thread.
					Device.BeginInvokeOnMainThread( async () => {

						if (transaction.IsError ()) {
							await BrasaRex.Services.ErrorUtils.ShowErrorDialog (this, transaction);
							return;
						}

						if(transaction.QRCimagevalue != null)
						{
							byte[] imgQRCByte = Convert.FromBase64String(transaction.QRCimagevalue);
							// The image is decoded once, and each stream request wraps the same
							// bytes in a new MemoryStream.
							QRCView.Source = ImageSource.FromStream(() => {return new System.IO.MemoryStream(imgQRCByte);});
						}
					});
				}).ConfigureAwait (false);
			}catch (Exception){
			}
		}

		void BackNavigationBar_Clicked (object sender, System.EventArgs e){
			Navigation.RemovePage (this);
		}

		void Button_Clicked (object sender, EventArgs e) {
			NavigationUtils.GoToOverviewPage ();
		}

		void BackNavigationBar_Tapped (object sender, System.EventArgs e){
			Navigation.RemovePage (this);
		}

	}
}
