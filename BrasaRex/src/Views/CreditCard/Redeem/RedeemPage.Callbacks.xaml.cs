/*
 * Supplies the callbacks behind the redeem flow. An inner adapter passes gift-product picks from a
 * shared selection view back to RedeemPage. RedeemPageCallback builds and fills the product
 * picker, presets the payment choice once units are entered, and runs the redemption request.
 * RedeemTermsAndCondPageCallBack drives the terms page that follows. The chosen account and
 * RedeemProductEntity go through PreZENVARORedemption, then ConfirmZENVARORedemption. A successful
 * confirm hands the transaction, account and product to a TermandConditionsPage, whose agree
 * button opens RedeemConfirmPage with the same values.
 */
using BrasaRex.Resources;
using BrasaRex.Views.CreditCard.GetCash;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.TermandConditions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.SAL;
using BrasaRex.DTO;



namespace BrasaRex.Views.CreditCard.Redeem
{
    public partial class RedeemPage : ContentPage
    {
        /// <summary>
        /// Adapts RedeemPage to the account-selection interface so the selection view can be reused
        /// for gift products; every item counts as selectable and each pick is forwarded unchanged
        /// to the page.
        /// </summary>
        private class GpftProductSelectionViewCallback : Transfer.IAccountSelectionViewCallback
        {
            private RedeemPage transferPage;

            public GpftProductSelectionViewCallback(RedeemPage transferPage)
            {
                this.transferPage = transferPage;
            }

            public bool IsAccountSelectable(Object account)
            {
                return true;
            }

            public void OnAccountSelected(Object account)
            {
                transferPage.OnGiftProductSelected(account);
            }

            public Page GetPage()
            {
                return transferPage;
            }
        }

        /// <summary>
        /// Names the page's steps: picking a gift product, entering a unit count, and the RedeemBy
        /// step.
        /// </summary>
        public enum RedeemPageState
        {
            SelectGiftProduct,
            EnterUnit,
            RedeemBy,
        }
    }

    public class RedeemPageCallback : IRedeemPageCallback
    {
        /// <summary>
        /// Guards OnRedeemByConfirmed against overlapping requests. It is volatile so that a reset
        /// made on the background task or the main thread is seen by the next tap. The task clears
        /// it on an error result, on an exception, and after the terms page is pushed.
        /// </summary>
        private volatile bool _redeemInProgress;
        public View CreateGiftProductSelectionView(IAccountSelectionViewCallback callback, Object selectedAccount = null, Object product = null)
        {
            RedeemProductList item = null;
            // The product is passed on only when an account is already chosen and the product is a
            // RedeemProductList; otherwise the view gets null as its item.
            if (selectedAccount != null && product is RedeemProductList)
            {
                item = product as RedeemProductList;
            }
            return new GiftProductSelectionView(callback, selectedAccount, item);
        }

        public void UpdateGiftProductDisplay(Image imageView, Label label, Label smallLabel, Label availableLabel, Object fromAccount, Object giftProduct)
        {
            // Both stay empty when the account has no point balance or no product is chosen, so
            // the available-points line still formats, with blanks in those places.
            String supposeToShowPointValue = "";
            String remaining = "";
            if (fromAccount != null&&fromAccount is AccountEntity)
            {
                var checkingAccount = fromAccount as AccountEntity;
                // The balance is shown with group separators and no decimals, e.g. 12345 becomes
                // 12,345 under an English culture.
                if(checkingAccount.CardPoint!=null)
                    supposeToShowPointValue = checkingAccount.CardPoint.Value.ToString("N0");
            }

            // With no product yet, the bundled redeem icon and the reward caption are shown and
            // the point text is cleared.
            if (giftProduct == null)
            {
                imageView.Source = ImageSource.FromResource("BrasaRex.Images.CreditCard.circle_redeem.png");
                label.Text = CreditCardResources.Redeem_label_reward;
                smallLabel.Text = "";
            }
            else if (giftProduct is RedeemProductEntity) 
            {
                RedeemProductEntity item = giftProduct as RedeemProductEntity;

                String point = "";
                String name = "";
                String image = "";

                // The image path is chosen by the current language setting, with the other
                // language's path passed as the alternative.
                if (PrinoMex.Current.Language == "th")
                    image = item.ImagePathTH.GetValueOrDefault(item.ImagePathEN);
                else
                    image = item.ImagePathEN.GetValueOrDefault(item.ImagePathTH);

                name = item.ProductName;

                // The {point} token in the resource text is replaced by the point-only price, and
                // a missing price shows as 0.
                point = CreditCardResources.redeem_format_product_point_only.Replace("{point}", item.PointOnly.GetValueOrDefault(0).ToString("N0"));
                // An empty path falls back to the bundled icon. A non-empty path must be an
                // absolute URI, or the Uri constructor throws.
                if (String.IsNullOrEmpty(image))
                {
                    imageView.Source = ImageSource.FromResource("BrasaRex.Images.CreditCard.circle_redeem.png");
                }
                else
                {
                    imageView.Source = new UriImageSource { Uri = new Uri(image), CachingEnabled = true };
                }
                label.Text = name;
                smallLabel.Text = point;

                // Remaining stock is shown as a plain integer, and a missing quantity shows as 0.
                remaining = item.RemainQuantity.GetValueOrDefault(0).ToString("0");
            }
            // The resource format receives the point balance as {0} and the remaining quantity as
            // {1}.
            availableLabel.Text = String.Format(CreditCardResources.Redeem_label_point_available, supposeToShowPointValue,remaining);
        }

        /// <summary>
        /// Completes with true for any product, without further checks.
        /// </summary>
        public Task<bool> OnGiftProductSelected(RedeemPage page, Object selectedProduct)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Every unit amount passes here. The value is later parsed with int.Parse in
        /// OnRedeemByConfirmed.
        /// </summary>
        public bool IsValidUnitAmount(String unitAmount)
        {
            return true;
        }

        public Task<bool> OnUnitAmountSubmitted(
            RedeemPage page,
            Label fromAccountSmallLabel,
            GetCashSelection selectionPoint,
            GetCashSelection selectionPointCash,
            OverviewDetailRow totalUnit,
            OverviewDetailRow pointsRequired,
            OverviewDetailRow cashRequired,
            OverviewDetailRow remainingPoints,
            String unitAmount)
        {

            {
                // Recommend Calculated Cash Value
                selectionPoint.Selected = false;
                // Exactly one option ends up selected: points plus cash. The points, cash and
                // remaining rows passed in are left unchanged.
                selectionPointCash.Selected = true;
                // Total Redeem Unit


                totalUnit.TitleValue = unitAmount;
            }


            return Task.FromResult(true);
        }

        public void OnRedeemByConfirmed(RedeemPage page, Object account, Object giftProduct, String unitAmount, int productType, 
            string nameReceive, string address, string mobileNo)
        {
            // Runs off the UI thread, so every page change and dialog below is marshalled back
            // through Device.BeginInvokeOnMainThread. Any exception, including a failed cast of
            // the account or a null product, is swallowed by the catch, which only removes the
            // waiting sign. Only one request runs at a time.
            if (_redeemInProgress)
                return;
            // The flag is set before the task starts, so a second tap during the request returns
            // at once.
            _redeemInProgress = true;
            Task.Run(async () => {
                try
                {
                    Views.Custom.FullWaitingSign.ShowWaitingSign(page);
                    RedeemProductEntity product = giftProduct as RedeemProductEntity;
                    var intVal = 0;
                    decimal decVal = 0.00M;
                    // Type 2 sends the product's points-plus-cash price, and any other type sends
                    // the point-only price with zero cash. E.g. with PointRequired 5000 and
                    // CashRequired 150.00, type 2 sends 5000 and 150.00, while type 1 sends
                    // PointOnly and 0.00.
                    if (productType == 2)
                    {
                        intVal = product.PointRequired.GetValueOrDefault(0);
                        decVal = product.CashRequired.GetValueOrDefault(0.00M);

                    }
                    else
                    {
                        intVal = product.PointOnly.GetValueOrDefault(0);
                        decVal = 0.00M;
                    }

                    //Do Redeem
                    var tranData = await PrinoMex.Current.Connection.PreZENVARORedemption(
                    ((AccountEntity)account).AccNo,
                    product.ProductCode,
                    int.Parse(unitAmount),
                    productType.ToString(),
                    intVal,
                    decVal);
                    // The pre-redemption step must succeed before the confirm call sends the
                    // recipient's name, address and mobile number. An error result shows a dialog
                    // and ends the request.
                    if (tranData.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Services.ErrorUtils.ShowErrorDialog(page, tranData);
                        });
                        Views.Custom.FullWaitingSign.RemoveWaitingSign(page);
                        _redeemInProgress = false;
                    }
                    else
                    {
                        tranData = await PrinoMex.Current.Connection.ConfirmZENVARORedemption(
                        nameReceive,
                        address,
                        mobileNo
                        );
                        if (tranData.IsError())
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Services.ErrorUtils.ShowErrorDialog(page, tranData);
                            });
                            Views.Custom.FullWaitingSign.RemoveWaitingSign(page);
                            _redeemInProgress = false;
                        }
                        else
                        {
                            var fromAcc = account as AccountEntity;
                            // The terms page gets the confirmed transaction, account, product and
                            // type through its callback, which passes them on to RedeemConfirmPage
                            // after the user agrees.
                            TermandConditionsPage newPage = new TermandConditionsPage(SubTypeTermandConditions.RedeemCash, new RedeemTermsAndCondPageCallBack(tranData, fromAcc, product, productType),
                        true, BrasaRex.Resources.CreditCardResources.GetCash_label_title_terms_and_cond);

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await page.Navigation.PushAsync(newPage);
                                FullWaitingSign.RemoveWaitingSign(page);
                                _redeemInProgress = false;
                            });
                        }
                    }
                }
                catch (Exception)
                {
                    Views.Custom.FullWaitingSign.RemoveWaitingSign(page);
                    _redeemInProgress = false;
                }
            });
        }

    }

   
    public class RedeemTermsAndCondPageCallBack : TermandConditionsPageCallBack
    {
        private SyrorelConnection connection = PrinoMex.Current.Connection;

        AccountEntity FromAccount;
        RedeemProductEntity Product;
        TransactionEntity TranData;
        public int RedeemType;

        /// <summary>
        /// __toAccount holds the chosen gift product, not an account.
        /// </summary>
        public RedeemTermsAndCondPageCallBack(TransactionEntity __transaction, AccountEntity __fromAccount, RedeemProductEntity __toAccount, int __redeemType) : base()
        {
            TranData = __transaction;
            FromAccount = __fromAccount;
            Product = __toAccount;
            RedeemType = __redeemType;
        }
        public override void OnLoadPage(ContentPage page)
        {
            base.OnLoadPage(page);
            // When a "redeem-done" message arrives from any sender, the terms page removes itself
            // from the navigation stack on the main thread.
            Xamarin.Forms.MessagingCenter.Subscribe<Object>(this, "redeem-done", (_page) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    page.Navigation.RemovePage(page);
                });
            });
        }

        public override void CloseButtonClick(TermandConditionsPage page)
        {
            base.CloseButtonClick(page);
            // Closing removes the terms page from the stack directly instead of popping it.
            page.Navigation.RemovePage(page);
        }
        public override void AgreeButtonClick(TermandConditionsPage page)
        {
            base.AgreeButtonClick(page);
            try
            {
                //Accept Terms And Cond the newest version
                if (TranData != null)
                {
                    // This runs only when a transaction is present; otherwise the agree button
                    // does nothing and the page stays open.
                    var tranData = TranData;
                    Views.Custom.FullWaitingSign.ShowWaitingSign(page);
                    // Records acceptance of the shown terms version for this customer, identified
                    // by the hashed customer ID, before the confirm page is built. Its returned
                    // value is not used.
                    connection.AcceptTempAndCond(ExtentionStaticClass.ToCustMD5(connection.CustomerID), page.TCVersion, ActivityType.ZENVARORedemption);

                    RedeemConfirmPage newPage = new RedeemConfirmPage(tranData, FromAccount, Product, RedeemType);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await page.Navigation.PushAsync(newPage);
                        FullWaitingSign.RemoveWaitingSign(page);

                        // The terms page is removed only after the confirm page is on the stack,
                        // so going back from the confirm page skips the terms page.
                        page.Navigation.RemovePage(page);
                    });

                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// The method is async void, so the caller does not wait for the pop, and a failed pop is
        /// ignored.
        /// </summary>
        public override async void DisagreeButtonClick(TermandConditionsPage page)
        {
            base.DisagreeButtonClick(page);
            try
            {
                await page.Navigation.PopAsync();
            }
            catch (Exception)
            {
            }
        }
    }
}
