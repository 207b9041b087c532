/*
 * Builds the result screen shown after a SWIFT transfer and a separate receipt layout that is
 * captured as an image. The constructor reads the view model and fills two containers in step:
 * MainContent gets on-screen ResultView rows and separator lines, and ReceiptMainContent gets
 * ReceiptView rows for the capture. Once the page appears it retries an automatic receipt save up
 * to three times, and the Done button stays disabled until a save succeeds or all tries are used.
 * Sharing works only after some save has stored a path, and private flags stop overlapping saves
 * and favorite requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.TransferSwift;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Custom;
using BrasaRex.ViewModels.TransferSwift;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.TransferSwift
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferResultPage : ContentPage
	{
        /// <summary>
        /// Kept as a field because the constructor reads its header texts and TransferInfo
        /// directly, not only through bindings.
        /// </summary>
        private TransferResultPageViewModel vm;
        /// <summary>
        /// True only while a capture is in progress inside SaveReceipt, so the delayed automatic
        /// tries and a manual tap cannot overlap.
        /// </summary>
        private bool saving = false;
        /// <summary>
        /// Set by any successful save, automatic or manual; OnAppearing uses it to skip or stop
        /// retries and to decide whether Done is enabled.
        /// </summary>
        public bool saved = false;
        /// <summary>
        /// Set only by a successful tap-triggered save; after that SaveReceipt skips the capture
        /// entirely and just returns the saved flag.
        /// </summary>
        private bool manualSaved = false;
        /// <summary>
        /// Path returned by the capture service on the last successful save;
        /// ShareActionImage_Tapped refuses to share while it is null or empty.
        /// </summary>
        private string savedPath;
        /// <summary>
        /// adding blocks repeat taps while the favorite request is pending, and added blocks them
        /// for good once it has succeeded.
        /// </summary>
        private bool adding = false;
        private bool added = false;
        /// <summary>
        /// Fills MainContent and ReceiptMainContent section by section, usually with one
        /// AddDataDetail call and one receipt call per field, so both layouts list the fields in
        /// the same order.
        /// </summary>
        public TransferResultPage (TransferResultPageViewModel viewModel)
		{
            vm = viewModel;
            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = viewModel;
			// InitializeComponent must run before AddLine and the row helpers, because it assigns
			// the named containers they add children to.
			InitializeComponent ();
            AddLine();
          // Detail text colour for the account-number lines, read from the StrawberryColor
          // application resource.
          var black = (Color)Application.Current.Resources["StrawberryColor"];

            // Scratch lists reused for several sections; each one is cleared before it is filled
            // again, so values from an earlier section do not carry over.
            List<String> txtBankName = new List<string>();
            List<String> txtCcy = new List<string>();
            List<String> tempT = new List<string>();

            // The language decides the token order used below when fee lines are split into a
            // header and a value.
            var Language = PrinoMex.Current.Language;
            ReceiptHeaderLabel.Text = TransferSwiftResources.swift_transfer_result_header;
            ReceiptTransactionDateLabel.Text = vm.ReceiptTransactionDateTime;

            // The sender row gets the down-arrow header and no bottom line, and the beneficiary
            // row closes the pair with a bottom line.
            AddReceiptImageRowData(vm.SenderIcon, vm.TransferInfo.SenderName, false, true, detail: new String[] { vm.SenderAccNoMask }, detailTextColor: black);
            AddReceiptImageRowData(vm.BeneficiaryIcon, vm.ToBankName, true, false, detail: new String[] { vm.BeneficiaryNo }, detailTextColor: black);

            //from - to
            AddDataDetail(new String[] { TransferSwiftResources.swift_to_account }, new String[] { vm.ToBankName }, false, detail: new String[] { vm.BeneficiaryNo }, detailTextColor: black, isReceipt: true);

            //amount
            txtBankName.Clear();
            txtCcy.Clear();
            // The amount heading is made of two parts, and the receipt row below joins them into
            // one label.
            txtBankName.Add(vm.HeadAmount1);
            txtBankName.Add(vm.HeadAmount2);
            // The foreign-currency amount is only added as a detail line for non-THB transfers, so
            // for THB the screen row shows the THB amount alone.
            if (vm.TransferInfo.CCY != "THB")
            {
                txtCcy.Add(vm.AmountCcy);
            }
            AddDataDetail(txtBankName.ToArray(), new String[] { vm.AmountTHB }, false, txtCcy.ToArray(), black, isReceipt: false);
            // The receipt amount row uses the largeblack style for the value and a top margin
            // argument of 10.
            AddReceiptRowData(vm.HeadAmount1 + vm.HeadAmount2, "", vm.AmountTHB, "largeblack", false, 10);

            if (vm.TransferInfo.CCY != "THB")
            {
                // A long joined heading changes the margin argument of the currency row: with 20
                // characters the value -10 is passed, and with 18 or fewer it is 0.
                if ((vm.HeadAmount1 + vm.HeadAmount2).Length > 18)
                {
                    AddReceiptRowData("", "", vm.AmountCcy, "", false, -10);
                }
                else
                {
                    AddReceiptRowData("", "", vm.AmountCcy, "", false, 0);
                }
            }

            //commission
            txtBankName.Clear();
            // The commission text and any special account fee become the detail lines under the
            // fee row on screen.
            txtBankName.Add(vm.Commission);
            if (!vm.SpecialAccFee.IsNullOrEmptyOrWhiteSpace())
            {
                txtBankName.Add(vm.SpecialAccFee);
            }
            AddDataDetail(new String[] { vm.HeadFee }, new String[] { vm.CommissionAmount }, false, txtBankName.ToArray(), black, isReceipt: false);
            AddReceiptRowData(vm.HeadFee, "boldgray", vm.CommissionAmount, "boldblack", false, 10);

            // Each non-empty line of the commission text becomes its own receipt row, and every
            // such line needs at least three space-separated tokens or indexing temp[2] throws.
            var text = vm.Commission.Split(new string[] { "\n" }, StringSplitOptions.None);
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] != null && text[i] != "")
                {
                    var temp = text[i].Split(' ');
                    string headerText;
                    string valueText;

                    // Thai lines use token 0 as the header and tokens 1 and 2 as the value. Other
                    // lines are read value first: "100.00 THB transfer fee" gives the value
                    // "100.00 THB" and the header "Transfer fee", with token 2 capitalised and
                    // tokens 3 onward appended.
                    if (Language == "th")
                    {
                        headerText = temp[0];
                        valueText = temp[1] + " " + temp[2];
                    }
                    else
                    {
                        var firstChar = temp[2].First().ToString().ToUpper();
                        headerText = firstChar + temp[2].Substring(1);
                        valueText = temp[0] + " " + temp[1];
                        for (int j = 3; j < temp.Length; j++)
                        {
                            headerText = headerText + " " + temp[j];
                        }
                    }
                    AddReceiptRowData(headerText, "", valueText, "", false, 10);

                }
            }

            if (!vm.SpecialAccFee.IsNullOrEmptyOrWhiteSpace())
            {
                // Every plus and minus character is removed before parsing, so "+50.00 THB fee"
                // becomes the value "50.00 THB" and the header "Fee"; hyphens inside words are
                // removed too. The same token rules as for the commission lines then apply.
                var specialFeeText = vm.SpecialAccFee.Replace("+", "").Replace("-", "");
                var specialFeeLines = specialFeeText.Split(new string[] { "\n" }, StringSplitOptions.None);
                for (int i = 0; i < specialFeeLines.Length; i++)
                {
                    if (specialFeeLines[i] != null && specialFeeLines[i] != "")
                    {
                        var temp = specialFeeLines[i].Split(' ');
                        string headerText;
                        string valueText;

                        if (Language == "th")
                        {
                            headerText = temp[0];
                            valueText = temp[1] + " " + temp[2];
                        }
                        else
                        {
                            var firstChar = temp[2].First().ToString().ToUpper();
                            headerText = firstChar + temp[2].Substring(1);
                            valueText = temp[0] + " " + temp[1];
                            for (int j = 3; j < temp.Length; j++)
                            {
                                headerText = headerText + " " + temp[j];
                            }
                        }
                        AddReceiptRowData(headerText, "", valueText, "", false, 10);
                    }
                }
            }

            //space data
            AddReceiptRowDataLeftOnly(false, "", "", true, true);

            //transaction ref no
            AddDataDetail(new String[] { vm.HeadRefNo }, new String[] { vm.TransferInfo.TransferRefNo }, false, isReceipt: false);
            // Receipt rows that end a section pass true for the bottom line; here that is the
            // reference row, the memo row, bank address, beneficiary address and sender email.
            AddReceiptRowData(vm.HeadRefNo, "", vm.TransferInfo.TransferRefNo, "", true, 10);

          //transaction memo
          if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.TransferMemo))
          {
            AddDataDetail(new String[] {vm.HeadMemo }, new String[] {vm.TransferInfo.TransferMemo }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadMemo, "", vm.TransferInfo.TransferMemo, "", true, 10);
          }

            //beneficiary bank topic
            AddLine();
            tempT.Clear();

            // tempT is empty here, so the topic row shows only its heading; passing true for
            // isToppic marks it as a section title.
            AddDataDetail(new String[] { vm.HeadBeneficiaryBankTopic }, tempT.ToArray(), true, isReceipt: false);
            AddReceiptRowDataLeftOnly(true, vm.HeadBeneficiaryBankTopic, "boldblack", false, false); 

            //bank country
            AddDataDetail(new String[] { vm.HeadBankCountry }, new String[] { vm.TransferInfo.ToBankCountry }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBankCountry, "", vm.TransferInfo.ToBankCountry, "", false, 10);

            //bank name
            AddDataDetail(new String[] { vm.HeadBankName }, new String[] { vm.TransferInfo.ToBankName }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBankName, "", vm.TransferInfo.ToBankName, "", false, 10);

            // The row for a bank name typed by hand is shown only when SpecifyOtherToBankName has
            // text.
            if (!string.IsNullOrEmpty(vm.TransferInfo.SpecifyOtherToBankName))
            {
                AddDataDetail(new String[] { vm.HeaderSpecifyBank }, new String[] { vm.TransferInfo.SpecifyOtherToBankName }, false, isReceipt: false);
                AddReceiptRowData(vm.HeaderSpecifyBank, "", vm.TransferInfo.SpecifyOtherToBankName, "", false, 10);
            }

            //bene account no
            AddDataDetail(new String[] { vm.HeadBeneficiaryAccNo }, new String[] { vm.TransferInfo.BeneficiaryAccNo }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBeneficiaryAccNo, "", vm.TransferInfo.BeneficiaryAccNo, "", false, 10);

            //iban
            if (!ExtentionStaticClass.IsNullOrEmpty(vm.TransferInfo.IBAN))
            {
                AddDataDetail(new String[] { vm.HeadIban }, new String[] { vm.TransferInfo.IBAN }, false, isReceipt: false);
                AddReceiptRowData(vm.HeadIban, "", vm.TransferInfo.IBAN, "", false, 10);
            }

            //beneficiary bank code
            AddDataDetail(new String[] { vm.HeadBeneficiaryCode }, new String[] { vm.TransferInfo.ToBankCode }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBeneficiaryCode, "", vm.TransferInfo.ToBankCode, "", false, 10);

            //bank branch name
            if (!vm.TransferInfo.ToBankBranchName.IsNullOrEmptyOrWhiteSpace())
            {
                AddDataDetail(new String[] { vm.HeadBankBranchName }, new String[] { vm.TransferInfo.ToBankBranchName }, false, isReceipt: false);
                AddReceiptRowData(vm.HeadBankBranchName, "", vm.TransferInfo.ToBankBranchName, "", false, 10);
            }

           //bank address
            AddDataDetail(new String[] { vm.HeadBankAddress }, new String[] { vm.TransferInfo.ToBankAddress }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBankAddress , "", vm.TransferInfo.ToBankAddress, "", true, 10); 



            //Beneficiary bank info
            AddLine();

            tempT.Clear();

            AddDataDetail(new String[] { vm.HeadBeneficiaryInfoTopic }, tempT.ToArray(), true, isReceipt: false);
            AddReceiptRowDataLeftOnly(true, vm.HeadBeneficiaryInfoTopic, "boldblack", false, false); 

            //beneficiary name
            AddDataDetail(new String[] { vm.HeadBeneficiaryName }, new String[] { vm.BeneficiaryName }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBeneficiaryName, "", vm.BeneficiaryName, "", false, 10);

            //beneficiary country
            AddDataDetail(new String[] { vm.HeadBankCountryForRecieptSlip }, new String[] { vm.TransferInfo.BeneficiaryCountry }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBankCountryForRecieptSlip, "", vm.TransferInfo.BeneficiaryCountry, "", false, 10);

            //beneficiary city
            AddDataDetail(new String[] { vm.HeadBeneficiaryCity }, new String[] { vm.TransferInfo.BeneficiaryCity }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBeneficiaryCity, "", vm.TransferInfo.BeneficiaryCity, "", false, 10);

            //beneficiary address
            AddDataDetail(new String[] { vm.HeadBeneficiaryAddress }, new String[] { vm.TransferInfo.BeneficiaryAddress }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadBeneficiaryAddress, "", vm.TransferInfo.BeneficiaryAddress, "", true, 10); 

            //sender info
            AddLine();

            tempT.Clear();

            AddDataDetail(new String[] { vm.HeadSenderTopic }, tempT.ToArray(), true, isReceipt: false);
            AddReceiptRowDataLeftOnly(true, vm.HeadSenderTopic, "boldblack", false, false); 

            //purpose
            AddDataDetail(new String[] { vm.HeadPurpose }, new String[] { vm.TransferInfo.SenderPurpose }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadPurpose, "", vm.TransferInfo.SenderPurpose, "", false, 10); 

            //purpose other
            if (vm.TransferInfo.PurposeOrderID == "9999")
            {
                AddDataDetail(new String[] { vm.HeadOtherPurpose }, new String[] { vm.TransferInfo.SenderPurposeOther }, false, isReceipt: false);
                AddReceiptRowData(vm.HeadOtherPurpose, "", vm.TransferInfo.SenderPurposeOther, "", false, 10); 
            }

            //sender name
            AddDataDetail(new String[] { vm.HeadSenderName }, new String[] { vm.TransferInfo.SenderName }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadSenderName, "", vm.TransferInfo.SenderName, "", false, 10); 

            //sender address
            AddDataDetail(new String[] { vm.HeadSenderAddress }, new String[] { vm.TransferInfo.SenderAddress }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadSenderAddress, "", vm.TransferInfo.SenderAddress, "", false, 10); 

            //sender email
            AddDataDetail(new String[] { vm.HeadEmail }, new String[] { vm.TransferInfo.SenderEmail }, false, isReceipt: false);
            AddReceiptRowData(vm.HeadEmail, "", vm.TransferInfo.SenderEmail, "", true, 10); 


            // The header background is set after all rows have been added.
            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);
        }

        /// <summary>
        /// Adds a ResultView to MainContent; when isReceipt is true it adds nothing, so the
        /// to-account call in the constructor creates no row.
        /// </summary>
        public void AddDataDetail(String[] txtHeaderData, String[] txtData, Boolean isToppic = false, String[] detail = null, Color? detailTextColor = null, Boolean isReceipt = false)
        {
            if (!isReceipt)
            {
                MainContent.Children.Add(new ResultView(txtHeaderData, txtData, detail, detailTextColor, isToppic));
            }
        }

        /// <summary>
        /// Adds an icon row to the receipt. The arrow and bottom-line flags are passed to
        /// ReceiptView without change.
        /// </summary>
        public void AddReceiptImageRowData(ImageSource imgSourceHeader, String txtData, Boolean isAddBottomLine, Boolean isAddHeaderArrowDown, String[] detail = null, Color? detailTextColor = null)
        {
            ReceiptMainContent.Children.Add(new ReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detail, detailTextColor));
        }

        /// <summary>
        /// Adds a two-column receipt row. isFixTopMargin is passed to ReceiptView as given; the
        /// constructor uses 10, 0 and -10.
        /// </summary>
        public void AddReceiptRowData(String leftData, String leftStyle, String rightData, String rightStyle, Boolean isAddBottomLine = false, Int32 isFixTopMargin = 10)
        {
            ReceiptMainContent.Children.Add(new ReceiptView(leftData, leftStyle, rightData, rightStyle, isAddBottomLine, isFixTopMargin));
        }

        /// <summary>
        /// Adds a receipt row with only a left cell; it is used for section titles and for the
        /// blank spacer row.
        /// </summary>
        public void AddReceiptRowDataLeftOnly(Boolean isToppic, String leftData, String leftStyle, Boolean isAddBottomLine = false, Boolean isBottomLineNoTopMargin = false)
        {
            ReceiptMainContent.Children.Add(new ReceiptView(isToppic, leftData, leftStyle, isAddBottomLine, isBottomLineNoTopMargin ));
        }

        /// <summary>
        /// Draws a 1-unit separator on the result screen only, with 25 units of space above it and
        /// 10 below.
        /// </summary>
        public void AddLine()
        {
            BoxView line = new BoxView
            {
                HeightRequest = 1,
                Margin = new Thickness(0, 25, 0, 10),
                Color = (Color)Application.Current.Resources["LineSeparatorColor"],
            };
            MainContent.Children.Add(line);
        }
        
        /// <summary>
        /// Runs each time the page appears. Once saved is true, a later appearance only enables
        /// Done and starts no new tries.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            PrinoMex.Current.PostPageView("SwiftTransferSuccess", "SwiftTransfer");

            // Sizes the capture area to the full width and to the larger of the receipt's height
            // and the screen height. Height reads -1 before layout, and in that case the screen
            // height is used.
            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));
                // Done stays disabled until a save succeeds. The first two tries are quiet, and
                // only the third, about six seconds in, shows an alert on failure. Done is enabled
                // after the third try whatever its result.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    await Task.Delay(2000);
                    await SaveReceipt(quietMode: true, autoSave: true);
                    if (!saved)
                    {
                        await Task.Delay(2000);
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

        /// <summary>
        /// Records the done event and returns to the main page; it does not check whether the
        /// receipt was saved.
        /// </summary>
        public async void DoneButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferSuccessDone", "Y");

            NavigationUtils.GoToMainPage();
        }

        /// <summary>
        /// A manual save is not quiet, so failures are alerted. On success it also locks further
        /// saves and switches the save icon to its edited look.
        /// </summary>
        public async void SaveActionImage_Tapped(object sender, EventArgs e)
        {
            await SaveReceipt(quietMode: false, autoSave: false);
        }

        /// <summary>
        /// Returns the page-level saved flag, not the result of this call, so it returns true if
        /// any earlier save succeeded even when the guard skipped the capture.
        /// </summary>
        private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
        {
            if (!saving && !manualSaved)
            {
                saving = true;
                // The save icon is dimmed while the capture runs.
                SaveActionImage.Opacity = 0.6;

                // The save-click event is posted for automatic tries as well as taps.
                PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferSuccessSave", "Y");

                try
                {
                    // Any non-null path counts as success and is kept for sharing. A null path is
                    // handled as a failure, the same way as an exception.
                    var rawPath = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(this.ReceiptView, "Dalviro");
                    if (rawPath != null)
                    {
                        savedPath = rawPath;
                        saved = true;
                        // Automatic saves leave the save action as it is, so the user can still
                        // save by hand later. Only a manual save changes the icon and label and
                        // sets manualSaved.
                        if (!autoSave)
                        {
                            manualSaved = true;
                            SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
                            SaveActionLabel.Text = TransferResources.result_action_saved;
                        }
                        DoneButton.IsEnabled = true;
                        // The success notice hides itself after 5000 milliseconds.
                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt).AutoHide(5000);
                    }
                    else
                    {
                        // In quiet mode a null path is ignored with no event or alert, so the next
                        // retry can try again silently.
                        if (!quietMode)
                        {
                            PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", TransferResources.receipt_message_cannot_save_receipt);

                            await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions always post the error event with their message, even in quiet
                    // mode, but the alert is shown only when quietMode is false.
                    PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", ex.Message);

                    if (!quietMode)
                    {
                        await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
                    }
                }
            }
            // These resets run whether or not the guarded block ran.
            SaveActionImage.Opacity = 1;
            saving = false;
            return saved;
        }

        /// <summary>
        /// Sharing needs savedPath from an earlier successful save. Without it, an error event is
        /// posted and an alert is shown that the code does not wait for.
        /// </summary>
        public void ShareActionImage_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferSuccessShare", "Y");

            if (string.IsNullOrEmpty(savedPath))
            {
                PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", "Could not share receipt because the receipt has not been saved.");

                DisplayAlert(null, "Could not share receipt because the receipt has not been saved.", StringResources.button_ok);
                return;
            }
            // The captured view and the saved path are passed to the capture service. The share
            // icon changes to its edited look after the call.
            DependencyService.Get<ICaptureService>().Share(this.ReceiptView, savedPath);
            ShareActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_share_edited.png");
        }

        /// <summary>
        /// The favorite request is sent at most once. adding ignores taps while it is pending, and
        /// added ignores them for good after it succeeds.
        /// </summary>
        public async void FavoriteActionImage_Tapped(object sender, EventArgs e)
        {
            if (adding || added)
            {
                return;
            }

            PrinoMex.Current.PostEvent("SwiftTransfer", "ClickSwiftTransferSuccessAddFavorite", "Y");

            adding = true;
            FavoriteActionImage.Opacity = 0.6;
            var favTransfer = await PrinoMex.Current.Connection.AddFavoriteSwift();
            // A null response counts as an error too. MappingError supplies a fallback message for
            // it, and the same response is passed on to the error dialog.
            if (favTransfer == null || favTransfer.IsError())
            {
                PrinoMex.Current.PostEvent("SwiftTransfer", "SwiftTransferError", MappingError(favTransfer));

                await ErrorUtils.ShowErrorDialog(this, favTransfer);
            }
            else
            {
                added = true;
                FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");
                // The notification's edit button opens the favorite's detail page with the
                // returned entity, and the notice hides after 5000 milliseconds.
                TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit,
                        (o, e2) => NavigationUtils.GoToFavoriteSwiftTransferDetailPage(favTransfer)).AutoHide(5000);
            }

            // The reset runs on both outcomes, so after a failure the next tap can send the
            // request again.
            FavoriteActionImage.Opacity = 1;
            adding = false;
        }

        /// <summary>
        /// Returns the entity's own error message when it has one. A null entity, or an empty
        /// message, gives the generic unexpected-error text followed by " (X12)".
        /// </summary>
        private String MappingError(BaseEntity error)
        {
            if (error != null && !string.IsNullOrEmpty(error.ErrorMessage))
            {
                return error.ErrorMessage;
            }
            else
            {
                return StringResources.error_message_unexpected + " (X12)";
            }
        }
    }
}
