/*
 * Builds the detail screen for one mutual fund history entry. The constructor picks a success or
 * failure look from the transaction status, then PrepareData branches on the transaction type to
 * fill HistoryRowItems with an ordered list of rows. Each row shows either an embedded resource
 * image or a server image URL, built by joining the connection's ServerUrl, ServicePath and
 * ServerResources.ServiceMFAssetIcon, plus header and detail text from the entity. Buy, sell and
 * switch each have their own builder, and all three share GetAmountIcon, GetAmountHeader and
 * GetAmountValue for the amount row. The entity is stored once in the constructor and only read
 * afterwards.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Struct;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.ViewModels
{
    /// <summary>
    /// Holds one transaction record and exposes what a history detail page binds to: the rows,
    /// status image, error text, width and page header. PageHeader, ErrorMessage, StatusImage and
    /// WidthRequest are not declared in this class, so they are inherited.
    /// </summary>
    public class MutualFundHistoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Source record for every row; assigned once in the constructor and read by all three
        /// builders and helpers.
        /// </summary>
        TransactionHisEntity _transactionHisEntity;

        private List<HistoryRowItem> _historyRowItems;
        /// <summary>
        /// The setter raises the change notification only when a list is assigned. Each builder
        /// assigns a new empty list and then calls Add on it, and those Add calls do not pass
        /// through this setter.
        /// </summary>
        public List<HistoryRowItem> HistoryRowItems
        {
            set
            {
                _historyRowItems = value;
                RaisePropertyChanged(() => HistoryRowItems);
            }
            get
            {
                return _historyRowItems;
            }
        }

        /// <summary>
        /// Passes null to the base constructor. The item must not be null, because its TranStatus
        /// is read here before PrepareData's own null check is reached. The status fields are set
        /// first and the rows are built last.
        /// </summary>
        public MutualFundHistoryViewModel(TransactionHisEntity item) : base(null)
        {
            _transactionHisEntity = item;

            // A null TranStatus is compared as 0. Either of these two states shows the success
            // image, a blank error message and the wider 68 width. Every other state, the failed
            // ATM transaction included, shows the failure image with ErrDesc.
            if ((item.TranStatus ?? 0) == (int)TransactionState.TranFinish ||
                (item.TranStatus ?? 0) == (int)TransactionState.RequestMobileAtATMSuccess)
            {
                // suceess
                ErrorMessage = "";
                // These names are embedded resource paths in the assembly, loaded with
                // ImageSource.FromResource rather than from the server.
                StatusImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.status_success.png");
                WidthRequest = 68;
            }
            else
            {
                // ErrDesc is shown as it is, with no fallback text when it is null or empty.
                ErrorMessage = _transactionHisEntity.ErrDesc;
                StatusImage = ImageSource.FromResource("BrasaRex.Images.MutualFund.status_fail.png");
                // edit width
                WidthRequest = 48;
            }


            // Runs after the status fields are set. It also sets PageHeader for the three known
            // transaction types.
            PrepareData();
        }

        /// <summary>
        /// Dispatches on TransactionType: each known type sets its page header and then builds its
        /// rows. Any other type, or a null entity, leaves PageHeader and HistoryRowItems unset, so
        /// HistoryRowItems stays null.
        /// </summary>
        void PrepareData()
        {
            if (_transactionHisEntity != null)
            {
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

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Adds rows in this order: unit holder number, buy-from account, buy-to fund, amount with
        /// service fee, an optional NAV date, an optional reference number, transaction date and
        /// channel. The source image is a credit card image from AccountUtils or a bank logo URL
        /// keyed by FrBankCode.
        /// </summary>
        private void DataForBuyFund()
        {
            string imagePath = "";
            // Bank logo URL is server URL + service path + asset icon path + "/Bank/bank_" + code
            // + ".png", with "025" as the GetValueOrDefault fallback for FrBankCode.
            imagePath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/bank_" + (_transactionHisEntity.FrBankCode.GetValueOrDefault("025")) + ".png";

            // Two fallbacks for the fund image: a URL string and a local ImageSource from
            // MutualFundUtils. The buy-to row passes them as ImagePathDefault and ImagePathSource
            // next to the chosen secondPath.
            string defaultSecondPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/iconDefault.png";
            var defaultSecondImagePath = MutualFundUtils.GetAssetCompImage("iconDefault");
            string secondPath = "";

            // Ref2 is upper-cased before the compare, so "pha" also takes the first branch. Any
            // other value becomes the file name, so Ref2 "ABC" gives ".../ABC.png". When Ref2 is
            // missing, the check sees "" and the else branch falls back to "iconDefault.png".
            if (_transactionHisEntity.Ref2.GetValueOrDefault("").ToUpper() == "PHA")
            {
                // use bank image
                secondPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/OBLATEC.png";
            }
            else
            {
                // use fund house image
                secondPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _transactionHisEntity.Ref2.GetValueOrDefault("iconDefault") + ".png";
            }
            // defaultPath and path differ only for credit cards, where the two boolean flags
            // passed to GetCircleAccountCreditCardImagePath are swapped (true,false versus
            // false,true). For any other account type, both are the same bank logo URL.
            string defaultPath = "";
            if (_transactionHisEntity.FrAccType == AccountType.CreditCard)
            {
                defaultPath = AccountUtils.GetCircleAccountCreditCardImagePath(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, true, false);
            }
            else
            {
                defaultPath = imagePath;
            }
            string path = "";
            if (_transactionHisEntity.FrAccType == AccountType.CreditCard)
            {
                path = AccountUtils.GetCircleAccountCreditCardImagePath(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, false, true);
            }
            else
            {
                path = imagePath;
            }
            // Stays null unless the source account is a credit card; the buy-from row passes it as
            // ImagePathSource.
            ImageSource defaultAccCreditCardImageSourceFull = null;
            if (_transactionHisEntity.FrAccType == AccountType.CreditCard)
            {
                defaultAccCreditCardImageSourceFull = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity() { AccNo = _transactionHisEntity.FrAccNo }, false, false);
            }
            // For credit cards the name falls back from nickname to account name to account
            // number, then is trimmed. For example, a card with no nickname and name "Card " shows
            // "Card". Other account types show FrAccName unchanged and untrimmed.
            string accountName = _transactionHisEntity.FrAccType == AccountType.CreditCard ? _transactionHisEntity.FrAccNickName.GetValueOrDefault(_transactionHisEntity.FrAccName.GetValueOrDefault(_transactionHisEntity.FrAccNo.GetValueOrDefault(""))).Trim() : _transactionHisEntity.FrAccName;

            // A new list is assigned before any Add, so the change notification fires for the
            // empty list (see the property setter).
            HistoryRowItems = new List<HistoryRowItem>();
            // mutual_fund_no
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_unit.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // The number is masked with TransactionType.None. The same unit holder row
                        // opens all three builders.
                        Header = TransferResources.history_detail_unit_holder_no,
                        DetailText = AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FundHolderAccNo, TransactionType.None)
                    }
                }
            });

            // buy_from
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathDefault = defaultPath,
                ImagePathSource = defaultAccCreditCardImageSourceFull,
                ImagePathUrl = path,
                AddRowArrow = true,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // The masked source account number goes in Details and the display name in
                        // DetailText.
                        Header = TransferResources.history_detail_buy_from,
                        Details = new List<string>(){ AccountUtils.GetTypeMaskAccount(_transactionHisEntity.FrAccNo) },
                        DetailText = accountName
                    }
                }
            });

            // buy_to
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathDefault = defaultSecondPath,
                ImagePathSource = defaultSecondImagePath,
                ImagePathUrl = secondPath,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // The fund name goes in Details and ToAccNo in DetailText, the reverse of
                        // the buy-from row, where the number is in Details and the name in
                        // DetailText.
                        Header = TransferResources.history_detail_buy_to,
                        Details = new List<string>(){ _transactionHisEntity.ToAccName },
                        DetailText = _transactionHisEntity.ToAccNo
                    }
                }
            });

            // Only the buy flow adds a service fee line under the amount. A null Fee is formatted
            // as 0, together with the currency code and the fee label, through
            // Amount.FormatAmountServiceFee.
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = GetAmountIcon(),
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = GetAmountHeader(),
                        Details = new List<string>{ string.Format(Amount.FormatAmountServiceFee,_transactionHisEntity.Fee ?? 0 , _transactionHisEntity.CurrencyCodeDisplay, TransferResources.history_detail_service_fee) },
                        DetailText = GetAmountValue()
                    }
                }
            });

            // The NAV date row is added only when all three hold: EffectiveDate is not
            // default(DateTime), IsError reports false, and the formatted date is non-empty.
            if ((_transactionHisEntity.EffectiveDate != default(DateTime)) && !_transactionHisEntity.IsError() && !string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {
                // nav date
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_ConfSchedule.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_nav_date,
                            DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                        }
                    }
                });
            }


            // The reference row appears only when TranCode is non-null; an empty TranCode still
            // adds a row with blank text.
            if (_transactionHisEntity.TranCode != null)
            {
                // ref no
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confrefno.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_ref_no,
                            DetailText = _transactionHisEntity.TranCode
                        }
                    }
                });
            }

            // Transaction date
            // check date for display
            string date = "N/A";
            // Only the buy builder shows "N/A" when TranDateTime is null; sell and switch format
            // it directly.
            if (_transactionHisEntity.TranDateTime != null)
            {
                date = _transactionHisEntity.TranDateTime.ToDateTimeStringFormat();
            }

            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confdate.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_transaction_dete,
                        DetailText = date
                    }
                }
            });
            // channel
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confchannel.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_channel,
                        DetailText = _transactionHisEntity.ChannelDisplay
                    }
                }
            });
        }

        /// <summary>
        /// Adds rows in this order: unit holder number, redeem-from fund, redeem-to bank account,
        /// redeemed units or amount, an optional row with NAV and payment dates, an optional
        /// reference number, transaction date and channel. The destination image and account number
        /// come from GetToAccountValue through ref parameters.
        /// </summary>
        private void DataForSellFund()
        {
            string toAccImagePath = "";
            string accType = "";
            string accNo = "";

            // Must run before displayAccNo is worked out. It sets toAccImagePath to the bank logo
            // URL for ToBankCode and accNo to a masked or raw ToAccNo, depending on the bank code.
            GetToAccountValue(ref toAccImagePath, ref accType, ref accNo);

            // This is worked out after GetToAccountValue has filled accNo. The nickname is used only
            // when it is non-empty.
            string displayAccNo = !string.IsNullOrEmpty(_transactionHisEntity.ToAccountNickNameDisplay)
                ? _transactionHisEntity.ToAccountNickNameDisplay
                : accNo;


            // get img full
            var defaultSecondImagePath = MutualFundUtils.GetAssetCompImage("iconDefault");
            // Ref1 picks the fund image the same way Ref2 does for buy, but a missing Ref1 falls
            // back to "KSM.png" rather than "iconDefault.png".
            string secondPath = "";

            if (_transactionHisEntity.Ref1.GetValueOrDefault("").ToUpper() == "PHA")
            {
                // use bank image
                secondPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/OBLATEC.png";
            }
            else
            {
                // use fund house image
                secondPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _transactionHisEntity.Ref1.GetValueOrDefault("KSM") + ".png";
            }

            HistoryRowItems = new List<HistoryRowItem>();
            // mutual_fund_no
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_unit.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_unit_holder_no,
                        DetailText = AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FundHolderAccNo, TransactionType.None)
                    }
                }
            });

            // Redeem_from
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathSource = defaultSecondImagePath,
                ImagePathUrl = secondPath,
                AddRowArrow = true,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // FrAccName is trimmed here and goes in Details, with the fund account
                        // number in DetailText. Unlike the buy-from row, no ImagePathDefault is
                        // set.
                        Header = TransferResources.history_detail_redeem_from,
                        Details = new List<string>(){ _transactionHisEntity.FrAccName.Trim() },
                        DetailText = _transactionHisEntity.FrAccNo
                    }
                }
            });

            // Redeem_To
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathUrl = toAccImagePath,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // Details always shows accNo. DetailText shows the nickname when there is
                        // one, otherwise the same accNo, so without a nickname both lines show the
                        // same value.
                        Header = TransferResources.history_detail_redeem_To,
                        Details = new List<string>(){ accNo    },
                        DetailText = displayAccNo

                    }
                }
            });

            // Redeemed_unit
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = GetAmountIcon(),
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = GetAmountHeader(),
                        DetailText = GetAmountValue()
                    }
                }
            });

            // Both dates must format to non-empty strings and IsError must report false. DebitDate
            // is labelled as the NAV date and EffectiveDate as the payment date. Unlike buy, there
            // is no default(DateTime) check here.
            if (!_transactionHisEntity.IsError() && !string.IsNullOrEmpty(_transactionHisEntity.DebitDate.ToDateStringFormat()) && !string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {
                // nav date
                // payment date
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_ConfSchedule.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_nav_date,
                            DetailText = _transactionHisEntity.DebitDate.ToDateStringFormat()
                        },
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_payment_date,
                            DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                        }
                    }
                });
            }

            // Same rule as the buy flow: any non-null TranCode, empty included, adds the reference
            // row.
            if (_transactionHisEntity.TranCode != null)
            {
                // ref no
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confrefno.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_ref_no,
                            DetailText = _transactionHisEntity.TranCode
                        }
                    }
                });
            }

            // Transaction date
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confdate.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // TranDateTime is formatted directly here, with no "N/A" fallback.
                        Header = TransferResources.history_detail_transaction_dete,
                        DetailText = _transactionHisEntity.TranDateTime.ToDateTimeStringFormat()
                    }
                }
            });
            // channel
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confchannel.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_channel,
                        DetailText = _transactionHisEntity.ChannelDisplay
                    }
                }
            });
        }

        /// <summary>
        /// Adds rows in this order: unit holder number, switch-from fund, switch-to fund, unit or
        /// amount row, optional switch-out and switch-in dates, an optional reference number,
        /// transaction date and channel. The source and destination images are chosen separately,
        /// from Ref1 and Ref2.
        /// </summary>
        private void DataForSwitchFund()
        {
            // get img full
            string fromBankImage = "";
            // One local fallback image serves both the from and to fund rows.
            var defaultSecondImagePath = MutualFundUtils.GetAssetCompImage("iconDefault");
            string sourceAccImg = "";
            // Same rule as the sell builder: "PHA" in any case picks the fixed image, and
            // otherwise Ref1 names the file, falling back to "KSM" when it is missing.
            if (_transactionHisEntity.Ref1.GetValueOrDefault("").ToUpper() == "PHA")
            {
                // use bank image
                sourceAccImg = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/OBLATEC.png";
            }
            else
            {
                // use fund house image
                sourceAccImg = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _transactionHisEntity.Ref1.GetValueOrDefault("KSM") + ".png";
            }

            // Same rule as sourceAccImg, but keyed by Ref2.
            string destAccImg = "";
            if (_transactionHisEntity.Ref2.GetValueOrDefault("").ToUpper() == "PHA")
            {
                // use bank image
                destAccImg = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/OBLATEC.png";
            }
            else
            {
                // use fund house image
                destAccImg = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _transactionHisEntity.Ref2.GetValueOrDefault("KSM") + ".png";
            }

            HistoryRowItems = new List<HistoryRowItem>();

            // unit holder no
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_unit.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_unit_holder_no,
                        DetailText = AccountUtils.GetTypeMaskAccountNoHyphen(_transactionHisEntity.FundHolderAccNo, TransactionType.None)
                    }
                }
            });

            // From amount
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathSource = defaultSecondImagePath,
                ImagePathUrl = sourceAccImg,
                AddRowArrow = true,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        // FrAccName is placed as it is here; only the sell builder trims it.
                        Header = TransferResources.history_detail_switch_from,
                        Details = new List<string>(){_transactionHisEntity.FrAccName},
                        DetailText = _transactionHisEntity.FrAccNo
                    }
                }
            });
            // To amount
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePathSource = defaultSecondImagePath,
                ImagePathUrl = destAccImg,
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_switch_to,
                        Details = new List<string>(){_transactionHisEntity.ToAccName},
                        DetailText = _transactionHisEntity.ToAccNo
                    }
                }
            });

            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = GetAmountIcon(),
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = GetAmountHeader(),
                        DetailText = GetAmountValue()
                    }
                }
            });

            // Needs the same three conditions as the sell date row: IsError reports false and both
            // formatted dates are non-empty.
            if (!_transactionHisEntity.IsError() && !string.IsNullOrEmpty(_transactionHisEntity.DebitDate.ToDateStringFormat()) && !string.IsNullOrEmpty(_transactionHisEntity.EffectiveDate.ToDateStringFormat()))
            {
                // nav date
                // payment date
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_ConfSchedule.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            // DebitDate is shown as the switch-out date and EffectiveDate as the
                            // switch-in date.
                            Header = TransferResources.history_detail_switch_out_date,
                            DetailText = _transactionHisEntity.DebitDate.ToDateStringFormat()
                        },
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_switch_in_date,
                            DetailText = _transactionHisEntity.EffectiveDate.ToDateStringFormat()
                        }
                    }
                });
            }

            if (_transactionHisEntity.TranCode != null)
            {
                // ref no
                HistoryRowItems.Add(new HistoryRowItem()
                {
                    ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confrefno.png",
                    Details = new List<HistoryDetailItem>() {
                        new HistoryDetailItem() {
                            Header = TransferResources.history_detail_ref_no,
                            DetailText = _transactionHisEntity.TranCode
                        }
                    }
                });
            }

            // Transaction date
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confdate.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_transaction_dete,
                        DetailText = _transactionHisEntity.TranDateTime.ToDateTimeStringFormat()
                    }
                }
            });
            // channel
            HistoryRowItems.Add(new HistoryRowItem()
            {
                ImagePath = "BrasaRex.Images.MutualFund.mutualfund_confchannel.png",
                Details = new List<HistoryDetailItem>() {
                    new HistoryDetailItem() {
                        Header = TransferResources.history_detail_channel,
                        DetailText = _transactionHisEntity.ChannelDisplay
                    }
                }
            });
        }

        /// <summary>
        /// Every transaction type gets the same embedded amount icon.
        /// </summary>
        private string GetAmountIcon()
        {
            return "BrasaRex.Images.MutualFund.mutualfund_amount.png";
        }

        /// <summary>
        /// A money amount takes precedence: a non-null Amount gives AmountDisplay, a space and the
        /// currency code. Otherwise units are shown as UnitAmountDisplay, a space and the unit
        /// label. When FundAllUnit is true, a sell or switch replaces that with its all-units text,
        /// while a buy keeps the unit text. A null FundAllUnit counts as false.
        /// </summary>
        private string GetAmountValue()
        {
            string value = "";

            if (_transactionHisEntity.Amount != null)
            {
                value = _transactionHisEntity.AmountDisplay + " " + _transactionHisEntity.CurrencyCodeDisplay;
            }
            else
            {
                value = _transactionHisEntity.UnitAmountDisplay + " " + TransferResources.history_detail_unit;

                if (_transactionHisEntity.FundAllUnit.GetValueOrDefault())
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
        /// Sell and switch get unit headers. Buy and any other type fall through to the buy amount
        /// header, matching the icon and value from the other two helpers.
        /// </summary>
        private string GetAmountHeader()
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
        /// Sets all three ref outputs and also returns imagePath. A ToBankCode of "025", or a
        /// missing one through the fallback, gives a masked ToAccNo, while any other code gives the
        /// raw ToAccNo; for example, code "014" shows the number unmasked.
        /// </summary>
        private string GetToAccountValue(ref string imagePath, ref string accType, ref string accNo)
        {
            string imageName = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/bank_" + (_transactionHisEntity.ToBankCode.GetValueOrDefault("025")) + ".png";
            imagePath = imageName;
            // accType is always the savings label, whatever the destination account is.
            accType = OverviewResources.overview_accounttype_savings;
            accNo = AccountUtils.GetTypeMaskAccount(_transactionHisEntity.ToAccNo, TransactionType.None);
            if (_transactionHisEntity.ToBankCode.GetValueOrDefault("025") != "025")
            {
                accNo = _transactionHisEntity.ToAccNo;
            }

            return imagePath;
        }
    }
}
