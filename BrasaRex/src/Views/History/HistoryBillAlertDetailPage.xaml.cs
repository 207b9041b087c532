/*
 * Shows the details of one bill-alert history entry on a page that binds to itself. The
 * constructor first calls BeforeInitialForms, which stores the mode and entity and sets the error
 * text, header and back text. It then calls InitializeComponent and AfterInitialForms.
 * AfterInitialForms looks up the biller asynchronously and then appends rows to MainContent in a
 * fixed order: from/to, bill references, amounts, RTP reference, transaction code, date, note,
 * status and channel. The back button pops the page off the navigation stack.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using BrasaRex.Services;
using BrasaRex.DAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Favorite;
using Newtonsoft.Json;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.History
{
	public partial class HistoryBillAlertDetailPage : ContentPage
	{
		private string _tranCode = "";

		private HistoryFlow currentMode;
		private ImageSource _tranStatusImage;
		private bool _isIndicatorRunning;
		private BillerEntity billerTo;
		private ListOfValueList fixedDepTypeList;


		// Connectivity Manager
		private readonly SyrorelConnection connection = PrinoMex.Current.Connection;

		/// <summary>
		/// The order of calls matters here. BeforeInitialForms sets property values before
		/// InitializeComponent, and AfterInitialForms needs the XAML elements that
		/// InitializeComponent creates. The back text is set three times, and each later step
		/// overrides the earlier one: first the bill-payment default, then backText if it is
		/// non-null, then the eDonation text. In eDonation mode the eDonation text wins even when
		/// backText is given.
		/// </summary>
		public HistoryBillAlertDetailPage(HistoryFlow mode, TransactionBillAlertHisEntity item, String backText = null)
		{
			_tranCode = item.TranCode;
			BeforeInitialForms(mode, item);

			InitializeComponent();

			PrinoMex.Current.IsEntryNo = false;
			PrinoMex.Current.IsHistory = true;

			// AfterInitialForms is async void. The constructor resumes at its first await, the
			// biller lookup, so every MainContent row is added after the constructor has returned.
			AfterInitialForms();
			if (backText != null)
			{
				Text_BackNavigation = backText;
			}
			if (mode == HistoryFlow.eDonation)
			{

				Text_BackNavigation = TransferResources.hisory_back_page_transaction_hisory;
			}
		}

		public TransactionBillAlertHisEntity HistoryData { get; set; }

		private bool _isCircuitBreaker = true;

		private string _pageHeader = "";
		public string Page_Header
		{
			set
			{
				_pageHeader = value;
				OnPropertyChanged("Page_Header");
			}
			get
			{
				return _pageHeader;
			}
		}

		private string _text_BackNavigation = "";

		public string Text_BackNavigation
		{
			get => _text_BackNavigation;
			set
			{
				_text_BackNavigation = value;
				OnPropertyChanged(nameof(Text_BackNavigation));
			}
		}


		Color _white_1_Color = (Color)Application.Current.Resources["WhiteColor"];
		Color _white_4_Color = (Color)Application.Current.Resources["WhiteFourColor"];
		Color _pinkishGray_2_Color = (Color)Application.Current.Resources["PinkishGrayTwoColor"];


		//############# Public Property ################
		public ImageSource TranStatusImage
		{
			set
			{
				_tranStatusImage = value; OnPropertyChanged("TranStatusImage");
			}
			get
			{
				return _tranStatusImage;
			}
		}

		private string _errorMessage = "";
		public string ErrorMessage
		{
			set
			{
				_errorMessage = value; OnPropertyChanged("ErrorMessage");
			}
			get
			{
				return _errorMessage;
			}

		}

		public bool IsIndicatorRunning
		{
			set
			{
				_isIndicatorRunning = value;
				OnPropertyChanged("IsIndicatorRunning");
			}
			get { return _isIndicatorRunning; }
		}
		#region initial widget

		/// <summary>
		/// The status check compares TranStatus with 4 and with the integer values of the two
		/// TransactionState members, obtained through GetHashCode. Only for those three statuses is
		/// the error text cleared; any other status shows ErrDesc1.
		/// </summary>
		private void BeforeInitialForms(HistoryFlow mode, TransactionBillAlertHisEntity item)
		{
			try
			{
				currentMode = mode;
				HistoryData = item;
				if (item.TranStatus == 4 || item.TranStatus == TransactionState.RequestMobileAtATMSuccess.GetHashCode() || item.TranStatus == TransactionState.ATMTransactionFail.GetHashCode())
				{
					ErrorMessage = "";
				}
				else
				{
					ErrorMessage = HistoryData.ErrDesc1;
				}

				Text_BackNavigation = TransferResources.hisory_back_page_billpayment_hisory;
				Page_Header = TransferResources.history_detail_page_bill_alert;


			}
			catch (Exception exc)
			{

			}
		}

		/// <summary>
		/// All work runs inside try. On any exception the indicator is still switched off in the
		/// catch block, so the busy state does not stay set. If HistoryData is null, no rows are
		/// added.
		/// </summary>
		private async void AfterInitialForms()
		{
			try
			{
				ReceiptView.IsVisible = false;
				RepeatButton.IsVisible = false;
				NavigationPage.SetHasNavigationBar(this, false);
				BindingContext = this;

				IsIndicatorRunning = true;
				if (HistoryData != null)
				{
					// These confirm rows are created early but are added to MainContent further
					// down, in their display order.
					ImageSource TransferChannelImage = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confchannel.png");

					SYRORELConfirmView ConfChannel = new SYRORELConfirmView(TransferChannelImage, TransferResources.history_detail_channel, HistoryData.ChannelDisplay);

					ImageSource TransferNoteImage = ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png");

					SYRORELConfirmView ConfNote = new SYRORELConfirmView(TransferNoteImage, TransferResources.history_detail_note, HistoryData.Memo);


					ImageSource TransferTransectionDateImage = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png");

					SYRORELConfirmView ConfTransectionDate = new SYRORELConfirmView(TransferTransectionDateImage, TransferResources.history_detail_transaction_dete, ExtentionStaticClass.ToDateTimeStringFormat(HistoryData.UpdatedDate, true));


					ImageSource TransferTransectionCodeImage = ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png");

					SYRORELConfirmView ConfTransectionCode = new SYRORELConfirmView(TransferTransectionCodeImage, TransferResources.history_detail_bill_alert_rtp_ref_no, HistoryData.RtpReferenceId); ;


					// With no BrabedexBillerId an empty code is sent. billerTo may be null afterwards,
					// so every later use checks it first.
					billerTo = await PrinoMex.Current.Connection.GetBillerByBillerCode(HistoryData.BrabedexBillerId.HasValue ? HistoryData.BrabedexBillerId.Value.ToString() : "");


					// The From row uses the Receiver fields. Its icon comes from ReceiverBank,
					// with "025" passed to GetValueOrDefault as the fallback bank code. Its name
					// is ReceiverAccountName, with ReceiverAccountNo and then "" passed as
					// fallbacks, trimmed. Its detail line is the raw ReceiverAccountNo.
					SYRORELConfirmView ConfFrom = new SYRORELConfirmView(FavoriteExtention.GetImageFromBankCode(HistoryData.ReceiverBank.GetValueOrDefault("025")),
							TransferResources.history_detail_from,
							(HistoryData.ReceiverAccountName.GetValueOrDefault(HistoryData.ReceiverAccountNo.GetValueOrDefault(""))).Trim(),
							new string[] { HistoryData.ReceiverAccountNo });

					ImageSource arg = ImageSource.FromResource("BrasaRex.Images.Common.shopSmall.png");

					ImageSource imgBiller;
					// The biller image is used only when a biller was found and its ImgPath is not
					// blank. Otherwise the generic shop icon is used.
					if (billerTo != null && !billerTo.ImgPath.IsNullOrEmptyOrWhiteSpace())
					{
						imgBiller = billerTo.ImageSource;
					}
					else
					{
						imgBiller = ImageSource.FromResource("BrasaRex.Images.Common.shopSmall.png");
					}

					string AccountNo = AccountUtils.GetDisplayAccountNo(HistoryData.RequesterProxyId);

					// The To row shows RequesterProxyId formatted by AccountUtils. For the name,
					// RequesterAccountName comes first. The biller name is the fallback only when
					// billerTo is non-null; otherwise the fallback is null and then "", trimmed.
					SYRORELConfirmView ConfTo = new SYRORELConfirmView(arg,
									imgBiller,
									TransferResources.history_detail_to,
									(HistoryData.RequesterAccountName.GetValueOrDefault(billerTo != null ? billerTo.BillerName.GetValueOrDefault("") : null)).GetValueOrDefault("").Trim(),
									new string[] { AccountNo }, 0, 0, true);

					SYRORELConfirmArrow ConfFromToLayout = new SYRORELConfirmArrow(ConfFrom, ConfTo);

					MainContent.Children.Add(ConfFromToLayout);

					// BillRefLabel and BillRefValue are parallel lists. Each reference branch adds
					// to both lists or to neither, so index i pairs a label with its value.
					// Example: BillReference1 is "123" and the biller has no ref1 text, which
					// gives the default ref1 label with "123". BillReference2 is blank but the
					// biller has a ref2 text, which gives that label with "". If both are blank,
					// no row is added.
					List<string> BillRefLabel = new List<string>();

					List<string> BillRefValue = new List<string>();

					if (!HistoryData.BillReference1.IsNullOrEmptyOrWhiteSpace())
					{
						BillRefValue.Add(HistoryData.BillReference1);
						if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
						}
						else
						{
							BillRefLabel.Add(TransferResources.history_detail_ref1_default_text);
						}
					}
					else
					{
						if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
							BillRefValue.Add("");
						}
					}

					if (!HistoryData.BillReference2.IsNullOrEmptyOrWhiteSpace())
					{
						BillRefValue.Add(HistoryData.BillReference2);
						if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
						}
						else
						{
							BillRefLabel.Add(TransferResources.history_detail_ref2_default_text);
						}

					}
					else
					{
						if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
							BillRefValue.Add("");
						}

					}


					if (!HistoryData.BillReference3.IsNullOrEmptyOrWhiteSpace())
					{
						BillRefValue.Add(HistoryData.BillReference3);
						if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
						}
						else
						{
							BillRefLabel.Add(TransferResources.history_detail_ref3_default_text);
						}
					}
					else
					{
						if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
						{
							BillRefLabel.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
							BillRefValue.Add("");
						}
					}

					if (BillRefLabel.Count > 0)
					{
						for (int i = 0; i < BillRefLabel.Count(); i++)
						{
							// Only the first reference row gets the reference icon. Later rows
							// pass null, so they stack under it. The trailing 15 is passed to the
							// view's constructor unchanged.
							SYRORELConfirmView BillRef = new SYRORELConfirmView(i == 0 ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new[] { BillRefLabel[i] },
																		new[] { BillRefValue[i] }, 15);
							MainContent.Children.Add(BillRef);
						}
					}

					// The service-fee line is built only when SenderFee is non-null. It is parsed
					// with decimal.Parse and formatted with Amount.FormatAmountServiceFee, the
					// currency display and the fee label.
					List<string> extraBillList = new List<string>();
					if (HistoryData.SenderFee != null)
					{
						extraBillList.Add(String.Format(Amount.FormatAmountServiceFee, decimal.Parse(HistoryData.SenderFee), HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
					}


					// The fee lines go either under the billed amount, when PaidAmount is empty,
					// or under the paid-amount row below, so the fee appears once. Amounts are
					// formatted with N2, for example 1500 becomes "1,500.00" in an invariant-style
					// culture, followed by the currency code.
					SYRORELConfirmView ConfAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount_billed, string.Format("{0:N2}", HistoryData.RequestAmountDisplay) + " " + HistoryData.CurrencyCodeDisplay,
											HistoryData.PaidAmount.HasValue ? null : extraBillList.ToArray());

					MainContent.Children.Add(ConfAmount);
					if (HistoryData.PaidAmount.HasValue)
					{

						SYRORELConfirmView ConfPaided = new SYRORELConfirmView(null, TransferResources.history_detail_amount_paided, string.Format("{0:N2}", HistoryData.PaidAmountDisplay) + " " + HistoryData.CurrencyCodeDisplay,
											extraBillList.ToArray());

						MainContent.Children.Add(ConfPaided);
					}

					// The RTP reference row is always shown, even when RtpReferenceId is blank.
					MainContent.Children.Add(ConfTransectionCode);

					if (!String.IsNullOrWhiteSpace(HistoryData.TranCode))
					{
						// The reference-number icon is repeated on the transaction-code row only
						// when RtpReferenceId is blank. When an RTP reference is present, this row
						// has no icon.
						SYRORELConfirmView TransferRefCode = new SYRORELConfirmView(HistoryData.RtpReferenceId.IsNullOrEmptyOrWhiteSpace() ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png") : null, TransferResources.history_detail_ref_no, HistoryData.TranCode);

						MainContent.Children.Add(TransferRefCode);
					}

					MainContent.Children.Add(ConfTransectionDate);

					// The note is shown only when Memo is not empty and StrBillAlertStatus is
					// exactly "1".
					if (!HistoryData.Memo.IsNullOrEmpty() && HistoryData.StrBillAlertStatus == "1")
					{
						MainContent.Children.Add(ConfNote);

					}

					// The success icon is used only for StrBillAlertStatus "1". Any other value,
					// including null, shows the expire icon. The status text itself comes from
					// StatusDisplayOnly.
					ImageSource imgBillAlertStatus = ImageSource.FromResource("BrasaRex.Images.Common.statusSuccess.png");
					if (HistoryData.StrBillAlertStatus != "1")
						imgBillAlertStatus = ImageSource.FromResource("BrasaRex.Images.Common.statusExpire.png");

					SYRORELConfirmView BillAlertStatus = new SYRORELConfirmView(imgBillAlertStatus, TransferResources.history_detail_status, HistoryData.StatusDisplayOnly);

					MainContent.Children.Add(BillAlertStatus);
					MainContent.Children.Add(ConfChannel);
				}

				IsIndicatorRunning = false;
			}
			catch (Exception exc)
			{
				IsIndicatorRunning = false;
			}
		}

		/// <summary>
		/// This is wired as the page's back-button handler. It awaits the pop so that navigation
		/// finishes within the handler.
		/// </summary>
		public async void BackButton_OnClicked(object sender, EventArgs e)
		{
			await LogOutAndClose();
		}
		#endregion
		/// <summary>
		/// Removes this page from the top of the current navigation stack and returns the task from
		/// PopAsync.
		/// </summary>
		private Task<Page> LogOutAndClose()
		{
			return Navigation.PopAsync();
		}

		protected override bool OnBackButtonPressed()
		{
			return base.OnBackButtonPressed();
		}


		public void RepleatTransaction_OnClicked(object sender, EventArgs e)
		{
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

	}
}
