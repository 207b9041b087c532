/*
 * Shows a confirmation summary for a points redemption and then submits it. The constructor stores
 * the transaction, source account, product and redeem type, and builds five summary rows into
 * MainLayout. It also subscribes to "redeem-done" so the page removes itself from the navigation
 * stack once a result page has been pushed. On confirm, the connection call runs on a background
 * task and its outcome picks one of three branches: an error dialog, an unsuccessful result page,
 * or the transfer result page. The last two send "redeem-done".
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard.Redeem
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemConfirmPage : ContentPage
    {
        private TransactionEntity TranData;
        private AccountEntity FromAccount;
        private RedeemProductEntity Product;
        public int RedeemType;

        private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
        public bool _isMobileAtATM { get; set; }

        public string toaccnoPromptPay { get; set; }

        public RedeemConfirmPage(TransactionEntity __transaction, AccountEntity __fromAccount, RedeemProductEntity __toAccount, int __redeemType)
        {
            TranData = __transaction;
            FromAccount = __fromAccount;
            Product = __toAccount;
            RedeemType = __redeemType;
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);

            // The handler unsubscribes before doing anything else, so it runs at most once. The
            // subscription has no sender filter, so a "redeem-done" from any sender triggers it.
            // The Contains check means RemovePage is only called while this page is still on the
            // stack.
            MessagingCenter.Subscribe<object>(this, "redeem-done", (page) =>
            {
                MessagingCenter.Unsubscribe<object>(this, "redeem-done");
                if (this.Navigation.NavigationStack.Contains(this))
                    this.Navigation.RemovePage(this);
            });

            #region Initialize Data
            // 1.From Account
            string frAcc = FromAccount.AccNickName;
            // The title falls back from the nickname to card names nested through
            // GetValueOrDefault. Thai prefers CardNameTH, then CardNameDefaultTH, then the English
            // names; other languages try the English names first.
            string[] frList = null;
            if (string.IsNullOrEmpty(frAcc))
            {
                if (PrinoMex.Current.Language == "th")
                {
                    frAcc = FromAccount.CardNameTH.GetValueOrDefault(FromAccount.CardNameDefaultTH.GetValueOrDefault(FromAccount.CardNameEN.GetValueOrDefault(FromAccount.CardNameDefaultEN)));
                }
                else
                {
                    frAcc = FromAccount.CardNameEN.GetValueOrDefault(FromAccount.CardNameDefaultEN.GetValueOrDefault(FromAccount.CardNameTH.GetValueOrDefault(FromAccount.CardNameDefaultTH)));
                }
            }

            // With no name, the masked account number becomes the title and only the points line
            // is shown. Otherwise the masked number and the points are both detail lines. For
            // example, CardPoint 12345 formats with "N0" as "12,345" followed by the Point label.
            if (string.IsNullOrEmpty(frAcc))
            {
                frList = new string[] { $"{TranData.CardPoint.GetValueOrDefault().ToString("N0")} {CreditCardResources.Point}" };
                frAcc = AccountUtils.GetTypeMaskAccount(TranData.FrAccNo);
            }
            else
            {
                frList = new string[] { AccountUtils.GetTypeMaskAccount(TranData.FrAccNo), $"{TranData.CardPoint.GetValueOrDefault().ToString("N0")} {CreditCardResources.Point}" };
            }

            string toAccName = Product.ProductName;
            string toAcc = "";
            // Type 2 fills both {point} and {amount} in the point-and-cash template; any other
            // value uses the point-only template. For example, PointUsed 5000 becomes "5,000" and
            // CashTotal 1234.5 becomes "1,234.5" under "#,###.##". A CashTotal of 0 gives an empty
            // string with that format.
            if (RedeemType == 2)
            {
                toAcc = $"{TranData.Amount.GetValueOrDefault().ToString("N0")} {CreditCardResources.Redeem_label_unit} {CreditCardResources.redeem_format_product_point_amount.Replace("{point}", TranData.PointUsed.ToString("N0")).Replace("{amount}", TranData.CashTotal.GetValueOrDefault().ToString("#,###.##"))}";

            }
            else
            {
                toAcc = $"{TranData.Amount.GetValueOrDefault().ToString("N0")} {CreditCardResources.Redeem_label_unit} {CreditCardResources.redeem_format_product_point_only.Replace("{point}", TranData.PointUsed.ToString("N0"))}";

            }

            string logoBiller = "";

            if (PrinoMex.Current.Language == "th")
            {
                // The product logo path prefers the current language and falls back to the other
                // language's path.
                logoBiller = Product.ImagePathTH.GetValueOrDefault(Product.ImagePathEN);
            }
            else
            {
                logoBiller = Product.ImagePathEN.GetValueOrDefault(Product.ImagePathTH);
            }

            ImageSource imageSource;

            // This bundled product icon is passed as the first image of the item row, next to the
            // product logo.
            ImageSource frAccImageSource = ImageSource.FromResource("BrasaRex.Images.CreditCard.product_icon.png");
            // An empty path uses the bundled icon. Otherwise a cached remote image is used, and
            // new Uri throws if the path is not a valid absolute URI.
            if (string.IsNullOrEmpty(logoBiller))
            {
                imageSource = ImageSource.FromResource("BrasaRex.Images.CreditCard.product_icon.png");
            }
            else
            {
                imageSource = new UriImageSource()
                {
                    Uri = new Uri(logoBiller),
                    CachingEnabled = true
                };
            }

            // These two images are kept in fields because ConfirmButton_Clicked hands them to
            // RedeemResultCallBack.
            _fromAccountImageSource = ImageSource.FromResource("BrasaRex.Images.CreditCard.card_icon.png");
            _toAccountImageSource = imageSource;
            #endregion

            // Rows are added in display order: from, item, remaining points, delivery, and
            // transaction date. The delivery row shows Ref2 as its title with Ref3 and Ref5 as
            // detail lines.
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(_fromAccountImageSource, CreditCardResources.Redeem_label_from, frAcc, frList));
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(frAccImageSource, imageSource, CreditCardResources.Redeem_label_item, toAccName, new string[] { toAcc }));
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.icon_remaining_points.png"), CreditCardResources.Redeem_label_remaining_points, $"{TranData.PointTotal.ToString("N0")} {CreditCardResources.Point}"));
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_icon_location.png"), CreditCardResources.Redeem_label_delivery_to, TranData.Ref2, new string[] { TranData.Ref3, TranData.Ref5 }));
            MainLayout.Children.Add(new Custom.SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), CreditCardResources.Redeem_label_transaction_date, TranData.TranDateTime.ToDateTimeStringFormat(true)));

        }

        public void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            //send transaction to bank and wait for response
            Custom.FullWaitingSign.ShowWaitingSign(this);
            // The connection call runs off the UI thread. Every UI change afterwards, including
            // the dialog, navigation and waiting-sign removal, is marshalled back with
            // BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                var connection = PrinoMex.Current.Connection;
                var response = new TransactionEntity();
                // The response only decides which branch runs; the success branch builds its page
                // from TranData, not from this response.
                var result = await connection.AcceptTermsZENVARORedemption(PrinoMex.Current.Connection.CustomerID);

                response = result;
                // An error not flagged for an unsuccessful page shows a dialog and removes the
                // waiting sign only after the dialog is awaited. The page stays on screen and no
                // "redeem-done" is sent.
                if (response.IsError() && !response.IsUnsuccessPage.GetValueOrDefault(false))
                {

                    //on main thread notify user and cancel waiting sign
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await ErrorUtils.ShowErrorDialog(this, response);

                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                    });

                }
                else if (response.IsError() && response.IsUnsuccessPage.GetValueOrDefault(false))
                {
                    var responseUnsuc = response;
                    // A flagged error gets a full result page showing the error message and the
                    // failed image.
                    var newPage = new Loan.LoanManageAccount.ResultAppFromPage(responseUnsuc, CreditCardResources.Redeem_result_transfer_unsuccessful, responseUnsuc.ErrorMessage, ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png"),
                        "", "", new Overview.AccountDetailPage.ResultCreditCardPageCallback());


                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The result page is pushed before "redeem-done" is sent, so the
                        // subscription then removes this confirmation page and going back skips
                        // it.
                        await Navigation.PushAsync(newPage);
                        Custom.FullWaitingSign.RemoveWaitingSign(this);
                        MessagingCenter.Send<object>(this, "redeem-done");
                    });
                    return;
                }
                else
                {
                    //(On main thread) navigate to result page
                    var newPage = new Transfer.TransferResultPage(TranData, null, false, new RedeemResultCallBack(FromAccount, Product, _fromAccountImageSource, _toAccountImageSource));

                    // Success navigates to the shared transfer result page, with
                    // RedeemResultCallBack carrying the account, product and both images.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Navigation.PushAsync(newPage);

                        Custom.FullWaitingSign.RemoveWaitingSign(this);

                        MessagingCenter.Send<object>(this, "redeem-done");

                    });

                }

            });
        }

    }
}
