/*
 * Adapts the generic transfer page to the statement certificate request: the page asks this
 * callback for its views, display text and step handlers. Only the source-of-funds step does real
 * work. Picking the fee account builds a confirm request from the shared model state, sends it,
 * and on success pushes the confirm page. The later transfer steps return false or do nothing. The
 * information and account pages must have filled the model before the fee account is picked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.Model;
using BrasaRex.Views.Transfer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    public partial class FSSReviewPage : ContentPage
    {
    }

    public class FSSTransferPageCallback : TransferPageCallback
    {
        /// <summary>
        /// Supplies the information and account page input. The official authority and currency
        /// lists are read from FSSModel.Current instead, not from this instance.
        /// </summary>
        readonly FSSModel model;
        readonly DTO.AccountList sourcesOfFundsAccountList;

        public FSSTransferPageCallback(DTO.AccountList sourcesOfFundsAccountList, FSSModel model)
        {
            this.sourcesOfFundsAccountList = sourcesOfFundsAccountList;
            this.model = model;
        }

        public View CreateFromAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            // Passes the source-of-funds list with the flag set to true. selectedAccount is not
            // used.
            return new FromAccountSelectionView(callback, sourcesOfFundsAccountList, true);
        }

        public View CreateToAccountSelectionView(IAccountSelectionViewCallback callback, object selectedAccount = null)
        {
            return new OtherAccountSelectionView(callback);
        }

        public Task<bool> OnFromAccountSelected(TransferPage page, object account)
        {
            // Shown at once on the calling thread, and it stays until FinishSelection runs.
            FullWaitingSign.ShowWaitingSign(page);
            TaskCompletionSource<bool> taskCompletion = new TaskCompletionSource<bool>();
            // Removes the waiting sign and completes the task with false. Every path ends here, so
            // the returned task resolves false after both an error and a successful push.
            void FinishSelection()
            {
                FullWaitingSign.RemoveWaitingSign(page);
                taskCompletion.SetResult(false);
            }
            // The request is built and sent off the UI thread. Page work goes back to the main
            // thread below.
            var t = Task.Run(async () =>
            {
                try
                {
                    // If account is not an AccountEntity, this is null and reading AccNo further
                    // down throws, which the catch turns into a false result.
                    DTO.AccountEntity selectedAccount = account as DTO.AccountEntity;
                    DTO.Statement.FSS.FSSReqConfirmEntity reqEntity = new DTO.Statement.FSS.FSSReqConfirmEntity();
                    {
                        // Each index check compares only against the end of its list, so an index
                        // past the end leaves that field unset. Copy is the index plus one: index
                        // 0 asks for one copy and index 9 for ten. The date is written as a
                        // four-digit year, month and day with no separators, in a fixed culture so
                        // the device setting does not change it. For both show flags, index 0
                        // gives true and any other index false.
                        FSSInformationPageModel infoModel = model.InformationPageModel;
                        /* Application Language */
                        if (infoModel.ApplicationLanguageIndex < FSSModel.ApplicationLanguageList.Count)
                        {
                            // The list IDs are already upper case, so ToUpperInvariant leaves them
                            // as they are.
                            reqEntity.ReqLanguage = FSSModel.ApplicationLanguageList[infoModel.ApplicationLanguageIndex].ListOfValueID.ToUpperInvariant();
                        };
                        /* Number Of Copies */
                        reqEntity.Copy = infoModel.NumberOfCopiesIndex + 1;
                        /* Official Auth */
                        if (infoModel.OfficialAuthIndex < FSSModel.Current.OfficialAuthList.OfficialAuth.Count)
                        {
                            // These lists come from FSSModel.Current, whose getters return the
                            // Empty list instead of null.
                            reqEntity.OfficialAuthID = FSSModel.Current.OfficialAuthList.OfficialAuth[infoModel.OfficialAuthIndex].OfficialAuthID;
                        };
                        /* Request Date */
                        reqEntity.RequestDate = infoModel.CertificateDate.ToString("yyyyMMdd", FSSModel.DatetimeDefaultCulture);
                        /* Currency */
                        if (infoModel.CurrencyIndex < FSSModel.Current.CurrencyList.Currency.Count)
                        {
                            reqEntity.CurrencyCode = FSSModel.Current.CurrencyList.Currency[infoModel.CurrencyIndex].CurrencyCode;
                        };
                        /* Show Balance Flag */
                        reqEntity.ShowBalanceFlag = infoModel.ShowBalanceIndex == 0;
                        /* Show Debenture Flag */
                        reqEntity.ShowDebentureFlag = infoModel.ShowDebentureIndex == 0;
                        /* Owner Flag */
                        reqEntity.OwnerFlag = infoModel.CertificateForMySelfFlag;
                        /* Applicant Flag */
                        reqEntity.ApplicantFlag = infoModel.CertificateForOtherFlag;
                        /* Applicant List */
                        foreach (FSSOtherPersonModel person in infoModel.OtherPersonList)
                        {
                            // Adds one applicant per other person, in list order; an empty list
                            // sends no applicants.
                            reqEntity.ApplicantList.Applicant.Add(new DTO.Statement.FSS.ApplicantEntity()
                            {
                                ApplicantPrefix = person.Title,
                                ApplicantFirstName = person.FirstName,
                                ApplicantLastName = person.LastName,
                            });
                        }
                        /* Request account list */
                        foreach (DTO.AccountEntity acc in model.AccountPageModel.AllSelectedAccount)
                        {
                            // Every account picked on the account page is listed under its display
                            // nickname.
                            reqEntity.RequestAccountList.RequestAccount.Add(new DTO.Statement.FSS.RequestAccountEntity()
                            {
                                AccountNumber = acc.AccNo,
                                AccountName = AccountUtils.GetDisplayAccountNickName(acc),
                            });
                        }
                        /* Fee account */
                        reqEntity.FeeAccount = new DTO.Statement.FSS.RequestAccountEntity()
                        {
                            AccountNumber = selectedAccount.AccNo,
                            AccountName = AccountUtils.GetDisplayAccountNickName(selectedAccount),
                        };
                    }
                    
                    // Awaited off the UI thread. The result is handled on the main thread because
                    // the dialog and the navigation touch the page.
                    var result = await SAL.PrinoMex.Current.Connection.FSSGetConfirm(reqEntity);
                    /* Dispatch UI Thread */
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A null result is handled the same way as an error result.
                        if (result == null || result.IsError())
                        {
                            /* Error */
                            await ErrorUtils.ShowErrorDialog(page, result);
                            FinishSelection();
                        }
                        else
                        {
                            /* Success */
                            await NavigationUtils.PushPageWithoutTabBar(page, new FSSConfirmPage(result, selectedAccount));
                            // The confirm page receives the server result and the chosen fee
                            // account.
                            FinishSelection();
                        }
                    });
                }
                catch (Exception e)
                {
                    // An exception while building or sending the request ends the selection with
                    // false and shows no error dialog.
                    FinishSelection();
                }
            });
            // Returned before the request finishes. A caller awaiting it resumes only once
            // FinishSelection runs.
            return taskCompletion.Task;
        }

        public void UpdateFromAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Label availableLabelQRX, object selectedAccount, Image defaultImageView)
        {
            // Always shows a fixed icon and placeholder text. The chosen account and the other
            // labels are not used.
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.circle_account.png");
            label.Text = Resources.TransferResources.transfer_placeholder_from_account;
            smallLabel.Text = "";
        }

        public void UpdateToAccountDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, object selectedAccount, Image defaultImageView, Image urlImageView)
        {
            // Ignores selectedAccount and shows the same icon and two lines of text every time.
            imageView.Source = ImageSource.FromResource("BrasaRex.Images.FSS.fss_sources_of_funds_icon.png");
            label.Text = Resources.FSSResources.request_certification_transfer_page_label_line_1;
            smallLabel.Text = Resources.FSSResources.request_certification_transfer_page_label_line_2;
        }

        /// <summary>
        /// The certificate request is sent as soon as the fee account is picked, so the flow never
        /// reaches the destination, amount or preview steps.
        /// </summary>
        public Task<bool> OnToAccountSelected(TransferPage page, object selectedAccount)
        {
            return Task.FromResult(false);
        }

        public bool IsValidAmount(string amount)
        {
            // Rejects every amount.
            return false;
        }

        public Task<bool> OnAmountSubmitted(TransferPage page, string amount)
        {
            return Task.FromResult(false);
        }

        public void OnPreviewConfirmed(TransferPage page, object fromAccount, object toAccount, string amount, BrasaRex.DTO.RecurringType recurringType, DateTime startDate, DateTime endDate, string note)
        {
        }
    }
}
