/*
 * Handles the Next button, the bank list and the loan-split controls of the fourth credit card
 * register detail page. NextButton_Clicked validates the visible loan, due-day and bank inputs in
 * a fixed order. It then copies the page into RegisterDetailModel.Current, saves a server draft
 * and a local draft, and picks the next page from the card face, the additional-card choice and an
 * NCB consent check. The slider, entry and picker handlers rewrite their labels through
 * Device.BeginInvokeOnMainThread, and UpdateDialog recalculates the installment summary from the
 * promotion list. Bank_Tapped, Bank_Selected, ExpandBankList and CollapseBankList share the
 * IsBankListExpanded flag, which changes only when a height animation finishes.
 */
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage4 : ContentPage
    {
        /// <summary>
        /// Runs every check first and returns at the first failure after one alert, so no draft is
        /// saved while any visible section is invalid. The waiting sign appears only after all
        /// checks pass, and each later exit either removes it or navigates away.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Loan checks apply only while the loan section is shown; the due-day and bank
                // checks below run either way.
                if (LoanInfoSet.IsVisible)
                {
                    // Minimum cash amount. It defaults to 10000; GCS products in GROUP 10 raise it
                    // to 20000, and TCS products in GROUP 12 with card face TSF_NM lower it to
                    // 5000. The two company codes differ, so at most one override applies.
                    int limit = 10000;


                    if (RegisterDetailModel.Current.Product?.CompanyCode == "GCS")
                    {
                        if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 10")
                        {
                            limit = 20000;
                        }
                    }
                    if (RegisterDetailModel.Current.Product?.CompanyCode == "TCS")
                    {
                        if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 12")
                        {
                            if (RegisterDetailModel.Current.Product?.CardFaceId == "TSF_NM")
                            {
                                limit = 5000;
                            }
                        }
                    }

                    // Formats the limit with en-US thousands separators for the alert text, so
                    // 20000 replaces {LIMIT} as "20,000".
                    string strLimit = limit.ToString("N0", new CultureInfo("en-US"));

                    // Fails on an empty entry or on an amount below the limit. The null check
                    // comes first, so ObjToInt is only reached when there is text. Example: with
                    // the 5000 limit, 4999 fails and 5000 passes.
                    if (!Helper.ValidateNotNull(EntryLoanCashLimitNeed) || Helper.ObjToInt(EntryLoanCashLimitNeed.Text) < limit)
                    {
                        EntryLoanCashLimitNeed.ModeLineColor = ColorLineEntry.Red;

                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_cash_limit_need_thaionly.Replace("{LIMIT}", strLimit), DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_cash_limit_need.Replace("{LIMIT}", strLimit), DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }

                    // Neither repayment choice is set, so both radio underlines turn red before
                    // the alert.
                    if (RegisterDetailModel.Current.CreditCardPage4.MinimumPay == false && RegisterDetailModel.Current.CreditCardPage4.MonthyPay == false)
                    {
                        RadioButtonLineColor0.Color = Color.Red;
                        RadioButtonLineColor1.Color = Color.Red;

                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_method_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_method, DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }

                    // The period picker is required only while the monthly section is visible.
                    if (!Helper.ValidateNotNull(PickerinstallmentPeriodNumber) && MonthyDialogSet.IsVisible)
                    {
                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_period_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_period_number, DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }
                }

                // The due-day picker is checked only while DueDateFlag is visible, whether or not
                // the loan section is shown.
                if (!Helper.ValidateNotNull(PickerinstallmentDay) && DueDateFlag.IsVisible)
                {
                    if (thaiOnly)
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_day_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                    }
                    else
                    {
                        await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_picker + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_day, DigitalLendingCreditCardResources.accept);
                    }
                    return;
                }

                // Bank checks run in order: a bank is chosen, the account number passes the length
                // check called with 10 and 10, and it passes ValidateAccountNo. Both account
                // checks show the same message.
                if (SelectBankSet.IsVisible)
                {
                    if (!ValidateBankPicker())
                    {
                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.registerdetail_page4_loan_bank_account_recive_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.registerdetail_page4_loan_bank_account_recive, DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }

                    if (!Helper.ValidateMaxLength(EntryLoanAccountReciveNumber, 10, 10))
                    {
                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_account_recive_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_account_recive_number, DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }

                    if (!Helper.ValidateAccountNo(EntryLoanAccountReciveNumber))
                    {
                        if (thaiOnly)
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox_thaionly + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_account_recive_number_thaionly, DigitalLendingCreditCardResources.accept_thaionly);
                        }
                        else
                        {
                            await DisplayAlert("", DigitalLendingCreditCardResources.validate_message_textbox + " " + DigitalLendingCreditCardResources.registerdetail_page4_loan_account_recive_number, DigitalLendingCreditCardResources.accept);
                        }
                        return;
                    }
                }

                // The page values are copied into the model before the save point is set, so the
                // draft saved next carries them.
                FullWaitingSign.ShowWaitingSign(this);

                SetRegisterModel();

                RegisterDetailModel.Current.LatestSavePoint = 7;

                // Asks the server to save the draft at save point 7 for this apply type and
                // product. The current DraftId is sent as it is, and a draft id can come back in
                // ResultValue.
                ResultEntity resultEntity = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(

                (int)RegisterDetailModel.Current.ApplyType
                , RegisterDetailModel.Current.Product.ProductId
                , RegisterDetailModel.Current.LatestSavePoint
                , RegisterDetailModel.Current.DraftId
                , null
                , 1
                , null
                );

                if (resultEntity.IsError())
                {
                    // For error code M0361 the save point drops back to 3 and the local draft is
                    // rewritten. The user is then sent to the request document page, with 2 passed
                    // to PushAndRemoveNavigationStack.
                    if (resultEntity.ErrorCode == "M0361")
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                        await DisplayAlert(null, thaiOnly ? DigitalLendingCreditCardResources.register_document_not_completed_thaionly : DigitalLendingCreditCardResources.register_document_not_completed, thaiOnly ? DigitalLendingCreditCardResources.accept_thaionly : DigitalLendingCreditCardResources.accept);
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfCreditCardRequestDocumentPage(), 2);
                        return;
                    }
                    else
                    {
                        // Any other error removes the waiting sign before showing the dialog and
                        // stops here, without writing the local draft.
                        FullWaitingSign.RemoveWaitingSign(this);
                        await ErrorUtils.ShowErrorDialog(this, resultEntity);
                        return;
                    }
                }

                // ResultValue is split on '|': the first part is the draft id and the second a
                // creation date string. Example: "D1|X" gives draftId "D1" and "X"; text without
                // '|' gives only the id and an empty date string.
                string[] resultValue = Helper.Trim(resultEntity.ResultValue).Split('|');
                string draftId = resultValue?.Length > 0 ? Helper.Trim(resultValue[0]) : "";
                string draftCreateDateString = resultValue?.Length > 1 ? Helper.Trim(resultValue[1]) : "";

                // A draft id that is already held is kept; only an empty one takes the id returned
                // by the server.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = draftId;
                }

                // The local draft is rewritten after the id is settled, so it stores the server
                // id.
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);

                // These card faces go to page 4_1 next, ahead of the additional-card and NCB
                // steps.
                if ((new string[] { "FCP_NM", "FV_NM", "FPA_NM", "CFC_NM", "HF_NM", "MF_NM", "TSF_NM" }).Contains(RegisterDetailModel.Current.Product?.CardFaceId))
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage4_1());
                }
                else
                {
                    // Page 5 is shown only when the additional card is requested and the opposite
                    // flag is explicitly false.
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard == true && RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard == false)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailPage5());
                    }
                    else
                    {
                        // When the product has no NCB consent text, the NCB reference number and
                        // terms are fetched from the server first.
                        if (string.IsNullOrEmpty(RegisterDetailModel.Current.Product.NCBEconsentDisplay))
                        {
                            NCBEntity responseData = await PrinoMex.Current.Connection.DigitalLending_GetNCBAYCAPData();

                            if (responseData.IsError())
                            {
                                // The error dialog is queued onto the main thread, so the waiting
                                // sign is removed and the method returns without awaiting the
                                // dialog.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await ErrorUtils.ShowErrorDialog(this, responseData);
                                });

                                FullWaitingSign.RemoveWaitingSign(this);
                                return;
                            }

                            RegisterDetailModel.Current.NCBRefNo = Helper.Trim(responseData.NCBRunningID);
                            RegisterDetailModel.Current.NCBTerms = Helper.Trim(responseData.NCBTerms);
                        }

                        // Preloads the "ncb" term with the product's consent text and 5. A false
                        // result replaces the stack with an error result page, passing 1 to the
                        // navigation helper, instead of opening the confirm page.
                        if (!await Helper.PreloadTerm("ncb", RegisterDetailModel.Current.Product.NCBEconsentDisplay, 5))
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(
                                this,
                                new DigitalLendingOfRegisterResultPage(
                                    ImageSource.FromResource("BrasaRex.Images.DigitalLending.group4.png"),
                                    thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title,
                                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message1_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message1,
                                    null,
                                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message3_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message3,
                                    thaiOnly ? DigitalLendingResources.register_detail_confirm_page_ncb_error_message4_thaionly : DigitalLendingResources.register_detail_confirm_page_ncb_error_message4,
                                    thaiOnly ? DigitalLendingResources.register_result_back_to_main_page_thaionly : DigitalLendingResources.register_result_back_to_main_page,
                                    false
                                )
                                , 1
                            );
                        }
                        else
                        {
                            await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfCreditCardRegisterDetailConfirmPage());
                        }
                    }
                }

                // Reached on every successful path, after the navigation has been awaited.
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                // Exceptions here are logged, the waiting sign is removed and an error dialog is shown.
                Helper.DebugError(this, ex);
                FullWaitingSign.RemoveWaitingSign(this);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Passes once a bank has been chosen through Bank_Selected. On failure it only reddens
        /// BankEntry and leaves the alert to the caller.
        /// </summary>
        public bool ValidateBankPicker()
        {
            if (SelectedBank == null)
            {
                BankEntry.ModeLineColor = ColorLineEntry.Red;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Snaps the slider to whole steps, then shows the card share as the value times 10 and the
        /// loan share as the rest of 100. Example: 3.6 rounds to 4, giving "40 %", card 40% and
        /// loan 60%. Math.Round uses banker's rounding by default, so 2.5 becomes 2.
        /// </summary>
        public void SetScaleLabel(object sender, ValueChangedEventArgs e)
        {
            var steps = 1.0;
            var newStep = Math.Round(e.NewValue / steps);
            ScaleSlider.Value = newStep * steps;
            // The label updates are queued to the main thread after the value has been snapped.
            Device.BeginInvokeOnMainThread(() =>
            {
                ScaleLabelHeader.Text = (ScaleSlider.Value * 10).ToString() + " %";
                if (thaiOnly == true)
                {
                    ScaleLabelLeft.Text = DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_card_thaionly + " " + (ScaleSlider.Value * 10).ToString() + "%";
                    ScaleLabelRight.Text = DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_loan_thaionly + " " + (100 - (ScaleSlider.Value * 10)).ToString() + "%";
                }
                else
                {
                    ScaleLabelLeft.Text = DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_card + " " + (ScaleSlider.Value * 10).ToString() + "%";
                    ScaleLabelRight.Text = DigitalLendingCreditCardResources.registerdetail_page4_limit_ratio_creditcard_graph_loan + " " + (100 - (ScaleSlider.Value * 10)).ToString() + "%";
                }
            });

        }

        /// <summary>
        /// Recomputes the installment summary only when the requested amount is at least 10000 and
        /// the monthly section is visible; otherwise the label keeps its old text. The promotion is
        /// chosen from PromotionZENVAROList by card face, selected period and amount, and stored on
        /// the model. The summary shows its per-term amount rounded to 2 decimals, its interest and
        /// its fee.
        /// </summary>
        private void UpdateDialog()
        {
            try
            {
                int needLoanValue = Helper.ObjToInt(EntryLoanCashLimitNeed.Text);
                if (needLoanValue >= 10000 && MonthyDialogSet.IsVisible)
                {
                    DataLabel.Text = "";
                    RegisterDetailModel.Current.CreditCardPage4.PromotionEntity = RegisterDetailModel.GetPromotionOfCashIns(RegisterDetailModel.Current.PromotionZENVAROList
                        , RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToStr(PickerinstallmentPeriodNumber.SelectedItem), needLoanValue);
                    var promotion = RegisterDetailModel.CalculatePromotion(RegisterDetailModel.Current.CreditCardPage4.PromotionEntity, needLoanValue);
                    if (thaiOnly == true)
                    {
                        DataLabel.Text = DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_pay_per_period_thaionly + Helper.ObjToStr(Math.Round(promotion.AmountPerTerm, 2)) + "\n" +
                        DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_interest_thaionly + Helper.ObjToStr(promotion.PercentOfInterest) + "% \n" +
                        DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_fee_thaionly + Helper.ObjToStr(promotion.PercentOfFee) + "%";
                    }
                    else
                    {
                        DataLabel.Text = DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_pay_per_period + Helper.ObjToStr(Math.Round(promotion.AmountPerTerm, 2)) + "\n" +
                        DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_interest + Helper.ObjToStr(promotion.PercentOfInterest) + "% \n" +
                        DigitalLendingCreditCardResources.registerdetail_page4_loan_installment_fee + Helper.ObjToStr(promotion.PercentOfFee) + "%";
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged, so no dialog interrupts typing.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Rebuilds the period options from the promotion list for the card face and the currently
        /// selected period, and reloads the picker. It then clears the picker's display text,
        /// selects the index matching the model's InstallmentPeriodNumber with 0 as the last
        /// argument, and refreshes the summary. The catch covers only the queuing; an exception
        /// inside the lambda is raised later on the main thread, outside this try.
        /// </summary>
        private void UpdateDialogTextChanged(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (sender != null)
                    {
                        var promotionZENVARO = Helper.GetPromotionZENVAROMappingOfTotalTerm(RegisterDetailModel.Current.PromotionZENVAROList, RegisterDetailModel.Current.Product.CardFaceId, Helper.ObjToStr(PickerinstallmentPeriodNumber.SelectedItem));
                        RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber = Helper.ConvertPromotionZenvaroToSelectOptionModel(promotionZENVARO);
                        LoadInstallmentPeriodNumberList();

                        PickerinstallmentPeriodNumber.lblDisplayData.Text = "";
                        PickerinstallmentPeriodNumber.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerinstallmentPeriodNumber.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage4.InstallmentPeriodNumber, 0);
                    }
                    UpdateDialog();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Recalculates the summary on the main thread when the period picker changes, without
        /// rebuilding the option list.
        /// </summary>
        private void UpdateDialogSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateDialog();
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private double SetScrollView { get; set; }




        /// <summary>
        /// Toggles the bank list on the flag. Because the flag changes only when an animation
        /// finishes, a tap during an animation sees the earlier state.
        /// </summary>
        public async void Bank_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (IsBankListExpanded == true)
                {
                    CollapseBankList();
                }
                else
                {
                    ExpandBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Stores the chosen bank on the page and in the model, then sets the account number
        /// length. The account number is cleared except on first load, when its current text is
        /// kept.
        /// </summary>
        public async void Bank_Selected(object sender, EventArgs e)
        {
            try
            {
                if (BankListView.SelectedItem != null)
                {
                    SelectedBank = BankListView.SelectedItem as BankEntity;
                    RegisterDetailModel.Current.CreditCardPage4.BankReceive = SelectedBank;
                    SetMaxLengthAccountNumber(SelectedBank.BankCode);
                    OnPropertyChanged("SelectedBank");
                    BankEntry.Text = "";
                    if (IsFristLoad == false)
                    {
                        EntryLoanAccountReciveNumber.Text = "";
                    }

                    // Resetting the selection lets the same bank be picked again; any event raised
                    // by this reset finds SelectedItem null and does nothing.
                    BankListView.SelectedItem = null;
                    CollapseBankList();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Starts the list at height 0 and grows it to 175 over 250 ms, saving the scroll position
        /// on every frame.
        /// </summary>
        private async void ExpandBankList()
        {
            try
            {
                if (IsBankListExpanded == true)
                {
                    return;
                }

                // On Android with an OS version code below 21, the fixed 175 height is dropped
                // after the animation by setting HeightRequest back to -1.
                bool cantScroll = Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21;
                SaveScrollPosition();

                BankListView.HeightRequest = 0;
                BankListView.IsVisible = true;

                new Animation(d =>
                {
                    SaveScrollPosition();
                    BankListView.HeightRequest = d;
                }, 0, 175)
                .Commit(this, "expand", length: 250, finished: (arg1, arg2) =>
                {
                    if (cantScroll)
                    {
                        BankListView.HeightRequest = -1;
                    }
                    IsBankListExpanded = true;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Shrinks the list from 175 to 0 over 250 ms, then hides it and clears the flag. The
        /// scroll position is saved on every frame and once more at the end.
        /// </summary>
        private async void CollapseBankList()
        {
            try
            {
                if (IsBankListExpanded == false)
                {
                    return;
                }

                bool cantScroll = Device.RuntimePlatform == "Android" && Convert.ToInt32(DeviceInfo.Current.OSVersionCode) < 21
                    ? true
                    : false;

                new Animation(d =>
                {
                    SaveScrollPosition();
                    BankListView.HeightRequest = d;
                }, 175, 0)
                .Commit(this, "collapse", length: 250, finished: (arg1, arg2) =>
                {
                    SaveScrollPosition();
                    BankListView.IsVisible = false;
                    IsBankListExpanded = false;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Sets the account number entry's maximum length to 10 for any bank code, matching the 10
        /// used in the length check in NextButton_Clicked.
        /// </summary>
        private void SetMaxLengthAccountNumber(string bankCode)
        {
            EntryLoanAccountReciveNumber.MaxLength = 10;
        }
    }
}
