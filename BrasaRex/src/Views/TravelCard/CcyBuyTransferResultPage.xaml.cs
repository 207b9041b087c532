/*
 * Shows the result of a currency purchase paid into a card. It builds two parallel layouts: the
 * on-screen content and a receipt view that can be captured to the photo album. The constructor
 * fills the header, the from/to grid and the data rows through AddDataRow and AddAmountRow, which
 * add views to MainContent, ReceiptMainContent or both. When the page appears, it tries to save
 * the receipt automatically up to three times. SaveReceipt and the tap handlers share the saving,
 * saved, manualSaved and savedPath fields, and sharing only works once a save has produced a path.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TravelCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CcyBuyTransferResultPage : ContentPage
    {
        /// <summary>
        /// Response kept for the page's lifetime; the constructor reads every displayed value from
        /// it.
        /// </summary>
        private BuyInquiryResponse _response;
        /// <summary>
        /// Guard against overlapping SaveReceipt calls; it is true only while a capture is in
        /// progress.
        /// </summary>
        private bool saving;
        /// <summary>
        /// Set by any successful save, automatic or manual, and never reset, so OnAppearing skips
        /// auto-saving when the page reappears.
        /// </summary>
        public bool saved;
        /// <summary>
        /// Set only by a tap-triggered save; once true, SaveReceipt does nothing and just returns
        /// saved.
        /// </summary>
        bool manualSaved;
        /// <summary>
        /// Path returned by the capture service; ShareActionImage_Tapped refuses to share while it
        /// is empty.
        /// </summary>
        string savedPath;
        
        public CcyBuyTransferResultPage(BuyInquiryResponse response, AccountEntity fromAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Stays disabled until the auto-save in OnAppearing succeeds or runs out of attempts.
            DoneButton.IsEnabled = false;

            _response = response;
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            HeaderLabel.Text = TravelCardResources.ccy_buy_result_title;
            ReceiptHeaderLabel.Text = TravelCardResources.ccy_buy_result_title;

            // MinValue is treated as no timestamp, so both date labels keep their XAML defaults.
            if(_response.TransactionDateTime != DateTime.MinValue)
            {
                TransactionDateLabel.Text = _response.TransactionDateTime.ToDateTimeStringFormat(true, false, 0, false);
                ReceiptTransactionDateLabel.Text = _response.TransactionDateTime.ToDateTimeStringFormat(true, false, 0, false);
            }

            string fromAccName;
            string toAccName;

            if (PrinoMex.Current.Language == "th")
            {
                fromAccName = _response.FrAccName;
                toAccName = TravelCardResources.card_apply_detail_header;
            }
            else
            {
                fromAccName = _response.FrAccName;
                toAccName = TravelCardResources.card_apply_detail_header;
            }

            string amountInUSD = null;
            // The amount row is added only when this total is positive; zero or a negative total
            // leaves the amount row out of both layouts (see the check before AddAmountRow).
            if (_response.TotalTHBAmount > 0)
            {
                amountInUSD = String.Format("{0:N2}", _response.TotalTHBAmount) + " THB";
            }
            var amountInTHBColor = default(Color?);
            var amountInTHB = new List<String>();
            // The number of decimals comes from AmountDPS: AmountDPS 2 with TotalCcyAmount 1234.5
            // builds the format "{0:N2}", giving "(1,234.50 XXX)" where XXX is Ccy; the separators
            // follow the current culture.
            amountInTHB.Add("(" + string.Format("{0:N"+ _response.AmountDPS.ToString() + "}", _response.TotalCcyAmount) + " " + _response.Ccy + ")");
            if (_response.PenaltyFee > 0)
            {
                // The fee is in baht, so it shows two decimals.
                amountInTHB.Add("+"+TransferResources.confirm_service_fee_pattern
                    .Replace("{amount}", string.Format("{0:N2}", _response.PenaltyFee))
                    .Replace("{currency}", TransferResources.transfer_thb));

                if (_response.PenaltyFee > 0)
                {
                    // Passed to the amount row as the detail text colour, so it covers both the
                    // currency line and the fee line.
                    amountInTHBColor = (Color)App.Current.Resources["StrawberryColor"];
                }
            }

            // from account information
            var fromAccNo = AccountUtils.GetDisplayAccountNoMask(fromAccount.AccNo);

            // With addScreen false the row goes only to the receipt, and the screen shows the
            // account through the from/to grid instead. Because of that, only the detailMask
            // (fromAccNo) is displayed; the detail array is unused here.
            AddDataRow(TransferResources.result_label_from, fromAccName, 
                new string[] { AccountUtils.GetTypeMaskAccount(fromAccount.AccNo) },
                new string[] { fromAccNo },
                addScreen: false
            );
            SetFromAccountData(TransferResources.result_label_from, fromAccName, AccountUtils.GetTypeMaskAccount(fromAccount.AccNo), AccountUtils.GetCircleAccountImage(fromAccount));

            // tocard account information
            string tocardno;

            // The global IsEntryNo flag chooses between the masked and the plain card number, and
            // a 15-digit card number is passed as the extra flag in both branches.
            if (!PrinoMex.Current.IsEntryNo)
            {
                tocardno = AccountUtils.GetTypeMaskAccount(_response.CardNumber, _response.CardNumber?.Length == 15);
            }
            else
            {
                tocardno = AccountUtils.GetDisplayAccountNo(_response.CardNumber, _response.CardNumber?.Length == 15);
            }

            // The receipt detail for the card uses this masked-digit form, not tocardno.
            var toDisplayAccNo = AccountUtils.GetDisplayAccountNoMaskDigit(_response.CardNumber);
            // Resets the shared flag after reading it, so later pages start from false.
            PrinoMex.Current.IsEntryNo = false;

            var txtTransferTo = TransferResources.result_label_transfer_to;
            AddDataRow(txtTransferTo, toAccName , 
                new string[] { AccountUtils.GetTypeMaskAccount(tocardno) },
                new string[] { toDisplayAccNo },
                addScreen: false
            );
            SetToAccountData(txtTransferTo, toAccName, AccountUtils.GetTypeMaskAccount(tocardno), ImageSource.FromResource(TravelCardResources.transfer_icon));

            var txtAmount = TransferResources.result_label_amount;
            if (amountInUSD != null)
            {
                AddAmountRow(txtAmount , amountInUSD ,
                    amountInTHB.ToArray(),
                    detailTextColor: amountInTHBColor
                );
            }

            // No detail is passed, so the reference row appears on both screen and receipt without
            // a sub-line.
            AddDataRow(TransferResources.result_label_refno , _response.SyrorelRefCode);

            if (!String.IsNullOrEmpty(_response.Note))
            {
                AddDataRow(TransferResources.result_label_note , _response.Note);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs queued on the main thread; ReceiptMainContent.Height is read at that moment.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                // Full width, and at least the screen height: content 900 high on a 1334 screen
                // gives 1334, and content 1500 high gives 1500.
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, BrasaRex.SAL.DeviceInfo.Current.ScreenHeight)));

                // Enables Done at once when a save already succeeded, for example when the page
                // reappears.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    // Three attempts at most, separated by 1 s and then 2 s. Only the last attempt
                    // shows an alert on failure, and Done is enabled after it whatever the
                    // outcome.
                    await SaveReceipt(quietMode: true, autoSave: true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(quietMode: true, autoSave: true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(quietMode: false, autoSave: true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        public void AddAmountRow(string txtHeaderData , string txtData, string[] detail = null, Color? detailTextColor = null)
        {
            // Amount rows always go to both the screen and the receipt.
            MainContent.Children.Add(new ResultAmountView(txtHeaderData , txtData, detail, detailTextColor : detailTextColor ));
            ReceiptMainContent.Children.Add(new ReceiptAmountView(txtHeaderData, txtData, detail, detailTextColor: detailTextColor));
        }

        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            // Either setter makes the grid visible, so calling one alone shows the grid with the
            // other side's XAML defaults.
            this.FromToGrid.IsVisible = true;
            FromLabel.Text = label;
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
        }

        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            this.FromToGrid.IsVisible = true;
            ToLabel.Text = label;
            ToAccNameLabel.Text = accName;
            ToAccNoLabel.Text = accNo;
            ToAccImage.Source = imageSource;
        }

        public void AddDataRow(string txtHeaderData, string txtData, 
            string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, 
            string txtData2 = null, bool addScreen = true, bool addReceipt = true)
        {
            // With no mask given, the receipt falls back to the same detail as the screen. When
            // both are null, as in the reference and note rows, the receipt row has no detail.
            if(detailMask == null && detail != null)
            {
                detailMask = detail;
            }
            // A non-null txtData2 selects the two-value constructors for both views.
            if (txtData2 != null)
            {
                if(addScreen)
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData , txtData, txtData2, detail, detailTextColor : detailTextColor));
            }
            else
            {
                if(addScreen)
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData , txtData, detail, detailTextColor: detailTextColor));
            }

            if (txtData2 != null)
            {
                if (addReceipt)
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, detailMask));
            }
            else
            {
                if (addReceipt)
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask));
            }
        }

        public void AddDataRowMask(string txtHeaderData, string txtData, string detailMask = null)
        {
            // Adds to the receipt only, wrapping the single mask in a one-element array.
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, new string[] { detailMask }));
        }

        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            // Leaves the result flow and returns to the main page.
            NavigationUtils.GoToMainPage();
        }

        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            // A manual save: failures show an alert, and success locks further saves and switches
            // the icon and label.
            await SaveReceipt(quietMode: false, autoSave: false);
        }

        async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            // Calls made while a save is running, or after a manual save, skip straight to
            // returning the current saved value.
            if(!saving && !manualSaved)
            {
                saving = true;
                // Dims the save icon as a busy indicator; it is restored once the attempt ends.
                this.SaveActionImage.Opacity = 0.6;

                try
                {
                    // This local shadows the field; the field is assigned only when the service
                    // returns a non-null path, and null counts as failure.
                    var savedPath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro");
                    if(savedPath is null)
                    {
                        if (!quietMode)
                        {
                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);                        
                        }
                    }
                    else
                    {
                        this.savedPath = savedPath;

                        saved = true;

                        // Auto-saves leave the save action active, so the user can still save
                        // manually afterwards; only a manual save changes the icon and label.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }
                        DoneButton.IsEnabled = true;

                        // The confirmation hides itself after 5 × 1000 = 5000 ms.
                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt, null, null).AutoHide(5 * 1000);
                    }
                }
                catch(Exception)
                {
                    // Exceptions are handled like a null path: silent in quiet mode, otherwise the
                    // same alert.
                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
                
                this.SaveActionImage.Opacity = 1.0;
                // Reached after success, null or exception alike, because the catch swallows the
                // error, so later saves are never blocked.
                saving = false;
            }
            // Returns the field, which stays true if any earlier save succeeded even when this
            // call failed or was skipped.
            return saved;
        }

        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            // Needs a path from an earlier save; an automatic save also sets it.
            if(string.IsNullOrEmpty(savedPath))
            {
                this.DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }

            DependencyService.Get<ICaptureService>().Share(ReceiptView, savedPath);
            // The share icon is swapped after the share call, without waiting for its result.
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }                
                
    }
}
