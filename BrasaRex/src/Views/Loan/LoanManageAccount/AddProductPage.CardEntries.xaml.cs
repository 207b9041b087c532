/*
 * Partial code-behind for the add-product page that turns one button into a small state machine:
 * ADD verifies what the user typed, CONFIRM finishes adding a verified account, and
 * CONFIRMINSURANCE asks for an OTP for a found insurance policy. OnButtonClicked does the network
 * work on a background task and posts every UI change back with Device.BeginInvokeOnMainThread.
 * ButtonTextChangeAction keeps the button caption in step with CurrentbuttonClickState. BindData
 * asks the server whether the customer already has a CASA account and uses CheckEntryVisible to
 * choose which entries are shown. The TextChanged handlers clean and clamp input, refresh each
 * entry's tick icon and call UpdateAddButtonState, and the prepaid-card handlers also drop any
 * verified result.
 */
using BrasaRex.Custom;
using BrasaRex.DTO;
using BrasaRex.IService;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.EWallet;
using BrasaRex.Views.Loan.LoanManageAccount.LoanSelectCompany;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddProductPage : ContentPage
    {
        /// <summary>
        /// Runs one step of the add flow, chosen by CurrentbuttonClickState. A successful ADD step
        /// moves the state to CONFIRM, or to CONFIRMINSURANCE for insurance, so the next tap takes
        /// the matching branch.
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs args)
        {
            // Taps are ignored unless IsVerified is true, so the gating state decides whether any
            // server call is made.
            if (IsVerified)
            {
                // The service calls run on a pool thread. Every page, navigation and dialog change
                // below is therefore posted back with Device.BeginInvokeOnMainThread.
                Task.Run(async () =>
                {
                    if (CurrentbuttonClickState == BUTTONCLICK_STATE.ADD)
                    {
                        // The try/finally that follows removes this waiting sign on every exit
                        // from the ADD branch, including exceptions.
                        FullWaitingSign.ShowWaitingSign(this);
                        try
                        {
                        AccountEntity response = new AccountEntity();
                        // E-wallet accounts are looked up by citizen ID alone and take their own
                        // confirm pages. They never reach the VerifyAccount or ConFirmAccount path
                        // below.
                        if (AccountType == DTO.AccountType.EWallet)
                        {
                            // accList is only an alias of result. The main-thread lambda below
                            // captures it after the await has finished.
                            var result = await connection.PreAddAccountEWallet(txtEWalletCitizen);
                            var accList = result;
                            // The e-wallet branch doesn't post ButtonTextChangeAction, so
                            // CurrentbuttonClickState stays ADD and the caption is unchanged after
                            // a successful lookup.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                if (!accList.IsError())
                                {
                                    // A null Account list and an empty one both count as zero
                                    // accounts. They then go to the single-account confirm page,
                                    // just as one account does.
                                    int AccountCounts = 0;
                                    if (accList != null && accList.Account != null && accList.Account.Count > 0)
                                    {
                                        AccountCounts = accList.Account.Count;
                                    }

                                    // With more than one account the user first picks one. For
                                    // example, 3 accounts push SelectAddAccountEWallet, while 0 or
                                    // 1 go straight to ConfirmAddAccountEWallet.
                                    if (AccountCounts > 1)
                                    {
                                        await Navigation.PushAsync(new SelectAddAccountEWallet(accList));
                                    }
                                    else
                                    {
                                        await Navigation.PushAsync(new ConfirmAddAccountEWallet(accList, EWalletResource.EWallet_H_AddAccount));
                                    }
                                }
                                else
                                {
                                    // IsUnsuccessPage decides how the error is shown. When it is
                                    // true, the server's error code and message are wrapped in a
                                    // failed result and shown on a full ResultPage in add-account
                                    // mode. Otherwise a dialog is shown.
                                    if (accList.IsUnsuccessPage == true)
                                    {
                                        ResultEntity unsuccessResult = new ResultEntity()
                                        {
                                            Result = false,
                                            ErrorCode = accList.ErrorCode,
                                            ErrorMessage = accList.ErrorMessage
                                        };
                                        AccountEntity accResult = new AccountEntity()
                                        {
                                            AccType = DTO.AccountType.EWallet,
                                            ErrorCode = accList.ErrorCode,
                                            ErrorMessage = accList.ErrorMessage
                                        };
                                        await Navigation.PushAsync(new ResultPage(unsuccessResult, accResult, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT, false));
                                    }
                                    else
                                    {
                                        // After the dialog the state is ADD again, so the next tap
                                        // repeats the lookup.
                                        await ErrorUtils.ShowErrorDialog(this, accList);
                                        CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
                                    }
                                }
                            });
                        }
                        else
                        {
                            // Insurance policies are checked by company code and policy number.
                            // The category the server returns must also match the category of the
                            // chosen company's group.
                            if (AccountType == DTO.AccountType.InsuranceInfo)
                            {
                                string cattext = "";
                                InsuranceEntity result;
                                // cattext is the English category text that the server's
                                // categoryEN must equal for the policy to be accepted.
                                cattext = GetCatInsurance(this.SelectCompany.insuranceGroup);
                                // If no insurance group is chosen, a prompt to select a company is
                                // shown and no server call is made.
                                if (this.SelectCompany.insuranceGroup == InsuranceGroup.none)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await DisplayAlert(InsuranceResources.Manualadd_Fail_Search_Header, InsuranceResources.Manualadd_Select_Company_Header, StringResources.button_ok);
                                    });
                                }
                                else
                                {
                                    // result is read on the main thread after this await
                                    // completes. A null result shows a generic error alert.
                                    result = await connection.CheckManualAddInsurance(this.SelectCompany.companyCode, this.TxtPolicyNo);
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (result != null)
                                        {
                                            // A missing policy and a category mismatch both show
                                            // the same "search failed" alert. The state stays ADD,
                                            // so the user can change the input and retry.
                                            if (!result.hasPolicy || result.categoryEN != cattext)
                                            {
                                                await DisplayAlert(InsuranceResources.Manualadd_Fail_Search_Header, InsuranceResources.Manualadd_Fail_Search_Detail, StringResources.button_ok);
                                            }
                                            else if (result.hasPolicy)
                                            {
                                                // CompanyCode and PolicyNo keep the values that were
                                                // checked, so later steps use exactly what was
                                                // verified and not whatever is typed afterwards.
                                                CompanyCode = this.SelectCompany.companyCode;
                                                PolicyNo = this.TxtPolicyNo;
                                                this.IsInsuranceGridDetailVisible = true;
                                                if (result.policyNo != null)
                                                    this.TxtConfirmPolicyNo = result.policyNo;
                                                // The category shown follows the app language: Thai
                                                // text when the language is "th", English otherwise.
                                                // Each value is applied only when the server sent
                                                // it.
                                                if (PrinoMex.Current.Language == "th")
                                                {
                                                    if (result.categoryTH != null)
                                                        this.TxtConfirmCatInsurance = result.categoryTH;
                                                }
                                                else
                                                {
                                                    if (result.categoryEN != null)
                                                        this.TxtConfirmCatInsurance = result.categoryEN;
                                                }
                                                // The name shown on the confirm panel is the
                                                // signed-in customer's full name from
                                                // PrinoMex.Current, not a value from the policy
                                                // lookup.
                                                this.TxtConfirmNameInsurance = PrinoMex.Current.CustomerFullName;

                                                gridInsuranceResult.Focus();
                                                // The state is set before the lambda's first await.
                                                // The ButtonTextChangeAction posted after this
                                                // lambda therefore already sees CONFIRMINSURANCE and
                                                // shows the confirm caption.
                                                this.CurrentbuttonClickState = BUTTONCLICK_STATE.CONFIRMINSURANCE;
                                                // Scrolls only when the content is taller than the
                                                // viewport. For example, content 1200 and viewport
                                                // 800 scroll to y = 1200 - 800 + 190 = 590, so the
                                                // new result panel comes into view.
                                                if (((ScrollView)this.MainScrollView).ContentSize.Height > this.MainScrollView.Height)
                                                {
                                                    await this.MainScrollView.ScrollToAsync(0, this.MainScrollView.ContentSize.Height - this.MainScrollView.Height + 190, true);
                                                }
                                            }
                                            else
                                            {
                                                await DisplayAlert("", "error", StringResources.button_ok);
                                            }
                                        }
                                        else
                                        {
                                            await DisplayAlert("", "error", StringResources.button_ok);
                                        }
                                    });
                                }
                                // This is posted after the result lambda, so it runs once that
                                // lambda has reached its first await or finished.
                                Device.BeginInvokeOnMainThread(ButtonTextChangeAction);
                            }
                            else
                            {
                                // isChange stays true for every branch that calls VerifyAccount.
                                // Only the reference-number request clears it, because that path
                                // navigates away and leaves no verified result to show.
                                bool isChange = true;
                                // IsFirstCasa comes from BindData. IsShowHaveAccount comes from
                                // the Yes/No labels and chooses between verifying an existing CASA
                                // account and requesting a reference number.
                                if (IsFirstCasa)
                                {
                                    if (IsShowHaveAccount)
                                    {
                                        // Verifies the customer's own CASA details: account
                                        // number, card number, passbook/OD value, citizen ID, ATM
                                        // PIN and birthday. DateBDay.Value throws if no date is
                                        // picked, and the catch below turns that into an error
                                        // dialog.
                                        response = await connection.VerifyAccount(AccountType, txtAccountCASA, txtCardNo, txtPassOD, txtPassOD, null, txtCitizen, txtATMPIN, DateBDay.Value);
                                    }
                                    else
                                    {
                                        isChange = false;
                                        // The account type is sent as the string form of its
                                        // GetHashCode value, together with the typed CASA account
                                        // number.
                                        var result = await connection.RequestReferenceNo(AccountType.GetHashCode().ToString(), txtAccountCASA);
                                        var page = new ResultAppFromPage(result);
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Navigation.PushAsync(page);
                                        });
                                    }

                                }
                                else if (AccountType == DTO.AccountType.AutoLoan)
                                {
                                    // Auto loans are verified by citizen ID and AutoLoanBirthDay
                                    // only, with no account number.
                                    response = await connection.VerifyAccount(AccountType, null, null, null, null, null, txtCitizenIdOnly, null, AutoLoanBirthDay);
                                }
                                else if (AccountType == DTO.AccountType.Securities)
                                {
                                    response = await connection.VerifyAccount(AccountType, AccountNo, null, null, null, null, null, null, null);
                                }
                                else if (AccountType == DTO.AccountType.CreditCard)
                                {
                                    // For credit cards, AccountNo fills both the account and
                                    // card-number arguments, and OdLimit goes in a slot that the
                                    // other types leave null.
                                    response = await connection.VerifyAccount(AccountType, AccountNo, AccountNo, null, null, OdLimit, null, null, null);
                                }
                                else if (AccountType == DTO.AccountType.PersonalLoan || AccountType == DTO.AccountType.HomeLoan)
                                {
                                    response = await connection.VerifyAccount(AccountType, AccountNo, null, PassbookNo, OdLimit, null, null, null, null);
                                }
                                else if (AccountType == DTO.AccountType.Saving || AccountType == DTO.AccountType.eSaving || AccountType == DTO.AccountType.Current || AccountType == DTO.AccountType.Fixed)
                                {
                                    response = await connection.VerifyAccount(AccountType, AccountNo, null, PassbookNo, OdLimit, null, null, null, null);
                                }
                                else if (AccountType == DTO.AccountType.MutualFund)
                                {
                                    response = await connection.VerifyAccount(AccountType, AccountNo, null, PassbookNo, OdLimit, null, null, null, null);
                                }
                                //210612 : Add Prepaid-Card
                                else if (AccountType == DTO.AccountType.PrepaidCard)
                                {
                                    // Reorders the "MM/YY" text into year then month. For example,
                                    // "08/27" becomes "27" + "08" = "2708". Text shorter than five
                                    // characters makes Substring throw, and the catch below shows
                                    // that as an error dialog.
                                    string exp = ExpiryDate.Substring(3, 2) + ExpiryDate.Substring(0, 2);
                                    response = await connection.VerifyAccount(AccountType, txtCardNo, txtCardNo, null, null, null, null, null, null, Cvv, exp);
                                }
                                else
                                {
                                    response = await connection.VerifyAccount(AccountType, AccountNo, null, PassbookNo, OdLimit, null, null, null, null);
                                }

                                // When isChange is false the page has already been pushed, so no
                                // result panel or caption update is queued.
                                if (isChange)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        // setValue is true only when the Saving-account rule below
                                        // rejects the account. It then stops the verified result
                                        // from being shown.
                                        bool setValue = false;
                                        if (AccountType == DTO.AccountType.Saving)
                                        {
                                            // On the first-CASA path the number comes from
                                            // txtAccountCASA, otherwise from AccountNo.
                                            string acc = IsFirstCasa ? txtAccountCASA : AccountNo;
                                            if (!acc.IsNullOrEmpty() && acc.Length > 3)
                                            {
                                                // Only the character at index 3 is tested. For
                                                // example, "1237xxxxxx" has '7' there and is refused
                                                // with a language-specific alert, "1234xxxxxx" is
                                                // not, and numbers of three characters or fewer are
                                                // never refused.
                                                if (acc[3].ToString() == "7")
                                                {
                                                    setValue = true;

                                                    if (PrinoMex.Current.Language.ToUpper() == "TH")
                                                    {
                                                        Device.BeginInvokeOnMainThread(async () =>
                                                        {
                                                            await this.DisplayAlert("", "ขออภัย ระบบไม่อนุญาตให้เพิ่มบัญชีประเภท Mirai", StringResources.button_ok);
                                                        });

                                                    }
                                                    else
                                                    {
                                                        Device.BeginInvokeOnMainThread(async () =>
                                                        {
                                                            await this.DisplayAlert("", "Sorry, Mirai accounts are not allowed to add account.", StringResources.button_ok);
                                                        });
                                                    }
                                                }
                                            }
                                        }

                                        // A refused account leaves the state as ADD and shows no
                                        // details, even when VerifyAccount succeeded.
                                        if (setValue == false)
                                        {
                                            if (!response.IsError())
                                            {
                                                IsAccountDetailVisible = true;
                                                this.IsPassbookImageVisible = false;
                                                // The display fields are filled on the response
                                                // before it is bound as AccountDisPlayDetail, so the
                                                // panel shows the masked number and the type label.
                                                response.DisplayAccountNo = AccountUtils.GetTypeMaskAccount(response.AccNo);
                                                response.DisplayAccountType = AccountUtils.GetDisplayAccountType(response);
                                                AccountDisPlayDetail = response;
                                                // Starts from the computed display type. Securities
                                                // accounts then override it with the loan-security
                                                // resource string.
                                                AccountTypeDetail = AccountDisPlayDetail.DisplayAccountType;
                                                ////200612 : NLAA-1 : เปลี่ยนจาก บัญชีหลัก เป็น บัญชีหลักทรัพย์
                                                if (AccountDisPlayDetail.AccType == DTO.AccountType.Securities)
                                                {
                                                    AccountTypeDetail = NewLoanResources.loan_security_account;
                                                }

                                                gridResult.Focus();
                                                // Set before the scroll await, so the caption update
                                                // posted next reads CONFIRM.
                                                CurrentbuttonClickState = BUTTONCLICK_STATE.CONFIRM;
                                                // Uses the same offset as the insurance panel:
                                                // content height minus viewport height plus 190.
                                                if (((ScrollView)this.MainScrollView).ContentSize.Height > this.MainScrollView.Height)
                                                {
                                                    await this.MainScrollView.ScrollToAsync(0, this.MainScrollView.ContentSize.Height - this.MainScrollView.Height + 190, true);
                                                }
                                            }
                                            else
                                            {
                                                // After a verify error the state is ADD, so the next
                                                // tap verifies again instead of confirming.
                                                await ErrorUtils.ShowErrorDialog(this, response);
                                                CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
                                            }
                                        }
                                    });
                                    // Posted after the result lambda, so the caption matches the
                                    // state that lambda set before its first await.
                                    Device.BeginInvokeOnMainThread(ButtonTextChangeAction);
                                }
                                else
                                {
                                    // On the reference-number path, keeps the waiting sign up for
                                    // 2000 ms after the navigation is queued. The finally block
                                    // then removes it.
                                    await Task.Delay(2000);
                                }
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the ADD branch, including a Substring or null-date
                            // failure, is shown as an error dialog. The finally block still clears
                            // the waiting sign.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ErrorUtils.ShowErrorDialog(this, ex);
                            });
                        }
                        finally
                        {
                            // This runs once the awaited calls return. Dialogs and navigation
                            // posted to the main thread may still be pending at that point.
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    else if (CurrentbuttonClickState == BUTTONCLICK_STATE.CONFIRM)
                    {
                        FullWaitingSign.ShowWaitingSign(this);
                        // Confirms the account that the last ADD step verified. No arguments are
                        // passed, so the account being confirmed is decided by the connection.
                        var response = await connection.ConFirmAccount();
                        FullWaitingSign.RemoveWaitingSign(this);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (!response.IsError())
                            {
                                response.AccType = AccountType;
                                // ConfirmFlow picks the next step. A value of -1 adds the account
                                // directly with otpRefNo, 1 opens the OTP page in PIN mode, and
                                // any other value opens it in Normal mode.
                                if (response.ConfirmFlow == -1)
                                {
                                    await TransactionUtil.ExecuteAddAccount(this, response.otpRefNo, "", response, IsRobo);
                                }
                                else
                                {
                                    // The OTP page receives an AddAccountConfirmOTPPageCallback
                                    // carrying the confirmed response and the IsRobo flag.
                                    var otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                                    if (response.ConfirmFlow == 1)
                                        otpFlow = SyrorelOTPBox.OTPFlow.PIN;

                                    ConfirmOTPNewPage nextPage = new ConfirmOTPNewPage(NewLoanResources.loan_add_product,
                                        StringResources.OTPPage_header_page, response.otpRefNo, new AddAccountConfirmOTPPageCallback(response, IsRobo),
                                        otpFlow);

                                    await Navigation.PushAsync(nextPage);

                                    // Only when the confirmed account has a number is the
                                    // addCreditCard flag set and the shared card-face list
                                    // reloaded. This happens after the OTP page has been pushed.
                                    if (response.AccNo != null)
                                    {
                                        addCreditCard = true;

                                        // This overwrites the static cardFaceList on
                                        // NewOverviewGridContentView with a fresh server copy.
                                        Overview.NewOverviewGridContentView.cardFaceList = await PrinoMex.Current.Connection.GetCardFaceImage();
                                    }
                                }
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, response);
                            }
                        });
                        // The state is not changed in this branch, so this re-applies the CONFIRM
                        // caption.
                        Device.BeginInvokeOnMainThread(ButtonTextChangeAction);
                    }
                    else if (CurrentbuttonClickState == BUTTONCLICK_STATE.CONFIRMINSURANCE)
                    {
                        // Unlike the other branches, this whole step, including the server call,
                        // runs inside the main-thread lambda.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            SyrorelOTPBox.OTPFlow otpFlow = SyrorelOTPBox.OTPFlow.Normal;
                            FullWaitingSign.ShowWaitingSign(this);
                            var result = await connection.GetOtpManualAddPolicy();
                            FullWaitingSign.RemoveWaitingSign(this);
                            // A null result and an error result both show the error dialog and
                            // stop, so no OTP page is opened.
                            if (result == null || result.IsError())
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                                return;
                            }
                            // result.ResultValue is passed in the OTP reference position. The
                            // callback keeps the whole result for the step after the OTP.
                            ConfirmOTPNewPage nextPage = new ConfirmOTPNewPage(NewLoanResources.loan_add_product,
                            StringResources.OTPPage_header_page, result.ResultValue, new AddPolicyConfirmOTPPageCallback(result),
                            otpFlow);

                            await Navigation.PushAsync(nextPage);
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Sets up the entry layout for acctype. Fixed accounts get a fixed layout straight away.
        /// Other types first ask the server whether the customer already has a CASA account and
        /// choose the layout from the answer. Every path ends with InitializeState on the main
        /// thread.
        /// </summary>
        private async Task BindData(DTO.AccountType acctype)
        {
            try
            {
                // Fixed deposits skip the CASA check, so IsFirstCasa keeps whatever value it
                // already had.
                if (acctype == DTO.AccountType.Fixed)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CheckEntryVisible(true, true, false, false, true, true, false);
                    });
                }
                else
                {
                    // Both Yes and No images start unticked, so neither answer is chosen until a
                    // label is tapped.
                    imgYes = ImageSource.FromResource(PathImgOvel);
                    imgNo = ImageSource.FromResource(PathImgOvel);

                    ResultEntity response = new ResultEntity();
                    FullWaitingSign.ShowWaitingSign(this);
                    // The customer ID is passed through ToCustMD5 before it is sent.
                    response = await connection.CheckExistCasa(connection.CustomerID.ToCustMD5());
                    FullWaitingSign.RemoveWaitingSign(this);

                    // IsFirstCasa is the negation of Result and is set before the error check, so
                    // it changes even when the call reports an error.
                    IsFirstCasa = !response.Result;
                    if (response.IsError())
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await ErrorUtils.ShowErrorDialog(this, response);
                        });
                    }
                    else
                    {
                        // Types other than Saving, eSaving and Current change no visibility here
                        // when IsFirstCasa is false.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (IsFirstCasa)
                            {
                                // A first-time CASA customer sees only the have-account question.
                                // The account entries appear after Yes or No is tapped.
                                CheckEntryVisible(false, false, false, true, false, false, false);
                            }
                            else if (acctype == DTO.AccountType.Saving || acctype == DTO.AccountType.eSaving)
                            {
                                // Saving and eSaving show the account number, passbook number,
                                // passbook image and verify section.
                                CheckEntryVisible(true, true, false, false, true, true, false);
                            }
                            else if (acctype == DTO.AccountType.Current)
                            {
                                // Current accounts show the account number, OD limit and verify
                                // section, but no passbook entry or image.
                                CheckEntryVisible(true, false, true, false, false, true, false);
                            }
                        });
                    }
                }
                // Runs after any layout posts above, because posts to the main thread are queued
                // in order.
                Device.BeginInvokeOnMainThread(() =>
                {
                    InitializeState();
                });
            }
            catch (Exception ex)
            {
                // Clears the waiting sign in case the exception came between showing and removing
                // it.
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    InitializeState();
                    await ErrorUtils.ShowErrorDialog(this, ex);
                });
            }
        }

        /// <summary>
        /// Maps the state to the button caption. ADD shows "next", and both CONFIRM and
        /// CONFIRMINSURANCE show the loan-confirm text. It must run on the main thread because it
        /// sets a bound property.
        /// </summary>
        private void ButtonTextChangeAction()
        {
            switch (CurrentbuttonClickState)
            {
                case BUTTONCLICK_STATE.ADD:
                    ButtonText = StringResources.button_NEXT;
                    break;

                case BUTTONCLICK_STATE.CONFIRM:
                    ButtonText = NewLoanResources.loan_confirm;
                    break;
                case BUTTONCLICK_STATE.CONFIRMINSURANCE:
                    ButtonText = NewLoanResources.loan_confirm;
                    break;
            }

        }

        /// <summary>
        /// Applies the visibility flags in parameter order. The calls in BindData pass only the
        /// seven required flags, so they leave the wallet, prepaid-card and insurance sections
        /// hidden. One isPrepaidCard flag drives both the CVV and expiry-date entries.
        /// </summary>
        private void CheckEntryVisible(bool isaccountnoentryvisible, bool ispassbooknoentryvisible, bool isodlimitentryvisible, bool isfirstcasacheckvisible, bool ispassbookimagevisible, bool isverifyaccountvisible, bool isautoloanvisible,
            bool isWallet = false, bool isPrepaidCard = false, bool isinsuranceinfovisible = false)//210612 : Add Wallet : Add Prepaid-Card flag
        {
            IsAccountNoEntryVisible = isaccountnoentryvisible;
            IsPassbookNoEntryVisible = ispassbooknoentryvisible;
            IsOdLimitEntryVisible = isodlimitentryvisible;
            IsFirstCasaCheckVisible = isfirstcasacheckvisible;
            IsPassbookImageVisible = ispassbookimagevisible;
            IsVerifyAccountVisible = isverifyaccountvisible;
            IsAutoLoanVisbible = isautoloanvisible;
            IsEWalletEntryVisible = isWallet; //210612 : Add Wallet
            IsInsuranceInfoVisible = isinsuranceinfovisible;//210612 : Add Insurance
            IsCvvEntryVisible = isPrepaidCard; //210612 : Add Prepaid-Card
            IsExpiryDateEntryVisible = isPrepaidCard; //210612 : Add Pre-Paid Card
        }

        /// <summary>
        /// Yes and No act as a two-way choice: each ticks its own image and unticks the other.
        /// </summary>
        private void LabelYes_Tapped(object sender, EventArgs e)
        {
            imgYes = ImageSource.FromResource(PathImgtick);
            imgNo = ImageSource.FromResource(PathImgOvel);

            ClearEmptyText();

            InitializeState();

            // IsShowHaveAccount true makes the ADD step verify the existing CASA account instead
            // of requesting a reference number.
            IsShowHaveAccount = true;
            IsSelectHasCASA = true;
            IsVerifyAccountVisible = true;
            // The button starts disabled after the inputs are cleared. The entry handlers turn it
            // back on through UpdateAddButtonState.
            AddButton.IsEnabled = false;
        }

        /// <summary>
        /// Mirrors LabelYes_Tapped but sets IsShowHaveAccount false, so ADD requests a reference
        /// number.
        /// </summary>
        private void LabelNo_Tapped(object sender, EventArgs e)
        {
            imgYes = ImageSource.FromResource(PathImgOvel);
            imgNo = ImageSource.FromResource(PathImgtick);

            ClearEmptyText();

            InitializeState();

            IsSelectHasCASA = true;
            IsShowHaveAccount = false;
            IsVerifyAccountVisible = true;
            AddButton.IsEnabled = false;
        }

        /// <summary>
        /// Cuts the card number to maxLengthCardNo, then shows the tick when the length is between
        /// minLengthCardNo and maxLengthCardNo inclusive.
        /// </summary>
        private void CardNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCardNo != null)
            {
                // Setting txtCardNo here changes the bound text, so extra characters from typing
                // or pasting are dropped.
                if (txtCardNo.Length > maxLengthCardNo)
                {
                    txtCardNo = txtCardNo.Remove(maxLengthCardNo);
                }
                bool isEnable = (txtCardNo.Length >= minLengthCardNo && txtCardNo.Length <= maxLengthCardNo);
                CardNoEntry.IsVisibleIcon = isEnable;
                UpdateAddButtonState();
            }
        }

        /// <summary>
        /// Keeps only ASCII digits, caps the PIN at maxLengthPIN and shows the tick once at least
        /// four digits are present.
        /// </summary>
        private void ATMPINEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Bugs : Paste character into entry
            if (string.IsNullOrEmpty(txtATMPIN))
            {
                return;
            }
            // Filters by character range. For example, a pasted "12-3 4" becomes "1234", and Thai
            // or full-width digits are dropped too.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in txtATMPIN)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            string NumberOnly = sb.ToString();

            // The text is reassigned only when something was removed, so clean input is not
            // rewritten.
            if (txtATMPIN.Length != NumberOnly.Length)
            {
                txtATMPIN = NumberOnly;
            }

            if (txtATMPIN != null)
            {
                if (txtATMPIN.Length > maxLengthPIN)
                {
                    txtATMPIN = txtATMPIN.Remove(maxLengthPIN);
                }

                if (!IsNumber(txtATMPIN))
                {
                    txtATMPIN = txtATMPIN.Replace(".", "");
                }
                // Any length of four or more passes. Because the PIN is already capped at
                // maxLengthPIN, the equality check adds nothing beyond that.
                bool isEnable = (txtATMPIN.Length == maxLengthPIN || txtATMPIN.Length > 3);
                ATMPINEntry.IsVisibleIcon = isEnable;
                UpdateAddButtonState();
            }
        }

        /// <summary>
        /// Applies the same digit filter to the CASA account number, cuts it to maxLengthAccountNo
        /// and shows the tick only at exactly that length.
        /// </summary>
        private void AccountCASAEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Bugs : Paste character into entry
            if (string.IsNullOrEmpty(txtAccountCASA))
            {
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in txtAccountCASA)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            string NumberOnly = sb.ToString();

            if (txtAccountCASA.Length != NumberOnly.Length)
            {
                txtAccountCASA = NumberOnly;
            }

            if (txtAccountCASA != null)
            {
                if (txtAccountCASA.Length > maxLengthAccountNo)
                {
                    txtAccountCASA = txtAccountCASA.Remove(maxLengthAccountNo);
                }

                // The tick needs the full length. A shorter number can still be typed, and
                // UpdateAddButtonState decides whether the button is enabled.
                bool isEnable = (txtAccountCASA.Length == maxLengthAccountNo);
                AccountCASAEntry.IsVisibleIcon = isEnable;
                UpdateAddButtonState();
            }
        }

        /// <summary>
        /// Picking a birthday changes no text, so only the button state is refreshed.
        /// </summary>
        private void SyrorelDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            UpdateAddButtonState();
        }

        /// <summary>
        /// Applies the digit filter to the citizen ID and caps it at maxLengthCitizen. The tick
        /// shows only at exactly that length.
        /// </summary>
        private void CitizenEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Bugs : Paste character into entry
            if (string.IsNullOrEmpty(txtCitizen))
            {
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in txtCitizen)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            string NumberOnly = sb.ToString();

            if (txtCitizen.Length != NumberOnly.Length)
            {
                txtCitizen = NumberOnly;
            }

            if (txtCitizen != null)
            {
                if (txtCitizen.Length > maxLengthCitizen)
                {
                    txtCitizen = txtCitizen.Remove(maxLengthCitizen);
                }

                bool isEnable = (txtCitizen.Length == maxLengthCitizen);
                CitizenEntry.IsVisibleIcon = isEnable;
                UpdateAddButtonState();
            }
        }

        //210601 : Wallet : EWallet Task
        private void CitizenWalletEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Bugs : Paste character into entry
            if (string.IsNullOrEmpty(txtEWalletCitizen))
            {
                return;
            }
            // Applies the digit filter and maxLengthCitizen cap to the e-wallet citizen ID. Unlike
            // the other citizen entry, it shows no tick icon.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in txtEWalletCitizen)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            string NumberOnly = sb.ToString();

            if (txtEWalletCitizen.Length != NumberOnly.Length)
            {
                txtEWalletCitizen = NumberOnly;
            }

            if (txtEWalletCitizen != null)
            {
                if (txtEWalletCitizen.Length > maxLengthCitizen)
                {
                    txtEWalletCitizen = txtEWalletCitizen.Remove(maxLengthCitizen);
                }

                // The button state is refreshed only after a non-empty edit. Clearing the entry
                // returns early above, before this line.
                UpdateAddButtonState();
            }
        }

        /// <summary>
        /// Applies the digit filter to the passbook/OD value with no length cap. The tick shows for
        /// any non-empty value.
        /// </summary>
        private void PassODEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            //Bugs : Paste character into entry
            if (string.IsNullOrEmpty(txtPassOD))
            {
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in txtPassOD)
            {
                if (c >= '0' && c <= '9')
                {
                    sb.Append(c);
                }
            }
            string NumberOnly = sb.ToString();

            if (txtPassOD.Length != NumberOnly.Length)
            {
                txtPassOD = NumberOnly;
            }
            if (txtPassOD != null)
            {
                //condition input passbook account
                bool isEnable = (txtPassOD.Length > 0);
                PassODEntry.IsVisibleIcon = isEnable;
                UpdateAddButtonState();
            }
        }
        //210612 : Pre-Paid Card Task : PrePaidCard Task 
        private void ExpiryDateEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Compares the old and new text to put in or take out the slash of an "MM/YY" value.
            var oldValue = e.OldTextValue;
            var newValue = e.NewTextValue;

            // Longer than maxLengthExpiryDate puts back the old text, so extra characters are
            // refused instead of cut off.
            if (newValue?.Length > maxLengthExpiryDate)
            {
                ExpiryDate = oldValue;
            }
            // Adds the slash as soon as a second character is typed. For example, "0" followed by
            // "8" becomes "08/".
            if (oldValue?.Length < newValue?.Length && newValue?.Length == 2)
            {
                ExpiryDate = newValue + "/";
            }
            // Handles a third character typed after two with no slash. For example, old "08" and
            // new "083" become "08/3".
            if (oldValue?.Length < newValue?.Length && oldValue?.Length == 2 && !newValue.Contains("/"))//case select and replace
            {
                ExpiryDate = $"{oldValue}/{newValue[newValue.Length - 1]}";
            }
            // Backspacing down to three characters also removes the slash. For example, "08/2"
            // shortened to "08/" becomes "08".
            if (oldValue?.Length > newValue?.Length && newValue?.Length == 3) // Backspace
            {
                ExpiryDate = newValue.Remove(2);
            }
            // The tick needs both full length and a valid, future expiry according to
            // IsExpiryDate.
            ExpiryDateEntry.IsVisibleIcon = ExpiryDate?.Length == maxLengthExpiryDate && IsExpiryDate(ExpiryDateEntry.Text);
            
            // Any edit hides the verified details and returns to ADD with the "next" caption, so a
            // changed card must be verified again before it can be confirmed.
            IsAccountDetailVisible = false;
            CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
            ButtonTextChangeAction();
            
            UpdateAddButtonState();
        }
        /// <summary>
        /// Puts the old CVV back when the new text is longer than maxLengthCvv, and shows the tick
        /// only at exactly that length.
        /// </summary>
        private void CvvEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            var oldValue = e.OldTextValue;
            var newValue = e.NewTextValue;
            if (newValue?.Length > maxLengthCvv)
            { Cvv = oldValue; }
            CvvEntry.IsVisibleIcon = Cvv?.Length == maxLengthCvv;

            // As with the expiry date, changing the CVV drops the verified result and the CONFIRM
            // state.
            IsAccountDetailVisible = false;
            CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
            ButtonTextChangeAction();
            
            UpdateAddButtonState();
        }
        //09-06-2022 : MS_PrepaidCard-MS_IDM : Create IsExpiryDate function
        public bool IsExpiryDate(string expireDate)
        {
            // Returns true only for "MM/YY" text whose month passes the month pattern and whose
            // expiry is strictly after the current month. Any exception, such as a null input to
            // Regex.Match, gives false.
            try
            {
                // The shape check comes first, so the split below always yields a two-character
                // month and a two-character year.
                bool result = System.Text.RegularExpressions.Regex.Match(expireDate, @"^\d{2}/\d{2}$").Success;

                if (result)
                {
                    var expSplit = System.Text.RegularExpressions.Regex.Split(expireDate, @"\/");//expSplit[0] is month,expSplit[1] is year

                    // The year becomes four digits by prefixing "20". For example, "27" becomes
                    // "2027", which is then compared with the current "yyyy" year.
                    expireDate = "20" + expSplit[1];//convert format mm/yyyy
                    string validateExpireDate = expSplit[0] + "/" + expireDate;
                    var DateTextCompare = System.Text.RegularExpressions.Regex.Split(System.DateTime.Now.ToString("MM/yyyy"), @"\/");

                    // This compares text, which works here because both years are four digits.
                    int orderYearAndMonth = string.Compare(expireDate, DateTextCompare[1]);

                    // The second pattern checks the month part before any comparison is trusted.
                    if (System.Text.RegularExpressions.Regex.Match(validateExpireDate, @"^\d{2}/\d{4}$").Success &&
                        System.Text.RegularExpressions.Regex.Match(expSplit[0], @"^[0][1-9]|[1][0-2]$").Success)
                    {
                        // A year comparison result of 1 passes. In the same year the month must
                        // compare as later, so the current month itself is rejected. For example,
                        // "05/25" fails during May 2025.
                        if (orderYearAndMonth == 1 || (orderYearAndMonth == 0 && string.Compare(expSplit[0], DateTextCompare[0]) == 1))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
            catch (Exception)
            {
                // Parse or regex failures report the expiry as invalid instead of throwing into
                // the TextChanged handler.
                return false;
            }
        }

        private void ClearEmptyText()
        {
            //0419 : clear value for another enebled control
            txtCardNo = "";
            // Clears the CASA-flow inputs: card number, ATM PIN, CASA account number, birthday,
            // citizen ID and passbook/OD. AccountNo, PassbookNo, the e-wallet citizen ID, CVV and
            // expiry date are not cleared here.
            txtATMPIN = "";
            txtAccountCASA = "";
            DateBDay = null;
            txtCitizen = "";
            txtPassOD = "";
        }

    }
}
