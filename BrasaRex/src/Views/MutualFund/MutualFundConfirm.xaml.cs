/*
 * Shows a read-only summary of a mutual fund buy, sell or switch and sends the confirmation to the
 * server when the user submits. The constructor stores the fund details, the pending transaction
 * and the acceptance value. BindData runs once, on the first OnAppearing, and builds rows into
 * stDetail; for a buy it also stores the account and fund icons that later pages reuse.
 * btnSubmit_Clicked picks one of three confirm paths: RSP schedule, credit-card buy or standard.
 * Each path replaces _tranfunEntity with the server response and then opens a result, payment or
 * unsuccessful page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.ViewModels;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.Extentions;

using System.Globalization;
using BrasaRex.Models;
using BrasaRex.Views.Transfer;
using BrasaRex.Views.RSPMutualFund;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundConfirm : ContentPage
    {
        /// <summary>
        /// Fund being traded, including the account, asset company, risk acknowledgements and, for
        /// a switch, the target fund. It is set only by the parameterised constructor.
        /// </summary>
        private MutualFundInfoEntity _funEntity { get; set; }
        /// <summary>
        /// Pending transaction shown on this page. btnSubmit_Clicked overwrites it with the
        /// server's confirm response, so after submit it holds the result rather than the request.
        /// </summary>
        private TransactionFundEntity _tranfunEntity { get; set; }
        /// <summary>
        /// Acceptance value from the caller. It is passed unchanged to both ConfirmMutualFund calls
        /// and to the payment detail view model.
        /// </summary>
        private string _accept { get; set; }
        /// <summary>
        /// Set on the first OnAppearing so BindData runs once. BindData appends rows to stDetail,
        /// so a second run would add every row again.
        /// </summary>
        private bool isloading = false;

        private const String imgPathMutualFund = "BrasaRex.Images.MutualFund.MF_MockIcondalviro.png";
        private const String imgPathFENLAREX = "BrasaRex.Images.Common.transfer_dalviro.png";
        private const String imgPathAmount = "BrasaRex.Images.Common.transfer_confamount.png";
        private const String imgPathRef = "BrasaRex.Images.Common.transfer_confrefno.png";
        private const String imgPathDate = "BrasaRex.Images.Common.transfer_confdate.png";
        private const String imgPathUnit = "BrasaRex.Images.Common.transfer_unit.png";
        private const String imgPathAmountUnit = "BrasaRex.Images.MutualFund.transfer_amountunit.png";
        private const String imgPathSchedule = "BrasaRex.Images.Transfer.transfer_schedule_rsp.png";
        private const String MSG_Close = "CLOSE_MF_FLOW";

        /// <summary>
        /// The from-account images are filled in by BindData's buy branch and passed to
        /// MutualFundResult or the payment view model after submit. If submit runs before they are
        /// set, those pages receive null.
        /// </summary>
        private ImageSource _fromAccountImageSource = null;
        private ImageSource _fromAccountDefaultImageSource = null;
        private ImageSource _fromAccountUrlImageSource = null;
        /// <summary>
        /// Target icon: the fund company icon for a buy, the bank icon for a sell, and the target
        /// fund's company icon for a switch.
        /// </summary>
        private ImageSource _toAccountImageSource = null;
        private ImageSource _AccountImageSourceDefault = null;
        /// <summary>
        /// True for an RSP schedule. It adds the schedule row in BindData and selects the
        /// ConfirmRSPMutualFundTransaction path on submit.
        /// </summary>
        private bool _isRSPTransaction = false;
        /// <summary>
        /// Only matters when _isRSPTransaction is set. It chooses the Update rather than the Insert
        /// function and drops the detail line from the sell and switch amount rows.
        /// </summary>
        private bool _isEditRSPMutualFund = false;

        SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// Keeps only the RSP transaction type, because _tranfunEntity is replaced before an error
        /// page needs that type.
        /// </summary>
        private TransactionFundEntity _tranfunEntitySub = new TransactionFundEntity();
        string language = PrinoMex.Current.Language;
        /// <summary>
        /// With this constructor _funEntity stays null, so BindData adds no rows, and pressing
        /// submit goes straight to the outer catch.
        /// </summary>
        public MutualFundConfirm()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// isRSPTransaction and isEditRSPMutualFund default to false, so callers that omit them get
        /// a plain buy, sell or switch.
        /// </summary>
        public MutualFundConfirm(MutualFundInfoEntity funEntity, TransactionFundEntity tranfunEntity, string Accept, bool isRSPTransaction = false, bool isEditRSPMutualFund = false)
        {
            InitializeComponent();
            _funEntity = funEntity;
            _tranfunEntity = tranfunEntity;
            _accept = Accept;
            NavigationPage.SetHasNavigationBar(this, false);
            _isRSPTransaction = isRSPTransaction;
            _isEditRSPMutualFund = isEditRSPMutualFund;
        }

        /// <summary>
        /// OnAppearing fires every time the page comes back into view, for example after a pushed
        /// page is popped. The flag keeps the rows from being rebuilt.
        /// </summary>
        protected async override void OnAppearing()
        {
            base.OnAppearing();

            if (isloading == false)
            {
                isloading = true;
                BindData();
            }
        }

        /// <summary>
        /// Starts from the state BindData left: _tranfunEntity and, for a buy, the image fields.
        /// Every exception, including one rethrown from the RSP block, ends in the catch at the
        /// bottom, which removes the waiting sign.
        /// </summary>
        public async void btnSubmit_Clicked(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Records an analytics event with the current local time before any check, so the
                // event is logged even when the user cancels at the warning.
                PrinoMex.Current.EvdemexEvent("mutualfund.buy.confirm", "mutualfund.buy", "", "Click confirm on confirmation page (buy mutualfund)", DateTime.Now);

                // Stays true unless the user cancels the warning below. A false value skips the
                // whole submit and leaves the page open.
                bool mfCreditCardBuyConfirm = true;
                // The warning can appear only for a switch, or when a non-credit-card account is
                // set. A credit-card buy, or a buy or sell with no account, never sees it.
                if ((_funEntity.accEntity != null && _funEntity.accEntity.AccType != AccountType.CreditCard) || _funEntity.tranType == TransactionType.SwitchFund)
                {
                    //warning
                    if (!String.IsNullOrEmpty(_tranfunEntity.WarningMessage) && _tranfunEntity.WarningMessage != "")
                    {
                        // DisplayAlert returns true for the Continue button and false for Cancel.
                        var result = await DisplayAlert(MutualFundResources.transaction_Alert, _tranfunEntity.WarningMessage, MutualFundResources.btn_Continue, MutualFundResources.CANCEL);
                        if (result == true)
                        {
                            mfCreditCardBuyConfirm = true;
                        }
                        else
                        {
                            mfCreditCardBuyConfirm = false;
                        }
                    }
                }

                if (mfCreditCardBuyConfirm == true)
                {
                    // RSP path. It ends with its own return, so the credit-card and standard paths
                    // below never run for an RSP transaction.
                    if (this._isRSPTransaction)
                    {
                        // This sign is removed on the normal exits of this block. If an exception
                        // escapes, the outer catch removes it.
                        FullWaitingSign.ShowWaitingSign(this);
                        // If the pending entity already carries an error, no server call is made
                        // and the entity goes straight to MutualFundResult.
                        if (!_tranfunEntity.IsError())
                        {
                            try
                            {
                                // If the transaction type is none of buy, sell or switch, both
                                // values stay Unknown and are still sent to the server.
                                RSPTranFunction tranFunction = RSPTranFunction.Unknown;
                                RSPTranCode transactionCode = RSPTranCode.Unknown;

                                if (_isEditRSPMutualFund)
                                {
                                    tranFunction = RSPTranFunction.Update;
                                }
                                else
                                {
                                    tranFunction = RSPTranFunction.Insert;
                                }

                                // Maps the transaction type to a server code, for example SellFund
                                // gives Redeem. The type is also copied into _tranfunEntitySub so
                                // an error page can show it after the entity is replaced.
                                if (_tranfunEntity.TransactionType == TransactionType.BuyFund)
                                {
                                    _tranfunEntitySub.TransactionType = TransactionType.BuyFund;
                                    transactionCode = RSPTranCode.SubsTR;
                                }
                                else if (_tranfunEntity.TransactionType == TransactionType.SellFund)
                                {
                                    _tranfunEntitySub.TransactionType = TransactionType.SellFund;
                                    transactionCode = RSPTranCode.Redeem;
                                }
                                if (_tranfunEntity.TransactionType == TransactionType.SwitchFund)
                                {
                                    _tranfunEntitySub.TransactionType = TransactionType.SwitchFund;
                                    transactionCode = RSPTranCode.Switch;
                                }

                                // Both reference numbers must be read before the next line
                                // replaces the entity, because the confirm call needs them.
                                string refNo = _tranfunEntity.RefNo;
                                string rspRefNo = _tranfunEntity.RSPRefNo;
                                _tranfunEntity = new TransactionFundEntity();

                                // Copies the owner flag, withdraw bank, main RSP reference and
                                // each risk acknowledgement from the fund entity into the request.
                                RiskConfirmEntity confirmEntity = new RiskConfirmEntity();
                                confirmEntity.OwnerFlag = _funEntity.OwnerFlag;
                                confirmEntity.WithdrawBank = _funEntity.WithdrawBank;
                                confirmEntity.MainRSPRef = _funEntity.MainRSPRef;
                                confirmEntity.DerivertConfirm = _funEntity.DerivertConfirm;
                                confirmEntity.AiRiskConfirm = _funEntity.AiRiskConfirm;
                                confirmEntity.UnratedConfirm = _funEntity.UnratedConfirm;
                                confirmEntity.HigherRiskConfirm = _funEntity.HigherRiskConfirm;
                                // Sends the customer ID, fund account, both references and the
                                // chosen function and code. The response becomes the new
                                // _tranfunEntity.
                                _tranfunEntity = await PrinoMex.Current.Connection.ConfirmRSPMutualFundTransaction(PrinoMex.Current.CustomerProfile.CustomerID, _funEntity.MFAccountNo, refNo, tranFunction, transactionCode, rspRefNo, confirmEntity);

                                // The error page gets the type from _tranfunEntitySub, not from
                                // the response, because the response replaced the entity that held
                                // it.
                                if (_tranfunEntity.IsError())
                                {
                                    //error 
                                    if (_tranfunEntity != null)
                                    {
                                        TransactionEntity transactionEntity = new TransactionEntity();
                                        transactionEntity.ErrorCode = _tranfunEntity.ErrorCode;
                                        transactionEntity.ErrorMessage = _tranfunEntity.ErrorMessage;
                                        transactionEntity.TransactionType = _tranfunEntitySub.TransactionType;

                                        // Opens the unsuccessful page with the robo and
                                        // investing-support flags so it can show the matching
                                        // variant.
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferUnsuccessPage(transactionEntity, _funEntity.IsRobo, _funEntity.IsInvestingSup), 1);
                                    }
                                }
                                else
                                {
                                    // Both branches use the 8-argument MutualFundResult overload
                                    // with all four account images. The last flag tells the page
                                    // whether this was an edit.
                                    int applyTransactionIndex = 1;

                                    if (_isEditRSPMutualFund)
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new MutualFundResult(_funEntity, _tranfunEntity, _fromAccountImageSource, _fromAccountDefaultImageSource, _fromAccountUrlImageSource, _toAccountImageSource, true, true), applyTransactionIndex);
                                    }
                                    else
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new MutualFundResult(_funEntity, _tranfunEntity, _fromAccountImageSource, _fromAccountDefaultImageSource, _fromAccountUrlImageSource, _toAccountImageSource, true, false), applyTransactionIndex);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // Rethrows to the outer catch, which removes the waiting sign and
                                // shows the error dialog.
                                throw;
                            }
                        }
                        else
                        {
                            // This uses the 6-argument MutualFundResult overload, which gets only
                            // the from and to images, not the default and URL images.
                            int applyTransactionIndex = 1;
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new MutualFundResult(_funEntity, _tranfunEntity, _fromAccountImageSource, _toAccountImageSource, true, false), applyTransactionIndex);

                        }
                        
                        FullWaitingSign.RemoveWaitingSign(this);

                        return;
                    }

                    // Credit-card buy path, reached only when no RSP flag is set. On success it
                    // pushes the payment page without removing this page, so the user can come
                    // back here.
                    if (_funEntity.tranType == TransactionType.BuyFund && _funEntity.accEntity.AccType == AccountType.CreditCard)
                    {
                        //  Cardlink ON

                        FullWaitingSign.ShowWaitingSign(this);
                        CardlinkEntity cardlink = new CardlinkEntity();
                        // Unlike the standard path, this call sends no reference number, only the
                        // acceptance value.
                        _tranfunEntity = await PrinoMex.Current.Connection.ConfirmMutualFund(_accept);

                        if (!_tranfunEntity.IsError())
                        {
                            // Both payment pages share this view model. It holds the fund, the
                            // response, the acceptance value and the four images stored by
                            // BindData.
                            MutualFundPaymentDetailViewModel viewModel = new MutualFundPaymentDetailViewModel(_funEntity, _tranfunEntity,_accept, _fromAccountImageSource, _fromAccountDefaultImageSource, _fromAccountUrlImageSource, _toAccountImageSource);
                            ResultEntity result = new ResultEntity();

                            // A ValueToggle of exactly "CYBERSOURCE" opens
                            // MutualFundPaymentDetail. Any other value, including null, opens
                            // MutualFundPaymentDetailCardLink.
                            if (_tranfunEntity.ValueToggle == "CYBERSOURCE")
                            {

                                await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundPaymentDetail()
                                {
                                    BindingContext = viewModel
                                });

                            }
                            else
                            {

                                await NavigationUtils.PushPageWithoutTabBar(this, new MutualFundPaymentDetailCardLink()
                                {
                                    BindingContext = viewModel
                                });

                            }


                        }else
                        {

                            if (_tranfunEntity != null)
                            {

                                TransactionEntity transactionEntity = new TransactionEntity();
                                transactionEntity.ErrorCode = _tranfunEntity.ErrorCode;
                                transactionEntity.ErrorMessage = _tranfunEntity.ErrorMessage;
                                transactionEntity.TransactionType = _tranfunEntity.TransactionType;

                                // This navigation starts from the application's main page, where
                                // the other error branches in this method start from this page.
                                await NavigationUtils.PushAndRemoveNavigationStack(Application.Current.MainPage, new TransferUnsuccessPage(transactionEntity, _funEntity.IsRobo, _funEntity.IsInvestingSup), 1);
                            }


                        }



                        FullWaitingSign.RemoveWaitingSign(this);
                        return;
                    }

                    // Standard path: a buy from a non-card account, a sell or a switch, when no
                    // RSP flag is set.
                    FullWaitingSign.ShowWaitingSign(this);
                        // The target account names in English and Thai are saved first, because
                        // the response below replaces the entity. They are copied back so the
                        // result page can still show them.
                        string tmpToAccNameEN = _tranfunEntity.ToAccNameEN;
                        string tmpToAccNameTH = _tranfunEntity.ToAccNameTH;

                        CardlinkEntity carlink = new CardlinkEntity();
                        // Confirms with the acceptance value and the pending reference number. The
                        // response becomes _tranfunEntity.
                        _tranfunEntity = await PrinoMex.Current.Connection.ConfirmMutualFund(_accept, _tranfunEntity.RefNo);
                        _tranfunEntity.ToAccNameEN = tmpToAccNameEN;
                        _tranfunEntity.ToAccNameTH = tmpToAccNameTH;

                        if (!_tranfunEntity.IsError())
                        {
                            // Runs only for a robo fund with investing support. A failure here is
                            // written to the debug log and does not stop the success result from
                            // showing.
                            if (_funEntity.IsRobo && _funEntity.IsInvestingSup == true)
                            {
                                try
                                {
                                    // A missing amount is sent as 0.
                                    await PrinoMex.Current.Connection.UpdateSubscriptionStatus(_funEntity.FundCode, _tranfunEntity.Amount.GetValueOrDefault(0), _tranfunEntity.RefNo);
                                }
                                catch (Exception updateSubEx)
                                {
                                    System.Diagnostics.Debug.WriteLine("Error Update Subscription Status:"+" \n"+"Message : "+ updateSubEx.Message);
                                }
                            }


                            // Uses the 6-argument result overload. The two false flags mark this
                            // as a non-RSP, non-edit result.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new MutualFundResult(_funEntity, _tranfunEntity, _fromAccountImageSource, _toAccountImageSource, false, false), 1);

                        }
                        else
                        {

                            if (_tranfunEntity != null)
                            {
                                TransactionEntity transactionEntity = new TransactionEntity();
                                transactionEntity.ErrorCode = _tranfunEntity.ErrorCode;
                                transactionEntity.ErrorMessage = _tranfunEntity.ErrorMessage;
                                transactionEntity.TransactionType = _tranfunEntity.TransactionType;
                                // When the app-wide route is "MFAO", the error entity also carries
                                // the fund account number for the unsuccessful page.
                                if (PrinoMex.RouteToMutualFund == "MFAO")
                                {
                                    transactionEntity.MFAOAccountNo = _funEntity.MFAccountNo;
                                }

                                await NavigationUtils.PushAndRemoveNavigationStack(this, new TransferUnsuccessPage(transactionEntity, _funEntity.IsRobo, _funEntity.IsInvestingSup), 1);
                            }
                        }
                    // Removes this page from the stack after navigating, then clears the waiting
                    // sign.
                    Navigation.RemovePage(this);
                    FullWaitingSign.RemoveWaitingSign(this);

                }
            }
            catch (Exception error)
            {
                // The error dialog appears only if this page is still on the navigation stack.
                // Once navigation has removed it, the error is dropped silently.
                FullWaitingSign.RemoveWaitingSign(this);
                if (Navigation.NavigationStack.Contains(this))
                {
                    await ErrorUtils.ShowErrorDialog(this, error);
                }
            }
        }

        /// <summary>
        /// Builds the summary rows, one branch for each transaction type. A buy needs an account, a
        /// sell needs an account, and a switch needs a target fund; with none of these nothing is
        /// added. An RSP schedule row is built first and added last. Any exception ends the method
        /// quietly, so only the rows added before the failure stay on screen.
        /// </summary>
        private void BindData()
        {
            try
            {
                if (_funEntity != null)
                {
                    string recurringTypeDesc = "";
                    string effectiveDateSubRecurringStr = "";
                    string subRecurringDesc = "";
                    string subRecurringDescOrdinalNumbers = "";
                    
                    // Stays null unless the transaction is RSP. It is added to stDetail only under
                    // the same flag, so no null row is added.
                    SYRORELConfirmView confirmViewSchedule = null;

                    string[] scheduleDataDetails = {}; 

                    if (this._isRSPTransaction)
                    {
                        // Weekly: subRecurring is read as an order number. For example "3" selects
                        // the ListOfWeek entry whose Order is 3, and its ValueName becomes part of
                        // the frequency text.
                        if (_tranfunEntity.RecurringType.Equals(RecurringType.Weekly) && !string.IsNullOrEmpty(_tranfunEntity.subRecurring))
                        {
                            int _compare = 0;
                            // If the text does not parse, _compare stays 0. First() then throws
                            // when no entry has Order 0, and the catch ends BindData with no rows
                            // added.
                            bool _isSuccess = Int32.TryParse(_tranfunEntity.subRecurring, out _compare);

                            subRecurringDesc = RSPMasterModel.Current.ListOfWeek.ListOfValues.Where(r => r.Order == _compare).First().ValueName.ToString();
                            recurringTypeDesc = TransferResources.schedule_label_weekly + ", " + TransferResources.schedule_label_subrecurring + " " + subRecurringDesc;
                        }
                        else if (_tranfunEntity.RecurringType.Equals(RecurringType.Monthly))
                        {
                            // Monthly has no empty check. Int32.TryParse returns false for null,
                            // so the lookup uses Order 0.
                            int _compare = 0;
                            bool _isSuccess = Int32.TryParse(_tranfunEntity.subRecurring, out _compare);

                            subRecurringDesc = RSPMasterModel.Current.ListOfMonth.ListOfValues.Where(r => r.Order == _compare).First().ValueName.ToString();
                            // The ordinal form of the day is passed separately to the schedule
                            // view. Weekly and one-time schedules leave it empty.
                            subRecurringDescOrdinalNumbers = OrdinalNumbersUtils.GetOrdinalNumbers(subRecurringDesc);
                            recurringTypeDesc = TransferResources.schedule_recurring_monthly + ", " + TransferResources.schedule_label_subrecurring + " " + subRecurringDesc;
                        }
                        else if (_tranfunEntity.RecurringType.Equals(RecurringType.OneTimeSchedule))
                        {
                            recurringTypeDesc = TransferResources.schedule_recurring_one_time;
                        }

                        string firstEffDateText = "";
                        DateTime firstEffDate;
                        // FirstEffectiveDate must be exactly eight digits: four for the year, then
                        // two for the month and two for the day. Anything else leaves the
                        // effective-date text empty.
                        if (DateTime.TryParseExact(
                            _tranfunEntity.FirstEffectiveDate,
                            "yyyyMMdd",
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out firstEffDate))
                        {
                            firstEffDateText = firstEffDate.ToDateStringFormat();
                        }

                        // Recurring schedules show a "start - end" range and read both
                        // StartDate.Value and EndDate.Value. A missing date throws, and the catch
                        // ends BindData.
                        if (!_tranfunEntity.RecurringType.Equals(RecurringType.OneTimeSchedule))
                        {
                            effectiveDateSubRecurringStr = _tranfunEntity.StartDate.Value.ToDateStringFormat() + " - " + _tranfunEntity.EndDate.Value.ToDateStringFormat();

                            scheduleDataDetails = new string[] { effectiveDateSubRecurringStr, MutualFundResources.EffectiveDate, firstEffDateText };

                            confirmViewSchedule = new SYRORELConfirmView(ImageSource.FromResource(imgPathSchedule), TransferResources.rsp_shedule_frequence, recurringTypeDesc, scheduleDataDetails, subRecurringDescOrdinalNumbers);
                        }
                        else
                        {
                            // A one-time schedule shows only the start date. Otherwise it builds
                            // the same schedule view as the recurring case.
                            effectiveDateSubRecurringStr = _tranfunEntity.StartDate.Value.ToDateStringFormat();

                            scheduleDataDetails = new string[] { effectiveDateSubRecurringStr, MutualFundResources.EffectiveDate, firstEffDateText };

                            confirmViewSchedule = new SYRORELConfirmView(ImageSource.FromResource(imgPathSchedule), TransferResources.rsp_shedule_frequence, recurringTypeDesc, scheduleDataDetails, subRecurringDescOrdinalNumbers);
                        }
                    }



                    // Buy: the arrow row goes from the paying account to the fund.
                    if (_funEntity.tranType == TransactionType.BuyFund && _funEntity.accEntity != null)
                    {

                        // When the language is TH, the Thai fund name is used and the English name
                        // is passed as its fallback. Otherwise the English name is used with the
                        // Thai name as fallback.
                        string fundname = PrinoMex.Current.Language.ToUpper() == "TH" ? _funEntity.FundNameTH.GetValueOrDefault(_funEntity.FundNameEN.GetValueOrDefault("")) : _funEntity.FundNameEN.GetValueOrDefault(_funEntity.FundNameTH.GetValueOrDefault(""));
                        string fundcode = _funEntity.FundCode;

                        ImageSource accImageDefault = null;
                        ImageSource accImageUrl = null;
                        // The bank icon URL is server URL, service path, asset-icon path, then
                        // "/Bank/bank_<code>.png". A fixed default code is used when BankCode
                        // supplies none.
                        string imageBankPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/" + "bank_" + _funEntity.accEntity.BankCode.GetValueOrDefault("025") + ".png";
                        // Credit cards get no bank URL here. The three card images are set just
                        // below instead.
                        ImageSource accImage = _funEntity.accEntity.AccType == AccountType.CreditCard ? null : (ImageSource)imageBankPath;

                        NavigationPage.SetHasNavigationBar(this, false);
                        if (_funEntity.accEntity.AccType == AccountType.CreditCard)
                        {
                            accImageDefault = AccountUtils.GetCircleAccountCreditCardImage(_funEntity.accEntity, true);
                            accImageUrl = AccountUtils.GetCircleAccountCreditCardImage(_funEntity.accEntity, false,true);
                            accImage = AccountUtils.GetCircleAccountCreditCardImage(_funEntity.accEntity, false,false);
                        }

                        string accType = BrasaRex.Services.AccountUtils.GetDisplayAccountType(_funEntity.accEntity);
                        string shortname = "";
                        // The account label comes from the card name (falling back to the account
                        // type), or Ref3 for RSP, or the English from-account name (falling back
                        // to the account type).
                        if (_funEntity.accEntity.AccType == AccountType.CreditCard)
                        {
                            shortname = PrinoMex.Current.Language.ToUpper() == "TH" ? _funEntity.accEntity.CardNameTH.GetValueOrDefault(_funEntity.accEntity.CardNameEN.GetValueOrDefault("")) : _funEntity.accEntity.CardNameEN.GetValueOrDefault(_funEntity.accEntity.CardNameTH.GetValueOrDefault(""));
                            if (shortname.IsNullOrEmpty()) { shortname = accType; }
                        }
                        else if (this._isRSPTransaction)
                        {
                            shortname = _tranfunEntity.Ref3;
                        }
                        else
                        {
                            shortname = _tranfunEntity.FrAccNameEN == null ? BrasaRex.Services.AccountUtils.GetDisplayAccountType(_funEntity.accEntity) : _tranfunEntity.FrAccNameEN;
                        }

                        string accNo = "";
                        // A card shows the masked card number from the account. Any other account
                        // shows the masked from-account number of the transaction.
                        if (_funEntity.accEntity.AccType == AccountType.CreditCard)
                        {
                            accNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(_funEntity.accEntity.AccNo);
                        }
                        else
                        {
                            accNo = BrasaRex.Services.AccountUtils.GetTypeMaskAccount(_tranfunEntity.FrAccNo); 
                        }
                        // A missing amount shows as 0. The fee line gets a "+" prefix and appears
                        // only on the non-RSP amount row.
                        string amount = string.Format("{0} {1}", _tranfunEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        string feeAmount = string.Format("+{0} {1} {2}", _tranfunEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), MutualFundResources.Currency, MutualFundResources.Feeserivce);
                        string unithoder = AccountUtils.GetTypeMaskAccountNoHyphen(_funEntity.MFAccountNo);
                        string refno = _tranfunEntity.RefNo;
                        // Left empty when the transaction has no date and time.
                        string trandate = _tranfunEntity.TranDateTime.HasValue ? _tranfunEntity.TranDateTime.Value.ToDateTimeStringFormat() : "";

                        string[] fromDetails = { accNo };
                        string[] toDateil = { fundname };
                        string[] amountDateil = { feeAmount };
                        string[] unitDateil = { };
                        string[] refDateil = { };
                        string[] tranDateDateil = { };

                        // Asset company "PHA" in any letter case uses the KKP.png icon. Any other
                        // company uses "<AssetCompany>.png" under the same icon path.
                        if (_funEntity.AssetCompany.ToUpper() == "PHA")
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/KKP.png";
                            _toAccountImageSource = (ImageSource)toPath;
                        }
                        else
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _funEntity.AssetCompany + ".png";
                            _toAccountImageSource = (ImageSource)toPath;
                        }

                        // Passed as the last argument to the fund-side views.
                        _AccountImageSourceDefault = MutualFundUtils.GetAssetCompImage("iconDefault");
                        // Only this branch builds its rows on the main thread, queued with
                        // BeginInvokeOnMainThread. The image fields below are therefore set when
                        // the queued work runs, which may be after BindData returns.
                        Device.BeginInvokeOnMainThread(() =>
                        {

                            SYRORELConfirmView fromView = new SYRORELConfirmView(accImageDefault, accImageUrl, accImage, MutualFundResources.Subscribe_From, shortname, fromDetails);
                            SYRORELConfirmView toView = new SYRORELConfirmView(_toAccountImageSource, MutualFundResources.Subscribe_To, fundcode, toDateil, 15, 0, false, null, false, 3, null, 30, 30, false, _AccountImageSourceDefault);
                            SYRORELConfirmView viewAmount = null;
                            // RSP rows show the amount without the fee line.
                            if (_isRSPTransaction)
                            {
                                viewAmount = new SYRORELConfirmView(ImageSource.FromResource(imgPathAmount), MutualFundResources.Subscribe_Amount, amount);
                            }
                            else
                            {
                                viewAmount = new SYRORELConfirmView(ImageSource.FromResource(imgPathAmount), MutualFundResources.Subscribe_Amount, amount, amountDateil);
                            }
                            // Combines the from and to views into one row.
                            SYRORELConfirmArrow viewarrow = new SYRORELConfirmArrow(fromView, toView);
                            SYRORELConfirmView viewunit = null;
                            
                            viewunit = new SYRORELConfirmView(ImageSource.FromResource(imgPathUnit), MutualFundResources.lblMFAcc, unithoder, unitDateil);

                            SYRORELConfirmView viewrefno = new SYRORELConfirmView(ImageSource.FromResource(imgPathRef), MutualFundResources.Refno, refno, refDateil);
                            SYRORELConfirmView viewtranDate = new SYRORELConfirmView(ImageSource.FromResource(imgPathDate), MutualFundResources.TransactionDate, trandate, tranDateDateil);

                            stDetail.Children.Add(viewarrow);
                            stDetail.Children.Add(viewAmount);
                            stDetail.Children.Add(viewunit);
                            stDetail.Children.Add(viewrefno);
                            stDetail.Children.Add(viewtranDate);

                            // Stores the account images that btnSubmit_Clicked passes to the
                            // result or payment page.
                            _fromAccountImageSource = accImage;
                            _fromAccountDefaultImageSource = accImageDefault;
                            _fromAccountUrlImageSource = accImageUrl;

                            // The schedule row always comes last, after the transaction date.
                            if (_isRSPTransaction)
                            {
                                stDetail.Children.Add(confirmViewSchedule);
                            }
                        });
                    }
                    else if (_funEntity.tranType == TransactionType.SellFund && _funEntity.accEntity != null)
                    {
                        string fundname = PrinoMex.Current.Language.ToUpper() == "TH" ? _funEntity.FundNameTH.GetValueOrDefault(_funEntity.FundNameEN.GetValueOrDefault("")) : _funEntity.FundNameEN.GetValueOrDefault(_funEntity.FundNameTH.GetValueOrDefault(""));
                        string fundcode = _funEntity.FundCode;

                        string accType = AccountUtils.GetDisplayAccountType(_funEntity.accEntity.AccNo);
                        string accNo = "";

                        // RSP takes the receiving name from Ref3 and the number from ToAccNum.
                        // Otherwise the name depends on the language, and only the exact value
                        // "en" picks the English name.
                        if (_isRSPTransaction)
                        {
                            accNo = _tranfunEntity.Ref3;
                        }
                        else
                        {
                            accNo = PrinoMex.Current.Language == "en" ? _tranfunEntity.ToAccNameEN : _tranfunEntity.ToAccNameTH;
                        }
                        string accNumber = "";
                        if (_isRSPTransaction)
                        {
                            accNumber = AccountUtils.GetTypeMaskAccount(_tranfunEntity.ToAccNum);
                        }
                        else
                        {
                            accNumber = AccountUtils.GetTypeMaskAccount(_tranfunEntity.ToAccNo); 
                        }

                        // The amount row shows baht by default. AmountType is compared with the
                        // enum's GetHashCode, which for an enum is its underlying value.
                        string viewamounttypeIcon = imgPathAmount;
                        string viewamouttypeHead = MutualFundResources.Amount;
                        string viewamounttypeDesc = string.Format("{0} {1}", _tranfunEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        string feeAmount = string.Format("+{0} {1} {2}", _tranfunEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB", MutualFundResources.Feeserivce);
                        // Redeeming by units shows the unit amount in unit format. Redeeming all
                        // units shows fixed text instead of a number.
                        if (_funEntity.AmountType == TypeMutualFundRedemptionBy.UnitsAmount.GetHashCode())
                        {
                            viewamounttypeIcon = imgPathAmountUnit;
                            viewamounttypeDesc = string.Format("{0} {1}", _tranfunEntity.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit), MutualFundResources.Unit);
                            viewamouttypeHead = MutualFundResources.Redeem_Unit;
                        }
                        else if (_funEntity.AmountType == TypeMutualFundRedemptionBy.AllOfUnits.GetHashCode())
                        {
                            viewamounttypeIcon = imgPathAmountUnit;
                            viewamounttypeDesc = MutualFundResources.RedeemAllUnit;
                            viewamouttypeHead = MutualFundResources.Redeem_Unit;
                        }
                        // The unit holder number comes from the transaction's FundHolderAccNo,
                        // whereas the buy branch uses the fund's MFAccountNo.
                        string unithoder = AccountUtils.GetTypeMaskAccountNoHyphen(_tranfunEntity.FundHolderAccNo);
                        string refno = _tranfunEntity.RefNo;
                        string trandate = _tranfunEntity.TranDateTime.HasValue ? _tranfunEntity.TranDateTime.Value.ToDateTimeStringFormat() : "";

                        string[] fromDetails = { fundname };
                        string[] toDateil = { accNumber };

                        string[] amountDateil = { };

                        string[] unitDateil = { };
                        string[] refDateil = { };
                        DateTime firstEffDate;
                        if (DateTime.TryParseExact(
                            _tranfunEntity.FirstEffectiveDate,
                            "yyyyMMdd",
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out firstEffDate))
                        {
                            firstEffDate.ToDateStringFormat();
                        }
                        string[] tranDateDateil = { effectiveDateSubRecurringStr };

                        string[] columnrefundEditMF = { };

                        // The images are reversed from a buy: the fund company icon is the "from"
                        // image and the bank icon is the "to" image.
                        if (_funEntity.AssetCompany.ToUpper() == "PHA")
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/KKP.png";
                            _fromAccountImageSource = (ImageSource)toPath;
                        }
                        else
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _funEntity.AssetCompany + ".png";
                            _fromAccountImageSource = (ImageSource)toPath;
                        }

                        _AccountImageSourceDefault = MutualFundUtils.GetAssetCompImage("iconDefault");

                        string imageBankPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/Bank/" + "bank_" + _funEntity.accEntity.BankCode.GetValueOrDefault("025") + ".png";
                        _toAccountImageSource = (ImageSource)imageBankPath;


                        SYRORELConfirmView fromView = new SYRORELConfirmView(_fromAccountImageSource, MutualFundResources.Redeem_From, fundcode, fromDetails, 0, 0, false, null, false, 3, null, 30, 30, false, _AccountImageSourceDefault);
                        SYRORELConfirmView toView = new SYRORELConfirmView(_toAccountImageSource, MutualFundResources.Redeem_To, accNo, toDateil);
                        SYRORELConfirmView viewamounttype = null;
                        // In edit mode the amount row is built without the detail-array argument.
                        if (_isEditRSPMutualFund)
                        {
                            viewamounttype = new SYRORELConfirmView(ImageSource.FromResource(viewamounttypeIcon), viewamouttypeHead, viewamounttypeDesc);
                        }
                        else
                        {
                            viewamounttype = new SYRORELConfirmView(ImageSource.FromResource(viewamounttypeIcon), viewamouttypeHead, viewamounttypeDesc, amountDateil);
                        }

                        SYRORELConfirmView viewunit = null;
                        viewunit = new SYRORELConfirmView(ImageSource.FromResource(imgPathUnit), MutualFundResources.lblMFAcc, unithoder, unitDateil);

                        SYRORELConfirmView viewrefno = new SYRORELConfirmView(ImageSource.FromResource(imgPathRef), MutualFundResources.Refno, refno, refDateil);
                        SYRORELConfirmView viewtranDate = new SYRORELConfirmView(ImageSource.FromResource(imgPathDate), MutualFundResources.TransactionDate, trandate, columnrefundEditMF);
                        // Unlike the buy branch, this branch builds and adds its rows on the
                        // current thread.
                        SYRORELConfirmArrow viewarrow = new SYRORELConfirmArrow(fromView, toView);

                        stDetail.Children.Add(viewarrow);
                        stDetail.Children.Add(viewamounttype);
                        stDetail.Children.Add(viewunit);
                        stDetail.Children.Add(viewrefno);
                        stDetail.Children.Add(viewtranDate);

                        if (this._isRSPTransaction)
                        {
                            stDetail.Children.Add(confirmViewSchedule);
                        }
                    }
                    else if (_funEntity.tranType == TransactionType.SwitchFund && _funEntity.mutualFundInfoEntityTo != null)
                    {
                        string fromfundname = PrinoMex.Current.Language.ToUpper() == "TH" ? _funEntity.FundNameTH.GetValueOrDefault(_funEntity.FundNameEN.GetValueOrDefault("")) : _funEntity.FundNameEN.GetValueOrDefault(_funEntity.FundNameTH.GetValueOrDefault(""));
                        string fromfundcode = _funEntity.FundCode;

                        // The target fund name follows the same language and fallback rule as the
                        // source fund name.
                        string tofundname = PrinoMex.Current.Language.ToUpper() == "TH" ? _funEntity.mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault(_funEntity.mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault("")) : _funEntity.mutualFundInfoEntityTo.FundNameEN.GetValueOrDefault(_funEntity.mutualFundInfoEntityTo.FundNameTH.GetValueOrDefault(""));
                        string tofundcode = _funEntity.mutualFundInfoEntityTo.FundCode;

                        string viewamounttypeIcon = imgPathAmount;
                        string viewamouttypeHead = MutualFundResources.Amount;
                        string viewamounttypeDesc = string.Format("{0} {1}", _tranfunEntity.Amount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB");
                        string feeAmount = string.Format("+{0} {1} {2}", _tranfunEntity.TransferFee.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB", MutualFundResources.Feeserivce);
                        // Same unit rules as a sell, with switch labels. Switching all units shows
                        // fixed text.
                        if (_funEntity.AmountType == TypeMutualFundRedemptionBy.UnitsAmount.GetHashCode())
                        {
                            viewamounttypeIcon = imgPathAmountUnit;
                            viewamounttypeDesc = string.Format("{0} {1}", _tranfunEntity.UnitAmount.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit), MutualFundResources.Unit);
                            viewamouttypeHead = MutualFundResources.Switch_Units;
                        }
                        else if (_funEntity.AmountType == TypeMutualFundRedemptionBy.AllOfUnits.GetHashCode())
                        {
                            viewamounttypeIcon = imgPathAmountUnit;
                            viewamounttypeDesc = MutualFundResources.SwitchAllUnit;
                            viewamouttypeHead = MutualFundResources.Switch_Units;
                        }
                        string unithoder = AccountUtils.GetTypeMaskAccountNoHyphen(_tranfunEntity.FundHolderAccNo);
                        string refno = _tranfunEntity.RefNo;
                        string trandate = _tranfunEntity.TranDateTime.HasValue ? _tranfunEntity.TranDateTime.Value.ToDateTimeStringFormat() : "";
                        string[] fromDetails = { fromfundname };
                        string[] toDateil = { tofundname };

                        string[] amountDateil = { };
                        string[] tranfeePerDetails = { };

                        string[] refDateil = { };

                        // Each of these is a label/value pair, shown with the source fund view. A
                        // missing value shows as 0.
                        string[] unitBalanceDateil = { MutualFundResources.UnitBalance, string.Format("{0}", _tranfunEntity.UnitBAL.GetValueOrDefault(0).ToString(MutualFundExtension.fomatUnit)) };
                        string[] portfolioValueDateil = { MutualFundResources.PortfolioValue, string.Format("{0} {1}", _tranfunEntity.PortfolioVal.GetValueOrDefault(0).ToString(MutualFundExtension.fomatAmount), "THB") };

                        DateTime firstEffDate;
                        if (DateTime.TryParseExact(
                            _tranfunEntity.FirstEffectiveDate,
                            "yyyyMMdd",
                            CultureInfo.InvariantCulture,
                            DateTimeStyles.None,
                            out firstEffDate))
                        {
                            firstEffDate.ToDateStringFormat();
                        }
                        string[] tranDateDateil = { effectiveDateSubRecurringStr };

                        string[] columnrefundEditMF = { };

                        // Both fund icons follow the same "PHA" rule, applied on their own to the
                        // source company and the target company.
                        if (_funEntity.AssetCompany.ToUpper() == "PHA")
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/KKP.png";
                            _fromAccountImageSource = (ImageSource)toPath;
                        }
                        else
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + _funEntity.AssetCompany + ".png";
                            _fromAccountImageSource = (ImageSource)toPath;
                        }

                        _AccountImageSourceDefault = MutualFundUtils.GetAssetCompImage("iconDefault");

                        MutualFundInfoEntity toMutualFundInfoEntity = _funEntity.mutualFundInfoEntityTo;
                        if (toMutualFundInfoEntity.AssetCompany.ToUpper() == "PHA")
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/KKP.png";
                            _toAccountImageSource = (ImageSource)toPath;
                        }
                        else
                        {
                            string toPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath + ServerResources.ServiceMFAssetIcon + "/" + toMutualFundInfoEntity.AssetCompany + ".png";
                            _toAccountImageSource = (ImageSource)toPath;
                        }


                        // The from and to views are added as two separate rows, not wrapped in a
                        // SYRORELConfirmArrow as in the buy and sell branches.
                        SYRORELConfirmView fromView = new SYRORELConfirmView(_fromAccountImageSource, MutualFundResources.Switch_From, fromfundcode, fromDetails, unitBalanceDateil, portfolioValueDateil, 0, true, _AccountImageSourceDefault);
                        SYRORELConfirmView toView = new SYRORELConfirmView(_toAccountImageSource, MutualFundResources.Switch_To, tofundcode, toDateil, 15, 0, false, null, false, 3, null, 30, 30, false, _AccountImageSourceDefault);
                        SYRORELConfirmView viewamounttype = null;

                        if (_isEditRSPMutualFund)
                        {
                            viewamounttype = new SYRORELConfirmView(ImageSource.FromResource(viewamounttypeIcon), viewamouttypeHead, viewamounttypeDesc);
                        }
                        else
                        {
                            viewamounttype = new SYRORELConfirmView(ImageSource.FromResource(viewamounttypeIcon), viewamouttypeHead, viewamounttypeDesc, amountDateil);
                        }

                        SYRORELConfirmView viewunit = null;
                        // The unit holder row gets an empty detail array.
                        viewunit = new SYRORELConfirmView(ImageSource.FromResource(imgPathUnit), MutualFundResources.lblMFAcc, unithoder, tranfeePerDetails);

                        SYRORELConfirmView viewrefno = new SYRORELConfirmView(ImageSource.FromResource(imgPathRef), MutualFundResources.Refno, refno, refDateil);
                        SYRORELConfirmView viewtranDate = new SYRORELConfirmView(ImageSource.FromResource(imgPathDate), MutualFundResources.TransactionDate, trandate, columnrefundEditMF);

                        // The order of the rows is: source fund, target fund, amount or units,
                        // unit holder, reference, date, then the schedule for RSP.
                        stDetail.Children.Add(fromView);
                        stDetail.Children.Add(toView);
                        stDetail.Children.Add(viewamounttype);
                        stDetail.Children.Add(viewunit);
                        stDetail.Children.Add(viewrefno);
                        stDetail.Children.Add(viewtranDate);

                        if (this._isRSPTransaction)
                        {
                            stDetail.Children.Add(confirmViewSchedule);
                        }
                    }

                }

            }
            catch (NullReferenceException)
            {
            }
            catch (Exception)
            {
            }

        }
    }
}
