/*
 * Validates the auto-loan form, builds localized account entries and loads insurance companies for
 * this partial page. Citizen ID edits are reduced to digits and cut to maxLengthCitizen, and only
 * an exact-length ID sets IsVerified. Date picks and resets also go through AutoLoanButtonUpdate,
 * which enables AddButton only when AutoLoanBirthDay is set and IsVerified is true.
 * GetInsuranceData fetches companies, keeps those of one group with a name in the current
 * language, and always ends with at least one entry, the first of which it selects. Policy number
 * edits and company changes both hide the detail grid, return the button to the ADD state and
 * refresh its text and enabled state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using Xamarin.Essentials;

using BrasaRex.SAL;
using BrasaRex.DTO;
using BrasaRex.DAL;
using BrasaRex.Resources;
using BrasaRex.Views;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Loan.LoanManageAccount
{
    public partial class AddProductPage : ContentPage
    {
        #region 04012022

        private void CitizenIdOnlyEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // On empty text the method hides the icon, clears IsVerified and updates the Add button
            // before returning.
            if (string.IsNullOrEmpty(txtCitizenIdOnly))
            {
                CitizenIdOnlyEntry.IsVisibleIcon = false;
                IsVerified = false;
                AutoLoanButtonUpdate();
                return;
            }
            else
            {

                // Every character that is not an ASCII digit is dropped, so "12-34 5" becomes
                // "12345".
                StringBuilder sb = new StringBuilder();
                foreach (char c in txtCitizenIdOnly)
                {
                    if (c >= '0' && c <= '9')
                    {
                        sb.Append(c);
                    }
                }


                string newString = sb.ToString();

                // The property is written back only when a character was removed, so input that is
                // already all digits is left untouched.
                if (txtCitizenIdOnly.Length != newString.Length)
                {

                    txtCitizenIdOnly = newString;
                }

                if (txtCitizenIdOnly != null)
                {
                    // Input longer than the limit keeps only its first maxLengthCitizen digits, so
                    // a value two digits over the limit loses its last two.
                    if (txtCitizenIdOnly.Length > maxLengthCitizen)
                    {
                        txtCitizenIdOnly = txtCitizenIdOnly.Remove(maxLengthCitizen);
                    }
                    // Only an ID of exactly maxLengthCitizen digits counts as verified; any
                    // shorter value hides the icon and clears IsVerified.
                    if (txtCitizenIdOnly.Length == maxLengthCitizen)
                    {
                        CitizenIdOnlyEntry.IsVisibleIcon = true;
                        IsVerified = true;
                    }
                    else
                    {
                        CitizenIdOnlyEntry.IsVisibleIcon = false;
                        IsVerified = false;
                    }
                }

                // Runs after every non-empty edit, so AddButton follows the latest verification
                // result.
                AutoLoanButtonUpdate();
            }

        }

        /// <summary>
        /// Rechecks the button after a date is picked; the check reads AutoLoanBirthDay, not the
        /// date carried by the event.
        /// </summary>
        private void AutoLoanBirthDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            AutoLoanButtonUpdate();
        }

        private void AutoLoanButtonUpdate()
        {
            // Both conditions must hold; a missing birthday or an unverified ID leaves AddButton
            // disabled.
            if(AutoLoanBirthDay != null && IsVerified != false)
            {
                AddButton.IsEnabled = true;
            }
            else
            {
                AddButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Clears the birthday, the picker, the verification flag and the ID text; because
        /// AutoLoanBirthDay is null, the final update always leaves AddButton disabled.
        /// </summary>
        private void ResetAutoLoan()
        {
            AutoLoanBirthDay = null;
            AutoLoanBirthDatePicker.Date = null;
            IsVerified = false;
            CitizenIdOnlyEntry.Text = null;
            CitizenIdOnlyEntry.IsVisibleIcon = false;
            AutoLoanButtonUpdate();
        }

        #endregion

        /// <summary>
        /// Pairs each listed account type with its localized label; a type not listed in the switch
        /// returns the blank Account made at the start.
        /// </summary>
        Account GetAccountData(AccountType acctype)
        {
            Account account = new Account();
            try
            {

                switch (acctype)
                {

                    case AccountType.Saving:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_savings,
                                AccountType = AccountType.Saving
                            };
                            break;
                        }
                    case AccountType.Current:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_current,
                                AccountType = AccountType.Current
                            };
                            break;
                        }
                    case AccountType.Fixed:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_fixed,
                                AccountType = AccountType.Fixed
                            };
                            break;
                        }
                    case AccountType.PersonalLoan:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_personal_loan,
                                AccountType = AccountType.PersonalLoan
                            };
                            break;
                        }
                    case AccountType.HomeLoan:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_home_loan,
                                AccountType = AccountType.HomeLoan
                            };
                            break;
                        }
                    case AccountType.CreditCard:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_credit_card,
                                AccountType = AccountType.CreditCard
                            };
                            break;
                        }
                    case AccountType.MutualFund:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_mutual_fund,
                                AccountType = AccountType.MutualFund
                            };
                            break;
                        }
                    case AccountType.AutoLoan:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_auto_finance,
                                AccountType = AccountType.AutoLoan
                            };
                            break;
                        }
                    case AccountType.Securities:
                        {
                            account = new Account()
                            {
                                AccountTypeSting = NewLoanResources.loan_securities,
                                AccountType = AccountType.Securities
                            };
                            break;
                        }



                }
            }
            catch (Exception)
            {

            }
            return account;
        }




        #region 24012022 Get Company and policy No



        /// <summary>
        /// The method is async void, so callers cannot await it; the waiting sign covers only the
        /// network call.
        /// </summary>
        async void GetInsuranceData(InsuranceGroup groupeInsurance)
        {
            InsuranceCompany = new InsuranceCompanyList();
            FullWaitingSign.ShowWaitingSign(this);
            InsuranceCompany = await connection.GetListCompanyManualAdd();

            // The sign is removed as soon as the call returns, before filtering begins.
            FullWaitingSign.RemoveWaitingSign(this);
            List<InsuranceCompanyEntity> getTempInsuranceCompanyList = new List<InsuranceCompanyEntity>();

            // A null or error result leaves the temporary list empty, which leads to the
            // placeholder branch below.
            if (InsuranceCompany != null && !InsuranceCompany.IsError())
            {
                foreach (InsuranceCompanyEntity insu in InsuranceCompany.insuranceCompanyList)
                {
                    if (groupeInsurance == insu.insuranceGroup)
                    {
                        // The display name is written onto the fetched entity itself; Thai selects
                        // the Thai name, and every other language gets the English one.
                        if (PrinoMex.Current.Language == "th")
                        {
                            insu.companyName = insu.companyNameTH;
                        }
                        else
                        {
                            insu.companyName = insu.companyNameEN;
                        }

                        getTempInsuranceCompanyList.Add(insu);
                    }
                }
            }
            //Validate if insurance company not found
            if (getTempInsuranceCompanyList.Count == 0)
            {
                string lang = null;
                if (PrinoMex.Current.Language == "th")
                {
                    lang = "ไม่พบบริษัท";
                }
                else
                {
                    lang = "Not found company";
                }
                // The placeholder uses group none and the localized not-found text, keeping the
                // list non-empty so the index 0 access at the end cannot fail.
                InsuranceCompanyEntity dummyCompanyName = new InsuranceCompanyEntity()
                {
                    companyName = lang,
                    insuranceGroup = InsuranceGroup.none
                };
                getTempInsuranceCompanyList.Add(dummyCompanyName);
            }
            // A null result is replaced with a new list so that setting its company list below
            // does not throw.
            if (InsuranceCompany == null)
            {
                InsuranceCompany = new InsuranceCompanyList();
            }
            InsuranceCompany.insuranceCompanyList = getTempInsuranceCompanyList;

            // Selects the first entry, which is either the first matching company or the
            // placeholder.
            SelectedInsuranceCompany(InsuranceCompany.insuranceCompanyList[0]);
        }












        /// <summary>
        /// The icon shows only when TxtPolicyNo is non-empty and matches regexPolicyNo; whatever
        /// the result, every edit hides the detail grid and resets the button to ADD.
        /// </summary>
        private void policyNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(TxtPolicyNo))
            {
                if (Regex.IsMatch(TxtPolicyNo, regexPolicyNo))
                {
                    policyNoEntry.IsVisibleIcon = true;
                }
                else
                {
                    policyNoEntry.IsVisibleIcon = false;
                }

            }
            else
            {
                policyNoEntry.IsVisibleIcon = false;
            }
            IsInsuranceGridDetailVisible = false;
            CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
            ButtonTextChangeAction();
            UpdateAddButtonState();
        }
        /// <summary>
        /// Changing company clears the policy number and hides its icon and the grid, then resets
        /// the button the same way a policy edit does.
        /// </summary>
        private void InsurancePicker_SelectedItemChanged()
        {
            TxtPolicyNo = null;
            IsInsuranceGridDetailVisible = false;
            policyNoEntry.IsVisibleIcon = false;
            CurrentbuttonClickState = BUTTONCLICK_STATE.ADD;
            ButtonTextChangeAction();
            UpdateAddButtonState();
        }

        /// <summary>
        /// Returns a fixed English category label; any other group, including none, gives null.
        /// </summary>
        string GetCatInsurance(InsuranceGroup insugroup)
        {
            switch (insugroup)
            {
                case InsuranceGroup.LifeInsurance:
                    return "Life Insurance";
                case InsuranceGroup.NonLifeInsurance:
                    return "Non-Life Insurance";
                case InsuranceGroup.UnitLink:
                    return "Unit Link";
                default:
                    return null;

            }
        }
        #endregion
        private void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            // The flag is set and the ProductZENVARO subscription removed before the page is
            // popped, so no message is handled on this page after it leaves.
            isPushingZENVARO = true;
            MessagingCenter.Unsubscribe<Object,AccountList>(this, "ProductZENVARO");
            Navigation.PopAsync();

        }
    }
}
