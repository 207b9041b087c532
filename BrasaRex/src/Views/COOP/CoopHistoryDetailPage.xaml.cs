/*
 * Builds a read-only detail screen for one cooperative transaction history entry by appending
 * confirmation rows to DetailList in a fixed order: the from/to pair joined by an arrow, any
 * reference rows, amount with fee, reference number, date, an optional memo, and channel. The
 * transactionType argument decides which side of the pair shows the biller logo and name, and
 * whether SetData adds reference rows. InitializeComponent runs first because every later step
 * writes to elements declared in XAML.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Models;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.COOP
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CoopHistoryDetailPage : ContentPage
	{
		/// <summary>
		/// These fields are set only inside SetData, so they stay null for the Prepaid, SchoolFee
		/// and System categories; the second and third also stay null when only Ref1 applies.
		/// </summary>
		SYRORELConfirmView coopRefNo1;
		SYRORELConfirmView coopRefNo2;
		SYRORELConfirmView coopRefNo3;
		public CoopHistoryDetailPage(TransactionHisEntity transactionEntity,int transactionType)
		{			
			InitializeComponent();
			StatusIcon.Source = transactionEntity.TranStatusImageDisplay;
			// The error description is filled only when the status is neither Success nor
			// RequestMobileAtATMSuccess; otherwise ErrorDes keeps whatever the XAML gave it.
			if(transactionEntity.TranStatus.Value != (int)TransactionState.Success && transactionEntity.TranStatus.Value != (int)TransactionState.RequestMobileAtATMSuccess)
			{
				ErrorDes.Text = transactionEntity.ErrDesc;
			}
			// STD System Prepaid SchooFee
			if(transactionType == (int)TransactionCategory.Prepaid || transactionType == (int)TransactionCategory.SchoolFee || transactionType == (int) TransactionCategory.System )
			{
			
				// For Prepaid, SchoolFee and System the biller is the source, so its logo and name
				// go on the From side and the fixed coop circle image goes on the To side.
				SYRORELConfirmView fromAccount = new SYRORELConfirmView(transactionEntity.LogoDisplay,
					COOPResources.From, transactionEntity.BillerNameDispplay, new string[] { transactionEntity.FromAccountNoFormatMask },
					0, 0, true);

				SYRORELConfirmView toAccount = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Transfer.circle_dalviro.png"),
				COOPResources.ToCoop, transactionEntity.ToAccName, new string[] { transactionEntity.ToAccountNoFormatMask },
				0, 0, true);

				SYRORELConfirmArrow confirmArrow = new SYRORELConfirmArrow(fromAccount, toAccount);
				DetailList.Children.Add(confirmArrow);
			}
			else
			{
				// Every other category reverses the roles: the account holder's name with the coop
				// image on the From side, and the biller logo and name on the To side.
				SYRORELConfirmView fromAccount = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Transfer.circle_dalviro.png"),
					COOPResources.From, transactionEntity.FrAccName, new string[] { transactionEntity.FromAccountNoFormatMask },
					0, 0, true);

				SYRORELConfirmView toAccount = new SYRORELConfirmView(transactionEntity.LogoDisplay,
					COOPResources.ToCoop, transactionEntity.BillerNameDispplay, new string[] { transactionEntity.ToAccountNoFormatMask },
					0, 0, true);

				SYRORELConfirmArrow confirmArrow = new SYRORELConfirmArrow(fromAccount, toAccount);
				DetailList.Children.Add(confirmArrow);
			}

			// This excludes the same three categories as the first branch, so reference rows
			// appear only for the other categories, placed between the arrow row and the amount
			// row.
			if(transactionType != (int)TransactionCategory.Prepaid && transactionType != (int)TransactionCategory.SchoolFee && transactionType != (int)TransactionCategory.System)
			{
				SetData(transactionEntity);
			}
			// Both branches build the same amount row and differ only in the StrawberryColor
			// highlight; with Fee 0 the fee text is still shown, just without the highlight.
			if (transactionEntity.Fee > 0)
			{
				var highlightColor = (Color)Application.Current.Resources["StrawberryColor"];
				SYRORELConfirmView amount = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_confamount.png"),
				COOPResources.Amount, $"{string.Format(transactionEntity.AmountDisplay + " " + transactionEntity.CurrencyCodeDisplay)}"
				, new string[] { COOPResources.Fee + " +" + transactionEntity.FeeDisplay + " " + COOPResources.Unit }, 0, 0, true, highlightColor);
				DetailList.Children.Add(amount);
			}
			else
			{
				SYRORELConfirmView amount = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_confamount.png"),
				COOPResources.Amount, $"{string.Format(transactionEntity.AmountDisplay + " " + transactionEntity.CurrencyCodeDisplay)}"
				, new string[] { COOPResources.Fee + " +" + transactionEntity.FeeDisplay + " " + COOPResources.Unit }, 0, 0, true);
				DetailList.Children.Add(amount);
			}

			SYRORELConfirmView confirmRef = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_confrefno.png"),
				COOPResources.RefNo, transactionEntity.TranCode);
			DetailList.Children.Add(confirmRef);

			SYRORELConfirmView confirmDate = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_confdate.png"),
				COOPResources.TranDate, transactionEntity.TransDateTimeDisplay);
			DetailList.Children.Add(confirmDate);
			// The memo row is added only when Memo is neither null nor empty.
			if (!String.IsNullOrEmpty(transactionEntity.Memo))
			{
				SYRORELConfirmView Confnote = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_ConfNote.png"),
				 COOPResources.Note, transactionEntity.Memo);
				DetailList.Children.Add(Confnote);
			}

			SYRORELConfirmView confirmCh = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Common.transfer_confchannel.png"),
				COOPResources.Channel, transactionEntity.ChannelDisplay);
			DetailList.Children.Add(confirmCh);
			
		}
		void SetData(TransactionHisEntity transactionEntity)
		{
			// The number of rows is chosen from the empty references: Ref2 and Ref3 both empty
			// gives one row, only Ref3 empty gives two, and anything else gives three. For
			// example, an empty Ref2 with a non-empty Ref3 gives three rows, the second showing an
			// empty Ref2.
			if (string.IsNullOrEmpty(transactionEntity.Ref2) && string.IsNullOrEmpty(transactionEntity.Ref3))
            {
				coopRefNo1 = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Coop.CoopRefNoX3_1.png"),
					transactionEntity.CoopRef1Display, transactionEntity.Ref1);
				DetailList.Children.Add(coopRefNo1);
				return;
			}
			else if (string.IsNullOrEmpty(transactionEntity.Ref3))
            {
				coopRefNo1 = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Coop.CoopRefNoX3_1.png"),
					transactionEntity.CoopRef1Display, transactionEntity.Ref1);
				// Only the first reference row gets an icon; the later rows pass null as the
				// image.
				coopRefNo2 = new SYRORELConfirmView(null,
					transactionEntity.Coopref2Display, transactionEntity.Ref2);
				DetailList.Children.Add(coopRefNo1);
				DetailList.Children.Add(coopRefNo2);
			}
			else
            {
				coopRefNo1 = new SYRORELConfirmView(ImageSource.FromResource(@"BrasaRex.Images.Coop.CoopRefNoX3_1.png"),
					transactionEntity.CoopRef1Display, transactionEntity.Ref1);
				coopRefNo2 = new SYRORELConfirmView(null,
					transactionEntity.Coopref2Display, transactionEntity.Ref2);
				coopRefNo3 = new SYRORELConfirmView(null,
					transactionEntity.Coopref2Display, transactionEntity.Ref3);
				DetailList.Children.Add(coopRefNo1);
				DetailList.Children.Add(coopRefNo2);
				DetailList.Children.Add(coopRefNo3);
			}
		}
	}
}
