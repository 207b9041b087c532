/*
 * Holds the state for the step before a marketplace or mobile top-up payment, and runs its two
 * server calls. The constructor passes the summary's transaction to the base, loads the cover
 * image and, for the MKP and top-up types, sets the button labels. PreBillPayment sends a
 * pre-payment request for a chosen account, chosen by transaction type. ConfirmPayment sends the
 * bill confirmation. Both show errors on the app's current main page and return null when a call
 * throws.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Transfer;
using System;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xamarin.Forms;
using static BrasaRex.SAL.PrinoMex;

namespace BrasaRex.ViewModels.Parameters
{
    public class PreTransferParam : BaseViewParam
    {
        public string Available { get; set; }
        public string Message { get; set; }

        /// <summary>
        /// Button callbacks for callers to assign; this class never invokes them.
        /// </summary>
        public Func<bool> NextCommandCallback;
        public Func<bool> CancelCommandCallback;
        public Func<bool> BackCommandCallback;
        public Func<bool> PreBillPaymentCallback;
        public ImageSource ImageCoverTransaction { get; set; }

        public BrasaRex.ViewModels.DataSource.TransferSummaryDataSource DataSource
        {
            get;
            protected set;
        }

        public PreTransferParam(BrasaRex.ViewModels.DataSource.TransferSummaryDataSource dataSource) : base(dataSource.TransactionEntity)
        {
            ImageCoverTransaction = CoverImageUtils.GetImageCoverTransaction();
            this.DataSource = dataSource;
            this.Init();
        }

        private void Init()
        {
            // Only these three types get the payment and cancel labels; every other type keeps the
            // titles it already had.
            if (this.DataSource.TransactionEntity.TransactionType == TransactionType.MKP ||
                this.DataSource.TransactionEntity.TransactionType == TransactionType.MobileTopup ||
                this.DataSource.TransactionEntity.TransactionType == TransactionType.MobileTopupPackage)
            {
                NextButtonTitle = TransferResources.marketplace_PreTransfer_Button_payment;
                PreviousButtonTitle = TransferResources.marketplace_PreTransfer_Button_cancel;
            }
        }

        public async Task<TransactionEntity> ConfirmPayment()
        {
            try
            {
                // An error result is shown in a dialog but still returned, so callers must check
                // IsError themselves. Only an exception leads to a null return.
                var result = await Current.Connection.ConfirmBillPayment();
                if (result != null && result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, result);
                }
                return result;
            }
            catch (Exception e)
            {
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, e);
            }
            return null;
        }

        public async Task<TransactionEntity> PreBillPayment(AccountEntity account)
        {
            try
            {
                TransactionEntity result = null;
                if (this.TransactionEntity.TransactionType == TransactionType.MKP)
                {
                    ResultEntity token = new ResultEntity();
                    // MKP first renews the token stored on the transaction. The renewed value is
                    // used with the account number only when renewal succeeds. A failed renewal
                    // shows the token's error and leaves result null, so the method returns null.
                    token = await Current.Connection.RenewToken(TransactionEntity.MKPTokenId);
                    if (!token.IsError())
                    {
                        result = await Current.Connection.PreMarketPlacePayment(token.ResultValue, account.AccNo);
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, token);
                    }
                }
                else if (this.TransactionEntity.TransactionType == TransactionType.MobileTopup ||
                         this.TransactionEntity.TransactionType == TransactionType.MobileTopupPackage)
                {
                    // Top-ups use the session-wide token held on Current, not one stored on the
                    // transaction.
                    result = await Current.Connection.PreTopupPayment(Current.Topup_TokenId, account.AccNo);
                }
                // An error result opens the unsuccessful-transfer page instead of a dialog, and is
                // still returned. A transaction of any other type skips both branches and returns
                // null.
                if (result != null && result.IsError())
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new TransferUnsuccessPage(result, true));
                }
                return result;
            }
            catch (Exception e)
            {
                await ErrorUtils.ShowErrorDialog(Application.Current.MainPage, e);
            }
            return null;
        }
    }
}
