/*
 * Builds the rows of a fund transaction history detail screen from a single TransactionHisEntity.
 * The constructor stores the entity, sets ErrorMessage and StatusImage from it, and then calls
 * PrepareData. PrepareData picks a page header and one of three row builders by TransactionType:
 * buy, sell or switch fund. Each builder replaces HistoryRowItems with a new list and appends rows
 * in the same order: unit holder, source, destination, amount, an optional date row, an optional
 * reference number, transaction date and channel. GetAmountIcon, GetAmountHeader and
 * GetAmountValue read the same entity, so the amount row is built the same way in all three flows.
 */
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.Generic;
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    /// <summary>
    /// Passes null to the ViewModelBase constructor. Everything this view model shows comes from
    /// the entity given to its constructor.
    /// </summary>
    public class CommonHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// The transaction being shown. It is set once in the constructor and read by every builder
        /// and helper below.
        /// </summary>
        TransactionHisEntity _transactionHisEntity;
        List<HistoryRowItem> _historyRowItems;

        /// <summary>
        /// Bound list of display rows; each row has an image and one or more header/text details.
        /// </summary>
        public List<HistoryRowItem> HistoryRowItems
        {
            get
            {
                return _historyRowItems;
            }
            set
            {
                _historyRowItems = value;
                // Only assigning a whole new list raises a change notification. The builders later
                // call Add on the list, and List<T>.Add notifies nothing, so the rows must be
                // complete before a view reads the property. Here they are all added during
                // construction.
                RaisePropertyChanged(() => HistoryRowItems);
            }
        }

        /// <summary>
        /// item must not be null, because its TranStatus is read before PrepareData's null check
        /// runs.
        /// </summary>
        public CommonHistoryViewModel(TransactionHisEntity item) : base(null)
        {
            _transactionHisEntity = item;


            // A null TranStatus is read as 0. For example, a TranStatus of 4 blanks the message,
            // and so do the RequestMobileAtATMSuccess and ATMTransactionFail states. Any other
            // status shows the entity's ErrDesc.
            if (item.TranStatus.GetValueOrDefault(0) == 4 || item.TranStatus.GetValueOrDefault(0) == (int)TransactionState.RequestMobileAtATMSuccess || item.TranStatus.GetValueOrDefault(0) == (int)TransactionState.ATMTransactionFail)
            {
                ErrorMessage = "";
            }
            else
            {
                ErrorMessage = _transactionHisEntity.ErrDesc;
            }

            // The status image is taken from the entity whichever error branch ran above.
            StatusImage = _transactionHisEntity.TranStatusImageDisplay;


            // The rows are built only once, here. Nothing in this class rebuilds them if the
            // entity changes afterwards.
            PrepareData();
        }

        /// <summary>
        /// Picks the page header and the row builder from TransactionType. A null entity, or any
        /// type other than buy, sell or switch fund, leaves PageHeader untouched and
        /// HistoryRowItems null.
        /// </summary>
        private void PrepareData()
        {
            if (_transactionHisEntity == null)
            {
                return;
            }

            switch (_transactionHisEntity.TransactionType)
            {
                case TransactionType.BuyFund:
                    PageHeader = TransferResources.history_page_header_buyfund;
                    DataForBuyFund();
                    break;

                case TransactionType.SellFund:
                    PageHeader = TransferResources.history_page_header_sellfund;
                    DataForSellFund();
                    break;

                case TransactionType.SwitchFund:
                    PageHeader = TransferResources.history_page_header_switchfund;
                    DataForSwitchFund();
                    break;
            }

        }

        /// <summary>
        /// Builds the rows for a fund purchase. A credit-card source gets its images, name and
        /// masked number from AccountUtils, using a temporary AccountEntity that holds only
        /// FrAccNo. Any other source type uses the bank_025 image resource and the plain FrAccName.
        /// </summary>
        void DataForBuyFund()
        {
            // The three path variants come from the same call with different boolean flags. The
            // first two fall back to the bank_025 resource for non-card sources, and the third
            // falls back to null.
            string fromImagePath = _transactionHisEntity.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImagePath(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, true, false) : "BrasaRex.Images.Bank.bank_025.png";
            string fromImagePath2 = _transactionHisEntity.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImagePath(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, false, true) : "BrasaRex.Images.Bank.bank_025.png";

            string fromImagePath1 = _transactionHisEntity.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImagePath(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, false, false) : null;
            
            // An ImageSource built with both flags false. It is null for any source that is not a
            // credit card.
            ImageSource fromImage = _transactionHisEntity.FrAccType == AccountType.CreditCard ? AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, false, false) : null;

            // For credit cards, the nested GetValueOrDefault calls form a fallback chain:
            // nickname, then account name, then account number, then an empty string. The chosen
            // value is then trimmed.
            string name = _transactionHisEntity.FrAccType == AccountType.CreditCard ? (_transactionHisEntity.FrAccNickName.GetValueOrDefault(_transactionHisEntity.FrAccName.GetValueOrDefault(_transactionHisEntity.FrAccNo.GetValueOrDefault("")))).Trim() :
                                                          _transactionHisEntity.FrAccName;
            // A credit card gets the no-hyphen mask and other accounts get the hyphenated mask.
            // The result is passed through the mask helper again below.
            string type = _transactionHisEntity.FrAccType == AccountType.CreditCard ? AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FrAccNo, TransactionType.None) : AccountUtils.GetTypeMaskAccount(_transactionHisEntity.FrAccNo, TransactionType.None);

  
            List<string> feeDetails = new List<string>();

            if (_transactionHisEntity.Fee.HasValue)
            {
                feeDetails.Add(string.Format(Amount.FormatAmountServiceFee, _transactionHisEntity.Fee, _transactionHisEntity.CurrencyCodeDisplay, TransferResources.history_detail_service_fee));
            }


            // Replaces any earlier list. The rows appear in the order they are added below.
            HistoryRowItems = new List<HistoryRowItem>();

            // In the buy flow the unit holder number is shown exactly as stored. The sell and
            // switch flows mask it.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_unit.png",
                    Details = new List<HistoryDetailItem>
                    {
                        new HistoryDetailItem 
                        {
                            Header = TransferResources.history_detail_unit_holder_no,
                            DetailText = _transactionHisEntity.FundHolderAccNo
                        }
                    }
                });

            // type already holds a masked string. A result of exactly 16 characters goes through
            // the single-argument overload; any other length goes through the overload that takes
            // TransactionType.None.
            string strty = "";
            if (type.Length == 16)
            {
                strty = AccountUtils.GetTypeMaskAccountNoHyphen(type);
            }
            else
            {
                strty = AccountUtils.GetTypeMaskAccountNoHyphen(type, TransactionType.None);
            }

            // The source row carries three image forms: a default path, an ImageSource and a
            // second path. It is the only row in this flow with AddRowArrow set.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePathDefault = fromImagePath,
                    ImagePathSource = fromImage,
                    ImagePathUrl = fromImagePath2,
                    AddRowArrow = true,
                    Details = new List<HistoryDetailItem>
                    {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_buy_from,
                            Details = new List<string> {  strty },
                            DetailText = name
                        }
                    }
                });

            // The fund being bought. ToAccNo is the main text and the fund name is the secondary
            // line.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Transfer.circle_mf_border.png",
                    Details = new List<HistoryDetailItem> {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_buy_to,
                            Details = new List<string> { _transactionHisEntity.ToAccName },
                            DetailText = _transactionHisEntity.ToAccNo
                        }
                    }
                });

            // Unlike the sell and switch builders, the buy amount row also lists a service-fee
            // line. A null Fee is formatted as 0.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = GetAmountIcon(),
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = GetAmountHeader(),
                            Details = new List<string>
                            {
                                string.Format(Amount.FormatAmountServiceFee, _transactionHisEntity.Fee.GetValueOrDefault(0), (_transactionHisEntity.CurrencyCodeDisplay), TransferResources.history_detail_service_fee),
                            },
                            DetailText = GetAmountValue(),
                        }
                    }
                });


            // The NAV date row is added only when all three checks pass: EffectiveDate is not
            // DateTime.MinValue, the entity reports no error, and the formatted date is non-empty.
            if ((_transactionHisEntity.EffectiveDate == DateTime.MinValue) ||
                 _transactionHisEntity.IsError() ||
                string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {
                // No Values set.
            }
            else
            {
                HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_ConfSchedule.png",
                    Details = new List<HistoryDetailItem> {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_nav_date,
                            DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                        }
                    }
                });

            }

            // Only a null TranCode skips this row; an empty string still produces a reference row.
            if (_transactionHisEntity.TranCode != null)
            {
                HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confrefno.png",
                    Details = new List<HistoryDetailItem> {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_ref_no,
                            DetailText = _transactionHisEntity.TranCode
                        }
                    }
                });
            }

   
            // A missing TranDateTime shows N/A here. The sell and switch builders format it
            // without this check.
            HistoryRowItems.Add(
                new HistoryRowItem
                 {
                     ImagePath = "BrasaRex.Images.Common.transfer_confdate.png",
                     Details = new List<HistoryDetailItem> {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_transaction_dete,
                            DetailText = _transactionHisEntity.TranDateTime.HasValue? _transactionHisEntity.TranDateTime.ToDateTimeStringFormat() : "N/A"
                        }
                    }
                });



            // The channel row is the last row in all three builders.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confchannel.png",
                    Details = new List<HistoryDetailItem> {
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_channel,
                            DetailText = _transactionHisEntity.ChannelDisplay
                        }
                    }
                });

        }

        /// <summary>
        /// Builds the rows for a fund redemption. The destination row's image and account number
        /// come from GetToAccountValue through ref parameters, which are first set to empty
        /// strings.
        /// </summary>
        void DataForSellFund()
        {
            string imagePath = "";
            string accType = "";
            string accNo = "";
            string nameDisplay = !string.IsNullOrEmpty(_transactionHisEntity.ToAccountNickNameDisplay) ? _transactionHisEntity.ToAccountNickNameDisplay : accType;
            
            // The return value repeats imagePath and is discarded; only the ref outputs are used.
            _ = GetToAccountValue(ref imagePath, ref accType, ref accNo);
            HistoryRowItems = new List<HistoryRowItem>();

            // Unlike the buy flow, the unit holder number is shown through the no-hyphen mask
            // here.
            HistoryRowItems.Add(
               new HistoryRowItem
               {
                   ImagePath = "BrasaRex.Images.Common.transfer_unit.png",
                   Details = new List<HistoryDetailItem>{
                       new HistoryDetailItem
                       {
                           Header = TransferResources.history_detail_unit_holder_no,
                           DetailText = AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FundHolderAccNo, TransactionType.None)
                       }
                   }
               });

            // In a redemption the source is the fund itself. FrAccNo is the main text, the trimmed
            // fund name is the secondary line, and the row carries the arrow.
            HistoryRowItems.Add(
               new HistoryRowItem
               {
                   ImagePath = "BrasaRex.Images.Transfer.circle_mf_border.png",
                   AddRowArrow = true,
                   Details = new List<HistoryDetailItem>{
                       new HistoryDetailItem
                       {
                           Header = TransferResources.history_detail_redeem_from,
                           Details = new List<string> { _transactionHisEntity.FrAccName.Trim() },
                           DetailText = _transactionHisEntity.FrAccNo
                       }
                   }
               });

            // The destination bank account. Its image and number come from GetToAccountValue, so
            // another bank's number appears unmasked.
            HistoryRowItems.Add(
               new HistoryRowItem
               {
                   ImagePath = imagePath,
                   Details = new List<HistoryDetailItem>{
                       new HistoryDetailItem
                       {
                           Header = TransferResources.history_detail_redeem_To,
                           Details = new List<string> {accNo},
                           DetailText = nameDisplay
                       }
                   }
               });

            // Unlike the buy flow, this amount row has no fee line, only the header and the value
            // from the amount helpers.
            HistoryRowItems.Add(
               new HistoryRowItem
               {
                   ImagePath = GetAmountIcon(),
                   Details = new List<HistoryDetailItem>{
                       new HistoryDetailItem
                       {
                           Header = GetAmountHeader(),
                           DetailText = GetAmountValue()
                       }
                   }
               });


            // There is no DateTime.MinValue check here. The date row needs no error and both
            // DebitDate and EffectiveDate to format as non-empty strings.
            if (_transactionHisEntity.IsError() ||
                string.IsNullOrEmpty(_transactionHisEntity.DebitDate.ToDateStringFormat()) ||
                string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {

            }
            else
            {
                // A single row carries two details. DebitDate goes under the NAV date header and
                // EffectiveDate under the payment date header.
                HistoryRowItems.Add(
                    new HistoryRowItem
                    {
                        ImagePath = "BrasaRex.Images.Common.transfer_ConfSchedule.png",
                        Details = new List<HistoryDetailItem>{
                            new HistoryDetailItem
                            {
                                Header = TransferResources.history_detail_nav_date,
                                DetailText = _transactionHisEntity.DebitDate.ToDateStringFormat()
                            },
                            new HistoryDetailItem
                            {
                                Header = TransferResources.history_detail_payment_date,
                                DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                            }
                        }
                    });

            }

            // As in the buy flow, the row is skipped only when TranCode is null.
            if (_transactionHisEntity.TranCode != null)
            {
                HistoryRowItems.Add(
                    new HistoryRowItem
                    {
                        ImagePath = "BrasaRex.Images.Common.transfer_confrefno.png",
                        Details = new List<HistoryDetailItem>{
                            new HistoryDetailItem
                            {
                                Header = TransferResources.history_detail_ref_no,
                                DetailText = _transactionHisEntity.TranCode
                            }
                        }
                    });
            }

            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confdate.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            // TranDateTime is formatted directly, with no N/A fallback.
                            Header = TransferResources.history_detail_transaction_dete,
                            DetailText = _transactionHisEntity.TranDateTime.ToDateTimeStringFormat()
                        }
                    }
                });


            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confchannel.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_channel,
                            DetailText = _transactionHisEntity.ChannelDisplay
                        }
                    }
                });
        }

        /// <summary>
        /// Builds the rows for a fund switch. Source and destination are both funds, share the fund
        /// image and show the account number as main text. The unit holder number is masked as in
        /// the sell flow.
        /// </summary>
        void DataForSwitchFund()
        {
            HistoryRowItems = new List<HistoryRowItem>();

            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_unit.png",
                    Details = new List<HistoryDetailItem>
                    {
                        new HistoryDetailItem {
                            Header = TransferResources.history_detail_unit_holder_no,
                            DetailText = AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FundHolderAccNo, TransactionType.None)
                        }
                    }
                });

            // Only the switch-out side carries the arrow; the switch-in row below does not.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Transfer.circle_mf_border.png",
                    AddRowArrow = true,
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_switch_from,
                            Details = new List<string> { _transactionHisEntity.FrAccName },
                            DetailText = _transactionHisEntity.FrAccNo
                        }
                    }
                });

            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Transfer.circle_mf_border.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_switch_to,
                            Details = new List<string> { _transactionHisEntity.ToAccName },
                            DetailText = _transactionHisEntity.ToAccNo
                        }
                    }
                });

            // The header and value come from the shared helpers. With no Amount, they show units
            // or the switch-all-units text.
            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = GetAmountIcon(),
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = GetAmountHeader(),
                            DetailText = GetAmountValue()
                        }
                    }
                });

            // Uses the same guard as the sell flow. When the row is shown, DebitDate is labelled
            // the switch-out date and EffectiveDate the switch-in date.
            if (_transactionHisEntity.IsError() ||
                string.IsNullOrEmpty(_transactionHisEntity.DebitDate.ToDateStringFormat()) ||
                string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {
                // No Values set.

            }
            else
            {

                HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_ConfSchedule.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_switch_out_date,
                            DetailText = _transactionHisEntity.DebitDate.ToDateStringFormat()
                        },
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_switch_in_date,
                            DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                        }
                    }
                });
            }

            if (_transactionHisEntity.TranCode != null)
            {
                HistoryRowItems.Add(
                    new HistoryRowItem
                    {
                        ImagePath = "BrasaRex.Images.Common.transfer_confrefno.png",
                        Details = new List<HistoryDetailItem>{
                            new HistoryDetailItem
                            {
                                Header = TransferResources.history_detail_ref_no,
                                DetailText = _transactionHisEntity.TranCode
                            }
                        }
                    });
            }



            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confdate.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem
                        {
                            Header = TransferResources.history_detail_transaction_dete,
                            DetailText = _transactionHisEntity.TranDateTime.ToDateTimeStringFormat()
                        }
                    }
                });

            HistoryRowItems.Add(
                new HistoryRowItem
                {
                    ImagePath = "BrasaRex.Images.Common.transfer_confchannel.png",
                    Details = new List<HistoryDetailItem>{
                        new HistoryDetailItem {
                            Header = TransferResources.history_detail_channel,
                            DetailText = _transactionHisEntity.ChannelDisplay
                        }
                    }
                });
        }

        /// <summary>
        /// Whether Amount has a value decides between money and units. No Amount selects the unit
        /// icon; any Amount, including zero, selects the amount icon.
        /// </summary>
        string GetAmountIcon()
        {
            if (!_transactionHisEntity.Amount.HasValue)
            {
                return "BrasaRex.Images.MutualFund.transfer_amountunit.png";
            }

            return "BrasaRex.Images.Common.transfer_confamount.png";
        }

        /// <summary>
        /// With an Amount, the value is the display amount followed by the currency; for example,
        /// "1,000.00" and "USD" give "1,000.00 USD". Without one, it shows UnitAmountDisplay plus
        /// the unit label.
        /// </summary>
        string GetAmountValue()
        {
            string value = "";

            if (_transactionHisEntity.Amount.HasValue)
            {
                value = $"{_transactionHisEntity.AmountDisplay} {_transactionHisEntity.CurrencyCodeDisplay}";
            }
            else
            {
                value = $"{_transactionHisEntity.UnitAmountDisplay} {TransferResources.history_detail_unit}";

                // A null FundAllUnit counts as false. When it is true, sell and switch replace the
                // unit text with their all-units text, while a buy keeps the unit text.
                if (_transactionHisEntity.FundAllUnit.GetValueOrDefault(false))
                {
                    if (_transactionHisEntity.TransactionType == TransactionType.SellFund)
                    {
                        value = TransferResources.history_detail_redeem_all_unit;
                    }
                    else if (_transactionHisEntity.TransactionType == TransactionType.SwitchFund)
                    {
                        value = TransferResources.history_detail_switch_all_unit;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Sell and switch get their unit headers. Buy, and any other type, fall to the buy amount
        /// header.
        /// </summary>
        string GetAmountHeader()
        {
            string header = "";

            switch (_transactionHisEntity.TransactionType)
            {
                case TransactionType.SellFund:
                    header = TransferResources.history_detail_redeemed_unit;
                    break;

                case TransactionType.SwitchFund:
                    header = TransferResources.history_detail_switching_unit;
                    break;

                default:
                    header = TransferResources.history_detail_buy_amount;
                    break;
            }

            return header;
        }

        /// <summary>
        /// Starts from the bank_025 image, the savings label and a hyphen-masked ToAccNo. Both
        /// branches leave accType as the savings label.
        /// </summary>
        string GetToAccountValue(ref string imagePath, ref string accType, ref string accNo)
        {
            imagePath = "BrasaRex.Images.Bank.bank_025.png";
            accType = OverviewResources.overview_accounttype_savings;
            accNo = AccountUtils.GetTypeMaskAccount(_transactionHisEntity.ToAccNo, TransactionType.None);

            // A null ToBankCode counts as "025" and keeps the defaults. Any other code replaces
            // the image and number.
            if (_transactionHisEntity.ToBankCode.GetValueOrDefault("025") != "025")
            {
                // The image resource name is built from the bank code; for example, code XYZ gives
                // BrasaRex.Images.Bank.bank_XYZ.png. The account number is then shown unmasked.
                imagePath = "BrasaRex.Images.Bank.bank_" + _transactionHisEntity.ToBankCode + ".png";
                accType = OverviewResources.overview_accounttype_savings;
                accNo = _transactionHisEntity.ToAccNo;
            }

            return imagePath;
        }

    }
}
