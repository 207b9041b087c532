/*
 * Builds and drives the result and receipt views shown after a transfer, bill payment or top-up,
 * and handles the actions on them. Callers fill two containers through the Add and Set methods:
 * MainContent is what the user sees on screen, and ReceiptMainContent is the off-screen receipt
 * that gets captured as an image. The first appearance sizes the receipt, runs the optional
 * callBack, and retries auto-saving the receipt up to three times before enabling Done. The
 * saving, manualSaved, adding and added flags, plus _isClicked, stop overlapping runs of the save,
 * favorite and Done handlers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Services;
using BrasaRex.Resources;
using System.IO;
using System.Diagnostics;
using System.Linq;
using BrasaRex.Views.Favorite;
using Newtonsoft.Json;
using SkiaSharp;

namespace BrasaRex.Views.Transfer
{
	public partial class TransferResultPage : ContentPage
	{
        void AddDataToReceiptEasyPass(TransactionEntity transaction)
        {
            

                // A full-width separator line goes first, so the EasyPass note sits visually apart
                // from the receipt rows added before it.
                var horz = new BoxView() { HeightRequest = 1, Color = (Color)Application.Current.Resources["LineSeparatorColor"], Margin = new Thickness(30, 2, 30, 5) };
                ReceiptMainContent.Children.Add(horz);
                
                StackLayout stack = new StackLayout() { Margin=new Thickness(30, 8, 30, 30)};
            

            // Only the language code "th" picks the Thai message; any other language, including
            // null, falls back to the English one.
            String passText = PrinoMex.Current.Language == "th" ? transaction.EasyPassNoteMsgTH : transaction.EasyPassNoteMsgEN;

            Label remarkText = new Label();
            remarkText.Text = passText;
            remarkText.TextColor = (Color)Application.Current.Resources["WarmGrayColor"];
            remarkText.VerticalOptions = LayoutOptions.Start;
            remarkText.HorizontalOptions = LayoutOptions.Start;
            remarkText.HorizontalTextAlignment= TextAlignment.Start;

                // A dynamic resource is used, so the label follows any later change to this style
                // in the application resources.
                remarkText.SetDynamicResource(Label.StyleProperty, "Style-Label-Small-Remark");

                stack.Children.Add(remarkText);
                ReceiptMainContent.Children.Add(stack);
            
        }


        void SetLayoutForEasyPass()
        {

            // These offsets are set as one group so that the footer image, shadow and frame stay
            // lined up with the taller EasyPass content. Changing one value without the others can
            // leave gaps or overlaps.
            FooterZipZapImage.TranslationY = -204;
            ShadowBox.Margin = new Thickness() { Left = 0, Top = 104, Right =0, Bottom=189};
            MainFrame.Margin = new Thickness() { Left = 12, Top = 104, Right = 12, Bottom = 214 };
            MainContent.Padding = new Thickness() { Left = 0, Top = 0, Right = 0, Bottom = 15 };
            RemarkLabel.Margin = new Thickness(15, -20, 15, 0);

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();


            // OnAppearing runs again whenever the page returns to the top, for example after the
            // modal favorite edit page closes. This flag makes the sizing and auto-save below run
            // only once.
            if (isLoadAppearing)
            {

                return;
            }
            isLoadAppearing = true;
            // The flag is already set at this point, so when _isGenMiniQR is true the whole
            // first-appearance work is skipped for good, not just postponed.
            if (_isGenMiniQR)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                // The receipt takes the full width through the proportional flag, while its height
                // is absolute. That height is the larger of the content height and the screen
                // height, so a short receipt still fills the screen when captured.
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                if (callBack != null)
                {
                    // The callback gets every layout element so it can restyle the page before the
                    // receipt is captured below. It is awaited first so that the save runs on its
                    // final layout.
                    await callBack?.OnAppearing(this, ReceiptView, ReceiptMainContent, ReceiptHeaderLabel, ReceiptTransactionDateLabel, MainFrame, MainImageTransaction, MainContent, HeaderLabel, TransactionDateLabel, MainAction, SaveAction, FavoriteAction, ShareAction);
                }

                // Done stays disabled until a save succeeds, or until all retries are used up.
                DoneButton.IsEnabled = saved;
                if (!saved)
                {
                    // There are three auto-save attempts, made after delays of 1 s, 1 s and 2 s.
                    // The first two are quiet. The last passes quietMode false, so the user sees
                    // an alert if it also fails. Done is then enabled either way, so the user is
                    // never stuck on the page.
                    await Task.Delay(1000);
                    await SaveReceipt(true, true);
                    if (!saved)
                    {
                        await Task.Delay(1000);
                        await SaveReceipt(true, true);
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt(false, true);
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
			});
		}

		/// <summary>
		/// The amount and the unit are joined with one space, so ("100.00", "THB") is shown as
		/// "100.00 THB". Unlike AddDataRow, this adds only to the on-screen content, never to the
		/// receipt.
		/// </summary>
		public void AddAmountRow(string txtHeaderData, string txtAmount, string txtUnit, string[] detail, Color? detailTextColor = null, string txtData2 = null)
        {

            if (txtData2 != null)
            {
                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, txtData2, detail, detailTextColor, "Style-Label-MainBodyBold"));

            }
            else
            {

                MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtAmount + " " + txtUnit, detail, detailTextColor, "Style-Label-MainBodyBold"));
            }
        }

        public void SetFromAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            // Either setter makes the shared from/to grid visible, so calling just one of them
            // shows the grid with the other side left as it is.
            FromToGrid.IsVisible = true;
            FromLabel.Text = label;
            FromAccNameLabel.Text = accName;
            FromAccNoLabel.Text = accNo;
            FromAccImage.Source = imageSource;
        }

        public void SetToAccountData(string label, string accName, string accNo, ImageSource imageSource)
        {
            FromToGrid.IsVisible = true;
            ToLabel.Text = label;
            ToAccNameLabel.Text = accName;
            ToAccNoLabel.Text = accNo;
            ToAccImage.Source = imageSource;
        }

		public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, string txtData2 = null, bool addScreen = true, bool addReceipt = true, ImageSource imgSourceHeader = null, string[] detailHeader = null, bool isAddBottomLine = true, bool isAddHeaderArrowDown = false, bool isIncreaseDatFontSize = false)
        {
			// When no mask is given, the detail lines are shown as they are. Both the screen and
			// the receipt always use detailMask, never detail directly.
			if (detailMask == null && detail != null)
            {
				detailMask = detail;
			}
			if (txtData2 != null)
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, txtData2, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                if (addScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtData, detailMask, detailTextColor, "Style-Label-RoboSubBodyMedium"));
                }
            }
            // The receipt view is chosen in priority order. An image header wins over
            // detailHeader. detailHeader wins over a second data value. The plain two-text view is
            // the fallback. Only the detailHeader path passes isIncreaseDatFontSize, and only the
            // image path passes isAddHeaderArrowDown.
            if (addReceipt)
            {
                if (imgSourceHeader != null)
                {
                    ReceiptMainContent.Children.Add(new SyrorelReceiptView(imgSourceHeader, txtData, isAddBottomLine, isAddHeaderArrowDown, detailMask));
                }
                else if (detailHeader != null)
                {
                    if (txtData2 != null)
                    {
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize));
                    }
                    else
                    {
                        ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, detailHeader, detailMask, null, isIncreaseDatFontSize));
                    }
                }
                else if (txtData2 != null)
				{
					ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, txtData2, isAddBottomLine, null, detailMask));
				}
				else
				{
					ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, isAddBottomLine, null, detailMask));
				}
			}
		}

		public void AddGroupDataRow(string[] aryHeader, string[] aryData, bool isAddBottomLine = true, bool isAddResultScreen = true)
        {
            if (isAddResultScreen)
            {
                // aryData is indexed by aryHeader's length, so it must have at least as many
                // entries as aryHeader, or this throws.
                for (int i = 0; i < aryHeader.Length; i++)
                {
                    MainContent.Children.Add(new SyrorelResultView(aryHeader[i], aryData[i], null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
            // The receipt always gets one combined group view, even when isAddResultScreen
            // suppresses the screen rows.
            ReceiptMainContent.Children.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
		}

		public void AddRefAndQRCRow(string txtHeaderData, string txtRef, string QRCImageValue, string txtQRCDesc, bool isAddBottomLine, bool isAddResultScreen = true)
        {
            // With a QR value, the receipt shows the mini QR view and the screen shows only the
            // reference text. Without one, the row falls back to AddDataRow, which adds a plain
            // row to both the screen and the receipt.
            if (!string.IsNullOrEmpty(QRCImageValue))
            {
			    ReceiptMainContent.Children.Add(new SyrorelMiniQRView(txtHeaderData, txtRef, QRCImageValue, txtQRCDesc, isAddBottomLine));

                if (isAddResultScreen)
                {
                    MainContent.Children.Add(new SyrorelResultView(txtHeaderData, txtRef, null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }
            else
            {
                AddDataRow(txtHeaderData, txtRef, isAddBottomLine: isAddBottomLine);
            }
		}

		/// <summary>
		/// The screen half of a group row. It is paired with AddEasyPassReceiptGroupDataRow so that
		/// callers can add the receipt half at a different position in the receipt.
		/// </summary>
		public void AddEasyPassResultGroupDataRow(string[] aryHeader,  string[] aryData, bool isAddResultScreen = true)
        {
            if (isAddResultScreen)
            {
                for (int i = 0; i < aryHeader.Length; i++)
                {
                    MainContent.Children.Add(new SyrorelResultView(aryHeader[i], aryData[i], null, null, "Style-Label-RoboSubBodyMedium"));
                }
            }

        }

		public void AddEasyPassReceiptGroupDataRow(string[] aryHeader, string[] aryData, bool isAddBottomLine = true)
    {
			
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(aryHeader, aryData, isAddBottomLine));
            
		}


		public async void DoneButton_Clicked(object sender, EventArgs e)
		{
            // The flag is set before the first await, so a second tap while the KYC check or
            // navigation is still running returns at once.
            if (_isClicked)
            {
                return;
            }
            _isClicked = true;

            if (_isCheckKYCReview && PrinoMex.Current.isCircuitBreaker("55", this, false, "MENU"))
            {
                DateTime lastCheckKycDateObj;
                // If the stored date is missing or cannot be parsed, TryParse leaves
                // DateTime.MinValue. That compares as earlier than now, so the check runs.
                DateTime.TryParse(PrinoMex.Current.LastKYCReviewCheckedDate, out lastCheckKycDateObj);
                DateTime lastCheckKycDate = lastCheckKycDateObj;
                // Local midnight is converted to UTC and then moved forward seven hours. The same
                // expression is stored below, so the check runs at most once per such day.
                DateTime now = DateTime.Today.ToUniversalTime().AddHours(7);
                if (DateTime.Compare(lastCheckKycDate, now) < 0)
                {
                    // Check and set last check datetime
                    PrinoMex.Current.LastKYCReviewCheckedDate = DateTime.Today.ToUniversalTime().AddHours(7).ToString();
                    try
                    {
                        FullWaitingSign.ShowWaitingSign(this);

                        ResultEntity result = await PrinoMex.Current.Connection.CheckKYCReview();
                        if (result != null)
                        {
                            if (result.IsError())
                            {
                                // Silently ignore error for now, because this process is non-essential.
                                // Just let it nav to home as usual.
                            }
                            else
                            {
                                if (result.Result)
                                {
                                    // A positive review result sends the user to the KYC landing
                                    // page and returns here, which skips the normal navigation
                                    // below.
                                    await NavigationUtils.PushAndRemoveNavigationStack(this, new BrasaRex.Views.KYCReview.KYCReviewLandingPage(), 1);
                                    return;
                                }
                                else
                                {
                                    if(!result.ResultValue.IsNullOrEmpty() && result.ResultValue.Contains("Out of business hours."))
                                    {
                                        // Clearing the stored date makes the next Done tap run the
                                        // check again, instead of waiting until the next day.
                                        PrinoMex.Current.LastKYCReviewCheckedDate = null;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The waiting sign is removed even when the server call throws.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                }
            }

            if (PrinoMex.Current.IsBillAlertPushMode)
            {
                // The push-mode flag is reset before navigating, so later result pages use the
                // normal pop.
                PrinoMex.Current.IsBillAlertPushMode = false;
                await NavigationUtils.RemoveBackStackAsync(); // Clear transfer flowpage off nav stack
                NavigationUtils.GoToOverviewPage();
            }
            else
            {
                await Navigation.PopAsync();
            }
		}

		public async void SaveActionImage_Tapped(object sender, EventArgs e)
		{
			// A manual save passes autoSave false. On success it sets manualSaved, which locks out
			// every later save, including the auto-save retries.
			await SaveReceipt(false, false);
		}

		private async Task<bool> SaveReceipt(bool quietMode, bool autoSave)
		{
			// Nothing is saved while another save is running or after a manual save. The method
			// still resets the opacity and the saving flag, and returns the current saved value.
			if (!saving && !manualSaved)
			{
				saving = true;
				SaveActionImage.Opacity = 0.6;
				try
				{
					//check permission & Save Image to PhotoFolder
					string result = await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "SampleBank");
					
                    // A null path from the capture service means the image was not saved. The
                    // failure is reported only outside quiet mode.
                    if (result == null)
					{
						//no saved		
						if (!quietMode)
						{
							await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
						}
					}
					else
					{
						//saved
						savedPath = result;
						saved = true;

						if (!autoSave)
						{
							// Only a manual save changes the icon and the label to the saved
							// state. An auto-save leaves them as they are, so the user can still
							// save by hand.
							manualSaved = true;
							SaveActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_save_edited.png");
							SaveActionLabel.Text = TransferResources.result_action_saved;
						}

						DoneButton.IsEnabled = true;

                        TopNotificationView notifier = new TopNotificationView("");
                        // The three close-account transaction types get their own saved message.
                        // Every other type gets the generic one.
                        if ((_transaction.TransactionType == TransactionType.TransferCloseAccOwnCASA) || (_transaction.TransactionType == TransactionType.TransferClosePPCitizenOffUs) || (_transaction.TransactionType == TransactionType.TransferClosePPCitizenOnUs))
                        {
                            notifier = TopNotificationView.ShowTopNotification(this, TransferResources.result_message_closeaccount_saved_receipt);
                        }
                        else
                        {
                            notifier= TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt);
                        }

                        notifier.AutoHide(5000);
                    }
				}
				catch (Exception ex)
				{
                    // Exceptions from capture or saving are logged and turned into the same alert
                    // as a null path, and only when not quiet.
                    Debug.WriteLine(ex);
					if (!quietMode)
					{
						//show error
						await DisplayAlert(null, TransferResources.receipt_message_cannot_save_receipt, StringResources.button_ok);
					}
				}
			}
			SaveActionImage.Opacity = 1;
			saving = false;
			return saved;
        }

	
		public async void FavoriteActionImage_Tapped(object sender, EventArgs e)
		{
            // A favorite that is still being added, or was already added, blocks any further taps.
            if (adding || added)
            {
                return;
            }
            adding = true;
			FavoriteActionImage.Opacity = 0.6;

            // Direct and interbank third-party transfers, loan payments to others and PromptPay
            // types are saved as favorite transfers. The bill and top-up types further down are
            // saved as favorite billers. Any other type does nothing beyond the opacity reset.
            if (_transaction.TransactionType == TransactionType.TransferFenlarex3rd ||
                _transaction.TransactionType == TransactionType.TransferORFT3rd ||
                _transaction.TransactionType == TransactionType.LoanOther
            || AccountUtils.CheckIsPromptpay(_transaction.TransactionType)
                )
            {
                FavoriteTransferEntity favTransfer = new FavoriteTransferEntity();
                if (AccountUtils.CheckIsPromptpay(_transaction.TransactionType))
                {
                    // For PromptPay, the contact name is preferred and the Thai account name is
                    // the fallback. The _isPromptpay flag is passed through to the server.
                    string name = _transaction.NameContact.IsNullOrEmpty() ? _transaction.ToAccNameTH : _transaction.NameContact;
                    favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, name, null,null, _isPromptpay);
                    if (favTransfer != null)
                    {
                        // When the new favorite has an id and the local PromptPay image exists,
                        // its bytes are copied to the favorite image file name built from that id.
                        // This lets the favorite show the same picture.
                        if (favTransfer.AccID.HasValue && !_transaction.PathimgProptPay.GetValueOrDefault("").IsNullOrEmpty())
                        {
                            if (DependencyService.Get<IFileService>().HasFile(_transaction.PathimgProptPay.GetValueOrDefault("")))
                            {
                                string picpath = AccountUtils.GetImageNameFavoriteTransfer(favTransfer.AccID.ToString());
                                byte[] bytes = DependencyService.Get<IFileService>().ReadFile(_transaction.PathimgProptPay);
                                DependencyService.Get<IFileService>().WriteFile(picpath, bytes);
                            }
                        }
                    }
                }
                else
                {
                    // For non-PromptPay transfers, the English account name is preferred and the
                    // Thai one is the fallback, and the entry is always sent as a non-PromptPay
                    // entry.
                    string name = _transaction.ToAccNameEN.IsNullOrEmpty() ? _transaction.ToAccNameTH : _transaction.ToAccNameEN;
                    favTransfer = await PrinoMex.Current.Connection.AddFavoriteTransfer(_transaction.ToBankCode, _transaction.ToAccNo, name, null, null, false);
                }

				if (favTransfer.IsError())
				{
					await ErrorUtils.ShowErrorDialog(this, favTransfer);
				}
				else
				{
                    added = true;
					FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");
					// The notification's edit button builds the data that FavoriteEditPage needs
					// from the saved favorite, then opens that page as a modal.
					TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
					{
						TransactionFavoriteList data = new TransactionFavoriteList();
						FavoriteTransferEntity item = favTransfer;

                        // The bank list is fetched only to copy the matching bank's English and
                        // Thai names onto the favorite. If the list fails to load, an error is
                        // shown and the edit page is not opened.
                        BankList listBank = await PrinoMex.Current.Connection.ListBank();
                        if (listBank.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, listBank);
                            return;
                        }
                        else
                        {
                            if (listBank.Bank != null)
                            {
                                foreach (BankEntity bankItem in listBank.Bank)
                                {
                                    if (bankItem.BankCode == item.BankCode)
                                    {
                                        item.BankNameEN= bankItem.BankNameEN;
                                        item.BankNameTH = bankItem.BankNameTH;
                                        break;
                                    }
                                }

                            }
                        }
						// A favorite without an id gets FavoriteID 0.
						if (item.AccID.HasValue)
						{
							data.FavoriteID = item.AccID.Value;
						}
						else
						{
							data.FavoriteID = 0;
						}
						data.FavoriteFlow = FavoriteFlow.Transfer;
						data.IsPromptPay = _isPromptpay;
						data.Item = item;

						if (data.IsPromptPay)
                        {
                            int accountType = 0;
                            // Numbers longer than 10 characters get type 0 and all others get type
                            // 1. For example, a 13-digit number gives 0 and a 10-digit number
                            // gives 1.
                            if (item.AccNo.GetValueOrDefault("").Length > 10)
                            {
                                accountType = 0;
                            }
                            else
                            {
                                accountType = 1;
                            }
                            data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer(true, accountType, item.AccNo, ModeTransferPromptpay.Favorite.GetHashCode(), data.FavoriteID.ToString());

                            data.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));

                            // Citizen IDs and 10-character numbers use the PromptPay format.
                            // Anything else uses the account number display format.
                            if (AccountUtils.CheckCitiezenID(item.AccNo) || item.AccNo.Length == 10)
							{
                                data.FavoriteLine_2 = AccountUtils.GetFormatPromptPay(item.AccNo);
                            }
							else
							{
								data.FavoriteLine_2 = AccountUtils.GetDisplayAccountNo(item.AccNo);
							}
						}
						else
						{
							data.FavoriteLine_1 = item.AccNickName.GetValueOrDefault(item.AccName.GetValueOrDefault(item.AccNo));
							if (item.AccNo.GetValueOrDefault("").Trim().Length == 10)
							{
								// The inserts run from the highest index down, so the earlier
								// positions are not shifted. For example, "1234567890" becomes
								// "123456789-0", then "1234-56789-0", then "123-4-56789-0".
								// Numbers of any other length are shown unformatted.
								data.FavoriteLine_2 = item.AccNo.GetValueOrDefault("").Trim().Insert(9, "-").Insert(4, "-").Insert(3, "-");
							}
							else
							{
								data.FavoriteLine_2 = item.AccNo;
							}
							data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteTransfer();
                            // The image is chosen in this order: a local file, then the bank's
                            // logo from its code, then the default image set just above.
                            if (!data.LocalFilePath.IsNullOrEmptyOrWhiteSpace() && DependencyService.Get<IFileService>().HasFile(data.LocalFilePath))
                            {
                                // The factory reads the file again each time the image source asks
                                // for a stream.
                                data.ImageFavorite = ImageSource.FromStream(() => { return new MemoryStream(DependencyService.Get<IFileService>().ReadFile(data.LocalFilePath)); });
                            }
                            else if (!item.BankCode.IsNullOrEmptyOrWhiteSpace())
							{
								data.ImageFavorite = FavoriteExtention.GetImageFromBankCode(item.BankCode);
							}
						}
						FavoriteEditPage page = new FavoriteEditPage(FavoriteFlow.Transfer, favTransfer.AccID.GetValueOrDefault(), data);
						// The transfer edit page is opened without awaiting it, while the biller
						// edit page below is awaited.
						_ = Navigation.PushModalAsync(page);
					}
					).AutoHide(5000);
				}
			}
			else if (_transaction.TransactionType == TransactionType.BillPayment ||
                     _transaction.TransactionType == TransactionType.BillPaymentQUAVARIA ||
				     _transaction.TransactionType == TransactionType.MobileTopup ||
				     _transaction.TransactionType == TransactionType.MobileTopupPackage ||
                     _transaction.TransactionType == TransactionType.TopupeWallet)
			{
				// The biller favorite is built from the biller category, the biller code, the
				// three references and the Thai account name. Its server id comes back as
				// ResultID.
				ResultEntity result = await PrinoMex.Current.Connection.AddFavoriteBiller(_biller.BillerCateE,
					_transaction.BillerCode,
					null,
					_transaction.Ref1,
					_transaction.Ref2,
					_transaction.Ref3,
                    _transaction.ToAccNameTH
				);
				if (result.IsError())
				{
					await ErrorUtils.ShowErrorDialog(this, result);
				}
				else
				{
                    added = true;
					FavoriteActionImage.Source = ImageSource.FromResource("BrasaRex.Images.Transfer.result_favorite_edited.png");
					TopNotificationView.ShowTopNotification(this, TransferResources.result_message_added_to_favorite, TransferResources.result_message_button_edit, async (sender2, e2) =>
						{
							// The saved biller is fetched again by its returned id, so the edit
							// page shows the server's category and biller names in the current
							// language.
							CustFavBillerEntity item = await PrinoMex.Current.Connection.GetFavoriteBiller(Convert.ToInt32(result.ResultID));

							if (item.IsError())
							{
								await ErrorUtils.ShowErrorDialog(this, item);
							}
							else
							{
								string imgUrlPrefix = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

								TransactionFavoriteList data = new TransactionFavoriteList();
								data.FavoriteID = item.BillerId;
								data.FavoriteFlow = FavoriteFlow.Billpay;
								data.IsPromptPay = false;
								data.FavoriteLine_1 = item.GetCategoryName(PrinoMex.Current.Language);
								data.FavoriteLine_2 = item.GetBillerName(PrinoMex.Current.Language);
								data.FavoriteLine_3 = item.Ref1;

                                data.Item = item;
								data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                try
                                {
                                    if (!item.SYRORELLogoPath.IsNullOrEmptyOrWhiteSpace())
                                    {
                                        // A leading "~" is trimmed and the logo path is appended
                                        // to the server URL and service path. For example,
                                        // "~/img/a.png" becomes the prefix followed by
                                        // "/img/a.png".
                                        string logoPath = imgUrlPrefix + (item.SYRORELLogoPath.StartsWith("~") ? item.SYRORELLogoPath.TrimStart('~') : item.SYRORELLogoPath);
                                        data.ImageFavorite = new UriImageSource() { Uri = new Uri(logoPath), CachingEnabled = true };
                                    }
                                }
                                catch
                                {
                                    // A malformed logo URI throws when the Uri is built. The catch
                                    // falls back to the default bill payment image, so the edit
                                    // page still opens.
                                    data.ImageFavorite = FavoriteExtention.DefaultImage_FavoriteBillPayment();
                                }                                

								// The edit page is given the id returned by the add call, while
								// FavoriteID above comes from the fetched biller's BillerId.
								FavoriteEditPage page = new FavoriteEditPage(FavoriteFlow.Billpay, Convert.ToInt32(result.ResultID), data);
								await Navigation.PushModalAsync(page);
							}
						}).AutoHide(5000);
				}
			}
			// The opacity and the adding flag are reset on every path that reaches here, including
			// errors and unsupported transaction types. Only added keeps the button locked after a
			// success.
			FavoriteActionImage.Opacity = 1;
            adding = false;
        }

    }
}
