/*
 * Shows the outcome of a completed request-to-pay transfer or bill payment, and saves it as a
 * receipt image. The constructor reads one TransactionEntity and fills two layouts in parallel.
 * MainContent is what the user sees on screen. ReceiptMainContent sits inside ReceiptView, which
 * SaveReceipt captures into the photo album. OnAppearing sizes ReceiptView and retries an
 * automatic save, while the save and share taps rely on the flags and path that a successful save
 * leaves behind. The Done button stays disabled until a save succeeds or the last automatic
 * attempt ends.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Common;
using Xamarin.Forms;
using System.Collections.Generic;
using BrasaRex.SAL;
using System.Linq;
using BrasaRex.DTO;

namespace BrasaRex.Views.RTP
{
	[Xamarin.Forms.Xaml.XamlFilePath("Views/RTP/RTPTransferResultPage.xaml")]
	public partial class RTPTransferResultPage : ContentPage
	{
		private RTPRequest current;
		public TransactionEntity _rtp;

		/// <summary>
		/// Stops overlapping SaveReceipt calls, for example a tap during an automatic retry; it is
		/// cleared again whether the capture succeeds, fails or throws.
		/// </summary>
		private bool saving = false;
		/// <summary>
		/// Becomes true once any save returns a path and is never reset; OnAppearing skips its
		/// retries once it is set.
		/// </summary>
		public bool saved = false;
		/// <summary>
		/// Set only by a successful save from the tap handler; after that SaveReceipt does nothing
		/// and just returns saved.
		/// </summary>
		private bool manualSaved = false;

		/// <summary>
		/// Holds the path from the last successful capture; sharing is refused while it is empty.
		/// </summary>
		private string savedPath;

		/// <summary>
		/// Every Add call below appends, so the order of these steps is the row order in both the
		/// screen and receipt layouts.
		/// </summary>
		public RTPTransferResultPage (RTPRequest mode, TransactionEntity rtp,
                                 ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
		{
			this.current = mode;

			this._rtp = rtp;

			InitializeComponent ();

            NavigationPage.SetHasNavigationBar(this, false);

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            // Both headers default to the transfer text, and bill payment overwrites them just
            // below.
            this.HeaderLabel.Text = BrasaRex.Resources.TransferResources.result_transfer_successful;
            this.ReceiptHeaderLabel.Text = BrasaRex.Resources.TransferResources.result_transfer_successful;

            if (mode == RTPRequest.BillPayment)
            {
                this.HeaderLabel.Text = BrasaRex.Resources.TransferResources.result_payment_successful;
                this.ReceiptHeaderLabel.Text = BrasaRex.Resources.TransferResources.result_payment_successful;
            }

			if (_rtp.TranDateTime != null)
			{
                this.TransactionDateLabel.Text = _rtp.TranDateTime.ToDateTimeStringFormat();
                this.ReceiptTransactionDateLabel.Text = _rtp.TranDateTime.ToDateTimeStringFormat();
			}

            string frAccountName = _rtp.FrAccNameTH;
            string toAccountName = _rtp.ToAccNameTH;

			string amountDisplay = null;
            string amount = null;
            string currency = null;
			// If the amount has no display form, both amount rows are skipped; the number and the
			// currency are kept apart for AddAmountRow, and amountDisplay joins them for the
			// receipt row.
			if (_rtp.Amount.ToDisplayAmount () != null)
			{
                amountDisplay = _rtp.Amount.ToDisplayAmount() + " THB";
                amount = _rtp.Amount.ToDisplayAmount();
                currency = "THB";
			}

            // These lists are kept in step: details holds fee labels for the receipt row,
            // detailMasks the fee values, and detailBackup the screen line under the amount. A fee
            // of 10 gives "10.00" in detailMasks and "+" plus the fee pattern with "10.00" and the
            // currency filled in.
            List<string> details = new List<string>();
            List<string> detailMasks = new List<string>();
            List<string> detailBackup = new List<string>();

            Color? detailTextColor = null;
			if (_rtp.TransferFee != null)
			{
                details.Add(BrasaRex.Resources.TransferResources.confirm_service_fee);
                detailMasks.Add(String.Format("{0:N2}", _rtp.TransferFee) + " " + BrasaRex.Resources.TransferResources.transfer_thb);
                detailBackup.Add("+" + BrasaRex.Resources.TransferResources.confirm_service_fee_pattern.Replace("{amount}", String.Format("{0:N2}", _rtp.TransferFee)).Replace("{currency}", BrasaRex.Resources.TransferResources.transfer_thb));

                // A fee of zero is still listed, but only a positive fee turns the detail text the
                // strawberry color.
                if (_rtp.TransferFee > 0)
				{
                    detailTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

			if (amountDisplay != null)
			{
                this.AddAmountRow(BrasaRex.Resources.TransferResources.result_label_amount, amount, currency, detailBackup.ToArray(), detailTextColor);
            }

            // The mask is built with the P2P citizen transaction type in both modes.
            string accNoMask = AccountUtils.GetDisplayAccountNoMask(_rtp.FrAccNo, TransactionType.TransferP2PCitizen);
            // This row goes to the receipt only, because addScreen is false. On screen the payer
            // appears in FromToGrid instead. The payer row is the only one that passes true for
            // isAddHeaderArrowDown.
            this.AddDataRow(BrasaRex.Resources.RTPResources.RTP_Payer, frAccountName, new string[] { _rtp.FrAccNo }, new string[] { accNoMask }, false, true, fromAccountImageSource, null, false, true);
            this.SetFromAccountData(BrasaRex.Resources.RTPResources.RTP_Payer, frAccountName, _rtp.FrAccNo, fromAccountImageSource);

            string toAccountLabel = BrasaRex.Resources.RTPResources.RTP_Requester;
            if (mode == RTPRequest.BillPayment)
            {
                toAccountLabel = BrasaRex.Resources.RTPResources.RTP_Biller;
            }

            // The requester or biller follows the same pattern: a receipt-only row here, and the
            // grid on screen.
            string accNoMask2 = AccountUtils.GetDisplayAccountNoMask(_rtp.ToAccNo, TransactionType.TransferP2PCitizen);
            this.AddDataRow(toAccountLabel, toAccountName, new string[] { _rtp.ToAccNo }, new string[] { accNoMask2 }, false, true, toAccountImageSource);
            this.SetToAccountData(toAccountLabel, toAccountName, _rtp.ToAccNo, toAccountImageSource);

            List<string> stringDataHeader = new List<string>();
            List<string> stringDataDetail = new List<string>();

            // References appear only for bill payment, and a null or empty Ref1 or Ref2 is left
            // out.
            if (mode == RTPRequest.BillPayment)
            {
                if (!string.IsNullOrEmpty(_rtp.Ref1))
                {
                    stringDataHeader.Add(BrasaRex.Resources.TransferResources.result_label_ref1);
                    stringDataDetail.Add(_rtp.Ref1);
                }

                if (!string.IsNullOrEmpty(_rtp.Ref2))
                {
                    stringDataHeader.Add(BrasaRex.Resources.TransferResources.result_label_ref2);
                    stringDataDetail.Add(_rtp.Ref2);
                }
            }

            // Both lists grow together, so a group row is added only when at least one reference
            // exists.
            if (stringDataHeader.Count > 0 && stringDataDetail.Count > 0)
            {
                this.AddGroupDataRow(stringDataHeader.ToArray(), stringDataDetail.ToArray());
            }

			// This receipt-only amount row carries the fee labels as detail headers and the fee
			// values as details, in a larger font.
			if (amountDisplay != null)
			{
                this.AddDataRow(BrasaRex.Resources.TransferResources.result_label_amount, amountDisplay, detailMasks.ToArray(), null, false, true, null, details.ToArray(), true, false, true);
            }

			// A bottom line goes under the reference row only when a memo row follows it.
			this.AddRefAndQRCRow(BrasaRex.Resources.TransferResources.result_label_refno,_rtp.RefNo, _rtp.QRCimagevalue,BrasaRex.Resources.TransferResources.scan_for_verify,
			                     (!string.IsNullOrEmpty(_rtp.Memo)));

			if (!string.IsNullOrEmpty(_rtp.Memo)) 
			{
                this.AddDataRow(BrasaRex.Resources.TransferResources.result_label_note, _rtp.Memo, null, null, true, true, null, null, false);
			}

            if (!string.IsNullOrWhiteSpace(_rtp.QRCimagevalue))
            {
                this.MainContent.Children.Add(new SyrorelMiniQRView(_rtp.QRCimagevalue, LayoutOptions.Center));
            }

            // Binds the page to itself so that bindings in the XAML resolve against this page's
            // members.
            this.BindingContext = this;
			}

		/// <summary>
		/// Runs on every appearance. The receipt height is the larger of its content height and the
		/// screen height, so the capture covers the whole receipt. Unsaved pages try up to three
		/// saves, after 1 s, 1 s and 2 s. The first two are quiet. The third shows an alert on
		/// failure and then enables Done anyway.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing ();

			Device.BeginInvokeOnMainThread (async () => {
				AbsoluteLayout.SetLayoutFlags(this.ReceiptView, Xamarin.Forms.AbsoluteLayoutFlags.WidthProportional);
				AbsoluteLayout.SetLayoutBounds(this.ReceiptView, new Xamarin.Forms.Rectangle(0, 0, 1, Math.Max(this.ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                this.DoneButton.IsEnabled = this.saved;
				if (!this.saved)
				{
					await Task.Delay(1000);
					await this.SaveReceipt(true, true);

					if (!this.saved)
					{
						await Task.Delay(1000);
						await this.SaveReceipt(true, true);
		
						if (!this.saved)
						{
							await Task.Delay(2000);
							await this.SaveReceipt(false, true);
							this.DoneButton.IsEnabled = true;
						}
					}
				}
			});

		}

		/// <summary>
		/// This handler is async void because it is an event handler; passing autoSave false means
		/// a success here sets manualSaved.
		/// </summary>
		public async void SaveActionImage_Tapped(object sender, EventArgs e)
		{
			await SaveReceipt (false, false);
		}

		/// <summary>
		/// Returns the saved flag. When the call is skipped because a save is running or a manual
		/// save already succeeded, it returns the flag's current value. A null path from the
		/// capture service counts as failure, and exceptions are swallowed, with an alert only
		/// outside quiet mode.
		/// </summary>
		private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
		{
			if (!saving && !manualSaved)
			{
				saving = true;

				// The icon is dimmed while the capture runs and restored after it, even if the
				// capture throws.
				SaveActionImage.Opacity = 0.6;

				try
				{
					string path = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");

					if (path == null)
					{
						if (!quietMode)
						{
                            await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
						}
					}
					else
					{
                        this.savedPath = path;
                        this.saved = true;
						// An automatic save leaves manualSaved false, so the user can still tap
						// save and get the saved icon and label.
						if (!autoSave)
						{
							this.manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = BrasaRex.Resources.TransferResources.result_action_saved;
						}

						this.DoneButton.IsEnabled = true;

                        // The notification appears after every successful save, automatic ones
                        // included, and hides after 5000 ms.
                        TopNotificationView.ShowTopNotification(this, BrasaRex.Resources.TransferResources.result_message_saved_receipt).AutoHide(5000);
					}
				}
				catch (Exception)
				{
                    if (!quietMode) {
                        await DisplayAlert(null, BrasaRex.Resources.TransferResources.receipt_message_cannot_save_receipt, BrasaRex.Resources.StringResources.button_ok);
                    }
				}

				SaveActionImage.Opacity = 1;
				saving = false;
			}

			return saved;
		}

        /// <summary>
        /// Sharing needs the path from an earlier save; ReceiptView is passed along with that path.
        /// The alert is not awaited.
        /// </summary>
        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(savedPath))
            {
				this.DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", BrasaRex.Resources.StringResources.button_ok);
                return;
            }

			DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
		}

        /// <summary>
        /// The amount and unit are joined with a space and added only to the screen layout.
        /// </summary>
        public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null)
        {
            this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, 
                detailTextColor, "Style-Label-MainBodyBold"));
        }

        /// <summary>
        /// Either setter makes FromToGrid visible.
        /// </summary>
        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        { 
            this.FromToGrid.IsVisible = true;
            this.FromLabel.Text = label;
            this.FromAccNameLabel.Text = accName;
            this.FromAccNoLabel.Text = accNo;
            this.FromAccImage.Source = imageSource;
		}

        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
		{
			this.FromToGrid.IsVisible = true;
            this.ToLabel.Text = label;
            this.ToAccNameLabel.Text = accName;
            this.ToAccNoLabel.Text = accNo;
            this.ToAccImage.Source = imageSource;
		}

        /// <summary>
        /// When no mask is given, the receipt shows the raw detail values. The receipt view is
        /// chosen in this order: an image header first, then detail headers, then a plain row. When
        /// an image header is used, txtHeaderData is not passed to the receipt view.
        /// </summary>
        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, 
                               bool addScreen = true, bool addReceipt = true, ImageSource imgSourceHeader = null,
			                   string[] detailHeader = null, bool isAddBottomLine = true, bool isAddHeaderArrowDown = false, bool isIncreaseDatFontSize = false)
		{			
            if (detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            if (addScreen)
            {
                this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detail, null, "Style-Label-RoboSubBodyMedium"));
            }

            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));
                }
                else if (detailHeader != null)
				{
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize));
                }
				else
                {
                    this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, detailMask));
                }
            }
		}

        /// <summary>
        /// aryData must be at least as long as aryHeader. The screen gets one row per header, while
        /// the receipt gets a single grouped view.
        /// </summary>
        public void AddGroupDataRow(string[] aryHeader, string[] aryData, bool isAddBottomLine = true, bool isAddResultScreen = true)
		{
			if (isAddResultScreen)
			{
                for (int i = 0; i < aryHeader.Length; i++)
                {
                    this.MainContent.Children.Add(new SyrorelResultView(aryHeader[i], aryData[i], null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
            this.ReceiptMainContent.Children.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
		}

        /// <summary>
        /// With a QR value, the receipt gets a mini QR view and the screen gets a plain reference
        /// row. Without one, both get a normal AddDataRow.
        /// </summary>
        public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, bool isAddBottomLine, bool isAddResultScreen = true)
		{
            if (!string.IsNullOrEmpty(QRCImageValue))
			{
                this.ReceiptMainContent.Children.Add(new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine, false));

				if (isAddResultScreen)
				{
                    this.MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtRef, null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
			else
			{
                AddDataRow(txtHeaderData, txtRef, null, null, true, true, null, null, isAddBottomLine);
            }
        }

        /// <summary>
        /// When the flag is off, this page is popped before going to the overview. PopAsync is not
        /// awaited.
        /// </summary>
        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            if (PrinoMex.Current.IsNewOverviewGridPage)
            {
                NavigationUtils.GoToOverviewPage();
            }
			else
            {
                this.Navigation.PopAsync();
                NavigationUtils.GoToOverviewPage();
            }
        }
	}
}
