/*
 * Shows the details of one debenture history entry and lets the user save that transaction's PDF
 * again. The constructor stores the entry and fills the header, alert and error texts, then builds
 * the XAML and sets flags on PrinoMex.Current. After that it adds a column of SYRORELConfirmView
 * rows to MainContent. The page is its own BindingContext, and every bindable property raises
 * OnPropertyChanged so the XAML bound to it refreshes. The repeat button fetches the PDF by
 * reference number, asks for storage permission and saves the file through the platform ISaveFile
 * service; the back button pops the page.
 */
using System;
using System.Threading.Tasks;

using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Favorite;

using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Menu;
using System.Collections.Generic;
using System.IO;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Debenture
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebentureTransactionDetail : ContentPage
	{
		private string _pageHeader = "";
		private string _downloadAlertText = "";
		private string _text_BackNavigation = "";
		private ImageSource _tranStatusImage;
		private string _errorMessage = "";
		private bool _isIndicatorRunning;

		/// <summary>
		/// The entry on display, set once in BeforeInitialForms. The row builder reads it, and the
		/// repeat handler writes the downloaded File and a defaulted FeeAmount back into it.
		/// </summary>
		public DebentureHistoryEntity HistoryData { get; set; }

		public string Page_Header
		{
			get { return _pageHeader; }
			set
			{
				_pageHeader = value;
				OnPropertyChanged(nameof(Page_Header));
			}
		}

		public string Download_Alert_Text
		{
			get { return _downloadAlertText; }
			set
			{
				_downloadAlertText = value;
				OnPropertyChanged(nameof(Download_Alert_Text));
			}
		}

		public string Text_BackNavigation
		{
			get { return _text_BackNavigation; }
			set
			{
				_text_BackNavigation = value;
				OnPropertyChanged(nameof(Text_BackNavigation));
			}
		}

		public ImageSource TranStatusImage
		{
			get { return _tranStatusImage; }
			set { _tranStatusImage = value; OnPropertyChanged(nameof(TranStatusImage)); }
		}

		public string ErrorMessage
		{
			get { return _errorMessage; }
			set { _errorMessage = value; OnPropertyChanged(nameof(ErrorMessage)); }
		}

		public bool IsIndicatorRunning
		{
			get { return _isIndicatorRunning; }
			set { _isIndicatorRunning = value; OnPropertyChanged(nameof(IsIndicatorRunning)); }
		}

		/// <summary>
		/// Order matters: BeforeInitialForms fills the texts before the XAML exists, and
		/// AfterInitialForms must run after InitializeComponent because it uses ReceiptView,
		/// RepeatButton and MainContent, which InitializeComponent creates.
		/// </summary>
		public DebentureTransactionDetail(DebentureHistoryEntity item)
		{
			BeforeInitialForms(item);
			InitializeComponent();
			// Sets shared state on PrinoMex.Current for this history view;
			// RepleatTransaction_OnClicked clears IsEntryNo again before its download.
			PrinoMex.Current.IsEntryNo = false;
			PrinoMex.Current.IsHistory = true;
			AfterInitialForms();
            Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
		}

		private void BeforeInitialForms(DebentureHistoryEntity item)
		{
			try
			{
				HistoryData = item;
				// A null or empty ErrorDisplay becomes an empty ErrorMessage, so the bound label
				// gets a string rather than null.
				if (ExtentionStaticClass.IsNullOrEmpty(HistoryData.ErrorDisplay))
				{
					this.ErrorMessage = "";
				}
				else
				{
					this.ErrorMessage = HistoryData.ErrorDisplay;
				}

				Page_Header = DebentureHistoryResources.Debenture_Subscription;
				Download_Alert_Text = DebentureHistoryResources.Download_Alert_Text;
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Called without await from the constructor. It contains no await, so it runs to the end
		/// before the constructor continues. Any exception only turns the busy indicator off,
		/// leaving whatever rows were already added.
		/// </summary>
		private async void AfterInitialForms()
		{
			try
			{
				// The repeat button is always shown but starts disabled; the check below turns it
				// on.
				ReceiptView.IsVisible = true;
				RepeatButton.IsVisible = true;
				RepeatButton.IsEnabled = false;
				NavigationPage.SetHasNavigationBar(this, false);
				// Binds the XAML to this page's own properties, such as Page_Header, ErrorMessage
				// and IsIndicatorRunning.
				BindingContext = (this);
				this.IsIndicatorRunning = true;

				// Both conditions are needed: for example, State 3 with GenPDFSuccess true stays
				// disabled, and so does State 5 with GenPDFSuccess false.
				if (this.HistoryData.GenPDFSuccess && this.HistoryData.State >= 4)
				{
					RepeatButton.IsEnabled = true;
				}
				if (HistoryData != null)
				{
					// Each row gets its own automation ids for its icon, header label, data label
					// and any detail labels.
					SYRORELConfirmViewAutomationId automationId = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_TransdtIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_transdtTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_transdtTransHist_Debenture"
					};
					var dateView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, HistoryData.CreatedDateTimeDisplay, automationId: automationId);
					
					SYRORELConfirmViewAutomationId automationId1 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_refNoIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_refNoTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_refNoTransHist_Debenture"
					};
					var refNoView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.RefNo, automationId: automationId1);
                    
					SYRORELConfirmViewAutomationId automationId2 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_accTypeIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_fromAccTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_fromAccTopicTransHist_Debenture",
						LabelDetailAutomationId = new string[] { "lbl_fromAccNoTransHist_Debenture" }
					};
					// The source row shows the icon for FrBankCode, passed through
					// GetValueOrDefault with a fixed fallback code, plus the account name and the
					// formatted account number as a detail line.
					var fromView = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(),
					DebentureHistoryResources.From, HistoryData.FromAccName,
					new string[] { HistoryData.FromAccNoDisplay }, automationId: automationId2);
					//Debenture
					SYRORELConfirmViewAutomationId automationId4 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_assetIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_assetCodeTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_assetCodeTransHist_Debenture",
						LabelDetailAutomationId = new string[] { "lbl_assetNameTransHist_Debenture"}
					};

					ImageSource image;
					// A null, empty or whitespace ToBankCode uses the bundled debenture icon;
					// otherwise the icon comes from the bank code.
					if (HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace())
						image = ImageSource.FromResource("BrasaRex.Images.Debenture.toacc_tranhis_icon_3x.png");
					else
						image = HistoryData.ToBankCode.GetImageFromBankCode();
					var debentureView = new SYRORELConfirmView(image,
					DebentureHistoryResources.Debenture, HistoryData.SetCodeDisplay,
					new string[] {HistoryData.AssetNameDisplay }, automationId: automationId4);
                    
					// fromView and debentureView are not added to MainContent directly; they reach
					// the page only through this arrow view, which pairs them.
					var arrowView = new SYRORELConfirmArrow(fromView, debentureView)
					{
						AutomationId = "img_pointAssetTransHist_Debenture"
					}; // arrow image view

					// amount + fee
					var arFee = new List<string>();
					// A missing fee is written back into HistoryData as 0, so the fee line always
					// appears. For example, a null FeeAmount is formatted as 0 with the currency
					// code and service-fee label, and later reads of the entry see 0 instead of
					// null.
					if (HistoryData.FeeAmount.HasValue)
						arFee.Add(string.Format(Amount.FormatAmountServiceFee, HistoryData.FeeAmount, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
					else
					{
						HistoryData.FeeAmount = 0.0m;
						arFee.Add(string.Format(Amount.FormatAmountServiceFee, HistoryData.FeeAmount, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
					}

					SYRORELConfirmViewAutomationId automationId6 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_amountIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_amountTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_amountTransHist_Debenture",
						LabelDetailAutomationId = new string[] { "lbl_feeTransHist_Debenture" }
					};
					var amountView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"),
					DebentureHistoryResources.Amount, HistoryData.AmountDisplay,
					arFee.ToArray()
					, automationId: automationId6);

					SYRORELConfirmViewAutomationId automationId7 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_amountIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_unitTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_unitTransHist_Debenture"
					};
					// Unit row: header and UnitDisplay only, with no detail lines.
					var unitView = new SYRORELConfirmView(ImageSource.FromResource(""),
					DebentureHistoryResources.Unit, HistoryData.UnitDisplay
					, automationId: automationId7);
					SYRORELConfirmViewAutomationId automationId8 = new SYRORELConfirmViewAutomationId
					{
						IconAutomationId = "img_accReceivableIconTransHist_Debenture",
						LabelHeaderAutomationId = "lbl_accReceivableTopicTransHist_Debenture",
						LabelDataAutomationId = "lbl_accnoReceivableTransHist_Debenture"
					};
					// Shows the account that receives the interest, from RefundAccNoDisplay.
					var receivableView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.passbook.png"),
					DebentureHistoryResources.Account_receiving_interest, HistoryData.RefundAccNoDisplay
					, automationId: automationId8);

					// Display order: the from-to arrow, amount with fee, unit, receiving account,
					// reference number and date. The memo row, if any, comes last.
					MainContent.Children.Add(arrowView);
					MainContent.Children.Add(amountView);
					MainContent.Children.Add(unitView);
					MainContent.Children.Add(receivableView);
					MainContent.Children.Add(refNoView);
					MainContent.Children.Add(dateView);

					// note
					if (!HistoryData.Memo.IsNullOrEmpty())
					{
						SYRORELConfirmViewAutomationId automationId3 = new SYRORELConfirmViewAutomationId
						{
							IconAutomationId = "img_meMoIconTransHist_Debenture",
							LabelHeaderAutomationId = "lbl_meMoTopicTransHist_Debenture",
							LabelDataAutomationId = "lbl_meMoTransHist_Debenture"
						};
						MainContent.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"),
						TransferResources.confirm_label_note, HistoryData.Memo, automationId: automationId3));
					}
				}

				this.IsIndicatorRunning = false;
			}
			catch (Exception ex)
			{
				this.IsIndicatorRunning = false;
			}
		}

		/// <summary>
		/// Pops this page off the navigation stack and returns the popped page; nothing else
		/// happens.
		/// </summary>
		async Task<Page> LogOutAndClose()
		{
			return await base.Navigation.PopAsync();
		}

		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// async void event handler, so it returns to the caller as soon as PopAsync is started.
		/// </summary>
		public async void BackButton_OnClicked(object sender, EventArgs e)
		{
			await this.LogOutAndClose();
		}


		/// <summary>
		/// result is a shared holder for the generic error shown on the failure paths below. The
		/// busy indicator is set here and cleared on every exit.
		/// </summary>
		public async void RepleatTransaction_OnClicked(object sender, EventArgs e)
		{
            ResultEntity result = new ResultEntity();
            PrinoMex.Current.IsEntryNo = false;
            this.IsIndicatorRunning = true;
            try
            {

                // Asks for the PDF by RefNo on every click. The File on HistoryData is replaced
                // only when a response comes back.
                var responDebenturePDF = await PrinoMex.Current.Connection.GetDebenturePDF(this.HistoryData.RefNo);
                if (responDebenturePDF != null)
                {
                    this.HistoryData.File = responDebenturePDF.File;
                }
                // The download needs the button to be enabled, GenPDFSuccess, a File and a SasNo;
                // SasNo is used as the saved file name.
                if (this.RepeatButton.IsEnabled && this.HistoryData.GenPDFSuccess && this.HistoryData.File != null && this.HistoryData.SasNo != null)
                {
                    // This lambda is queued, not awaited. The indicator reset and the finally
                    // block run before the permission request and save finish, so save errors are
                    // handled inside the lambda.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // On any other platform the queued work does nothing, with no message.
                        if ((Device.RuntimePlatform == "Android") || (Device.RuntimePlatform == "iOS"))
                        {
                            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                            if (status != PermissionStatus.Granted)
                            {
                                // Requests storage permission only when it is not already granted.
                                // If the user still refuses, nothing is saved and no dialog
                                // appears.
                                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                                status = results[Permission.Storage];
                            }
                            if (status == PermissionStatus.Granted)
                            {
                                // The save is awaited, and the error dialog shows only if it
                                // throws.
                                try
                                {
                                    await this.LoadAndDisplayPDF(this.HistoryData.SasNo, this.HistoryData.File);
                                }
                                catch (Exception)
                                {
                                    // Save failures become a generic result carrying the resource
                                    // error text, shown in the shared error dialog.
                                    result.ErrorCode = "9999";
                                    result.ErrorMessage = DebentureHistoryResources.Error_Return;
                                    await ErrorUtils.ShowErrorDialog(this, result);
                                }
                            }
                        }
                    });
                }
                else
                {
                    // When the download conditions fail, the server's own error is shown if the
                    // response reports one; otherwise the generic error is shown.
                    if (responDebenturePDF.IsError())
                    {
                        await ErrorUtils.ShowErrorDialog(this, responDebenturePDF);
                    }
                    else
                    {
                        result.ErrorCode = "9999";
                        result.ErrorMessage = DebentureHistoryResources.Error_Return;
                        await ErrorUtils.ShowErrorDialog(this, result);
                    }
                }
                this.IsIndicatorRunning = false;
            }
            catch (Exception ex)
            {
                this.IsIndicatorRunning = false;

            }
            finally
            {
                // Runs on every path, including exceptions, so the full-screen waiting sign is
                // always removed.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Saves only: the bytes go to the platform ISaveFile service under the given name, and its
        /// string result is passed back unchanged.
        /// </summary>
        public async Task<string> LoadAndDisplayPDF(string fileName, byte[] bytes)
        {
            return await DependencyService.Get<ISaveFile>().SaveFiles(fileName, bytes);
        }

		/// <summary>
		/// No extra behavior; the page is fully built in the constructor.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
		}
	}
}
