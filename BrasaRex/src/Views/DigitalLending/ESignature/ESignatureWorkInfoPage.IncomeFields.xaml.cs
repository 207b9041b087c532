/*
 * Handles the input events for the income and employment fields of ESignatureWorkInfoPage, across
 * the salaried, previous-job and self-employed sections. For each money entry, the text-changed
 * handler checks the entry against 999999999, then stores the amount as a comma-grouped whole
 * number in a page property (SaSalary, Commission, Bonus, OtherIncomePerMonth, PassSalary,
 * SeIncome). Unfocus and selection handlers call IFinHelper.TagPostElement with a field key and
 * "Y", set red or gray line colors and error messages, and for the year and month pickers call
 * CalculateWorkExperience. The salary and self-employed income unfocus handlers both write the
 * shared isSalaryLower flag. Most handlers end with CheckEnableButton, and every handler logs
 * exceptions through Helper.DebugError instead of rethrowing.
 */
namespace BrasaRex.Views.DigitalLending.ESignature
{
    using System;
    using System.Globalization;
    using BrasaRex.Resources;
    using BrasaRex.Views.Custom;
    using BrasaRex.Views.DigitalLending.IFin;
    using BrasaRex.Views.DigitalLending.Popup;
    using Rg.Plugins.Popup.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Esignature work information page.
    /// </summary>
    public partial class ESignatureWorkInfoPage : ContentPage
    {
        #region EntrySalary
        /// <summary>
        /// Runs on every keystroke. Under the invariant culture, the "#,#" format groups thousands
        /// with commas and rounds away the fraction. For example, 1234567 becomes "1,234,567" and
        /// 1234.4 becomes "1,234". A parsed value of 0 formats as an empty string.
        /// </summary>
        void EntrySalary_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                // When this check on EntrySalary against 999999999 fails, the else branch parses
                // e.OldTextValue instead. SaSalary then keeps the amount from before the
                // keystroke.
                if(IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntrySalary, 999999999))
                {
                    this.SaSalary = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.SaSalary = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                // Called on both branches, so the button state is re-evaluated even when the new
                // text was not taken.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure here does not escape to
                // whoever raised the event. Every handler in this file follows the same pattern.
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Validates the salary when the entry loses focus. It first reparses SaSalary and writes
        /// it back in the same format. It then settles on one of three states: positive but below
        /// IFinSaveDraftModel.Instance.LoanMinIncomeSa, at or above that minimum, or not positive.
        /// With a minimum of 15000, an amount of 12000 turns the line red with the minimum message.
        /// An amount of 15000 passes, because the comparison is strict.
        /// </summary>
        void EntrySalary_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("SalarySA", "Y");
                double salary = Helper.ObjToDouble(SaSalary, 0);
                this.SaSalary = salary.ToString("#,#", CultureInfo.InvariantCulture);
                // Zero and negative amounts skip the minimum comparison and fall to the
                // please-specify branch.
                if (salary > 0)
                {
                    if (salary < IFinSaveDraftModel.Instance.LoanMinIncomeSa)
                    {
                        // isSalaryLower is also written by EntrySEIncome_Unfocused, so whichever
                        // of the two handlers ran last decides its value.
                        isSalaryLower = true;
                        EntrySalary.ModeLineColor = ColorLineEntry.Red;
                        // The minimum is shown with the same "#,#" pattern between two resource
                        // text parts. A minimum of 15000 appears as "15,000".
                        EntrySalary.ErrorMessage = $"{IFinResources.ifinincome_part1} (ขั้นต่ำ {IFinSaveDraftModel.Instance.LoanMinIncomeSa.ToString("#,#", CultureInfo.InvariantCulture)} {IFinResources.ifinincome_part2}";
                    }
                    else
                    {
                        isSalaryLower = false;
                        EntrySalary.ModeLineColor = ColorLineEntry.Gray;
                        // An empty message together with the gray line clears any error left by an
                        // earlier failed check.
                        EntrySalary.ErrorMessage = "";
                    }
                }
                else
                {
                    // A blank or zero salary also sets isSalaryLower, the same as an amount under
                    // the minimum.
                    isSalaryLower = true;
                    EntrySalary.ModeLineColor = ColorLineEntry.Red;
                    EntrySalary.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryCommission
        /// <summary>
        /// Only tags the commission field. Unlike the salary, the commission gets no range check or
        /// error display on unfocus, and the button is not re-evaluated.
        /// </summary>
        void EntryCommission_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("OTCommission", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerCountryIncome
        /// <summary>
        /// Each new selection tags the field and re-evaluates the button. The red or gray
        /// validation display is applied only when the picker loses focus.
        /// </summary>
        void PickerCountryIncome_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                IFinHelper.TagPostElement("SourceOfIncome_Country", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void PickerCountryIncome_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                // The data label is shown only when ValidateNotNullWithoutRedLine returns true.
                // The line color and the placeholder both follow from that one flag. As a result,
                // exactly one of label and placeholder is visible, and the line is red exactly
                // when the placeholder is showing.
                PickerCountryIncome.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerCountryIncome);
                PickerCountryIncome.ModeLineColor = PickerCountryIncome.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerCountryIncome.lblDisplayPlaceholder.IsVisible = !PickerCountryIncome.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryCommission

        /// <summary>
        /// Follows the salary pattern for Commission. Input that fails the 999999999 check keeps
        /// the previous value, and amounts are stored as comma-grouped whole numbers.
        /// </summary>
        void EntryCommission_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if(IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntryCommission, 999999999))
                {
                    this.Commission = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.Commission = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryBonus
        /// <summary>
        /// Follows the salary pattern for Bonus, rejecting input that fails the 999999999 check and
        /// re-evaluating the button on both branches.
        /// </summary>
        void EntryBonus_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntryBonus, 999999999))
                {
                    this.Bonus = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.Bonus = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Only tags the bonus field. There is no error display and no button update on unfocus.
        /// </summary>
        void EntryBonus_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("MostRecentBonus", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryOtherIncomePerMonth
        /// <summary>
        /// Follows the salary pattern for OtherIncomePerMonth. A value of 0 is stored as an empty
        /// string.
        /// </summary>
        void EntryOtherIncomePerMonth_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntryOtherIncomePerMonth, 999999999))
                {
                    this.OtherIncomePerMonth = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.OtherIncomePerMonth = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Tags the field and re-evaluates the button. Unlike the salary, other income has no
        /// minimum or please-specify check.
        /// </summary>
        void EntryOtherIncomePerMonth_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("OtherIncomeMonthly", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryCompanyName
        /// <summary>
        /// Only tags the current company name. Unlike the previous company name, it gets no
        /// emptiness check or error display.
        /// </summary>
        void EntryCompanyName_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("CompanyName", "Y");
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryPassCompanyName

        /// <summary>
        /// Re-evaluates the button on each keystroke. The error display for this field waits for
        /// unfocus.
        /// </summary>
        void EntryPassCompanyName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        void EntryPassCompanyName_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousCompanyName", "Y");
                // The check reads the entry's Text directly rather than a page property. An empty
                // value gets the please-specify message, and anything else clears the error.
                if (IFinHelper.IsNoValue(this.EntryPassCompanyName.Text))
                {
                    this.EntryPassCompanyName.ModeLineColor = ColorLineEntry.Red;
                    this.EntryPassCompanyName.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    this.EntryPassCompanyName.ModeLineColor = ColorLineEntry.Gray;
                    this.EntryPassCompanyName.ErrorMessage = "";
                }
                // Runs after the line color and message are set, on both branches.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryPassPosition

        /// <summary>
        /// Re-evaluates the button on each keystroke, with no validation display.
        /// </summary>
        void EntryPassPosition_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Tags the previous job title and re-evaluates the button. No error message is shown for
        /// an empty value.
        /// </summary>
        void EntryPassPosition_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousJobTitle", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerPassWorkYear
        /// <summary>
        /// Tags the previous-job years field on each selection. The display state waits for
        /// unfocus.
        /// </summary>
        void PickerPassWorkYear_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousYearsOfService_NumberOfYears", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Applies the same label, placeholder and line toggling as the other pickers.
        /// </summary>
        void PickerPassWorkYear_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerPassWorkYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPassWorkYear);
                PickerPassWorkYear.ModeLineColor = PickerPassWorkYear.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerPassWorkYear.lblDisplayPlaceholder.IsVisible = !PickerPassWorkYear.lblDisplayData.IsVisible;
                CheckEnableButton();
                // Recomputed after CheckEnableButton. The month picker's unfocus handler does the
                // same, so experience is recalculated whichever of year or month is left last.
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerPassWorkMonth
        /// <summary>
        /// Tags the previous-job months field under the key shown, and re-evaluates the button.
        /// </summary>
        void PickerPassWorkMonth_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousYearsOfService_NuberOfMonths", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Mirrors the years picker: toggles the display, re-evaluates the button, then
        /// recalculates work experience.
        /// </summary>
        void PickerPassWorkMonth_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerPassWorkMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPassWorkMonth);
                PickerPassWorkMonth.ModeLineColor = PickerPassWorkMonth.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerPassWorkMonth.lblDisplayPlaceholder.IsVisible = !PickerPassWorkMonth.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntryPassSalary
        /// <summary>
        /// Follows the salary pattern for PassSalary. Input that fails the 999999999 check keeps
        /// the old value.
        /// </summary>
        void EntryPassSalary_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if(IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntryPassSalary, 999999999))
                {
                    this.PassSalary = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.PassSalary = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Checks only that the previous salary is positive. There is no minimum comparison, and
        /// isSalaryLower is not touched. A value of 0 shows the please-specify message.
        /// </summary>
        void EntryPassSalary_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousSalarySA", "Y");
                double salary = Helper.ObjToDouble(PassSalary, 0);
                // The amount is reformatted before the check, so 0 leaves PassSalary as an empty
                // string.
                this.PassSalary = salary.ToString("#,#", CultureInfo.InvariantCulture);

                if (salary > 0)
                {
                    EntryPassSalary.ModeLineColor = ColorLineEntry.Gray;
                    EntryPassSalary.ErrorMessage = "";
                }
                else
                {
                    EntryPassSalary.ModeLineColor = ColorLineEntry.Red;
                    EntryPassSalary.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerSeOccupation
        /// <summary>
        /// Only re-evaluates the button. Unlike most other pickers in this file, the occupation
        /// picker is not tagged on selection.
        /// </summary>
        void PickerSeOccupation_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Same label, placeholder and line toggling as the other pickers. Work experience is not
        /// recalculated here.
        /// </summary>
        void PickerSeOccupation_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerSeOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeOccupation);
                PickerSeOccupation.ModeLineColor = PickerSeOccupation.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerSeOccupation.lblDisplayPlaceholder.IsVisible = !PickerSeOccupation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerBusinessYear
        /// <summary>
        /// Tags the business-years field on each selection and re-evaluates the button.
        /// </summary>
        void PickerBusinessYear_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                IFinHelper.TagPostElement("YearsOfBizOperation_NumberOfYears", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// After the display update, recalculates work experience just as the previous-job pickers
        /// do. This picker therefore feeds the same CalculateWorkExperience call.
        /// </summary>
        void PickerBusinessYear_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerBusinessYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerBusinessYear);
                PickerBusinessYear.ModeLineColor = PickerBusinessYear.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerBusinessYear.lblDisplayPlaceholder.IsVisible = !PickerBusinessYear.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerBusinessMonth
        /// <summary>
        /// Tags the business-months field under the key shown, and re-evaluates the button.
        /// </summary>
        void PickerBusinessMonth_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                IFinHelper.TagPostElement("YearsOfBizOperation_NuberOfMonths", "Y");
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Mirrors the business-years picker: toggles the display, re-evaluates the button, then
        /// recalculates work experience.
        /// </summary>
        void PickerBusinessMonth_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerBusinessMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerBusinessMonth);
                PickerBusinessMonth.ModeLineColor = PickerBusinessMonth.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerBusinessMonth.lblDisplayPlaceholder.IsVisible = !PickerBusinessMonth.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region EntrySEIncome
        /// <summary>
        /// Follows the salary pattern for SeIncome, rejecting input that fails the 999999999 check
        /// and reformatting to comma-grouped whole numbers.
        /// </summary>
        void EntrySEIncome_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                if (IFinHelper.ValidateIncomeMaxLengthWithoutRedLine(EntrySEIncome, 999999999))
                {
                    this.SeIncome = Helper.ObjToDouble(e.NewTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                else
                {
                    this.SeIncome = Helper.ObjToDouble(e.OldTextValue, 0).ToString("#,#", CultureInfo.InvariantCulture);
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Validates self-employed income the same way the salary is validated, but against
        /// IFinSaveDraftModel.Instance.LoanMinIncomeSe. It writes the same isSalaryLower flag. With
        /// a minimum of 30000, an income of 25000 is flagged red, while 30000 passes.
        /// </summary>
        void EntrySEIncome_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("MonthlyIncomeSE", "Y");
                double salary = Helper.ObjToDouble(SeIncome, 0);
                this.SeIncome = salary.ToString("#,#", CultureInfo.InvariantCulture);

                if (salary > 0)
                {
                    if (salary < IFinSaveDraftModel.Instance.LoanMinIncomeSe)
                    {
                        isSalaryLower = true;
                        EntrySEIncome.ModeLineColor = ColorLineEntry.Red;
                        // The minimum is formatted with "#,#" and placed between the same two
                        // resource text parts as the salary message.
                        EntrySEIncome.ErrorMessage = $"{IFinResources.ifinincome_part1} (ขั้นต่ำ {IFinSaveDraftModel.Instance.LoanMinIncomeSe.ToString("#,#", CultureInfo.InvariantCulture)} {IFinResources.ifinincome_part2}";
                    }
                    else
                    {
                        isSalaryLower = false;
                        EntrySEIncome.ModeLineColor = ColorLineEntry.Gray;
                        EntrySEIncome.ErrorMessage = "";
                    }
                }
                else
                {
                    // A blank or zero income counts as below the minimum for isSalaryLower and
                    // shows the please-specify message.
                    isSalaryLower = true;
                    EntrySEIncome.ModeLineColor = ColorLineEntry.Red;
                    EntrySEIncome.ErrorMessage = IFinResources.esig_field_validation_msg_please_specify;
                }
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion

        #region PickerSeCountryIncome
        /// <summary>
        /// Only re-evaluates the button. This picker is not tagged on selection.
        /// </summary>
        void PickerSeCountryIncome_SelectedIndexChanged(System.Object sender, System.Object e)
        {
            try
            {
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Same label, placeholder and line toggling as the other pickers, followed by a button
        /// re-evaluation.
        /// </summary>
        void PickerSeCountryIncome_PickerUnfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            try
            {
                PickerSeCountryIncome.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeCountryIncome);
                PickerSeCountryIncome.ModeLineColor = PickerSeCountryIncome.lblDisplayData.IsVisible ? ColorLineEntry.Gray : ColorLineEntry.Red;
                PickerSeCountryIncome.lblDisplayPlaceholder.IsVisible = !PickerSeCountryIncome.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
    }
}
