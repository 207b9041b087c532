/*
 * Builds the detail screen for one history entry. It reads HistoryData and currentMode, picks a
 * layout per flow, and appends SYRORELConfirmView rows to MainContent in the order they appear on
 * screen. The eDonation flow also fills ReceiptMainContent and restyles lblCopy. Rows common to
 * most flows (channel, note, schedule, date and reference) are created once before the layout
 * switch, and each case chooses which to append and where. Several flows await lookups on
 * PrinoMex.Current.Connection mid-build, and the bill flows keep their biller result in the page's
 * billerTo field. After the layout switch, a pass by mode and then a series of checks by
 * transaction type settle RepeatButton.IsVisible, with later checks overriding earlier ones, while
 * IsIndicatorRunning is raised at the start and lowered on both the normal and the exception exit.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.History;
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.Common;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Favorite;

namespace BrasaRex.Views.History
{
    public partial class HistoryDetailPage : ContentPage
    {
        /// <summary>
        /// Builds the detail rows for the current HistoryFlow into MainContent and then decides
        /// whether RepeatButton is shown. Because the method is async void, the outer try is the
        /// only place its exceptions are caught. On any failure the busy indicator is still
        /// switched off.
        /// </summary>
        private async void InitHistoryDetail()
        {
            try
            {
            // Start from a known state: the donation receipt stays hidden unless the eDonation
            // branch turns it on.
            this.ReceiptView.IsVisible = false;
            // Hides the navigation bar through the NavigationPage attached property. It is set on
            // every call, before any row is built or any lookup is awaited.
            this.SetValue(Xamarin.Forms.NavigationPage.HasNavigationBarProperty, false);
            // Setting the binding context to the page itself lets bindings on this page read the
            // page's own properties.
            this.BindingContext = this;
            // Raised before the first awaited lookup so the indicator covers the whole build. It
            // is lowered only at the end of the outer try or in its catch, never inside a flow.
            this.IsIndicatorRunning = true;
            // With no HistoryData, no rows are built. Execution falls through to the repeat-button
            // checks.
            if (HistoryData != null)
            {
                // These shared rows are built once up front and reused by most flows below. Each
                // flow chooses which of them to add, and in what order.
                var customConfirmViewChannel = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confchannel.png"), TransferResources.history_detail_channel, HistoryData.ChannelDisplay);
                // The note row is created even when Memo is empty. Most flows append it only after
                // their own Memo test, and that test is IsNullOrEmpty. A memo of spaces therefore
                // still produces a note row, while a schedule of spaces does not.
                var customConfirmViewNote = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.history_detail_note, HistoryData.Memo);
                // Stays null when there is no schedule text. Every later add checks both the text
                // and this reference.
                SYRORELConfirmView customConfirmViewSchedule = null;
                // Whitespace-only schedule text counts as absent here. The reference then stays
                // null and no flow can append a schedule row.
                if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace())
                {
                    customConfirmViewSchedule = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"), TransferResources.history_detail_schedule, HistoryData.ScheduleDisplay);
                }
                // The fund flows reassign this variable to a row carrying extra dates before
                // appending it. Every other flow that shows a date appends the instance built
                // here.
                var customConfirmViewDateTime = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, HistoryData.TranDateTime.ToDateTimeStringFormat(true));
                // The Covid, AIS and PAInsurance flows build their own reference row from the same
                // image, label and TranCode instead of appending this one. A change made to this
                // row does not reach them.
                var customConfirmViewRefno = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.TranCode);

                // FacebookPay keeps the same reference value under a different label.
                if (HistoryData.TransactionType == TransactionType.TransferFacebookPay)
                {
                    // The swap happens before the switch, so every flow that appends the shared
                    // reference row shows this alternative label for the type. The flows that
                    // build their own reference row keep the standard label.
                    customConfirmViewRefno = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), FBPayResources.result_label_refno, HistoryData.TranCode);
                }

            // currentMode picks the layout. A mode with no case here appends nothing, and
            // execution goes straight on to the repeat-button passes, so the shared rows are never
            // placed.
            switch (currentMode)
            {
                // Transfer and MobileATM share one layout. Within it, the transaction type, not
                // the mode, decides the images and the destination's detail text.
                case HistoryFlow.Transfer:
                case HistoryFlow.MobileATM:

                    // Transfers offer repeat by default. Scan-based and ATM withdrawals switch it
                    // off straight away. The checks after the switch can still change it.
                    this.RepeatButton.IsVisible = true;
                    if (HistoryData.TransactionType == TransactionType.ScanToEWallet || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.MobileAtATM) {
                        this.RepeatButton.IsVisible = false;
                    }

                    // A missing sender bank code falls back to "025" for the image lookup.
                    var fromBankImage = HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode();
                    // change bank channel image to e-wallet channel image when display
                    if (HistoryData.FrAccNo.Length == 15)
                    {
                        fromBankImage = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                    }
                    // The display name falls back in this order: nickname, then account name, then
                    // account number, then "". The raw account number is always the detail line.
                    var customConfirmFromView = new SYRORELConfirmView(fromBankImage, TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });


                    // An empty receiver bank code uses the generic transfer avatar.
                    var toBankImage = HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png") : HistoryData.ToBankCode.GetImageFromBankCode();
                    // acc becomes the destination row's detail line. Every branch below assigns
                    // it, and the MobileAtATM branch further down can blank it again.
                    string acc;
                    // Own-account transfers show the raw destination number, with neither proxy
                    // formatting nor masking.
                    if (HistoryData.TransactionType == TransactionType.TransferOwner)
                    {
                        acc = HistoryData.ToAccNo;
                    }
                    else if (HistoryData.TransactionType.CheckIsPromptpay() || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.ScanToEWallet)
                    {
                        // Citizen IDs and 10-character numbers use PromptPay formatting. Any other
                        // proxy value uses ordinary account formatting.
                        if (HistoryData.ToAccNo.CheckCitiezenID() || HistoryData.ToAccNo.Length == 10)
                            acc = HistoryData.ToAccNo.GetFormatPromptPay();
                        else
                            acc = HistoryData.ToAccNo.GetDisplayAccountNo();
                    }
                    else
                    {
                        // Transfers to other parties show the masked account number. Only
                        // own-account transfers show it in full.
                        acc = HistoryData.ToAccountNoFormatMask;
                    }

                    // PromptPay and scan transfers take their image from the proxy value,
                    // replacing the bank image.
                    if (HistoryData.TransactionType.CheckIsPromptpay() || HistoryData.TransactionType == TransactionType.ScanToTransfer || HistoryData.TransactionType == TransactionType.ScanToEWallet)
                    {
                        toBankImage = HistoryData.ToAccNo.GetImagePromptPayDetail();
                    }
                    else if (HistoryData.TransactionType == TransactionType.MobileAtATM)
                    {
                        // For ATM withdrawals, the formatted target becomes the title and the
                        // detail line is blanked. This shows the number once instead of twice.
                        HistoryData.ToAccNickName = HistoryData.ToAccountNoFormat;
                        acc = "";
                        toBankImage = ImageSource.FromResource("BrasaRex.Images.Transfer.confirmmobileatatm.png");
                    }
                    else if (HistoryData.ToAccNo.Length == 15)
                    {
                        // Reached only when the type is neither proxy, scan nor MobileAtATM. A
                        // 15-character proxy value therefore keeps the proxy image chosen above
                        // rather than the e-wallet one.
                        toBankImage = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                    }

                    // The title falls back from nickname to name to number. For MobileAtATM,
                    // ToAccNickName was overwritten on HistoryData itself a few lines up, so the
                    // title is the formatted target, and that change stays on the shared
                    // HistoryData object for anything that reads it later.
                    var customConfirmToView = new SYRORELConfirmView(toBankImage, TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { acc });
                    // SYRORELConfirmArrow takes the sender and receiver views and is appended as a
                    // single child. The pair therefore always sits at the top of this layout.
                    var customConfirmArrow = new Custom.SYRORELConfirmArrow(customConfirmFromView, customConfirmToView);
                    this.MainContent.Children.Add(customConfirmArrow);

                    // The service-fee line is added only when Fee has a value. A null fee produces
                    // no extra line under the amount.
                    var fee_amounts = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        // FormatAmountServiceFee receives three positional arguments in this
                        // order: the fee, the display currency and the service-fee label. Every
                        // flow that shows a fee repeats this same call shape.
                        fee_amounts.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }
                    // AmountDisplay is interpolated as is in this layout, while the bill-payment
                    // layout passes it through a "{0:N2}" format call first. The fee lines become
                    // the row's extra lines.
                    SYRORELConfirmView customConfirmViewTransferAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", fee_amounts.ToArray());

                    // Row order on screen: amount, reference, date, optional schedule, optional
                    // note, channel.
                    this.MainContent.Children.Add(customConfirmViewTransferAmount);
                    this.MainContent.Children.Add(customConfirmViewRefno);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && customConfirmViewSchedule != null) { this.MainContent.Children.Add(customConfirmViewSchedule); }
                    if (!HistoryData.Memo.IsNullOrEmpty())
                    {
                        this.MainContent.Children.Add(customConfirmViewNote);
                    }
                    // The channel row is always the last shared row appended in this layout.
                    this.MainContent.Children.Add(customConfirmViewChannel);



                    break;
                // Billpay, TopupEWallet, ScanToPay and Marketplace share one layout. Marketplace
                // differs in which biller lookup runs and in masking the source account. The
                // transaction type drives the remaining differences.
                case HistoryFlow.Billpay:
                case HistoryFlow.TopupEWallet:
                case HistoryFlow.ScanToPay:
                case HistoryFlow.Marketplace:
                    // Edit for display MarketPlace Image in History Detail Page
                    BillerEntity billerTo = null;
                    // Edit for display MarketPlace Image in History Detail Page
                    if(currentMode == HistoryFlow.Marketplace)
                    {
                        // A null BRABEDEXBillerID is sent as an empty code. Every later use of
                        // billerTo tests it for null, so a missing biller only means generic
                        // labels and images, not an error.
                        billerTo = await PrinoMex.Current.Connection.GetBillerMKPByBillerCode(HistoryData.BRABEDEXBillerID != null ? HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                    }
                    // Edit for display MarketPlace Image in History Detail Page
                    if (currentMode != HistoryFlow.Marketplace)
                    {
                        // This condition is the exact complement of the one above, so exactly one
                        // biller lookup runs for each mode in this case.
                        billerTo = await PrinoMex.Current.Connection.GetBillerByBillerCode(HistoryData.BRABEDEXBillerID != null ? HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                    }
                    // Kept on the page for use outside this method. The local copy is cleared at
                    // the end of the branch.
                    this.billerTo = billerTo;

                    // Assigned on both branches below. It becomes the sender half of the arrow.
                    SYRORELConfirmView syrorelConfirmView1;
                    // Edit for display MarketPlace Image in History Detail Page
                    if (currentMode == HistoryFlow.Marketplace)
                    {
                        // Marketplace shows the masked source account. The other bill flows show
                        // the raw account number.
                        syrorelConfirmView1 = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new string[] { HistoryData.FromAccountNoFormatMask });
                    }
                    else
                    {
                        // Matches the Marketplace row except that its detail line is the raw
                        // FrAccNo instead of FromAccountNoFormatMask.
                        syrorelConfirmView1 = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new string[] { HistoryData.FrAccNo });
                    }

                    // This is the receiver row's first image. It keeps the generic bill image for
                    // every type except ScanToPay, while the biller's own picture goes in the
                    // second slot through defaultShopImage.
                    ImageSource defaultbillerImage = ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");

                    // Used when no biller was found or the biller has no image path. It also seeds
                    // the second ("shop") image of the receiver row.
                    ImageSource customConfirmToViewImage = billerTo != null && !billerTo.ImgPath.IsNullOrEmptyOrWhiteSpace() ? billerTo.ImageSource : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                    ImageSource defaultShopImage = customConfirmToViewImage;

                    // For these payment types, a shop image fetched by biller, transaction code
                    // and type name replaces the second image. A null result keeps the biller
                    // image. An empty URL falls back to the default bill image.
                    if (HistoryData.TransactionType == TransactionType.TransferMakeAPay || HistoryData.TransactionType == TransactionType.PushPayment || HistoryData.TransactionType == TransactionType.TopupDirectPay)
                    {
                        // The biller code follows the same empty-string rule as the biller lookup.
                        // The type is sent as its enum name through ToString, for example
                        // "PushPayment". This is a second awaited call, made after the biller
                        // lookup has completed.
                        var shop = await PrinoMex.Current.Connection.GetMAPShopImage(HistoryData.BRABEDEXBillerID != null ? HistoryData.BRABEDEXBillerID.Value.ToString() : "",
                                                                                                                                                                    HistoryData.TranCode,
                                                                                                                                                                    HistoryData.TransactionType.ToString());

    
                        if (shop != null)
                        {
                            // A shop record with a blank URL still replaces the second image, but
                            // with the generic bill image. In that case the second slot no longer
                            // shows the biller picture.
                            ImageSource shopImage = !shop.ShopImageUrl.IsNullOrEmptyOrWhiteSpace() ? ImageUtils.GetImageResourceFromUrl(shop.ShopImageUrl) : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png");
                            defaultShopImage = shopImage;
                        }
                    }

                    // ScanToPay always uses the shop image for both slots, replacing anything set
                    // above.
                    if (HistoryData.TransactionType == TransactionType.ScanToPay)
                    {
                        defaultbillerImage = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                        defaultShopImage = ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png");
                    }
                    // e-wallet top-ups show no account line. Scan payments show the formatted raw
                    // number instead of the masked one.
                    var account_number_str = HistoryData.TransactionType == TransactionType.TopupeWallet ? "" : HistoryData.ToAccountNoFormatMask;
                    // Runs after the top-up rule. TopupeWallet is not among these three types, so
                    // at most one of the two rules changes the value.
                    if (HistoryData.TransactionType == TransactionType.ScanToPay || HistoryData.TransactionType == TransactionType.BScanCPay || HistoryData.TransactionType == TransactionType.BScanCPayCrossBorder)
                        account_number_str = HistoryData.ToAccNo.GetDisplayAccountNo();

                    // The receiver name comes from ToAccName, then from the biller name, then "".
                    var customConfirmToView2 = new SYRORELConfirmView(defaultbillerImage, defaultShopImage, TransferResources.history_detail_to, HistoryData.ToAccName.GetValueOrDefault(billerTo?.BillerName.GetValueOrDefault("")).GetValueOrDefault("").Trim(), new[] { account_number_str });
                    var customConfirmArrow2 = new Custom.SYRORELConfirmArrow(syrorelConfirmView1, customConfirmToView2);
                    // The arrow is the first child appended by this layout. The amount row, the
                    // reference rows and the shared rows follow it.
                    this.MainContent.Children.Add(customConfirmArrow2);

                    //grouping fee and local fee currency
                    var fee_amounts2 = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        fee_amounts2.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }
                    // The row built in the block below is appended only for MobileTopupPackage.
                    // For other non-EasyPass types, the amount block after the reference rows
                    // reassigns this variable and appends its own row.
                    SYRORELConfirmView customConfirmViewAmount = null;

                    // The local-currency line appears only when LocalAmount is set and there is
                    // either a currency code or a preformatted string.
                    if (HistoryData.LocalAmount != null)
                    {
                        if (HistoryData.LocalCurrencyCode != null || HistoryData.LocalAmountString != null)
                        {
                            // Example: 1234.5 formats as "1,234.5" and 1000 as "1,000". Up to four
                            // decimals are kept, and trailing zeros are dropped.
                            var showlocalAmount = $"{HistoryData.LocalAmount:#,0.####}" + " " + HistoryData.LocalCurrencyCode;
                            // A server-supplied LocalAmountString takes precedence over the
                            // formatted number.
                            if (HistoryData.LocalAmountString != null)
                            {
                                showlocalAmount = HistoryData.LocalAmountString + " " + HistoryData.LocalCurrencyCode;
                            }

                            // Local-amount variant. The main line is the N2-formatted
                            // AmountDisplay with the display currency, and the local-amount text
                            // is passed as its own argument ahead of the fee lines.
                            customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", showlocalAmount, fee_amounts2.ToArray());
                        }
                        else
                        {    
                        // LocalAmount is set but there is neither a currency code nor a
                        // preformatted string, so the row is built as if no local amount existed.
                        customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts2.ToArray());
                        }
                    }
                    else
                    {
                       // No local amount, so the row has the main amount line plus the optional
                       // fee line only.
                       customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts2.ToArray());
                    }

                    // Mobile top-up packages put the amount above the reference rows. Other types
                    // add it after the reference rows.
                    if (HistoryData.TransactionType == TransactionType.MobileTopupPackage)
                    {
                        this.MainContent.Children.Add(customConfirmViewAmount);
                    }

                    // These two lists are parallel. Entry i of the label list pairs with entry i
                    // of the value list. The render loops index the value list by the label count,
                    // so every add to one list must be matched by an add to the other.
                    var listPAHeaderText2 = new List<string>();
                    var listHandler2 = new List<string>();

                    // For a top-up package with a non-blank memo, the memo becomes the first
                    // reference row, under the top-up header, ahead of Ref1.
                    if (HistoryData.TransactionType == TransactionType.MobileTopupPackage && !HistoryData.Memo.IsNullOrEmptyOrWhiteSpace())
                    {
                        listPAHeaderText2.Add(TransferResources.topup_header);
                        listHandler2.Add(HistoryData.Memo);
                    }
                    // EasyPass handles its references separately in the EasyPass block below, so
                    // they are skipped here.
                    if (!HistoryData.Ref1.IsNullOrEmptyOrWhiteSpace() && !HistoryData.IsEasyPass)
                    {
                        if (!HistoryData.IsEasyPass)
                        {
                            var ref1 = HistoryData.Ref1;
                            // For MEA bills, only the first 9 characters of Ref1 are shown.
                            if (HistoryData.IsMEA==true)
                                ref1 = HistoryData.Ref1.Substring(0, 9);
                            // The value is added before its label. Both adds happen
                            // unconditionally inside this branch, so the value and label still
                            // share an index.
                            listHandler2.Add(ref1);
                            // The biller's own label for the language is used when present.
                            // Otherwise a generic Ref1 label is used.
                            if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                listPAHeaderText2.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
                            }
                            else
                            {
                                listPAHeaderText2.Add(TransferResources.history_detail_ref1_default_text);
                            }
                        }
                    }
                    else
                    {
                        // With no Ref1 value but a biller label, a blank value is paired with the
                        // label. This keeps the row and list alignment.
                        if (!HistoryData.IsEasyPass)
                        {
                            if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                listPAHeaderText2.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
                                listHandler2.Add("");
                            }
                        }
                    }

                    // MEA bills never show Ref2.
                    if (!HistoryData.Ref2.IsNullOrEmptyOrWhiteSpace() && HistoryData.IsMEA != true && !HistoryData.IsEasyPass)
                    {
                        // Follows the same pairing pattern as Ref1: the value first, then the
                        // biller's Ref2 label or the generic one.
                        listHandler2.Add(HistoryData.Ref2);
                        if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                        {
                            listPAHeaderText2.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
                        }
                        else
                        {
                            listPAHeaderText2.Add(TransferResources.history_detail_ref2_default_text);
                        }
                    }
                    else
                    {
                        // This branch also runs when IsMEA is true and Ref2 is present. In that
                        // case a biller Ref2 label still produces a row, paired with a blank value
                        // instead of the Ref2 text.
                        if (!HistoryData.IsEasyPass)
                        {
                            if (billerTo != null && !billerTo.GetRef2Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                            {
                                listPAHeaderText2.Add(billerTo.GetRef2Text(PrinoMex.Current.Language));
                                listHandler2.Add("");
                            }
                        }
                    }



                    // These ten locals hold up to five biller-info label and value pairs in the
                    // display language. They are filled only when HaveOnlineInfo is true, and no
                    // rows come from them otherwise.
                    var ShowdetailLabelEN1 = string.Empty;
                    var ShowdetailLabelEN2 = string.Empty;
                    var ShowdetailLabelEN3 = string.Empty;
                    var ShowdetailLabelEN4 = string.Empty;
                    var ShowdetailLabelEN5 = string.Empty;

                    var ShowdetailValueEN1 = string.Empty;
                    var ShowdetailValueEN2 = string.Empty;
                    var ShowdetailValueEN3 = string.Empty;
                    var ShowdetailValueEN4 = string.Empty;
                    var ShowdetailValueEN5 = string.Empty;

                    // Any language other than "th" uses the English biller info.
                    var isThai = (PrinoMex.Current.Language == "th");
                    // Each of the five slots is copied independently. A slot left null is simply
                    // skipped by the value tests that follow.
                    if (HistoryData.HaveOnlineInfo)
                    {
                        ShowdetailLabelEN1 = isThai ? HistoryData.BillerInfoLabelTh1 : HistoryData.BillerInfoLabelEn1;
                        ShowdetailLabelEN2 = isThai ? HistoryData.BillerInfoLabelTh2 : HistoryData.BillerInfoLabelEn2;
                        ShowdetailLabelEN3 = isThai ? HistoryData.BillerInfoLabelTh3 : HistoryData.BillerInfoLabelEn3;
                        ShowdetailLabelEN4 = isThai ? HistoryData.BillerInfoLabelTh4 : HistoryData.BillerInfoLabelEn4;
                        ShowdetailLabelEN5 = isThai ? HistoryData.BillerInfoLabelTh5 : HistoryData.BillerInfoLabelEn5;

                        ShowdetailValueEN1 = isThai ? HistoryData.BillerInfoValueTh1 : HistoryData.BillerInfoValueEn1;
                        ShowdetailValueEN2 = isThai ? HistoryData.BillerInfoValueTh2 : HistoryData.BillerInfoValueEn2;
                        ShowdetailValueEN3 = isThai ? HistoryData.BillerInfoValueTh3 : HistoryData.BillerInfoValueEn3;
                        ShowdetailValueEN4 = isThai ? HistoryData.BillerInfoValueTh4 : HistoryData.BillerInfoValueEn4;
                        ShowdetailValueEN5 = isThai ? HistoryData.BillerInfoValueTh5 : HistoryData.BillerInfoValueEn5;

                        // A label is added only when its value is non-empty, and the matching
                        // value is added under the same test. This keeps the two lists aligned.
                        if (!string.IsNullOrEmpty(ShowdetailValueEN1)) { listPAHeaderText2.Add(ShowdetailLabelEN1); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN1)) { listHandler2.Add(ShowdetailValueEN1); }
                        // Each test looks at the value only. A slot with a value but an empty or
                        // null label still adds a row, with an empty header.
                        if (!string.IsNullOrEmpty(ShowdetailValueEN2)) { listPAHeaderText2.Add(ShowdetailLabelEN2); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN2)) { listHandler2.Add(ShowdetailValueEN2); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN3)) { listPAHeaderText2.Add(ShowdetailLabelEN3); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN3)) { listHandler2.Add(ShowdetailValueEN3); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN4)) { listPAHeaderText2.Add(ShowdetailLabelEN4); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN4)) { listHandler2.Add(ShowdetailValueEN4); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN5)) { listPAHeaderText2.Add(ShowdetailLabelEN5); }
                        if (!string.IsNullOrEmpty(ShowdetailValueEN5)) { listHandler2.Add(ShowdetailValueEN5); }

                    }

                    // Merchant info is shown only for these payment types, and Ref3 only for the
                    // others.
                    if (HistoryData != null && HistoryData.TransactionType == TransactionType.TransferMakeAPay || HistoryData.TransactionType == TransactionType.PushPayment)
                    {
                        // Both the label and the info must be non-blank. If either is missing, no
                        // merchant row is added, and the two lists stay aligned.
                        if (!HistoryData.MerchantInfoLabel.IsNullOrEmptyOrWhiteSpace() && !HistoryData.MerchantInfo.IsNullOrEmptyOrWhiteSpace())
                        {
                            // MerchantInfoLabel and MerchantInfo are '|'-separated. Thai takes the
                            // last segment, and other languages take the first. Example:
                            // "Shop|ร้าน" gives "Shop" in English. A value with no '|' gives the
                            // whole string in both languages.
                            if (PrinoMex.Current.Language == "th")
                            {
                                listPAHeaderText2.Add(HistoryData.MerchantInfoLabel.Split('|').LastOrDefault());
                                // Label and info are split independently, so their segment counts
                                // need not match. Example: label "A|B" with info "x" gives header
                                // "B" and value "x" in Thai, and header "A" with value "x"
                                // otherwise.
                                listHandler2.Add(HistoryData.MerchantInfo.Split('|').LastOrDefault());
                            }
                            else
                            {
                                listPAHeaderText2.Add(HistoryData.MerchantInfoLabel.Split('|').FirstOrDefault());
                                listHandler2.Add(HistoryData.MerchantInfo.Split('|').FirstOrDefault());
                            }
                        }
                    }
                    else
                    {
                        // EasyPass and top-up packages never show Ref3.
                        if (!HistoryData.IsEasyPass && HistoryData.TransactionType != TransactionType.MobileTopupPackage)
                        {
                            if (!HistoryData.Ref3.IsNullOrEmptyOrWhiteSpace())
                            {
                                // Ref3 follows the same pattern as Ref1 and Ref2: the value first,
                                // then the biller's Ref3 label for the language or the generic
                                // label.
                                listHandler2.Add(HistoryData.Ref3);
                                if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    listPAHeaderText2.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
                                }
                                else
                                {
                                    listPAHeaderText2.Add(TransferResources.history_detail_ref3_default_text);
                                }
                            }
                            else
                            {
                                // With no Ref3 value, a biller Ref3 label still yields a row,
                                // paired with a blank value.
                                if (billerTo != null && !billerTo.GetRef3Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    listPAHeaderText2.Add(billerTo.GetRef3Text(PrinoMex.Current.Language));
                                    listHandler2.Add("");
                                }
                            }
                        }
                    }


                    // These ten locals receive each special-field title and description just
                    // before they are copied into the two lists. The lists, not these locals,
                    // drive rendering.
                    var detailTitle = "";
                    var detailTitle2 = "";
                    var detailTitle3 = "";
                    var detailTitle4 = "";
                    var detailTitle5 = "";

                    var detailDescription = "";
                    var detailDescription2 = "";
                    var detailDescription3 = "";
                    var detailDescription4 = "";
                    var detailDescription5 = "";

                    // Special-field labels come from the biller record. Without a biller, only the
                    // rows already collected are rendered, in the else branch further down.
                    if (billerTo != null)
                    {
                            // EasyPass builds its own amount row here, then adds the special
                            // fields and Ref1 in a fixed order.
                            if (HistoryData.IsEasyPass)
                            {
                                var fee_amounts3 = new List<string>();
                                if (HistoryData.Fee.HasValue)
                                {
                                    fee_amounts3.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                                }
                                // The EasyPass amount row never shows a local amount, even when
                                // LocalAmount is set.
                                SYRORELConfirmView customConfirmViewAmount3 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts3.ToArray());
                                // Appended before the reference rows. The amount block after the
                                // references checks IsEasyPass for this reason and does not add a
                                // second amount row.
                                this.MainContent.Children.Add(customConfirmViewAmount3);



                                // Only special fields that have both a Thai and an English label
                                // are shown. A missing value is shown as "-".
                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH2) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN2))
                                {
                                    // Thai labels are used untrimmed and English labels are
                                    // trimmed. The row appears in either language only because
                                    // both labels were required above.
                                    detailTitle2 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH2 : billerTo.SpFLDConfirmEN2.Trim();
                                    // The test here is IsNullOrEmpty, so a whitespace-only value
                                    // is trimmed to an empty string rather than shown as "-". The
                                    // slot-4 row below tests IsNullOrWhiteSpace, so the same text
                                    // there shows "-".
                                    detailDescription2 = string.IsNullOrEmpty(HistoryData.SpecialFieldComplete2) ? "-" : HistoryData.SpecialFieldComplete2.Trim();
                                    listPAHeaderText2.Add(detailTitle2);
                                    listHandler2.Add(detailDescription2);
                                }


                                // This field's English label comes from slot 3 and its Thai label
                                // and value from slot 4, so both slots must be populated for the
                                // row to appear.
                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmEN3) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmTH4))
                                {
                                    detailTitle3 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH4 : billerTo.SpFLDConfirmEN3;
                                    detailDescription3 = string.IsNullOrWhiteSpace(HistoryData.SpecialFieldComplete4) ? "-" : HistoryData.SpecialFieldComplete4.Trim();
                                    listPAHeaderText2.Add(detailTitle3);
                                    listHandler2.Add(detailDescription3);
                                }

                                // Ref1 is always added for EasyPass, even when empty, so every row
                                // keeps a value.
                                listHandler2.Add(HistoryData.Ref1);
                                if (billerTo != null && !billerTo.GetRef1Text(PrinoMex.Current.Language).IsNullOrEmptyOrWhiteSpace())
                                {
                                    listPAHeaderText2.Add(billerTo.GetRef1Text(PrinoMex.Current.Language));
                                }
                                else
                                {
                                    listPAHeaderText2.Add(TransferResources.history_detail_ref1_default_text);
                                }

                                // Special field 1 is added last for EasyPass, after Ref1, so it
                                // renders below the reference value.
                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH1) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN1))
                                {
                                    detailTitle4 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH1 : billerTo.SpFLDConfirmEN1.Trim();
                                    detailDescription4 = string.IsNullOrEmpty(HistoryData.SpecialFieldComplete1) ? "-" : HistoryData.SpecialFieldComplete1.Trim();
                                    listPAHeaderText2.Add(detailTitle4);
                                    listHandler2.Add(detailDescription4);
                                }

                                // EasyPass rows render in list order: anything collected earlier
                                // (top-up memo, biller info, merchant info), then field 2, the
                                // slot-3/4 field, Ref1 and field 1. The Ref1, Ref2 and Ref3 blocks
                                // above skipped EasyPass.
                                if (listPAHeaderText2.Count > 0)
                                {
                                    for (int i = 0; i < listPAHeaderText2.Count(); i++)
                                    {
                                        // In EasyPass the reference icon sits on the second row,
                                        // not the first.
                                        SYRORELConfirmView customConfirmViewHeader1 = new SYRORELConfirmView(i == 1 ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new string[] { listPAHeaderText2[i] }, new string[] { listHandler2[i] }, 15, 0, 0);
                                        this.MainContent.Children.Add(customConfirmViewHeader1);
                                    }
                                }

                            }
                            else
                            {
                                // Non-EasyPass special fields 1–5 each appear only when both the
                                // Thai and English labels exist. The value is used as is, with no
                                // "-" substitute.
                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH1) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN1))
                                {
                                    // Unlike the EasyPass branch, neither label is trimmed here.
                                    detailTitle = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH1 : billerTo.SpFLDConfirmEN1;
                                    // Copied as is. A null SpecialFieldComplete1 is still added
                                    // below together with its title, so the index pairing holds.
                                    detailDescription = HistoryData.SpecialFieldComplete1;


                                        if (HistoryData.TransactionType == TransactionType.TopupeWallet && !string.IsNullOrEmpty(HistoryData.SpecialFieldComplete1))
                                        {
                                            // For e-wallet top-ups, "a|b" values show a for
                                            // English and b for Thai. A missing second part gives
                                            // "".
                                            if (HistoryData.SpecialFieldComplete1.Contains("|"))
                                             {
                                            // Split cuts at every '|', but only the first two
                                            // segments are read. Example: "x|y|z" gives "x" in
                                            // English and "y" in Thai.
                                            string[] arr = HistoryData.SpecialFieldComplete1.Split('|');
                                            string acc1 = "";
                                            string add = "";

                                            if (arr.Length > 0)
                                            {
                                                add = arr[0];
                                            }

                                            if (arr.Length > 1)
                                            {
                                                acc1 = arr[1];
                                            }

                                            detailDescription = PrinoMex.Current.Language == "th" ? acc1 : add;
                                            }   
                                        

                                    }

                                    // Added whether or not the e-wallet split ran. The title and
                                    // value are always added together.
                                    listPAHeaderText2.Add(detailTitle);
                                    listHandler2.Add(detailDescription);
                                }
                                // Fields 2 to 5 follow field 1's rule without any splitting. Both
                                // labels are required, and the value is copied as is.
                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH2) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN2))
                                {
                                    detailTitle2 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH2 : billerTo.SpFLDConfirmEN2;
                                    detailDescription2 = HistoryData.SpecialFieldComplete2;
                                    listPAHeaderText2.Add(detailTitle2);
                                    listHandler2.Add(detailDescription2);
                                }

                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH3) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN3))
                                {
                                    detailTitle3 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH3 : billerTo.SpFLDConfirmEN3;
                                    detailDescription3 = HistoryData.SpecialFieldComplete3;
                                    listPAHeaderText2.Add(detailTitle3);
                                    listHandler2.Add(detailDescription3);
                                }

                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH4) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN4))
                                {
                                    detailTitle4 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH4 : billerTo.SpFLDConfirmEN4;
                                    detailDescription4 = HistoryData.SpecialFieldComplete4;
                                    listPAHeaderText2.Add(detailTitle4);
                                    listHandler2.Add(detailDescription4);
                                }

                                if (!string.IsNullOrEmpty(billerTo.SpFLDConfirmTH5) && !string.IsNullOrEmpty(billerTo.SpFLDConfirmEN5))
                                {
                                    detailTitle5 = PrinoMex.Current.Language == "th" ? billerTo.SpFLDConfirmTH5 : billerTo.SpFLDConfirmEN5;
                                    detailDescription5 = HistoryData.SpecialFieldComplete5;
                                    listPAHeaderText2.Add(detailTitle5);
                                    listHandler2.Add(detailDescription5);
                                }


                                // Rows for other bills render in this order: top-up memo, Ref1,
                                // Ref2, biller info, merchant info or Ref3, then special fields 1
                                // to 5.
                                if (listPAHeaderText2.Count > 0)
                                {
                                    for (int i = 0; i < listPAHeaderText2.Count(); i++)
                                    {
                                        // Only the first reference row carries the icon. The rest
                                        // align under it.
                                        SYRORELConfirmView customConfirmViewHeader1 = new SYRORELConfirmView(i == 0 ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new string[] { listPAHeaderText2[i] }, new string[] { listHandler2[i] }, 15, 0, 0);
                                        this.MainContent.Children.Add(customConfirmViewHeader1);
                                    }
                                }

                            }
                    }
                    else
                    {
                        // The EasyPass amount row normally comes from the biller branch above.
                        // Without a biller it is built here instead, which keeps EasyPass's
                        // amount-before-references order.
                        if (HistoryData.IsEasyPass)
                        {
                            var fee_amounts4 = new List<string>();
                            if (HistoryData.Fee.HasValue)
                            {
                                fee_amounts4.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                            }
                            this.MainContent.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts4.ToArray()));
                        }
                        // An empty list makes the loop add nothing. Here the icon goes on the
                        // first row even for EasyPass, unlike in the biller branch.
                        for (int i = 0; i < listPAHeaderText2.Count(); i++)
                        {
                            this.MainContent.Children.Add(new SYRORELConfirmView(i == 0 ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new string[] { listPAHeaderText2[i] }, new string[] { listHandler2[i] }, 15, 0, 0));
                        }
                    }

                    // Non-EasyPass flows other than mobile top-up packages add the amount after the
                    // reference rows. EasyPass and top-up packages already added their amount above.
                    if (!HistoryData.IsEasyPass && HistoryData.TransactionType != TransactionType.MobileTopupPackage)
                    {
                        // A fresh fee list. The earlier one went into the row that only top-up
                        // packages append.
                        var fee_amounts23 = new List<string>();
                        if (HistoryData.Fee.HasValue)
                        {
                            fee_amounts23.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }

                        if (HistoryData.LocalAmount != null)
                        {
                            if (HistoryData.LocalCurrencyCode != null || HistoryData.LocalAmountString != null)
                            {
                                // Same local-amount rules as the earlier block: the formatted
                                // number is used unless a LocalAmountString is supplied.
                                var showlocalAmount = $"{HistoryData.LocalAmount:#,0.####}" + " " + HistoryData.LocalCurrencyCode;
                                if (HistoryData.LocalAmountString != null)
                                {
                                    showlocalAmount = HistoryData.LocalAmountString + " " + HistoryData.LocalCurrencyCode;
                                }

                                // Reassigns customConfirmViewAmount and appends it after the
                                // reference rows, so for these types the amount appears below the
                                // references.
                                customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", showlocalAmount, fee_amounts23.ToArray());
                                this.MainContent.Children.Add(customConfirmViewAmount);
                            }
                            else
                            {
                                if (!HistoryData.IsEasyPass)
                                {
                                    customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts23.ToArray());
                                    this.MainContent.Children.Add(customConfirmViewAmount);
                                }
                            }
                        }
                        else
                        {
                            customConfirmViewAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", fee_amounts23.ToArray());
                            this.MainContent.Children.Add(customConfirmViewAmount);
                        }

                    }
                    // The shared rows then follow in the same order as in the transfer layout.
                    this.MainContent.Children.Add(customConfirmViewRefno);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && customConfirmViewSchedule != null) { this.MainContent.Children.Add(customConfirmViewSchedule); }
                    if (!HistoryData.Memo.IsNullOrEmpty()) { this.MainContent.Children.Add(customConfirmViewNote); }

                    this.MainContent.Children.Add(customConfirmViewChannel);

                    // clear img and customConfrimView
                    billerTo = null;
                    syrorelConfirmView1 = null;
                    defaultbillerImage = null;
                    defaultShopImage = null;
                    
                    break;

                // Loan history never offers repeat.
                case HistoryFlow.Loan:
                    RepeatButton.IsVisible = false;

                    //is debt payment loan
                    var fromLoan = TransferResources.history_detail_from;
                    // Both labels start as the ordinary from and to texts. Only LoanWithDraw swaps
                    // them, below.
                    var toLoan = TransferResources.history_detail_to;

                    // Loan withdrawals use their own from/to labels.
                    if (HistoryData.TransactionType == TransactionType.LoanWithDraw)
                    {
                        fromLoan = TransferResources.history_detail_from_type22;
                        toLoan = TransferResources.history_detail_to_type22;
                    }

                    // The sender row uses the same bank-image and name fallbacks as the transfer
                    // layout, with the raw FrAccNo as its detail line.
                    SYRORELConfirmView syrorelConfirmViewLoanFrom = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), fromLoan, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });

                    SYRORELConfirmView syrorelConfirmViewLoanTo;
                    // Own-loan payments and withdrawals show the raw target number. Other loan
                    // payments use the display-formatted number.
                    if (HistoryData.TransactionType == TransactionType.LoanOwner || HistoryData.TransactionType == TransactionType.LoanWithDraw)
                    {
                        syrorelConfirmViewLoanTo = new SYRORELConfirmView(HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png") : HistoryData.ToBankCode.GetImageFromBankCode(), toLoan, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccNo });
                    }
                    else
                    {
                        syrorelConfirmViewLoanTo = new SYRORELConfirmView(HistoryData.ToBankCode.IsNullOrEmptyOrWhiteSpace() ? ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Transfer.png") : HistoryData.ToBankCode.GetImageFromBankCode(), toLoan, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccNo.GetDisplayAccountNo() });
                    }

                    // The arrow comes first. The amount row, the optional breakdown and the shared
                    // rows follow.
                    var syrorelConfirmViewLoanArrow = new Custom.SYRORELConfirmArrow(syrorelConfirmViewLoanFrom, syrorelConfirmViewLoanTo);
                    this.MainContent.Children.Add(syrorelConfirmViewLoanArrow);

                    var fee_amounts_product = "";
                    // Unlike other flows, the fee line is always added, even when Fee is null.
                    fee_amounts_product = string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee);
                    // AmountDisplay is interpolated as is, and the fee line is passed as a
                    // one-element array.
                    SYRORELConfirmView syrorelConfirmViewLoanAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", new[] { fee_amounts_product });
                    this.MainContent.Children.Add(syrorelConfirmViewLoanAmount);

                    // The principal, interest, fee and outstanding breakdown appears only when
                    // TranStatus equals 4. Each row is shown only if its source value is non-null.
                    if (HistoryData.TranStatus == 4)
                    {
                        // All six breakdown rows are built before any test. Only the null checks
                        // below decide which are appended, in the order principal, interest, LTC
                        // fee, outstanding principal, outstanding interest and receipt number.
                        SYRORELConfirmView syrorelConfirmViewLoanPrinciple = new SYRORELConfirmView(null, NewLoanResources.loan_principle_paid, $"{HistoryData.PrinciplePaidDisplay} {HistoryData.CurrencyCodeDisplay}");
                        SYRORELConfirmView syrorelConfirmViewLoanInterest = new SYRORELConfirmView(null, NewLoanResources.loan_interest_paid, $"{HistoryData.InterestPaidDisplay} {HistoryData.CurrencyCodeDisplay}");
                        SYRORELConfirmView syrorelConfirmViewLoanLTC = new SYRORELConfirmView(null, NewLoanResources.loan_ltc_fee, $"{HistoryData.LTCFeeDisplay} {HistoryData.CurrencyCodeDisplay}");
                        SYRORELConfirmView syrorelConfirmViewLoanULTC = new SYRORELConfirmView(null, NewLoanResources.loan_outstanding_principle, $"{HistoryData.OutPrinciple} {HistoryData.CurrencyCodeDisplay}");
                        SYRORELConfirmView syrorelConfirmViewLoanULTCFee = new SYRORELConfirmView(null, NewLoanResources.loan_outstanding_interest, $"{HistoryData.OutInterestDisplay} {HistoryData.CurrencyCodeDisplay}");
                        SYRORELConfirmView syrorelConfirmViewLoanReceiptNo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Loan.loan_payment_bill_ref_no.png"), NewLoanResources.loan_receipt_no, HistoryData.ReceiptNoDisplay);


                        if (HistoryData.PrinciplePaid != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanPrinciple);
                        }
                        if (HistoryData.InterestPaid != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanInterest);
                        }
                        if (HistoryData.LTCFee != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanLTC);
                        }
                        if (HistoryData.OutPrinciple != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanULTC);
                        }
                        if (HistoryData.OutInterest != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanULTCFee);
                        }
                        if (HistoryData.ReceiptNo != null)
                        {
                            this.MainContent.Children.Add(syrorelConfirmViewLoanReceiptNo);
                        }
                    }
                    // The shared rows follow the breakdown in the usual order.
                    this.MainContent.Children.Add(customConfirmViewRefno);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && customConfirmViewSchedule != null) { this.MainContent.Children.Add(customConfirmViewSchedule); }
                    if (!HistoryData.Memo.IsNullOrEmpty()) { this.MainContent.Children.Add(customConfirmViewNote); }
                    this.MainContent.Children.Add(customConfirmViewChannel);
                    break;
                case HistoryFlow.eDonation:
                    // eDonation is the only flow that shows ReceiptView. It fills
                    // ReceiptMainContent below, alongside the normal rows in MainContent.
                    this.ReceiptView.IsVisible = true;
                    RepeatButton.IsVisible = false;

                    // An empty ErrorCode is filled from ErrCode1 before IsError() is consulted.
                    // The save button and the receipt header both depend on that result.
                    if (HistoryData.ErrorCode.IsNullOrEmpty())
                    {
                        HistoryData.ErrorCode = HistoryData.ErrCode1;
                    }
                    // Set here, and set to false again in the error branch further down. Both use
                    // the same IsError result, so they agree.
                    SaveReceiptButton.IsVisible = !HistoryData.IsError();

                    // Same 15-character e-wallet rule as for transfers.
                    var fromEdonationImage = HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode();
                    // change bank channel image to e-wallet channel image when display
                    if (HistoryData.FrAccNo.Length == 15)
                    {
                        fromEdonationImage = ImageSource.FromResource("BrasaRex.Images.Transfer.transfer_ewallet.png");
                    }
                    var customConfirmFromEdonationView = new SYRORELConfirmView(fromEdonationImage, TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });
                    // The receiver row always uses the shop image and shows ToAccountNoFormat as
                    // its detail, while the receipt below shows a masked number.
                    var customConfirmToEdonationView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.shopHis.png"), TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccountNoFormat });
                    var customConfirmEdonArrow = new Custom.SYRORELConfirmArrow(customConfirmFromEdonationView, customConfirmToEdonationView);
                    this.MainContent.Children.Add(customConfirmEdonArrow);

                    // Parallel label and value lists. They are filled only with non-blank
                    // references and use the generic Ref1 and Ref2 labels, not biller labels.
                    var edonation_ref_labels = new List<string>();
                    var edonation_ref_values = new List<string>();
                    if (!HistoryData.Ref1.IsNullOrEmptyOrWhiteSpace()) { edonation_ref_values.Add(HistoryData.Ref1); edonation_ref_labels.Add(TransferResources.Ref1); }
                    // A Ref2 of "0" is treated as absent, both here and on the receipt.
                    if (!HistoryData.Ref2.IsNullOrEmptyOrWhiteSpace() && HistoryData.Ref2 != "0") { edonation_ref_values.Add(HistoryData.Ref2); edonation_ref_labels.Add(TransferResources.Ref2); }
                    if (edonation_ref_labels.Count > 0)
                    {
                        for (var i = 0; i < edonation_ref_labels.Count(); i++)
                        {
                            // Only the first reference row carries the icon.
                            SYRORELConfirmView customConfirmViewHeader1 = new SYRORELConfirmView(i == 0 ? ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png") : null, new string[] { edonation_ref_labels[i] }, new string[] { edonation_ref_values[i] }, 15, 0, 0);
                            this.MainContent.Children.Add(customConfirmViewHeader1);
                        }
                    }

                    var fee_amounts_edonation = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        fee_amounts_edonation.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }
                    // The amount row with the optional fee line. It is appended before the shared
                    // rows.
                    SYRORELConfirmView customConfirmViewAmounts = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", fee_amounts_edonation.ToArray());

                    this.MainContent.Children.Add(customConfirmViewAmounts);
                    this.MainContent.Children.Add(customConfirmViewRefno);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && customConfirmViewSchedule != null) { this.MainContent.Children.Add(customConfirmViewSchedule); }
                    if (!HistoryData.Memo.IsNullOrEmpty())
                    {
                        this.MainContent.Children.Add(customConfirmViewNote);
                    }
                    this.MainContent.Children.Add(customConfirmViewChannel);

                    // Starts as the success text, and is replaced by the failure text below when
                    // IsError() is true.
                    ReceiptHeaderLabel.Text = TransferResources.eDonation_Success;
                    // TranDateTime.Value throws if the date is null. The outer catch then ends the
                    // page build.
                    ReceiptTransactionDateLabel.Text = HistoryData.TranDateTime.Value.ToDateTimeStringFormat(true, false);

                    if (HistoryData.IsError())
                    {
                        ReceiptHeaderLabel.Text = TransferResources.eDonation_UnSuccess;
                        SaveReceiptButton.IsVisible = false;
                    }

                    // With no sender name, the masked account number becomes the title, and no
                    // detail line is added, so it is not shown twice.
                    bool is_fullname_from = true;

                    String fromName, toName;
                    if (PrinoMex.Current.Language == "th")
                    {
                        fromName = HistoryData.FrAccName;
                        toName = HistoryData.ToAccName;
                    }
                    else
                    {
                        fromName = HistoryData.FrAccName;
                        toName = HistoryData.ToAccName;
                    }

                    if (string.IsNullOrEmpty(fromName))
                    {
                        is_fullname_from = false;
                        fromName = HistoryData.FrAccNo.GetDisplayAccountNoMask(HistoryData.TransactionType);
                    }

                    if (is_fullname_from)
                    {
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_from, fromName, new string[] { HistoryData.FrAccNo.GetDisplayAccountNoMask(HistoryData.TransactionType)}));
                    }
                    else
                    {
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_from, fromName));
                    }

                    // The receiver has no name fallback, so an empty ToAccName leaves an empty
                    // title. The detail lines are the bank name in the display language, then the
                    // masked account number.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_to, toName, new string[] { PrinoMex.Current.Language == "th" ? HistoryData.ToBankNameTH : HistoryData.ToBankNameEN, HistoryData.ToAccNo.GetDisplayAccountNoMask(HistoryData.TransactionType) }));
                    // Ref1 is added to the receipt unconditionally, while the on-screen list above
                    // skips a blank Ref1.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.Ref1, HistoryData.Ref1));

                    if (!HistoryData.Ref2.IsNullOrEmpty() && HistoryData.Ref2 != "0")
                    {
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.Ref2, HistoryData.Ref2));
                    }
                    List<String> receiptAmounts = new List<String>();
                    // The fee pattern's {amount} and {currency} placeholders are filled in.
                    // Example: Fee 10 gives "+10.00 …". The receipt always uses THB regardless of
                    // CurrencyCodeDisplay.
                    receiptAmounts.Add("+" + TransferResources.confirm_service_fee_pattern
                                               .Replace("{amount}", string.Format("{0:N2}", HistoryData.Fee))
                                               .Replace("{currency}", TransferResources.transfer_thb));
                    // The receipt amount comes from Amount through ToDisplayAmount. The on-screen
                    // row uses AmountDisplay instead.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(TransferResources.result_label_amount, $"{ExtentionStaticClass.ToDisplayAmount(HistoryData.Amount)} {StringResources.default_currency_THB}", receiptAmounts.ToArray()));
                    // The reference number is TranCode, labelled with a resource from
                    // CreditCardResources.
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(CreditCardResources.GetCash_label_reference_no, HistoryData.TranCode));

                    double screenWidth = SAL.DeviceInfo.Current.ScreenWidth;
                    double scale;
                    // The receipt font is scaled by screen width: 414 or wider gives 1.04, 375 or
                    // wider gives 1.0, and anything smaller gives 0.9. Enlarged font multiplies by
                    // 1.1 more. Example: width 375 with enlarge gives 28 × 1.1 = 30.8.
                    if (screenWidth >= 414)
                    {
                        scale = 1.04;
                    }
                    else if (screenWidth >= 375)
                    {
                        scale = 1.0;
                    }
                    else
                    {
                        scale = 0.9;
                    }
                    var fontScale = scale;

                    if (PrinoMex.Current.EnlargeFont) fontScale = fontScale * 1.1;

                    // The style sets three properties on lblCopy: the DalviroCondensed font
                    // family, a size of 28 times fontScale, and a fixed RGB text color.
                    var lblStyle = new Xamarin.Forms.Style(typeof(Xamarin.Forms.Label))
                    {
                        Setters = {  new Setter{
                                Property = Label.FontFamilyProperty,
                                Value = "DalviroCondensed"
                            },
                              new Setter{
                                Property = Label.FontSizeProperty,
                                Value = 28 * fontScale
                            },
                              new Setter {
                              Property = Label.TextColorProperty,
                                  Value = Color.FromRgb(110, 94, 94)
                            }}
                    };
                    // Assigning Style replaces any style lblCopy had, so the size computed above
                    // applies on every build of this flow.
                    this.lblCopy.Style = lblStyle;
                    var tag = new StackLayout();
                    // tag wraps the default receipt message with its own margins. It is appended
                    // as the last receipt child.
                    tag.Margin = new Thickness(30, 30, 28, 5);
                    var tagB = new Label
                    {
                        Text = StringResources.eDonation_Default_msg_receipt,
                        TextColor = (Color)Application.Current.Resources["BlackColor"],
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Center,
                        HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center,
                    };
                    // The style is bound dynamically to the Style-Label-SubBody resource. Values
                    // set directly in the initializer above, such as TextColor, take precedence
                    // over that style's setters.
                    tagB.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    tag.Children.Add(tagB);

                    ReceiptMainContent.Children.Add(tag);

                    break;
                // BuyFund, SellFund and SwitchFund share one layout. The transaction type picks
                // the amount header, the date row and the from/to rows.
                case HistoryFlow.BuyFund:
                case HistoryFlow.SellFund:
                case HistoryFlow.SwitchFund:

                    SYRORELConfirmView customConfirmViewFund;
                    // A null Amount means a unit-based order. The header says redeemed units for
                    // SellFund and switching units otherwise. FundAllUnit replaces the count with
                    // the all-units text.
                    if (HistoryData.Amount != null)
                    {
                        // An amount-based order uses the usual amount image and label with
                        // AmountDisplay and currency, and has no fee line.
                        customConfirmViewFund = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}");
                    }

                    else
                    {
                        var headerAmountString = HistoryData.TransactionType == TransactionType.SellFund ? TransferResources.history_detail_redeemed_unit : TransferResources.history_detail_switching_unit;
                        var amountUnitString = $"{HistoryData.UnitAmountDisplay} {TransferResources.history_detail_unit}";
                        // FundAllUnit is nullable, and null counts as false, so the unit count is
                        // shown.
                        if (HistoryData.FundAllUnit.GetValueOrDefault(false))
                        {
                            amountUnitString = TransferResources.history_detail_all_unit;
                        }
                        customConfirmViewFund = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.transfer_amountunit.png"), headerAmountString, amountUnitString);
                    }

                    // Each fund type replaces the shared date row with one that carries its own
                    // secondary date or dates.
                    if (HistoryData.TransactionType == TransactionType.BuyFund)
                    {
                        customConfirmViewDateTime = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, $"{HistoryData.TranDateTime.ToDateTimeStringFormat(true)}", null, TransferResources.history_detail_nav_date, $"{HistoryData.EffectiveDate.ToDateStringFormat()}", null, null, null, null);
                    }
                    if (HistoryData.TransactionType == TransactionType.SellFund)
                    {
                        // SellFund pairs the transaction date with DebitDate as the payment date.
                        // SwitchFund below shows both DebitDate (switch-out) and EffectiveDate
                        // (switch-in).
                        customConfirmViewDateTime = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, $"{HistoryData.TranDateTime.ToDateTimeStringFormat(true)}", null, TransferResources.history_detail_payment_date, $"{HistoryData.DebitDate.ToDateStringFormat()}", null, null, null, null);
                    }
                    if (HistoryData.TransactionType == TransactionType.SwitchFund)
                    {
                        customConfirmViewDateTime = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.history_detail_transaction_dete, $"{HistoryData.TranDateTime.ToDateTimeStringFormat(true)}", null, TransferResources.history_detail_switch_out_date, $"{HistoryData.DebitDate.ToDateStringFormat()}", null, TransferResources.history_detail_switch_in_date, $"{HistoryData.EffectiveDate.ToDateStringFormat()}", null);
                    }

                    // The unit-holder number is zero-padded to 10 characters. Example: "12345"
                    // becomes "0000012345".
                    var customConfirmViewUnitHolder = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.MutualFund.unit_holder.png"), TransferResources.history_detail_unit_holder_no, HistoryData.FundHolderAccNo.GetValueOrDefault("").Trim().PadLeft(10, '0'));
                    // The default sender row is kept for BuyFund. It has a fixed bank image and
                    // shows the masked source account.
                    var customConfirmViewFundFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Bank.bank_025.png"), TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FromAccountNoFormatMask }, null, null, null, null, null, null, 0, 0, false, true);
                    // The default receiver row is kept for BuyFund. The fund is shown with ToAccNo
                    // as the title and ToAccName as the detail.
                    var customConfirmViewFundTo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_to, HistoryData.ToAccNo, new[] { HistoryData.ToAccName }, -9);
                    if (HistoryData.TransactionType == TransactionType.SellFund)
                    {
                        // For a redemption the fund becomes the sender, with FrAccNo as the title
                        // and FrAccName as the detail.
                        customConfirmViewFundFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_from, HistoryData.FrAccNo, new[] { HistoryData.FrAccName }, null, null, null, null, null, null, 0, 0, false, true);
                        var toBankImageResource = "BrasaRex.Images.Bank.bank_025.png";
                        // A current account gets the current-account label, and any other type
                        // gets the savings label.
                        var toAccountTypeText = HistoryData.ToAccType == AccountType.Current ? OverviewResources.overview_accounttype_current : OverviewResources.overview_accounttype_savings;
                        var toAccountNoText = HistoryData.ToAccountNoFormatMask;
                        // Redemptions to another bank build the logo resource name from
                        // ToBankCode. They are always labelled savings and show the unmasked
                        // account number.
                        if (HistoryData.ToBankCode.GetValueOrDefault("025") != "025")
                        {
                            // Example: ToBankCode "014" gives the resource name
                            // "BrasaRex.Images.Bank.bank_014.png". A null code defaults to "025"
                            // in the test above, so it keeps the default image and masked number.
                            toBankImageResource = "BrasaRex.Images.Bank.bank_" + HistoryData.ToBankCode + ".png";
                            toAccountTypeText = OverviewResources.overview_accounttype_savings;
                            toAccountNoText = HistoryData.ToAccNo;
                        }
                        customConfirmViewFundTo = new SYRORELConfirmView(ImageSource.FromResource(toBankImageResource), TransferResources.history_detail_to, toAccountTypeText, new[] { toAccountNoText }, -9);
                    }
                    else if (HistoryData.TransactionType == TransactionType.SwitchFund)
                    {
                        // The switch-from row shows fixed zero unit-balance and portfolio-value
                        // placeholders. The currency defaults to the THB text when
                        // CurrencyCodeDisplay is empty.
                        customConfirmViewFundFrom = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_switch_from, HistoryData.FrAccNo, new[] { HistoryData.FrAccName }, TransferResources.history_detail_unit_balance, "0.0000", null, TransferResources.history_detail_portfolio_value, "0.00 " + HistoryData.CurrencyCodeDisplay.GetValueOrDefault(TransferResources.history_list_default_currency_thb), null, 0, 0, false, true);
                        customConfirmViewFundTo = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Transfer.circle_mf_border.png"), TransferResources.history_detail_switch_to, HistoryData.ToAccNo, new[] { HistoryData.ToAccName });
                    }

                    // Display order is unit holder, sender, receiver, amount or units, reference,
                    // date, channel. Fund flows add no schedule or note rows.
                    this.MainContent.Children.Add(customConfirmViewUnitHolder);
                    this.MainContent.Children.Add(customConfirmViewFundFrom);
                    this.MainContent.Children.Add(customConfirmViewFundTo);
                    this.MainContent.Children.Add(customConfirmViewFund);
                    this.MainContent.Children.Add(customConfirmViewRefno);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    this.MainContent.Children.Add(customConfirmViewChannel);

                    // Fund orders never offer repeat.
                    this.RepeatButton.IsVisible = false;
                    break;
                case HistoryFlow.TravelInsurance:
                    // Unlike the other flows, this one awaits the insurance record by TranCode
                    // before placing any row. Every row here depends on that result.
                    var iHistory = await PrinoMex.Current.Connection.ListTransactionTAHistory(HistoryData.TranCode);
                    int result;
                    // Only an ErrorCode that parses to 0 counts as success. Anything else,
                    // including a non-numeric code, replaces this page with the insurance error
                    // page.
                    if (int.TryParse(iHistory.ErrorCode, out result) && result == 0)
                    {
                        // A credit-card source uses the card image. Any other source uses the bank
                        // logo.
                        var customConfirmViewTAFromView = new SYRORELConfirmView(this.HistoryData.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountImage(new AccountEntity { AccNo = this.HistoryData.FrAccNo, AccType = this.HistoryData.FrAccType }) : HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(), TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });
                        var taImage = ImageSource.FromResource("BrasaRex.Images.TA.default_TA_Bill.png");
                        // The product name's language is chosen by Helper.IsEngLanguage, not by
                        // comparing PrinoMex.Current.Language as elsewhere in this method.
                        var txt1 = BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? iHistory.ProductNameEng : iHistory.ProductName;
                        // The receiver row uses the travel-insurance image in both slots, the
                        // Insurance text as its title and the product name as its detail.
                        var customConfirmViewTAToView = new SYRORELConfirmView(taImage, taImage, TransferResources.history_detail_to, TAResources.Insurance, new[] { txt1 });
                        var customConfirmViewTAArrow = new Custom.SYRORELConfirmArrow(customConfirmViewTAFromView, customConfirmViewTAToView);
                        this.MainContent.Children.Add(customConfirmViewTAArrow);

                        var tafee_amounts = new List<string>();
                        if (HistoryData.Fee.HasValue)
                        {
                            tafee_amounts.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                        }
                        // Here a local-amount line needs both LocalAmount and LocalCurrencyCode.
                        // LocalAmountString is not consulted, unlike in the bill-payment layout.
                        if (HistoryData.LocalAmount != null && HistoryData.LocalCurrencyCode != null)
                        {
                            var customConfirmViewAmount1 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", $"{String.Format("{0:#,0.####}", HistoryData.LocalAmount)} {HistoryData.LocalCurrencyCode}", tafee_amounts.ToArray());
                            this.MainContent.Children.Add(customConfirmViewAmount1);
                        }
                        else {
                            var customConfirmViewAmount2 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{String.Format("{0:N2}", HistoryData.AmountDisplay)} {HistoryData.CurrencyCodeDisplay}", tafee_amounts.ToArray());
                            this.MainContent.Children.Add(customConfirmViewAmount2);
                        }
                        this.MainContent.Children.Add(customConfirmViewRefno);
                        this.MainContent.Children.Add(customConfirmViewDateTime);
                        if (!HistoryData.ScheduleDisplay.IsNullOrEmptyOrWhiteSpace() && customConfirmViewSchedule != null) { this.MainContent.Children.Add(customConfirmViewSchedule); }
                        if (!HistoryData.Memo.IsNullOrEmpty()) { this.MainContent.Children.Add(customConfirmViewNote); }
                        this.MainContent.Children.Add(customConfirmViewChannel);

                        // The travel details go in a bordered card, appended after the shared
                        // rows.
                        var view = new CustomFrame
                        {
                            Margin = new Thickness(20, 20, 20, 40),
                            Padding = (Thickness)0,
                            OutlineWidth = 2,
                            BorderRadius = 8,
                            OutlineColor = (Color)App.Current.Resources["WhiteFourColor"],
                            HasShadow = false,
                        };


                        // DateTime.Parse throws on an unparseable date. The outer catch then stops
                        // the build.
                        var orderTypeslblsDataFrom = DateTime.Parse(iHistory.EffectiveDate);
                        var orderTypeslblsDataTo = DateTime.Parse(iHistory.ExpirationDate);
                        // TimeSpan.Days counts whole days only, so any part-day difference from
                        // the times of day is dropped before the inclusive +1 below.
                        var diff = orderTypeslblsDataTo.Subtract(orderTypeslblsDataFrom);
                        var daysDuration = 0;
                        // Both policy types count days inclusively. Example: from the 1st to the
                        // 3rd gives 2 + 1 = 3 days.
                        if (iHistory.PolicyType == "P")
                            daysDuration = diff.Days + 1;
                        else
                            daysDuration = diff.Days + 1;

                        // TA_Deatil_Screen
                        string destination_txt = iHistory.TravellingCountries1;
                        // Countries 2 to 5 are appended with ", " only when present, and country 1
                        // is used as is. Example: countries "A", "" and "C" give "A, C".
                        if (!ExtentionStaticClass.IsNullOrEmpty(iHistory.TravellingCountries2)) { destination_txt += ", " + iHistory.TravellingCountries2; }
                        if (!ExtentionStaticClass.IsNullOrEmpty(iHistory.TravellingCountries3)) { destination_txt += ", " + iHistory.TravellingCountries3; }
                        if (!ExtentionStaticClass.IsNullOrEmpty(iHistory.TravellingCountries4)) { destination_txt += ", " + iHistory.TravellingCountries4; }
                        if (!ExtentionStaticClass.IsNullOrEmpty(iHistory.TravellingCountries5)) { destination_txt += ", " + iHistory.TravellingCountries5; }
                        var lblDetailCoverageStack = new StackLayout();
                        // One header row comes first, then one row per label and value pair.
                        lblDetailCoverageStack.Children.Add(new Custom.SyrorelResultView(TAResources.Travel_Information, "", null, (Color)App.Current.Resources["BlackColor"], "Style-Label-RoboSubBodyMedium"));
                        var orderTypesTa = new string[] { TAResources.Trip_Type, TAResources.Departure, TAResources.Destination, TAResources.Num_Travel, TAResources.Duration, TAResources.Departure_Date, TAResources.Arrival_Date };
                        // Trip type is single for PolicyType "P" and annual multi-trip otherwise.
                        // The departure is always the Thailand resource text, and both dates come
                        // from the parsed policy dates.
                        var lblsTypeTa = new string[]
                        {
                            iHistory.PolicyType == "P" ? TAResources.Single_Trip : TAResources.Annual_Multi_Trip,
                            TAResources.Thailand,
                            destination_txt,
                            iHistory.NoOfTravellers  + " " + TAResources.person,
                            daysDuration.ToString() + " " + TAResources.day,
                            orderTypeslblsDataFrom.ToDateStringFormat(0,false),
                            orderTypeslblsDataTo.ToDateStringFormat(0, false),
                        };
                        // orderTypesTa and lblsTypeTa are parallel seven-entry arrays. Adding a
                        // row to one array without the other breaks the loop.
                        for (int i = 0; i < orderTypesTa.Count(); i++) // Start Travel Date
                        {
                            lblDetailCoverageStack.Children.Add(new Custom.SyrorelResultView(orderTypesTa[i], lblsTypeTa[i], null, null, "Style-Label-RoboSubBodyMedium"));
                        }
                        view.Content = lblDetailCoverageStack;
                        // The card is the last child appended in this flow.
                        this.MainContent.Children.Add(view);
                    }
                    else
                    {
                        // No rows are added in this case. The error page receives the record's
                        // ErrorMessage and takes this page's place on the stack.
                        await Services.NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.TA.TAErrorPage(iHistory.ErrorMessage, false), 1);
                    }
                    break;
                //Add Insurance Screen
                case HistoryFlow.Covid:
                    // Memo is ';'-separated. Segments 0–4 are "label|value", and only the part
                    // after '|' is shown. Segment 5 is shown whole. Fewer than six segments, or a
                    // segment without '|', throws.
                    var Covid = HistoryData.Memo.Split(';');
                    // The sender row uses the usual bank-image and name fallbacks.
                    var customConfirmViewCovidFromView = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(),
                        TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });

                    // for Using billerTo call directly
                    var billerTo2 = await PrinoMex.Current.Connection.GetBillerMKPByBillerCode(HistoryData.BRABEDEXBillerID != null ? HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                    // The marketplace biller lookup supplies only the receiver image. With no
                    // biller or no image path, the generic bill image is used.
                    var customConfirmViewCovidToView = new SYRORELConfirmView(billerTo2 != null && !billerTo2.ImgPath.IsNullOrEmptyOrWhiteSpace() ? billerTo2.ImageSource : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png"),
                        TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccNo.GetDisplayAccountNo() });
                    var customConfirmCovidArrow = new Custom.SYRORELConfirmArrow(customConfirmViewCovidFromView, customConfirmViewCovidToView);
                    this.MainContent.Children.Add(customConfirmCovidArrow);

                    var feeCovid_amounts = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        feeCovid_amounts.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }

                    SYRORELConfirmView customConfirmViewCovidAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", feeCovid_amounts.ToArray());

                    this.MainContent.Children.Add(customConfirmViewCovidAmount);

                    // The label test here is == "en", so any language other than English gets the
                    // Thai text. This is the reverse default of the isThai tests used elsewhere.
                    SYRORELConfirmView customConfirmViewRef3 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", HistoryData.Ref3);

                    this.MainContent.Children.Add(customConfirmViewRef3);

                    // Built locally instead of taken from the shared reference row, so it always
                    // carries the standard reference label.
                    SYRORELConfirmView customConfirmViewRef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.TranCode);
                    this.MainContent.Children.Add(customConfirmViewRef);
                    // This flow appends the date but no channel, schedule or note row.
                    this.MainContent.Children.Add(customConfirmViewDateTime);

                    // Display order here differs from the segment order: segment 0, then 5, 1, 2,
                    // 3, 4.
                    SYRORELConfirmView customConfirmViewCovid1 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Insurance.tip-license-no.png"), PrinoMex.Current.Language == "en" ? "Policy No." : "หมายเลขกรมธรรม์", Covid[0].Split('|')[1]);

                    this.MainContent.Children.Add(customConfirmViewCovid1);

                    SYRORELConfirmView customConfirmViewCovid2 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Send E-mail" : "จัดส่งกรมธรรม์เข้าอีเมล์", Covid[5]);

                    this.MainContent.Children.Add(customConfirmViewCovid2);

                    SYRORELConfirmView customConfirmViewCovid3 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Plan" : "แผนประกัน", Covid[1].Split('|')[1]);

                    this.MainContent.Children.Add(customConfirmViewCovid3);

                    // The coverage-limit and medical-care rows append the display currency to the
                    // segment value.
                    SYRORELConfirmView customConfirmViewCovid4 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Coverage Limit" : "วงเงินคุ้มครอง", $"{Covid[2].Split('|')[1]} {HistoryData.CurrencyCodeDisplay}");

                    this.MainContent.Children.Add(customConfirmViewCovid4);

                    SYRORELConfirmView customConfirmViewCovid5 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Medical Care/Year" : "การรักษาพยาบาลต่อปี", $"{Covid[3].Split('|')[1]} {HistoryData.CurrencyCodeDisplay}");

                    this.MainContent.Children.Add(customConfirmViewCovid5);

                    SYRORELConfirmView customConfirmViewCovid6 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "Start/End Coverage Date" : "วันที่เริ่ม/สิ้นสุด ความคุ้มครอง", Covid[4].Split('|')[1]);

                    this.MainContent.Children.Add(customConfirmViewCovid6);

                    var containerViewSecurityCovid = new StackLayout();
                    // The footer text is fixed and is not switched by language. The 70-unit left
                    // margin indents it under the rows.
                    containerViewSecurityCovid.Margin = new Thickness(70, 0, 20, 20);
                    var contentStackViewCovid = containerViewSecurityCovid;
                    var _descSecurityViewCovid = new Label()
                    {
                        Text = "หากมีข้อสงสัยในรายละเอียดกรรมธรรม์กรุณาติดต่อ ทิพยประกันภัย คอลเซ็นเตอร์ 1736",
                        TextColor = (Color)App.Current.Resources["BrownishGrayTwoColor"],
                        Style = (Style)App.Current.Resources["Style-Label-SubBody"],
                    };
                    contentStackViewCovid.Children.Add(_descSecurityViewCovid);
                    // The footer is the last child in this flow.
                    this.MainContent.Children.Add(containerViewSecurityCovid);

                    // clear img and customConfrimView
                    Covid = null;
                    billerTo2 = null;
                    customConfirmViewCovidFromView = null;

                    break;

                case HistoryFlow.AIS:
                    // This flow builds its sender, receiver and amount rows the same way as the
                    // Covid flow, including the marketplace biller lookup for the receiver image.
                    var customConfirmViewAISFromView = new SYRORELConfirmView(HistoryData.FrBankCode.GetValueOrDefault("025").GetImageFromBankCode(),
                         TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });

                    // for Using billerTo call directly
                    var billerTo1 = await PrinoMex.Current.Connection.GetBillerMKPByBillerCode(HistoryData.BRABEDEXBillerID != null ? HistoryData.BRABEDEXBillerID.Value.ToString() : "");
                    var customConfirmViewAISToView = new SYRORELConfirmView(billerTo1 != null && !billerTo1.ImgPath.IsNullOrEmptyOrWhiteSpace() ? billerTo1.ImageSource : ImageSource.FromResource("BrasaRex.Images.Favorite.default_Fav_Bill.png"),
                        TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccNo.GetDisplayAccountNo() });
                    var customConfirmAISArrow = new Custom.SYRORELConfirmArrow(customConfirmViewAISFromView, customConfirmViewAISToView);
                    this.MainContent.Children.Add(customConfirmAISArrow);

                    var AISFee_amounts = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        AISFee_amounts.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }

                    SYRORELConfirmView customConfirmViewAISAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", AISFee_amounts.ToArray());

                    this.MainContent.Children.Add(customConfirmViewAISAmount);

                    // This flow's order number comes from Ref4, not Ref3.
                    SYRORELConfirmView customConfirmViewAISRef3 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", HistoryData.Ref4);

                    this.MainContent.Children.Add(customConfirmViewAISRef3);

                    SYRORELConfirmView customConfirmViewAISRef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.TranCode);
                    this.MainContent.Children.Add(customConfirmViewAISRef);
                    // Unlike the Covid flow, this one appends the channel row. It still adds no
                    // schedule or note.
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    this.MainContent.Children.Add(customConfirmViewChannel);

                    // Memo is shown whole here under the asset-detail label, not split as in the
                    // Covid flow.
                    SYRORELConfirmView customConfirmViewAIS1 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Insurance.tip-license-no.png"), DebentureResources.asset_detail, HistoryData.Memo);
                    this.MainContent.Children.Add(customConfirmViewAIS1);

                    // The Ref1 and Ref2 rows are appended even when blank.
                    SYRORELConfirmView customConfirmViewAIS2 = new SYRORELConfirmView(null, TransferResources.scantopay_ref1, HistoryData.Ref1);
                    this.MainContent.Children.Add(customConfirmViewAIS2);

                    SYRORELConfirmView customConfirmViewAIS3 = new SYRORELConfirmView(null, TransferResources.scantopay_ref2, HistoryData.Ref2);
                    this.MainContent.Children.Add(customConfirmViewAIS3);


                    var containerViewSecurityAIS = new StackLayout();
                    containerViewSecurityAIS.Margin = new Thickness(70, 0, 20, 20);
                    // Zero spacing keeps the two footer labels together. The first uses the
                    // sub-body style and the second the bold variant.
                    containerViewSecurityAIS.Spacing = 0;
                    var contentStackViewAIS = containerViewSecurityAIS;
                    contentStackViewAIS.Children.Add(new Label
                    {
                        Text = (PrinoMex.Current.Language.Equals("th")) ? "หากมีข้อสงสัยในรายละเอียดผลิตภัณฑ์ กรุณาติดต่อ" : "For more information, please contact",
                        TextColor = (Color)App.Current.Resources["BrownishGrayTwoColor"],
                        Style = (Style)App.Current.Resources["Style-Label-SubBody"]
                    });
                    contentStackViewAIS.Children.Add(new Label
                    {
                        Text = (PrinoMex.Current.Language.Equals("th")) ? "AIS คอลเซ็นเตอร์ 1175" : "AIS Call Center 1175",
                        TextColor = (Color)App.Current.Resources["BrownishGrayTwoColor"],
                        Style = (Style)App.Current.Resources["Style-Label-SubBodyBold"]
                    });
                    this.MainContent.Children.Add(containerViewSecurityAIS);

                    // clear img and customConfrimView
                    billerTo1 = null;
                    customConfirmViewAISFromView = null;

                    break;
                case HistoryFlow.PAInsurance:
                    // Analytics events are posted before the layout is built. The amount is sent
                    // as "0" when null.
                    PrinoMex.Current.PostPageViewIFin("MarketPlacePAPlusTxnHist", "TransactionHist");
                    PrinoMex.Current.PostElement("MarketPlacePAPlusTxnHist", "PAPlusToAccName", HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim());
                    // Amount.Value.ToString() sends the raw numeric text, with no grouping or
                    // currency.
                    PrinoMex.Current.PostElement("MarketPlacePAPlusTxnHist", "PAPlusAmount", HistoryData.Amount != null ? HistoryData.Amount.Value.ToString() : "0");

                    //add for mutli type account
                    ImageSource fromAccLogo = null;
                    // A 19-character source account is treated as a credit card for its logo. Any
                    // other length uses the bank logo.
                    if (HistoryData.FrAccNo.Length == 19)
                        fromAccLogo = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccType = AccountType.CreditCard, AccNo = HistoryData.FrAccNo });
                    else
                        fromAccLogo = AccountUtils.GetCircleAccountImage(new AccountEntity { BankCode = HistoryData.FrBankCode });

                    var customConfirmViewPAFromView = new SYRORELConfirmView(fromAccLogo, TransferResources.history_detail_from, HistoryData.FrAccNickName.GetValueOrDefault(HistoryData.FrAccName.GetValueOrDefault(HistoryData.FrAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.FrAccNo });

                    // The receiver row uses a fixed insurance image and the display-formatted
                    // ToAccNo.
                    var customConfirmViewPAToView = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Insurance.protect_round.png"), TransferResources.history_detail_to, HistoryData.ToAccNickName.GetValueOrDefault(HistoryData.ToAccName.GetValueOrDefault(HistoryData.ToAccNo.GetValueOrDefault(""))).Trim(), new[] { HistoryData.ToAccNo.GetDisplayAccountNo() });
                    var customConfirmPAArrow = new Custom.SYRORELConfirmArrow(customConfirmViewPAFromView, customConfirmViewPAToView);
                    this.MainContent.Children.Add(customConfirmPAArrow);

                    var PAFee_amounts = new List<string>();
                    if (HistoryData.Fee.HasValue)
                    {
                        PAFee_amounts.Add(string.Format(DTO.Struct.Amount.FormatAmountServiceFee, HistoryData.Fee, HistoryData.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
                    }
                    SYRORELConfirmView customConfirmViewPAAmount = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.history_detail_amount, $"{HistoryData.AmountDisplay} {HistoryData.CurrencyCodeDisplay}", PAFee_amounts.ToArray());
                    this.MainContent.Children.Add(customConfirmViewPAAmount);


                    // The order number for this flow comes from Ref2.
                    SYRORELConfirmView customConfirmViewPARef2 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), PrinoMex.Current.Language == "en" ? "Order No." : "หมายเลขสั่งซื้อ", HistoryData.Ref2);
                    this.MainContent.Children.Add(customConfirmViewPARef2);

                    SYRORELConfirmView customConfirmViewPARef = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.history_detail_ref_no, HistoryData.TranCode);
                    this.MainContent.Children.Add(customConfirmViewPARef);
                    // Unlike other flows, the note row is always added here, even when Memo is
                    // empty.
                    this.MainContent.Children.Add(customConfirmViewNote);
                    this.MainContent.Children.Add(customConfirmViewDateTime);
                    this.MainContent.Children.Add(customConfirmViewChannel);

                    // The product information and the policy count are fixed texts chosen by
                    // language, not read from HistoryData.
                    SYRORELConfirmView customConfirmViewPA1 = new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Insurance.tip-license-no.png"), PrinoMex.Current.Language == "en" ? "Insurance Product Information" : "ข้อมูลประกันภัย", PrinoMex.Current.Language == "en" ? "Dalviro PA 3 common illnesses plus" : "garmebexประกันสุขภาพ 3 โรคฮิต");
                    this.MainContent.Children.Add(customConfirmViewPA1);

                    SYRORELConfirmView customConfirmViewPA3 = new SYRORELConfirmView(null, PrinoMex.Current.Language == "en" ? "No. of Policy" : "จำนวนกรมธรรม์ประกันภัย", PrinoMex.Current.Language == "en" ? "1 Policy" : "1 กรมธรรม์");
                    this.MainContent.Children.Add(customConfirmViewPA3);

                    var containerViewSecurityPA = new StackLayout();
                    containerViewSecurityPA.Margin = new Thickness(70, 0, 20, 20);
                    var contentStackViewPA = containerViewSecurityPA;
                    contentStackViewPA.Children.Add(new Label
                    {
                        Text = (PrinoMex.Current.Language == "en") ? "* For more information and claim assistance, please contact Allianz Calleno General Insurance at 1290 press 2 (24/7 service)" : "* สอบถามข้อมูลประกันภัยและการเคลมเบื้องต้น ที่ บมจ.อลิอันซ์ mirinia ประกันภัย โทร. 1292 กด 2  ทุกวัน 24 ชั่วโมง",
                        TextColor = (Color)App.Current.Resources["BrownishGrayTwoColor"],
                        Style = (Style)App.Current.Resources["Style-Label-SubBody"]
                    });
                    this.MainContent.Children.Add(containerViewSecurityPA);
                    break;
            }

            // The shared rows are released once the chosen flow has consumed them.
            customConfirmViewRefno = null;
            customConfirmViewNote = null;
            customConfirmViewSchedule = null;
            customConfirmViewChannel = null;
            customConfirmViewDateTime = null;
            }
            //End History Flow

            //add avoid error
            try
            {
                // This pass resets repeat visibility per flow. It overrides the values set inside
                // the switch above.
                switch (currentMode)
                {
                    case HistoryFlow.Loan:
                        this.RepeatButton.IsVisible = false;
                        break;
                    // Neither of these layouts sets RepeatButton, so this pass decides it. The
                    // button shows exactly when NoBiller is false.
                    case HistoryFlow.Billpay:
                    case HistoryFlow.AIS:
                        // Bill payments offer repeat only when the biller still exists.
                        this.RepeatButton.IsVisible = !HistoryData.NoBiller;
                        break;
                    // The ScanToPay layout leaves the button alone, and it is hidden here.
                    case HistoryFlow.ScanToPay:
                        this.RepeatButton.IsVisible = false;
                        break;
                    // All three insurance modes hide repeat. For TravelInsurance, the page may
                    // already have been replaced by the error page at this point.
                    case HistoryFlow.TravelInsurance:
                    case HistoryFlow.Covid:
                    case HistoryFlow.PAInsurance:
                        this.RepeatButton.IsVisible = false;
                        break;
                    // Transfer keeps the value set in the switch. Modes without a case here
                    // (MobileATM, TopupEWallet, Marketplace, eDonation and the fund modes) also
                    // keep whatever the switch left, or what the button was before this method
                    // ran.
                    case HistoryFlow.Transfer:
                        break;
                }
            }
            catch { }
            //add avoid error

            if (HistoryData != null && HistoryData.TransactionType == TransactionType.MKP)
            {
                // The type checks from here on run after the mode pass and override it. Each one
                // only sets the button, so the last matching check decides.
                this.RepeatButton.IsVisible = false;
            }
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.TransferFacebookPay)
            {
                this.RepeatButton.IsVisible = false;
            }
            // Because && binds tighter than ||, PushPayment hides repeat regardless of the null
            // test on HistoryData.
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.TransferMakeAPay || HistoryData.TransactionType == TransactionType.PushPayment)
            {
                this.RepeatButton.IsVisible = false;
            }
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.TopupDirectPay)
            {
                this.RepeatButton.IsVisible = false;
            }
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.BScanCPayCrossBorder)
            {
                this.RepeatButton.IsVisible = false;
            }
            // IsMEA is compared with true, so a null IsMEA leaves the button as it was.
            if(HistoryData.IsMEA==true)
            {
                this.RepeatButton.IsVisible = false;
            }
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.MobileTopup)
            {
                // The only check that turns repeat on. It runs after the hides above, so a
                // MobileTopup entry under Billpay with NoBiller true still ends up showing the
                // button.
                this.RepeatButton.IsVisible = true;
            }
            if (HistoryData != null && HistoryData.TransactionType == TransactionType.MobileTopupPackage)
            {
                // MobileTopup and MobileTopupPackage are distinct types, so the two final checks
                // never both match.
                this.RepeatButton.IsVisible = false;
            }

            // The indicator is cleared on success here, and on failure in the catch.
            this.IsIndicatorRunning = false;
            }
            catch (Exception e)
            {
                // On failure only the indicator is reset. Rows appended before the exception stay
                // in MainContent, and RepeatButton keeps whatever value it was last given.
                this.IsIndicatorRunning = false;
            }
            
        }
    }
}
