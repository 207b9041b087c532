/*
 * Builds a read-only confirmation summary for a bill payment or top-up, then starts the payment
 * when the user confirms. The constructor reads the transaction, the source account and a biller
 * object whose runtime type (favourite biller or plain biller) decides where the payee name, logo,
 * reference labels and up to five special fields come from. It then appends rows to MainLayout
 * once, in an order that differs for EasyPass transactions. ConfirmButton_Clicked reads the fields
 * and images the constructor stored. For credit-card source accounts it stores info and opens a
 * payment-detail page. For other accounts it sends the confirm request and then executes the
 * payment at once or hands MyOTPCallback to an OTP or PIN page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.ViewModels;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using Xamarin.Forms.Internals;
using BrasaRex.Views.TA;
using BrasaRex.Resources;

namespace BrasaRex.Views.Transfer
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PaymentConfirmPage : ContentPage
	{
        /// <summary>
        /// Shared by the constructor and the confirm handler; its ResponseConfirm1 to
        /// ResponseConfirm5 values fill the special-field rows, and its TransactionType picks the
        /// analytics event and the payment executor.
        /// </summary>
        private TransactionEntity _transaction;
        /// <summary>
        /// Set when b is a BillerEntity, or a favourite whose BillerInfo is non-null. Otherwise it
        /// stays null, reference values are shown without selection-list mapping, and null is
        /// passed on to the payment calls.
        /// </summary>
        private BillerEntity _biller;
        private bool _isFavorite;
        /// <summary>
        /// Not read on this page; it is passed unchanged to ConfirmBillPayment.
        /// </summary>
        private bool? _consentEDonation;
        private AccountEntity _fromAccount;

        /// <summary>
        /// The payee image shown in the summary. It goes to the OTP callback and the
        /// travel-insurance executor, but not to the direct bill-payment call.
        /// </summary>
        private ImageSource displayToAccountImages;
        private ImageSource displayToAccountImage;
        /// <summary>
        /// Set only when a favourite's logo path was processed without an exception (including the
        /// bundled fallback), or when a credit-card image was built. It stays null in the other
        /// image branches, and this is the image ExecuteBillPayment receives on the no-OTP path.
        /// </summary>
        private ImageSource displayToAccountImageForResult;
        /// <summary>
        /// Built from the source account in the constructor and reused in the from-row, the OTP
        /// callback and both payment executors.
        /// </summary>
        private ImageSource displayFromAccountImage;

        /// <summary>
        /// b is expected to be a CustFavBillerEntity or a BillerEntity. With any other type the
        /// payee name, image and references stay null, and only the account, amount and common rows
        /// are filled.
        /// </summary>
        public PaymentConfirmPage (TransactionEntity transaction, AccountEntity fromAccount, object b, bool isFavorite, bool? consentEDonation = null)
		{
			InitializeComponent ();

            _transaction = transaction;
            _isFavorite = isFavorite;
            _consentEDonation = consentEDonation;
            _fromAccount = fromAccount;


			// Hides the navigation bar for this page.
			NavigationPage.SetHasNavigationBar(this, false);

            // Parse đối tượng b
            string toAccountName = null;
            ImageSource toAccountImageSource = null;
            string extraReference1 = null;
            string extraReference2 = null;
            string extraReference3 = null;
            string toReference1 = null;
            string toReference2 = null;
            string toReference3 = null;


            // Label/data pairs for the biller-defined special fields. A row is added later only
            // when its label ends up non-empty. The data defaults to an empty string but can be
            // replaced by a null response.
            string specialField1LabelResult = "";
            string specialField2LabelResult = "";
            string specialField3LabelResult = "";
            string specialField4LabelResult = "";
            string specialField5LabelResult = "";

            string specialField1DataResult = "";
            string specialField2DataResult = "";
            string specialField3DataResult = "";
            string specialField4DataResult = "";
            string specialField5DataResult = "";

            // Favourite-biller path: the logo, nickname and saved references come from the
            // favourite, and labels come from its BillerInfo.
            if (b is CustFavBillerEntity)
            {
                // Read toAccountImageSource
                var favoriteBiller = b as CustFavBillerEntity;
                BillerEntity billerEntity = favoriteBiller.BillerInfo;

                // With no logo path the bundled default biller image is used, and
                // displayToAccountImageForResult stays null.
                if (!ExtentionStaticClass.IsNullOrEmpty(favoriteBiller.SYRORELLogoPath))
                {
                    try
                    {
                        var Connection = PrinoMex.Current.Connection;
                        string uri = favoriteBiller.SYRORELLogoPath;
                        // A path that starts with "~" is relative to the service. The tilde is
                        // dropped and the server URL plus service path is prefixed, so
                        // "~/logo.png" becomes ServerUrl + ServicePath + "/logo.png". Other paths
                        // are used as given.
                        if (uri.StartsWith("~", StringComparison.Ordinal))
                        {
                            uri = Connection.ServerUrl + Connection.ServicePath + uri.Substring(1);;
                        }
                        // If the helper returns null, the bundled default is used. Either way the
                        // same source is kept for the result screen.
                        toAccountImageSource = ImageUtils.GetImageResourceFromUrl(uri) ?? ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                        displayToAccountImageForResult = toAccountImageSource;
                    }
                    catch (Exception)
                    {
                        // Any exception while building the URL or loading the image falls back to
                        // the default. In that case the result-screen image is left null.
                        toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                    }
                }
                else
                {
                    toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                }

                // Read toAccountName
                if (!string.IsNullOrEmpty(favoriteBiller.BillerNickName))
                {
                    toAccountName = favoriteBiller.BillerNickName;
                }
                else
                {
                    if (PrinoMex.Current.Language == "th")
                    {
                        toAccountName = favoriteBiller.BillerNameTH;
                    }
                    else
                    {
                        toAccountName = favoriteBiller.BillerNameEN;
                    }

                    if ((PrinoMex.Current.Language == "th") && (!transaction.ToAccNameTH.IsNullOrEmpty()))
                        toAccountName = transaction.ToAccNameTH;
                    else if ((PrinoMex.Current.Language == "en") && (!transaction.ToAccNameEN.IsNullOrEmpty()))
                        toAccountName = transaction.ToAccNameEN;
                }

                // Read toReference1 & Label
                toReference1 = favoriteBiller.Ref1;
                toReference2 = favoriteBiller.Ref2;
                toReference3 = favoriteBiller.Ref3;

                // When BillerInfo is null, the reference labels stay null, so no reference or
                // special-field rows appear in the non-EasyPass layout.
                if (billerEntity != null)
                {
                    // Bill Payment
                    billerEntity.Ref1 = toReference1;
                    billerEntity.Ref2 = toReference2;
                    billerEntity.Ref3 = toReference3;
                    _biller = billerEntity;
                    // Reference labels in Thai for "th"; English for every other language.
                    if (PrinoMex.Current.Language == "th")
                    {
                        extraReference1 = billerEntity.Ref1Thai;
                        extraReference2 = billerEntity.Ref2Thai;
                        extraReference3 = billerEntity.Ref3Thai;
                    }
                    else
                    {
                        extraReference1 = billerEntity.Ref1Eng;
                        extraReference2 = billerEntity.Ref2Eng;
                        extraReference3 = billerEntity.Ref3Eng;
                    }

                    // A special field is shown only when both its Thai and English labels are
                    // non-empty. The label follows the current language, and the data is the
                    // matching server response.
                    if (!string.IsNullOrEmpty(billerEntity.SpFLDConfirmTH1) && !string.IsNullOrEmpty(billerEntity.SpFLDConfirmEN1))
                    {
                        specialField1LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH1 : billerEntity.SpFLDConfirmEN1;
                        specialField1DataResult = _transaction.ResponseConfirm1;

                        // เติมเงิน AirPay
                        if (_transaction.TransactionType == TransactionType.TopupeWallet)
                        {
                            // For wallet top-ups a response with "|" is split, with the English
                            // text before it and the Thai text after it. For "A|B", English shows
                            // A and Thai shows B. A non-empty response without "|" is kept whole,
                            // and an empty one falls back to Ref3 for Thai or Ref2 for other
                            // languages.
                            if (!string.IsNullOrEmpty(_transaction.ResponseConfirm1))
                            {
                                if (_transaction.ResponseConfirm1.Contains("|"))
                                {
                                    var data = _transaction.ResponseConfirm1.Split('|');

                                    var resultTH = "";
                                    var resultEN = "";

                                    // Splitting a string that contains '|' always yields at least
                                    // two parts, so both checks pass. Any parts after the second
                                    // are ignored.
                                    if (data.Length > 0)
                                    {
                                        resultEN = data[0];
                                    }
                                    if (data.Length > 1)
                                    {
                                        resultTH = data[1];
                                    }
                                    specialField1DataResult = PrinoMex.Current.Language == "th" ? resultTH : resultEN;
                                }
                            }
                            else
                            {
                                specialField1DataResult = PrinoMex.Current.Language == "th" ? _transaction.Ref3 : _transaction.Ref2;
                            }
                        }
                    }
                    // Field 2 uses the same both-labels rule and shows ResponseConfirm2 without
                    // transformation.
                    if (!string.IsNullOrEmpty(billerEntity.SpFLDConfirmTH2) && !string.IsNullOrEmpty(billerEntity.SpFLDConfirmEN2))
                    {
                        specialField2LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH2 : billerEntity.SpFLDConfirmEN2;
                        specialField2DataResult = _transaction.ResponseConfirm2;
                    }

                    // In EasyPass mode this branch leaves field 3 empty and sets field 4 without
                    // the both-labels check. A null or empty label still hides the row when rows
                    // are built.
                    if (transaction.IsEasyPass == true)
                    {
                        specialField4LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH4 : billerEntity.SpFLDConfirmEN3;
                        // ResponseConfirm3 is used unless it is empty or made only of dashes and
                        // whitespace, and then ResponseConfirm4 is used. A null
                        // ResponseConfirm3 counts as empty.
                        specialField4DataResult = !string.IsNullOrWhiteSpace((transaction.ResponseConfirm3 ?? "").Replace("-", "")) ? transaction.ResponseConfirm3 : transaction.ResponseConfirm4;
                    }
                    else
                    {
                        // Outside EasyPass, fields 3 and 4 each need both labels and show their
                        // raw responses.
                        if (!string.IsNullOrEmpty(billerEntity.SpFLDConfirmTH3) && !string.IsNullOrEmpty(billerEntity.SpFLDConfirmEN3))
                        {
                            specialField3LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH3 : billerEntity.SpFLDConfirmEN3;
                            specialField3DataResult = _transaction.ResponseConfirm3;
                        }

                        if (!string.IsNullOrEmpty(billerEntity.SpFLDConfirmTH4) && !string.IsNullOrEmpty(billerEntity.SpFLDConfirmEN4))
                        {
                            specialField4LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH4 : billerEntity.SpFLDConfirmEN4;
                            specialField4DataResult = _transaction.ResponseConfirm4;
                        }
                    }

                    // Field 5 is handled the same way in both modes.
                    if (!string.IsNullOrEmpty(billerEntity.SpFLDConfirmTH5) && !string.IsNullOrEmpty(billerEntity.SpFLDConfirmEN5))
                    {
                        specialField5LabelResult = PrinoMex.Current.Language == "th" ? billerEntity.SpFLDConfirmTH5 : billerEntity.SpFLDConfirmEN5;
                        specialField5DataResult = _transaction.ResponseConfirm5;
                    }
                }
            }
            else if (b is BillerEntity)
            {   // Top up
                // Plain-biller path: the name, logo choice, references and labels all come from
                // the biller itself.
                var biller = b as BillerEntity;
                _biller = biller;

                // Read toAccountName
                if (biller.UseImageCreditCard == true && !biller.Ref1.IsNullOrEmptyOrWhiteSpace())
                {
                    
                    var imgLogo = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = biller.Ref1 }, true);
                    toAccountImageSource = AccountUtils.GetCircleAccountCreditCardImage(new AccountEntity { AccNo = biller.Ref1 });

                    displayToAccountImageForResult = toAccountImageSource;
                }
                else
                {
                    // Otherwise a bundled image is used (a separate one for travel insurance), and
                    // the result-screen image stays null.
                    if (transaction.TransactionType == TransactionType.ApplyTravelInsurance)
                    {
                        toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.TA.default_TA_Bill.png");
                    }
                    else
                    {
                        toAccountImageSource = ImageSource.FromResource("BrasaRex.Images.Transfer.result_biller_default.png");
                    }
                }

                // Billers with a TaxId show only the transaction's localized payee name, even when
                // that name is null or empty. The biller's own name and nickname are not
                // consulted.
                if (!string.IsNullOrEmpty(biller.TaxId))
                {
                    // pea , oneTouch , all ทัวร์ , officeDepot , mea
                    if (PrinoMex.Current.Language == "th")
                    {
                        toAccountName = transaction.ToAccNameTH;
                    }
                    else
                    {
                        toAccountName = transaction.ToAccNameEN;
                    }
                }
                else
                {
                    // Without a TaxId the same order as the favourite path applies: nickname, then
                    // the biller name in the current language, then a non-empty transaction name
                    // overrides it.
                    if (!string.IsNullOrEmpty(biller.BillerNickName))
                    {
                        toAccountName = biller.BillerNickName;
                    }
                    else if (PrinoMex.Current.Language == "th")
                    {
                        toAccountName = biller.NameTH;
                    }
                    else
                    {
                        toAccountName = biller.NameEN;
                    }

                    if ((PrinoMex.Current.Language == "th") && (!transaction.ToAccNameTH.IsNullOrEmpty()))
                        toAccountName = transaction.ToAccNameTH;
                    else if ((PrinoMex.Current.Language == "en") && (!transaction.ToAccNameEN.IsNullOrEmpty()))
                        toAccountName = transaction.ToAccNameEN;
                }

                // Read toReference1 & Label
                toReference1 = biller.Ref1;
                toReference2 = biller.Ref2;
                toReference3 = biller.Ref3;

                // Tranfer to MEA
                if (_transaction.IsMEA == true)
                {
                    // For MEA only the first nine characters of Ref1 are displayed, so Ref1 must
                    // have at least nine characters here. biller.Ref1 itself is left unchanged.
                    toReference1 = biller.Ref1.Substring(0, 9);
                }

                if (PrinoMex.Current.Language == "th")
                {
                    extraReference1 = biller.Ref1Thai;
                    extraReference2 = biller.Ref2Thai;
                    extraReference3 = biller.Ref3Thai;
                }
                else
                {
                    extraReference1 = biller.Ref1Eng;
                    extraReference2 = biller.Ref2Eng;
                    extraReference3 = biller.Ref3Eng;
                }

                // Field 1 follows the same rules as the favourite path, including the "|" split
                // for wallet top-ups.
                if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH1) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN1))
                {
                    specialField1LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH1 : biller.SpFLDConfirmEN1;
                    specialField1DataResult = _transaction.ResponseConfirm1;

                    // เติมเงิน AirPay
                    if (_transaction.TransactionType == TransactionType.TopupeWallet)
                    {
                        if (!string.IsNullOrEmpty(_transaction.ResponseConfirm1))
                        {
                            if (_transaction.ResponseConfirm1.Contains("|"))
                            {
                                var data = _transaction.ResponseConfirm1.Split('|');

                                var resultTH = "";
                                var resultEN = "";

                                if (data.Length > 0)
                                {
                                    resultEN = data[0];
                                }
                                if (data.Length > 1)
                                {
                                    resultTH = data[1];
                                }
                                specialField1DataResult = PrinoMex.Current.Language == "th" ? resultTH : resultEN;
                            }
                        }
                        else
                        {
                            specialField1DataResult = PrinoMex.Current.Language == "th" ? _transaction.Ref3 : _transaction.Ref2;
                        }
                    }
                }
                // EasyPass for a plain biller: any empty response is shown as "-". Which row
                // carries ResponseConfirm4 depends on language. English fills row 3 with the EN3
                // label, and any other language fills row 4 with the TH4 label, so only one of
                // those two rows appears.
                if (_transaction.IsEasyPass == true)
                {   
                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH2) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN2))
                    {
                        specialField2LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH2 : biller.SpFLDConfirmEN2;
                        specialField2DataResult = string.IsNullOrEmpty(_transaction.ResponseConfirm2) ? "-" : _transaction.ResponseConfirm2;
                    }
                    if (PrinoMex.Current.Language == "en")
                    {
                        if (!string.IsNullOrEmpty(biller.SpFLDConfirmEN3))
                        {
                            specialField3LabelResult = biller.SpFLDConfirmEN3;
                            specialField3DataResult = string.IsNullOrEmpty(_transaction.ResponseConfirm4) ? "-" : _transaction.ResponseConfirm4;

                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH4))
                        {
                            specialField4LabelResult = biller.SpFLDConfirmTH4;
                            specialField4DataResult = string.IsNullOrEmpty(_transaction.ResponseConfirm4) ? "-" : _transaction.ResponseConfirm4;
                        }
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH5) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN5))
                    {
                        specialField5LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH5 : biller.SpFLDConfirmEN5;
                        specialField5DataResult = string.IsNullOrEmpty(_transaction.ResponseConfirm5) ? "-" : _transaction.ResponseConfirm5;

                    }
                }
                else
                {
                    // Outside EasyPass, fields 2 to 5 each require both labels and show the raw
                    // responses. Empty responses are not replaced by "-" here.
                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH2) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN2))
                    {
                        specialField2LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH2 : biller.SpFLDConfirmEN2;
                        specialField2DataResult = _transaction.ResponseConfirm2;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH3) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN3))
                    {
                        specialField3LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH3 : biller.SpFLDConfirmEN3;
                        specialField3DataResult = _transaction.ResponseConfirm3;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH4) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN4))
                    {
                        specialField4LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH4 : biller.SpFLDConfirmEN4;
                        specialField4DataResult = _transaction.ResponseConfirm4;
                    }

                    if (!string.IsNullOrEmpty(biller.SpFLDConfirmTH5) && !string.IsNullOrEmpty(biller.SpFLDConfirmEN5))
                    {
                        specialField5LabelResult = PrinoMex.Current.Language == "th" ? biller.SpFLDConfirmTH5 : biller.SpFLDConfirmEN5;
                        specialField5DataResult = _transaction.ResponseConfirm5;
                    }
                }
            }

            // Read fromAccountName
            string fromAccountName = null;
            // Payer name: Thai for "th", English for every other language.
            if (PrinoMex.Current.Language == "th")
            {
                fromAccountName = transaction.FrAccNameTH;
            }
            else
            {
                fromAccountName = transaction.FrAccNameEN;
            }

            // Read range
            string amountConfirm = string.Format("{0:N2}", transaction.Amount) + " THB";
            Color? amountConfirmTextColor = null;
            List<string> transferFeeConfirms = new List<string>();
            // A fee of zero still produces a fee line. Only a fee above zero turns the amount text
            // to the strawberry colour. For example, a fee of 25 gives "+" followed by the pattern
            // with {amount} replaced by "25.00" and {currency} by the THB resource.
            if (transaction.TransferFee != null)
            {
                transferFeeConfirms.Add("+" + TransferResources.confirm_service_fee_pattern.Replace("{amount}", string.Format("{0:N2}", transaction.TransferFee)).Replace("{currency}", TransferResources.transfer_thb));
                if (transaction.TransferFee > 0)
                {
                    amountConfirmTextColor = (Color)Application.Current.Resources["StrawberryColor"];
                }
            }

            // DateTime
            var transactionDateTime = "-";
            // "-" is shown when the transaction has no date and time.
            if (transaction.TranDateTime != null)
            {
                transactionDateTime = transaction.TranDateTime.Value.ToDateTimeStringFormat(true);
            }

            // Schedule
            string scheduleConfirm;
            // None and Now leave the schedule null, so no schedule row is added. A one-time
            // schedule shows its label plus the start date.
            if ((transaction.RecurringType == RecurringType.None) || (transaction.RecurringType == RecurringType.Now))
            {
                scheduleConfirm = null; ;
            }
            else if (transaction.RecurringType == RecurringType.OneTimeSchedule)
            {
                scheduleConfirm = TransferResources.schedule_recurring_one_time;
                if (transaction.StartDate != null)
                {
                    scheduleConfirm += ", " + transaction.StartDate.Value.ToDateStringFormat();
                }
            }
            else
            {
                // Recurring types show their label, with the enum name for any unlisted type. The
                // start date follows, then " - " and the end date. An end date without a start
                // date is not shown.
                if (transaction.RecurringType == RecurringType.Daily)
                {
                    scheduleConfirm = TransferResources.schedule_recurring_daily;
                }
                else if (transaction.RecurringType == RecurringType.Weekly)
                {
                    scheduleConfirm = TransferResources.schedule_recurring_weekly;
                }
                else if (transaction.RecurringType == RecurringType.Monthly)
                {
                    scheduleConfirm = TransferResources.schedule_recurring_monthly;
                }
                else
                {
                    scheduleConfirm = transaction.RecurringType.ToString();
                }

                if (transaction.StartDate != null)
                {
                    scheduleConfirm += ", " + transaction.StartDate.Value.ToDateStringFormat();
                    if (transaction.EndDate != null)
                    {
                        scheduleConfirm += " - " + transaction.EndDate.Value.ToDateStringFormat();
                    }
                }
            }

            // images
            displayFromAccountImage = AccountUtils.GetCircleAccountImage(fromAccount);
            displayToAccountImages = toAccountImageSource;

            // A source account number containing a hyphen is shown as given; otherwise it goes
            // through GetTypeMaskAccount. FrAccNo must be non-null here.
            var customField = (PrinoMex.Current.IsListV2 && transaction.FrAccNo.Contains("-")) ? 
                new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, fromAccountName, new[] { transaction.FrAccNo }, 0)
                : (transaction.FrAccNo.Contains("-") ? new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, fromAccountName, new[] { transaction.FrAccNo }, 0) : 
                new SYRORELConfirmView(displayFromAccountImage, TransferResources.confirm_label_from, fromAccountName, new string[] {
                AccountUtils.GetTypeMaskAccount(transaction.FrAccNo)}, 0));

            var ToAccNoMask = "";
            // Wallet top-ups show no payee number. Other types use the display form when IsMaskV2
            // is set or CheckShowToListV2 accepts the type, and the type mask otherwise.
            if (PrinoMex.Current.IsMaskV2 || CheckShowToListV2(transaction.TransactionType))
                ToAccNoMask = (transaction.TransactionType == TransactionType.TopupeWallet ? "" : AccountUtils.GetDisplayAccountNo(transaction.ToAccNo));
            else
                ToAccNoMask = (transaction.TransactionType == TransactionType.TopupeWallet ? "" : AccountUtils.GetTypeMaskAccount(transaction.ToAccNo));

            // For travel insurance the number slot shows the plan name from TADetailModel.Current,
            // and the name becomes the insurance resource text. These override everything computed
            // above.
            ToAccNoMask = (transaction.TransactionType == TransactionType.ApplyTravelInsurance) ? TADetailModel.Current.Planname : ToAccNoMask;
            toAccountName = (transaction.TransactionType == TransactionType.ApplyTravelInsurance) ? TAResources.Insurance : toAccountName;
            var customField2 = new SYRORELConfirmView(toAccountImageSource, TransferResources.confirm_label_to, toAccountName, new string[] { ToAccNoMask }, 0);

            // The from and to views are combined into one arrow row, which is always the first row
            // added.
            MainLayout.Children.Add(new SYRORELConfirmArrow(customField, customField2));

            // EasyPass order: amount, special fields 2, 3 and 4, reference 1, then special fields
            // 1 and 5. Only fields 3 and 4 get an icon.
            if (_transaction.IsEasyPass == true)
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.confirm_label_amount, amountConfirm, transferFeeConfirms.ToArray(), detailTextColor: amountConfirmTextColor));
                CreateSYRORELConfirmViewSpecialField(null, specialField2LabelResult, specialField2DataResult);
                CreateSYRORELConfirmViewSpecialField(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), specialField3LabelResult, specialField3DataResult);
                CreateSYRORELConfirmViewSpecialField(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), specialField4LabelResult, specialField4DataResult);
                // Here reference 1 is shown when its value is non-empty, whatever the label. The
                // non-EasyPass layout instead requires a non-empty label.
                CreateSYRORELConfirmViewReference(null, extraReference1, toReference1, transaction);
                CreateSYRORELConfirmViewSpecialField(null, specialField1LabelResult, specialField1DataResult);
                CreateSYRORELConfirmViewSpecialField(null, specialField5LabelResult, specialField5DataResult);
            }
            else
            {
                // Non-EasyPass order: references 1 to 3, special fields 1 to 5, then the amount
                // last. No reference rows appear for travel insurance. When a biller is known,
                // each reference value is mapped through its selection list for display.
                if (!string.IsNullOrEmpty(extraReference1) && _transaction.TransactionType != TransactionType.ApplyTravelInsurance)
                {
                    if (_biller != null)
                    {
                        toReference1 = AccountUtils.GetDisplayRefValue(_biller.Ref1SelectionList, toReference1);
                    }
                    MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confref.png"), extraReference1, toReference1));
                }
                // For EDonation transactions the normal Ref2 row is skipped and the next branch
                // may show the transaction's own Ref2 instead.
                if (!string.IsNullOrEmpty(extraReference2) && _transaction.EDonation != true && _transaction.TransactionType != TransactionType.ApplyTravelInsurance)
                {
                    if (_biller != null)
                    {
                        toReference2 = AccountUtils.GetDisplayRefValue(_biller.Ref2SelectionList, toReference2);
                    }
                    MainLayout.Children.Add(new SYRORELConfirmView(null, extraReference2, toReference2));
                }
                else if (_transaction.EDonation == true && !_transaction.Ref2.IsNullOrEmpty() && _transaction.Ref2 != "0" && _transaction.TransactionType != TransactionType.ApplyTravelInsurance)
                {
                    string extraReference2Display = extraReference2;
                    if (extraReference2.IsNullOrEmpty())
                    {
                        extraReference2Display = TransferResources.scantopay_ref2;
                    }
                    MainLayout.Children.Add(new SYRORELConfirmView(null, extraReference2Display, _transaction.Ref2));
                }

                if (!string.IsNullOrEmpty(extraReference3) && _transaction.TransactionType != TransactionType.ApplyTravelInsurance)
                {
                    if (_biller != null)
                    {
                        toReference3 = AccountUtils.GetDisplayRefValue(_biller.Ref3SelectionList, toReference3);
                    }
                    MainLayout.Children.Add(new SYRORELConfirmView(null, extraReference3, toReference3));
                }

                // Each special-field row appears only when its label was filled earlier. The data
                // may still be empty or null.
                if (!string.IsNullOrEmpty(specialField1LabelResult))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(null, specialField1LabelResult, specialField1DataResult));
                }

                if (!string.IsNullOrEmpty(specialField2LabelResult))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(null, specialField2LabelResult, specialField2DataResult));
                }

                if (!string.IsNullOrEmpty(specialField3LabelResult))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(null, specialField3LabelResult, specialField3DataResult));
                }

                if (!string.IsNullOrEmpty(specialField4LabelResult))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(null, specialField4LabelResult, specialField4DataResult));
                }

                if (!string.IsNullOrEmpty(specialField5LabelResult))
                {
                    MainLayout.Children.Add(new SYRORELConfirmView(null, specialField5LabelResult, specialField5DataResult));
                }

                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confamount.png"), TransferResources.confirm_label_amount, amountConfirm, transferFeeConfirms.ToArray(), detailTextColor: amountConfirmTextColor));
            }

            // All
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confrefno.png"), TransferResources.confirm_label_refno, transaction.RefNo));
            MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_confdate.png"), TransferResources.confirm_label_transaction_date, transactionDateTime));
            if (scheduleConfirm != null)
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfSchedule.png"), TransferResources.confirm_label_schedule, scheduleConfirm));
            }
            if (!string.IsNullOrEmpty(transaction.Memo))
            {
                MainLayout.Children.Add(new SYRORELConfirmView(ImageSource.FromResource("BrasaRex.Images.Common.transfer_ConfNote.png"), TransferResources.confirm_label_note, transaction.Memo));
            }

            // Fee notes: a fee of 500 or more shows one note, a fee from 50 up to just under 500
            // shows the other, and a smaller or missing fee shows none. For example, a fee of 120
            // gets the 50 note.
            if (transaction.TransferFee != null && transaction.TransferFee >= 500)
            {
                var lbl = new Label() { Text = TransferResources.confirm_service_fee_notes_500 };
                lbl.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                lbl.TextColor = (Color)Application.Current.Resources["StrawberryColor"];
                lbl.Margin = new Thickness(20, 20);

                MainLayout.Children.Add(lbl);
            }
            else if (transaction.TransferFee != null && transaction.TransferFee >= 50)
            {
                var lbl = new Label() { Text = TransferResources.confirm_service_fee_notes_50 };
                lbl.Style = (Style)Application.Current.Resources["Style-Label-SubBody"];
                lbl.TextColor = (Color)Application.Current.Resources["StrawberryColor"];
                lbl.Margin = new Thickness(20, 20);

                MainLayout.Children.Add(lbl);
            }
        }

        /// <summary>
        /// Logs an analytics event for top-up types and bill payment; other types log nothing. The
        /// button's IsEnabled then serves as a re-entry guard, and the branches below re-enable it
        /// after navigating.
        /// </summary>
        public void ConfirmButton_Clicked(object sender, System.EventArgs e)
        {
            if (_transaction.TransactionType == TransactionType.MobileTopup ||
                _transaction.TransactionType == TransactionType.TopupeWallet ||
                _transaction.TransactionType == TransactionType.TopupDirectPay)
            {
                PrinoMex.Current.EvdemexEvent("top_up.confirm","top up","" , "Click confirm on confirmation page (top up)", DateTime.Now);
            }
            else if (_transaction.TransactionType == TransactionType.BillPayment)
            {
                PrinoMex.Current.EvdemexEvent("bill_pay.confirm", "bill pay", "", "Click confirm on confirmation page (bill pay)", DateTime.Now);
            }

            if (!this.ConfirmButton.IsEnabled)
            {
                return;
            }
            this.ConfirmButton.IsEnabled = false;

            FullWaitingSign.ShowWaitingSign(this);

            // Credit-card source accounts take the stored-info path on the main thread instead of
            // ConfirmBillPayment.
            if (_fromAccount.AccType == AccountType.CreditCard)
            {
                // false.ToString() gives "False", so Accept is "FALSE" and is passed to the
                // payment-detail view model.
                string Accept = false.ToString().ToUpper();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Stores TADetailModel.Current.TAInfo under the CheckPIN page id. Success
                    // removes the waiting sign and opens TAPaymentDetail bound to a new view
                    // model; failure opens TAErrorPage with the returned message.
                    var result = await PrinoMex.Current.Connection.KeepInfoToTemp((int)TAPage.CheckPIN, TADetailModel.Current.TAInfo, "");

                    if (result.Result)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        var viewModel = new TAPaymentDetailViewModel(_fromAccount, _transaction, _biller, Accept);
                        await NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.TA.TAPaymentDetail { BindingContext = viewModel});
                    }
                    else
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new BrasaRex.Views.TA.TAErrorPage(result.ErrorMessage, false));
                    }
                    this.ConfirmButton.IsEnabled = true;
                });
            }
            else
            {
                // Other accounts send the confirm request on a background task. The waiting sign
                // is removed as soon as the response arrives, and UI work is marshalled back to
                // the main thread.
                Task.Run(async () =>
                {
                    var response = await PrinoMex.Current.Connection.ConfirmBillPayment(_consentEDonation);
                    FullWaitingSign.RemoveWaitingSign(this);

                    // An error response shows the error dialog and ends the flow without
                    // navigating.
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, response);
                        });
                    }
                    else
                    {
                        // Built before the flow choice, but used only when an OTP or PIN page is
                        // shown.
                        var flow = new MyOTPCallback(_transaction, _biller, _isFavorite, displayFromAccountImage, displayToAccountImages);

                        // A ConfirmFlow of -1 executes the payment at once with an empty OTP
                        // password and no OTP page. Bill payments receive the result-screen image,
                        // while travel insurance receives the summary image.
                        if (response.ConfirmFlow == -1)
                        {
                            if (_transaction.TransactionType == TransactionType.ApplyTravelInsurance)
                            {
                                await TransactionUtil.ExecuteTAPayment(this, response.OTPRef, "", _biller, _transaction, _isFavorite, displayFromAccountImage, displayToAccountImages);
                            }
                            else
                            {
                                await TransactionUtil.ExecuteBillPayment(this, response.OTPRef, "", _biller, _transaction, _isFavorite, displayFromAccountImage, displayToAccountImageForResult);
                            }
                        } else
                        {
                            // Any other ConfirmFlow opens the OTP page. A value of 1 switches to
                            // the PIN flow with the PIN title, and every other value uses the
                            // normal OTP flow and header.
                            var titleHeader = StringResources.OTPPage_header_page;
                            var flowOTP = SyrorelOTPBox.OTPFlow.Normal;

                            if (response.ConfirmFlow == 1)
                            {
                                flowOTP = SyrorelOTPBox.OTPFlow.PIN;
                                titleHeader = StringResources.OTPBox_Pin;
                            }
                            var otpPage = new ConfirmOTPNewPage(StringResources.button_back, titleHeader, response.OTPRef, flow, flowOTP);
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushPageWithTabBar(this, otpPage);
                                // Re-enabled only after the OTP page has been pushed.
                                this.ConfirmButton.IsEnabled = true;
                            });
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Returns true for the listed transfer, top-up and bill types. Other types pass when
        /// IsMaskV2 is set, when AccountUtils treats the type as PromptPay, or when it is
        /// ScanToPay.
        /// </summary>
        private bool CheckShowToListV2(TransactionType type)
        {
            switch (type)
            {
                case TransactionType.TransferOwner:
                case TransactionType.MobileTopup:
                case TransactionType.MobileTopupPackage:
                case TransactionType.TransferFenlarex3rd:
                case TransactionType.BillPayment:
                case TransactionType.TransferORFT3rd:
                    return true;
                default:
                    {
                        return (PrinoMex.Current.IsMaskV2 || AccountUtils.CheckIsPromptpay(type) || type == TransactionType.ScanToPay);
                    }
            }
        }

        /// <summary>
        /// Adds a row only when the label is non-empty. The data shown may be empty or null.
        /// </summary>
        private void CreateSYRORELConfirmViewSpecialField(ImageSource imageSource, string specialField, string responseField)
        {
            if (!string.IsNullOrEmpty(specialField))
            {
                MainLayout.Children.Add(new SYRORELConfirmView(imageSource, specialField, responseField));
            }
        }

        /// <summary>
        /// Adds a row only when the reference value is non-empty and the transaction is not travel
        /// insurance. The value is always mapped through Ref1SelectionList, which matches its
        /// single caller passing reference 1.
        /// </summary>
        private void CreateSYRORELConfirmViewReference(ImageSource imageSource, string refLabel, string reference, TransactionEntity transaction)
        {
            if (!string.IsNullOrEmpty(reference) && transaction.TransactionType != TransactionType.ApplyTravelInsurance)
            {
                if (_biller != null)
                {
                    reference = AccountUtils.GetDisplayRefValue(_biller.Ref1SelectionList, reference);
                }
                MainLayout.Children.Add(new SYRORELConfirmView(imageSource, refLabel, reference));
            }
        }

        /// <summary>
        /// Carries the transaction, biller, favourite flag and both images to the OTP page, so the
        /// payment can be executed once the user enters the code.
        /// </summary>
        class MyOTPCallback : ConfirmOTPCallbackNew
        {
            private TransactionEntity _transaction;
            private BillerEntity _biller;
            private bool _isFavorite;

            private ImageSource _fromAccountImageSource;
            private ImageSource _toAccountImageSource;

            public MyOTPCallback(TransactionEntity transaction, BillerEntity biller, bool isFavorite,
                ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
            {
                _transaction = transaction;
                _biller = biller;
                _isFavorite = isFavorite;
                _fromAccountImageSource = fromAccountImageSource;
                _toAccountImageSource = toAccountImageSource;
            }

            /// <summary>
            /// Leaves the OTP page by popping it, without awaiting the navigation.
            /// </summary>
            public override void OnBackNaviagePage (ConfirmOTPNewPage page)
            {
                page.Navigation.PopAsync();
            }

            /// <summary>
            /// Picks the travel-insurance or bill-payment executor by transaction type and passes
            /// the entered OTP reference and password. On failure it clears the OTP entry for
            /// another attempt, and it returns the executor's result to the page.
            /// </summary>
            public override async Task<bool> OnConfirmOTP (ConfirmOTPNewPage page, string otpReferenceNo, string otpPasword)
            {
                bool result;
                if (_transaction.TransactionType == TransactionType.ApplyTravelInsurance)
                {
                    result = await TransactionUtil.ExecuteTAPayment(page, otpReferenceNo, otpPasword, _biller, _transaction, _isFavorite, _fromAccountImageSource, _toAccountImageSource);
                }
                else
                {
                    result = await TransactionUtil.ExecuteBillPayment(page, otpReferenceNo, otpPasword, _biller, _transaction, _isFavorite, _fromAccountImageSource, _toAccountImageSource);
                }

                if (!result)
                {
                    page.ClearOTP();
                }
                return result;
            }
        }
    }
}
