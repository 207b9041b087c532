/*
 * Rebuilds the transaction detail screen from HistoryData each time the page appears, choosing one
 * layout branch by currentMode. Shared rows for channel, memo, schedule, date and reference are
 * built first, and each branch adds them in its own order around its account, amount and reference
 * rows. The bill, Covid and travel insurance branches await lookups on PrinoMex.Current.Connection
 * before building rows, and the eDonation branch also fills the receipt layout. After the branch,
 * a mode switch and then a run of transaction-type checks settle RepeatButton, and each step can
 * override the one before it. IsIndicatorRunning is set at the start and cleared on both the
 * normal path and the failure path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZXing.Net.Mobile.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Credit.CreditCard.Request;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending;
using BrasaRex.Views.Favorite;
using BrasaRex.Views.TA;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.MutualFund.TransactionHistory
{
    public partial class MutualFundHistoryDetail : ContentPage
    {
        /// <summary>
        /// Runs on every appearance: it wipes MainContent and rebuilds it from HistoryData
        /// according to currentMode, then settles RepeatButton visibility. Any failure ends up in
        /// the outer catch, which only stops the busy indicator, so the page can be left partly
        /// built.
        /// </summary>
        private async void MutualFundHistoryDetail_Appearing(object sender, EventArgs e)
        {
            // Because the handler is async void, an exception that escaped it could not be
            // observed by whoever raised Appearing. This try keeps every failure inside the
            // method, including those thrown after an await.
            try
            {

                
                // Only the eDonation branch turns the receipt view back on. Hiding it here first
                // means a receipt shown on an earlier visit does not stay visible when the page
                // comes back in another mode.
                ReceiptView.IsVisible = false;



                // Appearing fires on every return to the page, so the rows added on the last visit
                // must be removed here or they would be added again. The padding is reset at the
                // same point.
                MainContent.Padding = 0;
                MainContent.Children.Clear();
                // The logo, header and date rows built in InitializeComponent stay; only the
                // receipt rows added below on an earlier appearance are removed.
                while (ReceiptMainContent.Children.Count > 3)
                {
                    // Removing index 3 again and again takes whatever has moved into that slot.
                    // For example, a layout with 7 children needs four removals, which leaves the
                    // first three children.
                    ReceiptMainContent.Children.RemoveAt(3);
                }
                // Set on every appearance, so the page stays without a navigation bar even if
                // something else on the stack changed that setting.
                NavigationPage.SetHasNavigationBar(this, false);
                // The page is its own binding source, so bindings declared on it read this page's
                // properties, such as the indicator flag set next.
                BindingContext = this;
                // The indicator is turned on before the first await, so it stays on while the
                // biller, shop image or insurance lookups are pending. It is turned off at the end
                // of the method or in the outer catch.
                IsIndicatorRunning = true;
                // With no HistoryData nothing is built and MainContent stays empty. The
                // RepeatButton switch below still runs, and its Billpay case reads
                // HistoryData.NoBiller inside its own try.
                if (HistoryData != null)
                {
                 

                    // Every mode except Covid adds this channel row, and it is always the last row
                    // added in those branches.
                    SYRORELConfirmView confirmChannel = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confchannel.png"), TransferResources.history_detail_channel
                , HistoryData.ChannelDisplay);

                    // Each branch adds this note row only when Memo is not null or empty. The
                    // Covid branch reads Memo as structured data instead and never adds this row.
                    SYRORELConfirmView confirmNote = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.history_detail_note
                        , HistoryData.Memo);

                    // Created only when a schedule text exists. Every branch checks the text again
                    // before adding it.
                    SYRORELConfirmView confirmSchedule = null;
                    // These shared rows are built before the mode is known. Each branch chooses
                    // whether to add them, and some branches replace confirmRef or
                    // transactionDate.
                    if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace())
                    {
                        confirmSchedule = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"), TransferResources.history_detail_schedule
                            , HistoryData.ScheduleDisplay);
                    }


                    // This uses the nullable overload of ToDateTimeStringFormat. The fund branch
                    // replaces this row with a two-date or three-date version, and the other
                    // branches add it as built here.
                    SYRORELConfirmView transactionDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete
                        , HistoryData.TranDateTime.ToDateTimeStringFormat());
                    // Every branch adds this reference row. Covid rebuilds it with the same icon,
                    // generic caption and TranCode before adding it.
                    SYRORELConfirmView confirmRef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no
                        , HistoryData.TranCode);

                    // The Facebook Pay label replaces the generic one. The reference value is
                    // TranCode in both cases.
                    if (HistoryData.TransactionType == TransactionType.TransferFacebookPay)
                    {
                        confirmRef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), FBPayResources.result_label_refno
                        , HistoryData.TranCode);
                    }


                    //repeatButton
                    if (currentMode == HistoryFlow.Transfer || currentMode == HistoryFlow.MobileATM)
                    {
                        // Only the Transfer and MobileATM modes set the button to visible inside
                        // their branch. TopupEWallet, Marketplace, eDonation and fund modes are
                        // not named in the later switch, so apart from what their own branch or
                        // the final type checks do, they keep whatever visibility the button
                        // already had.
                        RepeatButton.IsVisible = true;

                        // Scan and cardless ATM transfers are shown but can never be repeated.
                        // Later checks can hide the button further but never bring it back for
                        // these types.
                        if (HistoryData.TransactionType == TransactionType.ScanToEWallet || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.MobileAtATM)
                        {
                            RepeatButton.IsVisible = false;
                        }

                        // A missing source bank code defaults to "025", which is also the bank
                        // used elsewhere on this page for the mutual fund source account.
                        var imgByBankCodeFrom = HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode();
                        // A 15-character account number is treated as an e-wallet and gets the
                        // e-wallet icon instead of the bank logo. FrAccNo must not be null here,
                        // or Length throws.
                        if (HistoryData.FrAccNo.Length == 15)
                        {
                            imgByBankCodeFrom = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                        }
                        // The display name falls back from nickname to account name to account
                        // number. The Trim call assumes the chain ends in a non-null string.
                        SYRORELConfirmView confirmFromAccount = new SYRORELConfirmView(imgByBankCodeFrom, TransferResources.history_detail_from
                            , HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new string[] { HistoryData.FrAccNo });

                        // This is only the starting icon for the payee. The type checks below
                        // replace it for PromptPay, scan, MobileAtATM and 15-character e-wallet
                        // accounts.
                        var imgByBankCodeTo = !HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? HistoryData.ToBankCode.GetImageFromBankCode()
                            : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png");

                        // The value chosen here becomes the single sub-line under the payee name
                        // in the "to" card.
                        string accountNoDisplay;
                        // Own-account transfers show the raw number. PromptPay and scan types show
                        // a PromptPay format when ToAccNo passes the citizen ID check or has
                        // length 10, and the account format otherwise. All other types use the
                        // masked form.
                        if (HistoryData.TransactionType == TransactionType.TransferOwner)
                        {
                            accountNoDisplay = HistoryData.ToAccNo;
                        }
                        else if (AccountUtils.CheckIsPromptpay(HistoryData.TransactionType) || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.ScanToEWallet)
                        {
                            // For example, a 10-character ToAccNo goes through GetFormatPromptPay
                            // whatever its content. Other lengths get the PromptPay format only
                            // when the citizen ID check accepts them.
                            if (AccountUtils.CheckCitiezenID(HistoryData.ToAccNo) || HistoryData.ToAccNo.Length == 10)
                            {
                                accountNoDisplay = AccountUtils.GetFormatPromptPay(HistoryData.ToAccNo);
                            }
                            else
                            {
                                accountNoDisplay = AccountUtils.GetDisplayAccountNo(HistoryData.ToAccNo);
                            }
                        }
                        else
                        {
                            // ToAccountNoFormatMask is read as already formatted from HistoryData.
                            // Nothing in this method masks the number itself.
                            accountNoDisplay = HistoryData.ToAccountNoFormatMask;
                        }



                        // This icon choice is made separately from the number formatting above.
                        // The MobileAtATM case also overwrites ToAccNickName on HistoryData itself
                        // and blanks the number line.
                        if (AccountUtils.CheckIsPromptpay(HistoryData.TransactionType) || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.ScanToEWallet)
                        {
                            imgByBankCodeTo = AccountUtils.GetImagePromptPayDetail(HistoryData.ToAccNo);
                        }
                        else if (HistoryData.TransactionType == TransactionType.MobileAtATM)
                        {
                            // Because the write goes to HistoryData, the value stays changed on
                            // later appearances of the page. The fallback chain for the payee name
                            // then finds this formatted number as the nickname.
                            HistoryData.ToAccNickName = HistoryData.ToAccountNoFormat;
                            accountNoDisplay = "";
                            imgByBankCodeTo = ImageSource.FromResource("BrasaRex.Images.Transfer.confirmmobileatatm.png");
                        }
                        else if (HistoryData.ToAccNo.Length == 15)
                        {
                            imgByBankCodeTo = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                        }

                        // The payee name follows the same nickname, then name, then number
                        // fallback as the payer. For MobileAtATM the sub-line array holds an empty
                        // string, not the account number.
                        SYRORELConfirmView confirmToAccount = new SYRORELConfirmView(imgByBankCodeTo, TransferResources.history_detail_to
                            , HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new string[] { accountNoDisplay });

                        // The payer and payee cards are wrapped in one arrow view, which is added
                        // to MainContent as a single child.
                        SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);


                        // The Transfer layout order is: arrow card, amount, reference, date,
                        // optional schedule, optional note, and channel.
                        MainContent.Children.Add(confirmArrowView);


                        // The fee line is passed as a sub-line of the amount row. With a null Fee
                        // the list stays empty and the amount row shows no fee line.
                        List<String> serviceFeeList = new List<string>();
                        if (HistoryData.Fee != null)
                        {
                            // FormatAmountServiceFee receives the fee, the display currency and
                            // the fee caption, in that order, as its three format arguments.
                            serviceFeeList.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }



                        // Here AmountDisplay is joined to the currency text as it is. The bill and
                        // travel branches pass it through "{0:N2}" first.
                        SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                            , HistoryData.AmountDisplay + " " + HistoryData.CurrencyCodeDisplay
                            , serviceFeeList.ToArray());


                        MainContent.Children.Add(confirmAmountLayout);
                        MainContent.Children.Add(confirmRef);
                        MainContent.Children.Add(transactionDate);

                        // Both conditions test the same text, since confirmSchedule was created
                        // only when ScheduleDisplay was not blank. The same pair of checks is
                        // repeated in every branch that adds the schedule row.
                        if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && confirmSchedule != null)
                        {
                            MainContent.Children.Add(confirmSchedule);
                        }

                        if (!HistoryData.Memo.IsNullOrEmpty())
                        {
                            MainContent.Children.Add(confirmNote);
                        }


                        MainContent.Children.Add(confirmChannel);
                    }
                    else if (currentMode == HistoryFlow.Billpay || currentMode == HistoryFlow.TopupEWallet || currentMode == HistoryFlow.ScanToPay || currentMode == HistoryFlow.Marketplace)
                    {

                        // This local has the same name as the page member and shadows it inside
                        // this branch. The page member is updated explicitly after the lookup.
                        BillerEntity billerTo = null;

                        if (currentMode == HistoryFlow.Marketplace)
                        {
                            // Marketplace billers are looked up through the MKP catalogue and all
                            // other bill-type flows through the regular one. A null BRABEDEXBillerID is
                            // passed as an empty code, and the result may be null, which every
                            // later use checks for.
                            billerTo = await PrinoMex.Current.Connection.GetBillerMKPByBillerCode((HistoryData.BRABEDEXBillerID == null ? "" : HistoryData.BRABEDEXBillerID.ToString()));

                        }
                        else
                        {
                            billerTo = await PrinoMex.Current.Connection.GetBillerByBillerCode((HistoryData.BRABEDEXBillerID == null ? "" : HistoryData.BRABEDEXBillerID.ToString()));

                        }
                        // Stored on the page for use outside this method; the local copy is set to
                        // null at the end of the branch.
                        this.billerTo = billerTo;


                        // Marketplace shows the masked payer number from FromAccountNoFormatMask.
                        // The other bill-type modes show FrAccNo unmasked.
                        SYRORELConfirmView confirmFromAccount;

                        if (currentMode == HistoryFlow.Marketplace)
                        {
                            confirmFromAccount = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from,
                        HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim()
                        , new string[] { HistoryData.FromAccountNoFormatMask });
                        }
                        else
                        {
                            confirmFromAccount = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from,
                        HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim()
                        , new string[] { HistoryData.FrAccNo });
                        }


                        // This default image is passed as the first image of the two-image
                        // constructor overload, next to the chosen payee image. ScanToPay replaces
                        // both images.
                        var imgDefaultTo = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");

                        // The biller's ImageSource is used only when the lookup found a biller and
                        // its ImgPath is not blank. Otherwise the default bill image is used.
                        var imgByBankCodeTo = billerTo != null && !billerTo.ImgPath.IsNullOrEmptyOrWhiteSpace() ? billerTo.ImageSource : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");

                        if (HistoryData.TransactionType == TransactionType.TransferMakeAPay ||
                            HistoryData.TransactionType == TransactionType.PushPayment ||
                            HistoryData.TransactionType == TransactionType.TopupDirectPay)
                        {
                            // For these three types, the shop image from the server, or the
                            // default bill image if its URL is empty, replaces the biller image.
                            // If the lookup returns null, the biller image stays.
                            var resultShopImage = await PrinoMex.Current.Connection.GetMAPShopImage(HistoryData.BRABEDEXBillerID == null ? "" : HistoryData.BRABEDEXBillerID.ToString(), HistoryData.TranCode, HistoryData.TransactionType.ToString());
                            // The shop-image lookup receives the biller ID, TranCode and the name
                            // of the transaction type.
                            if (resultShopImage != null)
                            {
                                // A non-blank ShopImageUrl is loaded through
                                // ImageUtils.GetImageResourceFromUrl. An empty URL falls back to
                                // the bundled default bill image.
                                ImageSource confirmImage = !resultShopImage.ShopImageUrl.IsNullOrEmptyOrWhiteSpace() ? ImageUtils.GetImageResourceFromUrl(resultShopImage.ShopImageUrl) :
                            ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");

                                imgByBankCodeTo = confirmImage;
                            }
                        }

                        if (HistoryData.TransactionType == TransactionType.ScanToPay)
                        {
                            imgDefaultTo = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                            imgByBankCodeTo = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                        }

                        // TopupeWallet shows no account line under the payee; the three scan-pay
                        // types replace it just below with the display form of ToAccNo.
                        string billerCode = HistoryData.TransactionType == TransactionType.TopupeWallet ? "" : HistoryData.ToAccountNoFormatMask;

                        // These three scan-pay types show GetDisplayAccountNo of the raw ToAccNo
                        // instead of the masked value chosen just above.
                        if (HistoryData.TransactionType == TransactionType.ScanToPay ||
                            HistoryData.TransactionType == TransactionType.BScanCPay ||
                            HistoryData.TransactionType == TransactionType.BScanCPayCrossBorder)
                        {
                            billerCode = AccountUtils.GetDisplayAccountNo(HistoryData.ToAccNo);
                        }


                        // The payee name is ToAccName, then the biller's name, then an empty
                        // string. For example, a null ToAccName and a null billerTo give "" after
                        // the two fallbacks, so Trim never receives null.
                        SYRORELConfirmView confirmToAccount = new SYRORELConfirmView(imgDefaultTo, imgByBankCodeTo, TransferResources.history_detail_to
                            , HistoryData.ToAccName.GetValueOrDefault(billerTo?.BillerName.GetValueOrDefault("")).GetValueOrDefault("").Trim()
                            , new string[] { billerCode }
                            , marginTop: 0);



                        SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);


                        MainContent.Children.Add(confirmArrowView);


                        // ref1List holds captions and value1List holds values, and the loop below
                        // pairs them by index. Every branch must add to both lists together, or
                        // the pairs shift and value1List[i] can go out of range.
                        List<String> ref1List = new List<string>();
                        List<String> value1List = new List<string>();
                        // The Ref1 pair is always added in the same order: the value first, then
                        // its caption. Either way one entry goes into each list, so the pairing by
                        // index holds.
                        if (!HistoryData.Ref1.IsNullOrEmptyOrWhiteSpace())
                        {
                            var ref1value = HistoryData.Ref1;
                            // For MEA bills only the first 9 characters of Ref1 are shown.
                            // Substring throws if Ref1 is shorter than 9, which aborts the page
                            // build through the outer catch.
                            if (HistoryData.IsMEA == true)
                            {
                                // For example, a Ref1 of "123456789012" is shown as "123456789".
                                ref1value = HistoryData.Ref1.Substring(0, 9);
                            }

                            value1List.Add(ref1value);

                            // GetRef1Text is called with the current app language. The same call
                            // is made twice, once to test the text and once to add it.
                            if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                ref1List.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
                            }
                            else
                            {
                                ref1List.Add(TransferResources.history_detail_ref1_default_text);
                            }

                        }
                        else
                        {
                            // With no Ref1 value, the biller's caption is still shown with an
                            // empty value so the biller's field layout stays complete. Without a
                            // caption, nothing is added.
                            if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                ref1List.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
                                value1List.Add("");
                            }
                        }

                        // For MEA bills the Ref2 value is never shown; only the biller's Ref2
                        // caption appears, paired with an empty value, when that caption exists.
                        if (!HistoryData.Ref2.IsNullOrEmptyOrWhiteSpace())
                        {
                            // For MEA the Ref2 value is dropped even when it is present, following
                            // the rule stated above.
                            if (HistoryData.IsMEA != true)
                            {
                                value1List.Add(HistoryData.Ref2);
                                if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    ref1List.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
                                }
                                else
                                {
                                    ref1List.Add(TransferResources.history_detail_ref2_default_text);
                                }
                            }
                            else
                            {
                                if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    ref1List.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
                                    value1List.Add("");
                                }

                            }


                        }
                        else
                        {
                            if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                ref1List.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
                                value1List.Add("");
                            }
                        }



                        //For TransferMakeAPay
                        if (HistoryData != null &&
                            HistoryData.TransactionType == TransactionType.TransferMakeAPay ||
                            HistoryData.TransactionType == TransactionType.PushPayment)
                        {

                            // This path covers TransferMakeAPay and PushPayment. For them the
                            // merchant label and value take the third slot, and Ref3 is not shown
                            // at all. The pair is added only when both strings are non-blank.
                            if (!HistoryData.MerchantInfoLabel.IsNullOrEmptyOrWhiteSpace() &&
                                !HistoryData.MerchantInfo.IsNullOrEmptyOrWhiteSpace())
                            {
                                if (PrinoMex.Current.Language == "th")
                                {
                                    // The label and the value are split on '|' the same way, so
                                    // their parts stay paired. For "A|B", Thai shows "B" and other
                                    // languages show "A". A string without '|' is shown whole.
                                    ref1List.Add(HistoryData.MerchantInfoLabel.Split('|').LastOrDefault());

                                    value1List.Add(HistoryData.MerchantInfo.Split('|').LastOrDefault());
                                }
                                else
                                {
                                    // FirstOrDefault on a Split result always has an element,
                                    // because Split returns at least one string, even for input
                                    // without a separator.
                                    ref1List.Add(HistoryData.MerchantInfoLabel.Split('|').FirstOrDefault());

                                    value1List.Add(HistoryData.MerchantInfo.Split('|').FirstOrDefault());
                                }


                            }

                        }
                        else
                        {
                            // Other bill-type transactions treat Ref3 like Ref1: a present value
                            // uses the biller caption or the default Ref3 caption, and an absent
                            // value keeps only an existing biller caption, paired with "".
                            if (!HistoryData.Ref3.IsNullOrEmptyOrWhiteSpace())
                            {
                                value1List.Add(HistoryData.Ref3);
                                if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    ref1List.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
                                }
                                else
                                {
                                    ref1List.Add(TransferResources.history_detail_ref3_default_text);
                                }

                            }
                            else
                            {
                                if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    ref1List.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
                                    value1List.Add("");
                                }
                            }
                        }
                        //End 3 ref


                        var SpecialFieldConfirmTH1 = "";
                        var SpecialFieldConfirmTH2 = "";
                        var SpecialFieldConfirmTH3 = "";
                        var SpecialFieldConfirmTH4 = "";
                        var SpecialFieldConfirmTH5 = "";

                        var SpecialFieldC1 = "";
                        var SpecialFieldC2 = "";
                        var SpecialFieldC3 = "";
                        var SpecialFieldC4 = "";
                        var SpecialFieldC5 = "";

                        // Special field rows need the biller record for their captions, so a null
                        // lookup result means none of the five rows is added, whatever values
                        // HistoryData holds.
                        if (billerTo != null)
                        {

                            // A special field row is added only when the biller defines both the
                            // Thai and the English caption. If either is missing, the row is
                            // skipped even when the transaction holds a value for it.
                            if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH1) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN1))
                            {
                                // "th" selects the Thai caption, and any other language code
                                // selects the English one.
                                SpecialFieldConfirmTH1 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH1 : billerTo.SpFLDConfirmEN1;

                                // The value is the transaction's SpecialFieldComplete1 as it is,
                                // which may be null. Only TopupeWallet reshapes it below.
                                SpecialFieldC1 = HistoryData.SpecialFieldComplete1;

                                if (HistoryData.TransactionType == TransactionType.TopupeWallet)
                                {

                                    // For TopupeWallet, SpecialFieldComplete1 can hold "TH|EN"
                                    // parts. The choice here is inverted: Thai language takes
                                    // element [1] and any other language takes element [0]. A
                                    // value without '|' is shown unchanged.
                                    if (!string.IsNullOrEmpty(HistoryData.SpecialFieldComplete1) && HistoryData.SpecialFieldComplete1.Contains("|"))
                                    {
                                        var specialFieldRefArray = HistoryData.SpecialFieldComplete1.Split('|');

                                        var specialFieldRefEN = "";
                                        var specialFieldRefTH = "";

                                        // After Split, the length is always at least 1, and at
                                        // least 2 here because the value contains '|'. For "A|B",
                                        // specialFieldRefTH is "A" and specialFieldRefEN is "B".
                                        if (specialFieldRefArray.Length > 0)
                                        {
                                            specialFieldRefTH = specialFieldRefArray[0];
                                        }

                                        if (specialFieldRefArray.Length > 1)
                                        {
                                            specialFieldRefEN = specialFieldRefArray[1];
                                        }

                                        SpecialFieldC1 = PrinoMex.Current.Language == "th" ? specialFieldRefEN : specialFieldRefTH;

                                    }
                                }

                                // The caption and the value are added together, so this row keeps
                                // the ref1List and value1List pairing intact.
                                ref1List.Add(SpecialFieldConfirmTH1);
                                value1List.Add(SpecialFieldC1);


                            }



                            // Fields 2 to 5 follow the same rule as field 1, with no TopupeWallet
                            // splitting. The value is the matching SpecialFieldComplete property
                            // as it is.
                            if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH2) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN2))
                            {
                                SpecialFieldConfirmTH2 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH2 : billerTo.SpFLDConfirmEN2;
                                SpecialFieldC2 = HistoryData.SpecialFieldComplete2;

                                ref1List.Add(SpecialFieldConfirmTH2);
                                value1List.Add(SpecialFieldC2);
                            }

                            if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH3) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN3))
                            {
                                SpecialFieldConfirmTH3 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH3 : billerTo.SpFLDConfirmEN3;
                                SpecialFieldC3 = HistoryData.SpecialFieldComplete3;

                                ref1List.Add(SpecialFieldConfirmTH3);
                                value1List.Add(SpecialFieldC3);
                            }

                            if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH4) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN4))
                            {
                                SpecialFieldConfirmTH4 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH4 : billerTo.SpFLDConfirmEN4;
                                SpecialFieldC4 = HistoryData.SpecialFieldComplete4;

                                ref1List.Add(SpecialFieldConfirmTH4);
                                value1List.Add(SpecialFieldC4);
                            }

                            if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH5) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN5))
                            {
                                SpecialFieldConfirmTH5 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH5 : billerTo.SpFLDConfirmEN5;
                                SpecialFieldC5 = HistoryData.SpecialFieldComplete5;

                                ref1List.Add(SpecialFieldConfirmTH5);
                                value1List.Add(SpecialFieldC5);
                            }

                        }


                        // Rows come out in the order they were added: Ref1, Ref2, then Ref3 or the
                        // merchant pair, then special fields 1 to 5.
                        if (ref1List.Count > 0)
                        {
                            for (int i = 0; i < ref1List.Count(); i++)
                            {
                                // Only the first row carries the reference icon, so the rows read
                                // as one grouped block.
                                SYRORELConfirmView ref1View = new SYRORELConfirmView((i == 0) ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new[] { ref1List[i] }, new[] { value1List[i] }, 15, 0, 0);
                                // Each caption-value pair becomes its own row, so a biller with
                                // three captions and two special fields adds five rows.
                                MainContent.Children.Add(ref1View);
                            }
                        }

                        // As in Transfer, the fee appears only as a sub-line of the amount row,
                        // and only when Fee is not null.
                        List<String> serviceFeeList = new List<string>();
                        if (HistoryData.Fee != null)
                        {
                            serviceFeeList.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }

                        // A second, local-currency amount line is shown when LocalAmount and
                        // either a currency code or a preformatted string are present.
                        // LocalAmountString takes priority over formatting LocalAmount with up to
                        // four decimals; for example, 1234.5 becomes "1,234.5".
                        if (HistoryData.LocalAmount != null && (HistoryData.LocalCurrencyCode != null || HistoryData.LocalAmountString != null))
                        {
                            // The default is LocalAmount with grouping and up to four decimals,
                            // followed by the local currency code.
                            var localAmount = "";
                            localAmount = string.Format("{0:#,0.####}", HistoryData.LocalAmount) + " " + HistoryData.LocalCurrencyCode;

                            // A preformatted LocalAmountString replaces the formatted number. For
                            // example, LocalAmountString "12.50" with a null LocalCurrencyCode
                            // gives "12.50 ", with a trailing space.
                            if (HistoryData.LocalAmountString != null)
                            {
                                localAmount = HistoryData.LocalAmountString + " " + HistoryData.LocalCurrencyCode;
                            }


                            // This overload takes the local amount as a separate line between the
                            // main amount and the fee sub-lines.
                            SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                                , string.Format("{0:N2}", HistoryData.AmountDisplay) + " " + HistoryData.CurrencyCodeDisplay
                                , localAmount
                                , serviceFeeList.ToArray());

                            MainContent.Children.Add(confirmAmountLayout);
                        }
                        else
                        {
                            SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                                , string.Format("{0:N2}", HistoryData.AmountDisplay) + " " + HistoryData.CurrencyCodeDisplay
                                , serviceFeeList.ToArray());

                            MainContent.Children.Add(confirmAmountLayout);
                        }



                        // In bill-type modes the reference, date, schedule, note and channel rows
                        // come after the amount row, in the same order as in Transfer.
                        MainContent.Children.Add(confirmRef);
                        MainContent.Children.Add(transactionDate);

                        if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && confirmSchedule != null)
                        {
                            MainContent.Children.Add(confirmSchedule);
                        }

                        if (!HistoryData.Memo.IsNullOrEmpty())
                        {
                            MainContent.Children.Add(confirmNote);
                        }


                        MainContent.Children.Add(confirmChannel);

                        // Only the local variable is cleared. The page member assigned after the
                        // lookup keeps its reference to the biller.
                        billerTo = null;
                    }
                    else if (currentMode == HistoryFlow.Loan)
                    {
                        // Loan history never shows the repeat action. The later switch hides the
                        // button again for this mode.
                        RepeatButton.IsVisible = false;

                        string frLabel;
                        string toLabel;

                        // LoanWithDraw uses its own pair of "from" and "to" captions. Every other
                        // loan type uses the generic transfer captions.
                        if (HistoryData.TransactionType == TransactionType.LoanWithDraw)
                        {
                            frLabel = TransferResources.history_detail_from_type22;
                            toLabel = TransferResources.history_detail_to_type22;
                        }
                        else
                        {
                            frLabel = TransferResources.history_detail_from;
                            toLabel = TransferResources.history_detail_to;
                        }

                        SYRORELConfirmView confirmFromAccount = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), frLabel,
                        HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new string[] { HistoryData.FrAccNo });

                        SYRORELConfirmView confirmToAccount = null;

                        // LoanOwner and LoanWithDraw show the raw ToAccNo under the payee. Other
                        // loan types show it through GetDisplayAccountNo.
                        if (HistoryData.TransactionType == TransactionType.LoanOwner || HistoryData.TransactionType == TransactionType.LoanWithDraw)
                        {

                            confirmToAccount = new SYRORELConfirmView(!HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? HistoryData.ToBankCode.GetImageFromBankCode()
                            : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png"), toLabel,
                            HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim()
                            , new string[] { HistoryData.ToAccNo });
                        }
                        else
                        {
                            confirmToAccount = new SYRORELConfirmView(!HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? HistoryData.ToBankCode.GetImageFromBankCode()
                            : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png"), toLabel,
                            HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim()
                            , new string[] { AccountUtils.GetDisplayAccountNo(HistoryData.ToAccNo) });
                        }


                        SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);

                        MainContent.Children.Add(confirmArrowView);

                        var amountFeeFormat = "";


                        // Unlike the other branches, this fee line is always added. With a null
                        // Fee, string.Format renders that argument as an empty string, and the
                        // line is shown with the rest of the pattern.
                        amountFeeFormat = string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee);


                        SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                            , HistoryData.AmountDisplay + " " + HistoryData.CurrencyCodeDisplay
                            , new string[] { amountFeeFormat});

                        MainContent.Children.Add(confirmAmountLayout);

                        // The breakdown rows below are added only when TranStatus equals 4.
                        // Otherwise the loan layout goes straight from the amount row to the
                        // reference row.
                        if (HistoryData.TranStatus == 4)
                        {
                            SYRORELConfirmView confirmPrinciplePaid = new SYRORELConfirmView(null, NewLoanResources.loan_principle_paid
                                , HistoryData.PrinciplePaidDisplay + " " + HistoryData.CurrencyCodeDisplay);

                            SYRORELConfirmView confirmInterestPaid = new SYRORELConfirmView(null, NewLoanResources.loan_interest_paid
                                , HistoryData.InterestPaidDisplay + " " + HistoryData.CurrencyCodeDisplay);

                            SYRORELConfirmView confirmLTCFeePaid = new SYRORELConfirmView(null, NewLoanResources.loan_ltc_fee
                                , HistoryData.LTCFeeDisplay + " " + HistoryData.CurrencyCodeDisplay);

                            SYRORELConfirmView confirmOutStandingPrinciple = new SYRORELConfirmView(null, NewLoanResources.loan_outstanding_principle
                                , HistoryData.OutPrinciple + " " + HistoryData.CurrencyCodeDisplay);

                            SYRORELConfirmView confirmOutStandingInterest = new SYRORELConfirmView(null, NewLoanResources.loan_outstanding_interest
                                , HistoryData.OutInterestDisplay + " " + HistoryData.CurrencyCodeDisplay);

                            SYRORELConfirmView confirmReceiptNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Loan.loan_payment_bill_ref_no.png"), NewLoanResources.loan_receipt_no
                                , HistoryData.ReceiptNoDisplay);

                            // All six rows are built in advance, but each is added only if its raw
                            // source property is not null. The null test reads one property, such
                            // as PrinciplePaid, while the row shows its display counterpart.
                            if (HistoryData.PrinciplePaid != null)
                            {
                                MainContent.Children.Add(confirmPrinciplePaid);
                            }

                            if (HistoryData.InterestPaid != null)
                            {

                                MainContent.Children.Add(confirmInterestPaid);
                            }

                            if (HistoryData.LTCFee != null)
                            {

                                MainContent.Children.Add(confirmLTCFeePaid);
                            }

                            if (HistoryData.OutPrinciple != null)
                            {
                                MainContent.Children.Add(confirmOutStandingPrinciple);
                            }

                            if (HistoryData.OutInterest != null)
                            {
                                MainContent.Children.Add(confirmOutStandingInterest);
                            }

                            if (HistoryData.ReceiptNo != null)
                            {
                                MainContent.Children.Add(confirmReceiptNo);
                            }
                        }


                        // Loan history ends with the same reference, date, schedule, note and
                        // channel sequence as the other account-to-account layouts.
                        MainContent.Children.Add(confirmRef);
                        MainContent.Children.Add(transactionDate);

                        if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && confirmSchedule != null)
                        {
                            MainContent.Children.Add(confirmSchedule);
                        }

                        if (!HistoryData.Memo.IsNullOrEmpty())
                        {
                            MainContent.Children.Add(confirmNote);
                        }


                        MainContent.Children.Add(confirmChannel);
                    }

                    else if (currentMode == HistoryFlow.eDonation)
                    {
                        // This is the only branch that makes the receipt view visible, and only
                        // this branch appends rows to ReceiptMainContent.
                        ReceiptView.IsVisible = true;
                        RepeatButton.IsVisible = false;


                        // When ErrorCode is empty, it is filled from ErrCode1 and written back
                        // onto HistoryData, so IsError() below also sees errors reported only in
                        // ErrCode1.
                        if (HistoryData.ErrorCode.IsNullOrEmpty())
                        {
                            HistoryData.ErrorCode = HistoryData.ErrCode1;
                        }

                        // The save button depends on IsError after the ErrorCode back-fill just
                        // above. The error check further down hides it a second time.
                        SaveReceiptButton.IsVisible = !HistoryData.IsError() ? true : false;



                        var imgByBankCodeFrom = HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode();
                        // The same 15-character e-wallet test as in Transfer. It reads
                        // FrAccNo.Length, so FrAccNo must not be null in this branch either.
                        if (HistoryData.FrAccNo.Length == 15)
                        {
                            imgByBankCodeFrom = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                        }

                        SYRORELConfirmView confirmFromAccount = new SYRORELConfirmView(imgByBankCodeFrom, TransferResources.history_detail_from,
                            HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim()
                            , new string[] { HistoryData.FrAccNo });

                        // The donation recipient always gets the fixed shop image. ToBankCode is
                        // not consulted here.
                        var imgByBankCodeTo = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");


                        // eDonation shows ToAccountNoFormat under the recipient, not the
                        // ToAccountNoFormatMask value used by the other flows.
                        string accountNoDisplay = HistoryData.ToAccountNoFormat;
                        SYRORELConfirmView confirmToAccount = new SYRORELConfirmView(imgByBankCodeTo, TransferResources.history_detail_to
                            , HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new string[] { accountNoDisplay });

                        SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);


                        MainContent.Children.Add(confirmArrowView);


                        // These ref rows use fixed Ref1 and Ref2 captions from TransferResources.
                        // eDonation does no biller lookup.
                        List<String> ref1List = new List<string>();
                        List<String> value1List = new List<string>();
                        if (!HistoryData.Ref1.IsNullOrEmptyOrWhiteSpace())
                        {
                            value1List.Add(HistoryData.Ref1);
                            ref1List.Add(TransferResources.Ref1);

                        }
                        // A Ref2 of "0" is treated as absent, both on the page and on the receipt.
                        if (!HistoryData.Ref2.IsNullOrEmptyOrWhiteSpace() && HistoryData.Ref2 != "0")
                        {
                            value1List.Add(HistoryData.Ref2);
                            ref1List.Add(TransferResources.Ref2);
                        }

                        if (ref1List.Count > 0)
                        {
                            for (int i = 0; i < ref1List.Count(); i++)
                            {
                                SYRORELConfirmView ref1View = new SYRORELConfirmView((i == 0) ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new[] { ref1List[i] }, new[] { value1List[i] }, 15, 0, 0);
                                MainContent.Children.Add(ref1View);
                            }
                        }

                        List<String> serviceFeeList = new List<string>();
                        if (HistoryData.Fee != null)
                        {
                            serviceFeeList.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }


                        SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                            , HistoryData.AmountDisplay + " " + HistoryData.CurrencyCodeDisplay
                            , serviceFeeList.ToArray());


                        MainContent.Children.Add(confirmAmountLayout);
                        MainContent.Children.Add(confirmRef);
                        MainContent.Children.Add(transactionDate);

                        if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && confirmSchedule != null)
                        {
                            MainContent.Children.Add(confirmSchedule);
                        }

                        if (!HistoryData.Memo.IsNullOrEmpty())
                        {
                            MainContent.Children.Add(confirmNote);
                        }


                        MainContent.Children.Add(confirmChannel);


                        // The success header is set first and is replaced by the unsuccessful
                        // header when IsError reports an error.
                        ReceiptHeaderLabel.Text = TransferResources.eDonation_Success;
                        // TranDateTime.Value throws if TranDateTime is null; the earlier row used
                        // the nullable overload, which did not.
                        ReceiptTransactionDateLabel.Text = HistoryData.TranDateTime.Value.ToDateTimeStringFormat(true, false, 0, false);
                        if (HistoryData.IsError())
                        {
                            ReceiptHeaderLabel.Text = TransferResources.eDonation_UnSuccess;
                            SaveReceiptButton.IsVisible = false;
                        }

                        // This flag records whether a real account name was found. It decides
                        // whether the masked number goes under the name or takes its place.
                        bool IsFromAccountName = true;

                        string fromAccountName;
                        string toAccountName;
                        // Both language branches currently pick the same name fields.
                        if (PrinoMex.Current.Language == "th")
                        {
                            fromAccountName = HistoryData.FrAccName;
                            toAccountName = HistoryData.ToAccName;
                        }
                        else
                        {
                            fromAccountName = HistoryData.FrAccName;
                            toAccountName = HistoryData.ToAccName;
                        }

                        // Without an account name, the masked account number becomes the main line
                        // and no sub-line is added, so the number is not shown twice.
                        if (string.IsNullOrEmpty(fromAccountName))
                        {
                            IsFromAccountName = false;
                            // For example, a null FrAccName makes the masked FrAccNo the main
                            // "from" line, and the receipt row is then built without sub-lines.
                            fromAccountName = AccountUtils.GetDisplayAccountNoMask(HistoryData.FrAccNo, HistoryData.TransactionType);
                        }

                        if (IsFromAccountName)
                        {
                            ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_from, fromAccountName, new string[] { AccountUtils.GetDisplayAccountNoMask(HistoryData.FrAccNo, HistoryData.TransactionType) }));


                        }
                        else
                        {
                            ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_from, fromAccountName));
                        }



                        // The "to" receipt row shows the bank name for the current language and
                        // the masked ToAccNo as two sub-lines. toAccountName is used as it is, so
                        // a missing ToAccName gives no fallback name.
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_to, toAccountName, new[] { PrinoMex.Current.Language == "th" ? HistoryData.ToBankNameTH : HistoryData.ToBankNameEN, AccountUtils.GetDisplayAccountNoMask(HistoryData.ToAccNo, HistoryData.TransactionType) }));
                        // On the receipt the Ref1 row is added even when Ref1 is blank, while the
                        // page above adds it only when Ref1 has a value.
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.Ref1, HistoryData.Ref1));

                        if (!HistoryData.Ref2.IsNullOrEmpty() && HistoryData.Ref2 != "0")
                        {
                            ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.Ref2, HistoryData.Ref2));
                        }

                        List<String> serviceFeeList_re = new List<string>();
                        // The receipt fee line is always present; when Fee is null it goes through
                        // "{0:N2}" formatting unlike the nullable checks elsewhere. The currency
                        // is fixed to THB, not CurrencyCodeDisplay.
                        serviceFeeList_re.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", HistoryData.Fee)).Replace("{currency}", TransferResources.transfer_thb));

                        // The receipt amount uses Amount.ToDisplayAmount with the default THB
                        // text. The page row above uses AmountDisplay and CurrencyCodeDisplay.
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_amount, HistoryData.Amount.ToDisplayAmount() + " " + StringResources.default_currency_THB, serviceFeeList_re.ToArray()));
                        // The receipt reference row reuses a caption from CreditCardResources and
                        // shows TranCode, the same value as the page's reference row.
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(CreditCardResources.GetCash_label_reference_no, HistoryData.TranCode));

                        // The screen width read here is used only to scale the receipt title font
                        // below.
                        double screenWidth = DeviceInfo.Current.ScreenWidth;
                        double factor;

                        // Receipt title scaling by screen width: 414 and above gives 1.04, 375 and
                        // above gives 1, and smaller screens give 0.9. With EnlargeFont on, the
                        // factor is multiplied by 1.1, so a 414-wide screen gives 1.144 × 28,
                        // about 32.0.
                        if (screenWidth >= 414)
                        {
                            factor = 1.04;
                        }
                        else if (screenWidth >= 375)
                        {
                            factor = 1;
                        }
                        else
                        {
                            factor = 0.9;
                        }

                        if (PrinoMex.Current.EnlargeFont)
                        {
                            factor *= 1.1;
                        }



                        // A new style object is built on every appearance. For example, a screen
                        // below 375 wide gives 0.9 × 28 = 25.2, and a 375-wide screen with
                        // EnlargeFont gives 1.1 × 28 = 30.8.
                        Style titleStyle = new Style(typeof(Label));
                        titleStyle.Setters.Add(Label.FontFamilyProperty, "DalviroCondensed");
                        titleStyle.Setters.Add(Label.FontSizeProperty, factor * 28);
                        titleStyle.Setters.Add(Label.TextColorProperty, Color.FromRgb(110, 94, 94));
                        // Assigning the style replaces any style lblCopy had before, so the
                        // computed font, size and color apply together.
                        lblCopy.Style = titleStyle;


                        // The note is appended after all receipt rows, so it sits at the bottom of
                        // the receipt. Like the rows, it is removed by the trimming loop at the
                        // start of the next appearance.
                        StackLayout receiptNoteStack = new StackLayout();
                        receiptNoteStack.Margin = new Thickness(30, 30, 28, 5);
                        Label receiptnote = new Label
                        {
                            Text = StringResources.eDonation_Default_msg_receipt,
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center
                        };
                        // SetDynamicResource keeps the label linked to the "Style-Label-SubBody"
                        // resource, so the style follows any later change to that resource entry.
                        receiptnote.SetDynamicResource(StyleProperty, "Style-Label-SubBody");
                        receiptNoteStack.Children.Add(receiptnote);

                        ReceiptMainContent.Children.Add(receiptNoteStack);
                    }
                    else if (currentMode == HistoryFlow.BuyFund || currentMode == HistoryFlow.SellFund || currentMode == HistoryFlow.SwitchFund)
                    {
                        string amountTitle;
                        string amount;
                        SYRORELConfirmView confirmAmountLayout;

                        // A fund order is either amount-based or unit-based. Without Amount, units
                        // are shown, and SellFund is labelled as redeemed units while any other
                        // type is labelled as switching units. FundAllUnit replaces the number
                        // with an "all units" text.
                        if (HistoryData.Amount != null)
                        {
                            // An amount-based fund order shows the amount with the common amount
                            // icon and caption.
                            amountTitle = TransferResources.history_detail_amount;
                            amount = HistoryData.AmountDisplay + " " + HistoryData.CurrencyCodeDisplay;

                            confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), amountTitle, amount);
                        }
                        else
                        {
                            amountTitle = HistoryData.TransactionType == TransactionType.SellFund ? TransferResources.history_detail_redeemed_unit : TransferResources.history_detail_switching_unit;
                            amount = HistoryData.UnitAmountDisplay + " " + TransferResources.history_detail_unit;

                            // FundAllUnit is compared with true, so a null value counts as false
                            // and the unit count stays.
                            if (HistoryData.FundAllUnit == true)
                            {
                                amount = TransferResources.history_detail_all_unit;
                            }

                            // Unit-based orders use the fund-specific amount-unit icon instead of
                            // the common amount icon.
                            confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.transfer_amountunit.png"), amountTitle, amount);
                        }

                        // Each fund type replaces the shared date row with one that adds its own
                        // second date: the NAV date from EffectiveDate for a buy, the payment date
                        // from DebitDate for a sell, and both switch-out and switch-in dates for a
                        // switch.
                        if (HistoryData.TransactionType == TransactionType.BuyFund)
                        {
                            // The null, 0 and false arguments leave the other optional slots of
                            // this overload unset. Only the second caption and date pair is
                            // filled.
                            transactionDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete
                            , HistoryData.TranDateTime.ToDateTimeStringFormat(), null, TransferResources.history_detail_nav_date, HistoryData.EffectiveDate.ToDateStringFormat(), null, null, null, null, 0, 0, false, null);
                        }

                        if (HistoryData.TransactionType == TransactionType.SellFund)
                        {
                            transactionDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete
                            , HistoryData.TranDateTime.ToDateTimeStringFormat(), null, TransferResources.history_detail_payment_date, HistoryData.DebitDate.ToDateStringFormat(), null, null, null, null, 0, 0, false, null);
                        }

                        if (HistoryData.TransactionType == TransactionType.SwitchFund)
                        {
                            transactionDate = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete
                            , HistoryData.TranDateTime.ToDateTimeStringFormat(), null,
                            TransferResources.history_detail_switch_out_date, HistoryData.DebitDate.ToDateStringFormat(), null,
                            TransferResources.history_detail_switch_in_date, HistoryData.EffectiveDate.ToDateStringFormat(), null, 0, 0, false, null);
                        }

                        // The unit holder number is trimmed and left-padded with zeros to 10
                        // digits; for example, "12345" becomes "0000012345". Longer values are
                        // left as they are.
                        SYRORELConfirmView confirmUnitHolder = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.unit_holder.png"), TransferResources.history_detail_unit_holder_no
                                , HistoryData.FundHolderAccNo.GetValueOrDefault("").Trim().PadLeft(10, '0'));


                        // By default, the payer card shows a fixed bank image and the masked payer
                        // number. SellFund and SwitchFund replace it below.
                        SYRORELConfirmView confirmAccountFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png"), TransferResources.history_detail_from,
                        HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(),
                        new string[] { HistoryData.FromAccountNoFormatMask }, null, null, null, null, null, null, 0, 0, false, true);

                        // By default, the fund side is the "to" card, showing ToAccNo as the main
                        // line and ToAccName under it, with a negative top margin.
                        SYRORELConfirmView confirmAccountTo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_to,
                                HistoryData.ToAccNo, new string[] { HistoryData.ToAccName }, marginTop: -9);

                        // A sell reverses the direction: the fund moves to the "from" card, and
                        // the receiving bank account becomes the "to" card.
                        if (HistoryData.TransactionType == TransactionType.SellFund)
                        {
                            confirmAccountFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_from,
                                HistoryData.FrAccNo, new string[] { HistoryData.FrAccName }, null, null, null, null, null, null, 0, 0, false, true);

                            var ToAccountImg = "BrasaRex.Images.Bank.bank_025.png";
                            var ToAccountTh = OverviewResources.overview_accounttype_savings;
                            var ToAccountNoFormatMask = HistoryData.ToAccountNoFormatMask;

                            // A current-account type gets the current-account label, and every
                            // other type gets savings.
                            if (HistoryData.ToAccType == AccountType.Current)
                            {
                                ToAccountTh = OverviewResources.overview_accounttype_current;
                            }
                            else
                            {
                                ToAccountTh = OverviewResources.overview_accounttype_savings;
                            }

                            // For a sell to an account at another bank, the image resource name is
                            // built from ToBankCode, the account type label falls back to savings,
                            // and the unmasked ToAccNo is shown.
                            if (HistoryData.ToBankCode.GetValueOrDefault("025") != "025")
                            {
                                // For example, a ToBankCode of "123" gives the resource name
                                // "BrasaRex.Images.Bank.bank_123.png", which loads only if such an
                                // image is bundled.
                                ToAccountImg = "BrasaRex.Images.Bank.bank_" + HistoryData.ToBankCode + ".png";
                                ToAccountTh = OverviewResources.overview_accounttype_savings;
                                ToAccountNoFormatMask = HistoryData.ToAccNo;
                            }

                            confirmAccountTo = new SYRORELConfirmView(ImageSource.FromResource(ToAccountImg), TransferResources.history_detail_to,
                                ToAccountTh, new string[] { ToAccountNoFormatMask }, marginTop: -9);
                        }
                        else if (HistoryData.TransactionType == TransactionType.SwitchFund)
                        {

                            // The switch-from card shows a fixed unit balance of "0.0000" and a
                            // portfolio value of "0.00" in the history currency, defaulting to the
                            // THB text when no currency is set.
                            confirmAccountFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_switch_from,
                                    HistoryData.FrAccNo, new string[] { HistoryData.FrAccName }, TransferResources.history_detail_unit_balance, "0.0000", null, TransferResources.history_detail_portfolio_value, "0.00 " + HistoryData.CurrencyCodeDisplay.GetValueOrDefault(TransferResources.history_list_default_currency_thb), null, 0, 0, false, true);

                            // The switch-to card shows the target fund's ToAccNo and ToAccName,
                            // and uses the default margin.
                            confirmAccountTo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_switch_to,
                                    HistoryData.ToAccNo, new string[] { HistoryData.ToAccName });
                        }




                        // Fund layouts add the unit holder, from card, to card, amount, reference,
                        // date and channel rows. There are no arrow, schedule or note rows.
                        MainContent.Children.Add(confirmUnitHolder);
                        MainContent.Children.Add(confirmAccountFrom);
                        MainContent.Children.Add(confirmAccountTo);

                        MainContent.Children.Add(confirmAmountLayout);
                        MainContent.Children.Add(confirmRef);
                        MainContent.Children.Add(transactionDate);

                        MainContent.Children.Add(confirmChannel);


                        // Fund orders are never repeatable from history.
                        RepeatButton.IsVisible = false;
                    }
                    else if (currentMode == HistoryFlow.TravelInsurance)
                    {
                        // result is dereferenced without a null check, so a null response throws
                        // into the outer catch.
                        TransactionTAHisEntity result = await PrinoMex.Current.Connection.ListTransactionTAHistory(HistoryData.TranCode);

                        // outCode holds the parsed ErrorCode. It is read only together with a
                        // successful TryParse.
                        int outCode;

                        // Only an ErrorCode that parses to 0 counts as success. A null or
                        // non-numeric code goes to the error page, which replaces this page on the
                        // navigation stack.
                        if (Int32.TryParse(result.ErrorCode, out outCode) && outCode == 0)
                        {
                            // A credit card payer gets a circular account image built from a
                            // temporary AccountEntity holding the card number and type. Other
                            // payers get the bank image, with a missing bank code defaulting to
                            // "025".
                            var imgHisEffect = HistoryData.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountImage(new AccountEntity() { AccNo = HistoryData.FrAccNo, AccType = HistoryData.FrAccType }) : HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode();

                            SYRORELConfirmView confirmFromAccount = new SYRORELConfirmView(imgHisEffect, TransferResources.history_detail_from,
                                HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim()
                                , new string[] { HistoryData.FrAccNo });

                            var imgByBankCodeTo = ImageSource.FromResource("BrasaRex.Images.TA.default_TA_Bill.png");

                            // DigitalLending.Helper.IsEngLanguage chooses the English product
                            // name. Otherwise the Thai product name from the insurance history
                            // record is used.
                            var productNameDescription = (DigitalLending.Helper.IsEngLanguage) ? result.ProductNameEng : result.ProductName;
                            // The payee card uses the same TA bill image for both image slots,
                            // with the fixed insurance caption as the main line and the product
                            // name under it.
                            SYRORELConfirmView confirmToAccount = new SYRORELConfirmView(imgByBankCodeTo, imgByBankCodeTo, TransferResources.history_detail_to, TAResources.Insurance, new string[] { productNameDescription }, marginTop: 0);

                            SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);

                            MainContent.Children.Add(confirmArrowView);

                            #region Amount

                            List<String> serviceFeeList = new List<string>();

                            if (HistoryData.Fee != null)
                                serviceFeeList.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));

                            // Unlike the bill branch, this local amount line needs
                            // LocalCurrencyCode and ignores LocalAmountString.
                            if (HistoryData.LocalAmount != null && HistoryData.LocalCurrencyCode != null)
                            {
                                SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                                    , string.Format("{0:N2}", HistoryData.AmountDisplay) + " " + HistoryData.CurrencyCodeDisplay
                                    , string.Format("{0:#,0.####}", HistoryData.LocalAmount) + " " + HistoryData.LocalCurrencyCode
                                    , serviceFeeList.ToArray());

                                MainContent.Children.Add(confirmAmountLayout);
                            }
                            else
                            {
                                SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount
                                    , string.Format("{0:N2}", HistoryData.AmountDisplay) + " " + HistoryData.CurrencyCodeDisplay
                                    , serviceFeeList.ToArray());

                                MainContent.Children.Add(confirmAmountLayout);
                            }

                            #endregion

                            // The standard reference, date, schedule, note and channel rows come
                            // before the trip details frame, which is added last.
                            MainContent.Children.Add(confirmRef);
                            MainContent.Children.Add(transactionDate);

                            if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && confirmSchedule != null)
                            {
                                MainContent.Children.Add(confirmSchedule);
                            }

                            if (!HistoryData.Memo.IsNullOrEmpty())
                            {
                                MainContent.Children.Add(confirmNote);
                            }

                            MainContent.Children.Add(confirmChannel);

                            // The frame holds the travel information block, outlined with the
                            // WhiteFourColor resource and with no shadow.
                            var frame = new CustomFrame
                            {
                                Margin = new Thickness(20, 20, 20, 40),
                                Padding = 0,
                                OutlineWidth = 2,
                                BorderRadius = 8,
                                OutlineColor = (Color)Application.Current.Resources["WhiteFourColor"],
                                HasShadow = false
                            };

                            // DateTime.Parse uses the current culture and throws on null or
                            // unparsable input. That exception lands in the outer catch, after the
                            // rows above have already been added.
                            DateTime effectiveDate = DateTime.Parse(result.EffectiveDate);
                            DateTime expireDate = DateTime.Parse(result.ExpirationDate);
                            // Subtract gives the time between the two parsed dates. Only its Days
                            // part is used, so any time of day shorter than a full day is dropped.
                            TimeSpan duration = expireDate.Subtract(effectiveDate);
                            int totalDay = 0;

                            // Both branches compute the same count, inclusive of both dates. For
                            // example, effective 1st and expiry 3rd gives a Days difference of 2,
                            // so totalDay is 3.
                            if (result.PolicyType == "P")
                            {
                                totalDay = duration.Days + 1;
                            }
                            else
                            {
                                totalDay = duration.Days + 1;
                            }

                            // Countries 2 to 5 are appended with ", " only when present. If
                            // TravellingCountries1 is empty, the result can start with a leading
                            // separator.
                            var destination = result.TravellingCountries1;
                            // ExtentionStaticClass.IsNullOrEmpty is called in its static form
                            // here. It is the same check used elsewhere on HistoryData strings.
                            if (!ExtentionStaticClass.IsNullOrEmpty(result.TravellingCountries2))
                            {
                                destination += ", " + result.TravellingCountries2;
                            }
                            if (!ExtentionStaticClass.IsNullOrEmpty(result.TravellingCountries3))
                            {
                                destination += ", " + result.TravellingCountries3;
                            }
                            if (!ExtentionStaticClass.IsNullOrEmpty(result.TravellingCountries4))
                            {
                                destination += ", " + result.TravellingCountries4;
                            }
                            if (!ExtentionStaticClass.IsNullOrEmpty(result.TravellingCountries5))
                            {
                                destination += ", " + result.TravellingCountries5;
                            }

                            // The first result view is a header with an empty value, drawn in the
                            // BlackColor resource.
                            var stack = new StackLayout();
                            stack.Children.Add(new SyrorelResultView(TAResources.Travel_Information, "", null, (Color)Application.Current.Resources["BlackColor"], "Style-Label-RoboSubBodyMedium"));
                            // labels and values are parallel arrays of seven entries each, and the
                            // loop pairs them by index. Adding a label without adding its value,
                            // or the reverse, would break that pairing.
                            var labels = new string[] { TAResources.Trip_Type, TAResources.Departure, TAResources.Destination, TAResources.Num_Travel, TAResources.Duration, TAResources.Departure_Date, TAResources.Arrival_Date };
                            // A PolicyType of "P" is shown as single trip, and any other value as
                            // annual multi-trip. The departure country is always the fixed
                            // resource text.
                            var values = new string[] { result.PolicyType == "P" ? TAResources.Single_Trip : TAResources.Annual_Multi_Trip,
                                                            TAResources.Thailand,
                                                            destination,
                                                            $"{result.NoOfTravellers} {TAResources.person}",
                                                            $"{totalDay} {TAResources.day}",
                                                            effectiveDate.ToDateStringFormat(),
                                                            expireDate.ToDateStringFormat() };
                            for (int i = 0; i < labels.Count(); i++)
                            {
                                // Each trip detail is one result view with a null color, so it
                                // keeps its default text color and uses the shared label style.
                                stack.Children.Add(new SyrorelResultView(labels[i], values[i], null, null, "Style-Label-RoboSubBodyMedium"));
                            }

                            frame.Content = stack;
                            MainContent.Children.Add(frame);
                        }
                        else
                        {
                            // The error page receives result.ErrorMessage. No detail rows have
                            // been added on this path.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new TAErrorPage(result.ErrorMessage), 1);
                        }
                    }
                    else if (currentMode == HistoryFlow.Covid)
                    {
                        // Memo is read as ';'-separated entries, each shaped "label|value". The
                        // rows below index memo[0] to memo[5] and take element [1] of each split.
                        // A shorter memo, or an entry without '|', throws
                        // IndexOutOfRangeException, which the outer catch swallows and leaves the
                        // page partly built.
                        var memo = HistoryData.Memo.Split(new char[] { ';' });

                        // Covid history uses the plain bank image for the payer, with a missing
                        // bank code defaulting to "025", and shows FrAccNo unmasked.
                        SYRORELConfirmView confirmFromAccount = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from,
                            HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim()
                            , new string[] { HistoryData.FrAccNo });

                        // The biller lookup uses the MKP catalogue, as Marketplace does. Here the
                        // biller is used only for the payee image.
                        BillerEntity biller = await PrinoMex.Current.Connection.GetBillerMKPByBillerCode((HistoryData.BRABEDEXBillerID == null ? "" : HistoryData.BRABEDEXBillerID.ToString()));
                        var confirmToAccount = new SYRORELConfirmView(biller != null && !biller.ImgPath.IsNullOrEmptyOrWhiteSpace() ? biller.ImageSource : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png"), TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new string[] { AccountUtils.GetDisplayAccountNo(HistoryData.ToAccNo) });

                        SYRORELConfirmArrow confirmArrowView = new SYRORELConfirmArrow(confirmFromAccount, confirmToAccount);
                        MainContent.Children.Add(confirmArrowView);

                        List<String> serviceFeeList = new List<string>();
                        if (HistoryData.Fee != null)
                        {
                            serviceFeeList.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }

                        // The Covid amount row shows AmountDisplay as it is, with the fee as a
                        // sub-line when Fee is not null.
                        SYRORELConfirmView confirmAmountLayout = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, HistoryData.AmountDisplay + " " + HistoryData.CurrencyCodeDisplay, serviceFeeList.ToArray());
                        MainContent.Children.Add(confirmAmountLayout);

                        // These captions are chosen between fixed English and Thai text instead of
                        // resources, and any language other than "en" gets the Thai text. The
                        // order number comes from Ref3.
                        SYRORELConfirmView confirmOrderNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", HistoryData.Ref3);
                        // The order number row comes right after the amount row and before the
                        // reference and date rows.
                        MainContent.Children.Add(confirmOrderNo);

                        // The reference row is rebuilt with the generic caption, so a Facebook Pay
                        // caption chosen earlier is not used here.
                        confirmRef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.TranCode);
                        MainContent.Children.Add(confirmRef);

                        MainContent.Children.Add(transactionDate);

                        // Worked example: Memo "a|X1;b|Y;c|100;d|50;e|D;mail" gives policy "X1",
                        // plan "Y", coverage "100" and medical "50", each followed by the
                        // currency, dates "D", and an e-mail row showing "mail".
                        SYRORELConfirmView policyNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Insurance.tip-license-no.png"), PrinoMex.Current.Language == "en" ? "Policy No." : "หมายเลขกรมธรรม์", memo[0].Split(new char[] { '|' })[1]);
                        MainContent.Children.Add(policyNo);

                        // memo[5] is shown whole, not split on '|', unlike the other memo entries.
                        SYRORELConfirmView policySendMail = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Send E-mail" : "จัดส่งกรมธรรม์เข้าอีเมล์", memo[5]);
                        MainContent.Children.Add(policySendMail);

                        SYRORELConfirmView policyPlan = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Plan" : "แผนประกัน", memo[1].Split(new char[] { '|' })[1]);
                        MainContent.Children.Add(policyPlan);

                        // The coverage and medical rows add CurrencyCodeDisplay after the memo
                        // value. The other memo rows show the value alone.
                        SYRORELConfirmView coverageLimit = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Coverage Limit" : "วงเงินคุ้มครอง", memo[2].Split(new char[] { '|' })[1] + " " + HistoryData.CurrencyCodeDisplay);
                        MainContent.Children.Add(coverageLimit);

                        SYRORELConfirmView medicalCareYear = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Medical Care/Year" : "การรักษาพยาบาลต่อปี", memo[3].Split(new char[] { '|' })[1] + " " + HistoryData.CurrencyCodeDisplay);
                        MainContent.Children.Add(medicalCareYear);

                        SYRORELConfirmView coverageDate = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Start/End Coverage Date" : "วันที่เริ่ม/สิ้นสุด ความคุ้มครอง", memo[4].Split(new char[] { '|' })[1]);
                        MainContent.Children.Add(coverageDate);

                        StackLayout supportStackLayout = new StackLayout();
                        // The left margin of 70 lines the support note up under the text of the
                        // rows above rather than under their icons.
                        supportStackLayout.Margin = new Thickness(70, 0, 20, 20);
                        StackLayout supportStack = supportStackLayout;
                        // The support note is fixed Thai text, whatever the app language.
                        Label label = new Label()
                        {
                            Text = "หากมีข้อสงสัยในรายละเอียดกรรมธรรม์กรุณาติดต่อ ทิพยประกันภัย คอลเซ็นเตอร์ 1736",
                            TextColor = (Color)Application.Current.Resources["BrownishGrayTwoColor"]
                        };
                        // The style is looked up once from Application resources and assigned
                        // directly, so unlike the eDonation note it does not follow later changes
                        // to that resource.
                        label.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                        Label info = label;
                        supportStack.Children.Add(info);
                        MainContent.Children.Add(supportStack);

                        // memo and biller are locals. Setting them to null has no effect outside
                        // this branch.
                        memo = null;
                        biller = null;

                     
                    }

                }

                // This switch runs after the per-mode build and can only hide or re-show
                // RepeatButton. Billpay is the one case that sets it back to true, and that
                // depends only on NoBiller. Transfer keeps whatever the Transfer branch above
                // decided.
                try
                {
                    // Modes not named here, such as MobileATM, TopupEWallet, Marketplace,
                    // eDonation and the fund modes, leave the button as the branch above left it.
                    switch (currentMode)
                    {
                        case HistoryFlow.Transfer:
                            {
                                break;
                            }
                        case HistoryFlow.Loan:
                            {
                                RepeatButton.IsVisible = false;
                                break;
                            }
                        case HistoryFlow.Billpay:
                            {
                                // For Billpay, visibility depends only on NoBiller. This case can
                                // show the button even though the bill branch never set it.
                                if (HistoryData.NoBiller)
                                {
                                    RepeatButton.IsVisible = false;
                                }
                                else
                                {
                                    RepeatButton.IsVisible = true;
                                }

                                break;
                            }
                        case HistoryFlow.ScanToPay:
                            {
                                // ScanToPay mode always hides the button, whatever the type of the
                                // transaction.
                                RepeatButton.IsVisible = false;
                                break;
                            }
                        case HistoryFlow.TravelInsurance:
                        case HistoryFlow.Covid:
                            {
                                RepeatButton.IsVisible = false;
                                break;
                            }
                    }

                }
                catch
                {

                }

                // These type checks run last and only ever hide RepeatButton. They therefore
                // override the Billpay switch case and the Transfer branch, and a new transaction
                // type that must never be repeated belongs here.
                if (HistoryData != null)
                {
                    // MKP transactions are hidden here whatever the mode, which also covers
                    // Marketplace mode, where the button is never set earlier.
                    if (HistoryData.TransactionType == TransactionType.MKP)
                    {
                        RepeatButton.IsVisible = false;
                    }

                    if (HistoryData.TransactionType == TransactionType.TransferFacebookPay)
                    {
                        RepeatButton.IsVisible = false;
                    }

                    // && binds tighter than ||, so this reads as (HistoryData != null && type ==
                    // TransferMakeAPay) || type == PushPayment. The null guard covers only the
                    // first operand; the enclosing block already rules out null.
                    if (HistoryData != null && HistoryData.TransactionType == TransactionType.TransferMakeAPay ||
                        HistoryData.TransactionType == TransactionType.PushPayment)
                    {
                        RepeatButton.IsVisible = false;
                    }

                    // TopupDirectPay is hidden here. It is one of the three types whose shop image
                    // was fetched in the bill branch.
                    if (HistoryData != null && HistoryData.TransactionType == TransactionType.TopupDirectPay)
                    {
                        RepeatButton.IsVisible = false;
                    }

                    if (HistoryData != null && HistoryData.TransactionType == TransactionType.BScanCPayCrossBorder)
                    {
                        RepeatButton.IsVisible = false;
                    }

                    // MEA bills are never repeatable. The comparison with true treats a null IsMEA
                    // as not MEA.
                    if (HistoryData.IsMEA == true)
                    {
                        RepeatButton.IsVisible = false;
                    }

                }


                // Reached after a full build and after the travel insurance error navigation, so
                // the indicator is turned off in both cases.
                IsIndicatorRunning = false;
            }
            catch (Exception)
            {
                // Any failure in the build, including an exception from an awaited lookup, only
                // stops the indicator here. The rows added before the failure stay on the page.
                IsIndicatorRunning = false;
            }
        }


    }
}
