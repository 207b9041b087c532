/*
 * Handles focus-loss, selection and text-change events for the income and work-history inputs of
 * the work-information page. Most handlers first call IFinHelper.TagPostElement with a field key
 * and "Y". They then validate the control, set its line colour and error text, and end with
 * CheckEnableButton so the button state follows each change. Picker handlers switch between a data
 * label and a placeholder based on ValidateNotNullWithoutRedLine, and the year and month pickers
 * also call CalculateWorkExperience after the button check. The salary and self-employed income
 * handlers reformat the bound text, compare it with minimums in IFinSaveDraftModel.Instance, and
 * write the shared isSalaryLower flag. Each non-empty handler wraps its work in try/catch and
 * passes exceptions to Helper.DebugError.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    public partial class WorkInfoPage : ContentPage
    {
        /// <summary>
        /// The data label is shown only when ValidateNotNullWithoutRedLine returns true. That
        /// visibility then sets the line colour (green when shown, red otherwise) and the
        /// placeholder, which is visible exactly when the data label is hidden.
        /// </summary>
        private void PickerWorkMonth_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerWorkMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerWorkMonth);
                PickerWorkMonth.ModeLineColor = PickerWorkMonth.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerWorkMonth.lblDisplayPlaceholder.IsVisible = !PickerWorkMonth.lblDisplayData.IsVisible;

                // The button state is re-evaluated first, and CalculateWorkExperience runs
                // afterwards with the newly chosen month already in place.
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                // The exception is reported and swallowed, so any label, colour or text changes
                // applied before the throw stay on screen.
                Helper.DebugError(this, ex);
            }
        }
        private void EntrySalary_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Normalises the current salary and checks it against the salaried minimum income.
        /// </summary>
        private void EntrySalary_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("SalarySA", "Y");

                // SaSalary goes through ObjToDouble with 0 as the second argument and is written
                // back with the invariant "#,#" pattern. For example, "15000" becomes "15,000" and
                // 15000.6 rounds to "15,001". A value of 0 becomes an empty string, because "#"
                // emits no digit for zero.
                double salary = Helper.ObjToDouble(SaSalary, 0);
                SaSalary = salary.ToString("#,#", CultureInfo.InvariantCulture);
                // There are three outcomes. A positive value below LoanMinIncomeSa gives a red
                // line and a message quoting the minimum. A positive value at or above it clears
                // the error and resets the line to gray. Zero or less gives a red line with the
                // please-specify message. Example: with a minimum of 15000, a salary of 12000 sets
                // isSalaryLower to true and turns the line red.
                if (salary > 0)
                {
                    if (salary < IFinSaveDraftModel.Instance.LoanMinIncomeSa)
                    {
                        // EntrySEIncome_Unfocused also writes isSalaryLower, so the flag holds the
                        // result of whichever income field was validated last.
                        isSalaryLower = true;
                        EntrySalary.ModeLineColor = ColorLineEntry.Red;
                        // The minimum is formatted with the same "#,#" pattern, so 15000 appears
                        // as 15,000 between the two resource strings.
                        EntrySalary.ErrorMessage = $"{BrasaRex.Resources.IFinResources.ifinincome_part1} (ขั้นต่ำ {IFinSaveDraftModel.Instance.LoanMinIncomeSa.ToString("#,#", CultureInfo.InvariantCulture)} {BrasaRex.Resources.IFinResources.ifinincome_part2}";
                    }
                    else
                    {
                        isSalaryLower = false;
                        EntrySalary.ModeLineColor = ColorLineEntry.Gray;
                        EntrySalary.ErrorMessage = "";
                    }
                }
                else
                {
                    isSalaryLower = true;
                    EntrySalary.ModeLineColor = ColorLineEntry.Red;
                    EntrySalary.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify;
                }

                // This runs only after the flag and error text are updated, so the button
                // evaluation sees this field's final state.
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Choosing an income country tags the element and re-checks the button. The red/green
        /// styling happens only in the unfocus handler.
        /// </summary>
        private void PickerCountryIncome_SelectedIndexChanged(object sender, object e)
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

        /// <summary>
        /// Uses the same label/line/placeholder toggle as the work-month picker, but with no
        /// work-experience recalculation.
        /// </summary>
        private void PickerCountryIncome_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerCountryIncome.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerCountryIncome);
                PickerCountryIncome.ModeLineColor = PickerCountryIncome.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerCountryIncome.lblDisplayPlaceholder.IsVisible = !PickerCountryIncome.lblDisplayData.IsVisible;

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        private void EntryCommission_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Commission is only tagged on unfocus. It is not validated or reformatted here, and the
        /// button is not re-checked.
        /// </summary>
        private void EntryCommission_Unfocused(object sender, FocusEventArgs e)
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

        private void EntryBonus_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Like commission, the bonus field is only tagged when it loses focus.
        /// </summary>
        private void EntryBonus_Unfocused(object sender, FocusEventArgs e)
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

        private void EntryOtherIncomePerMonth_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Other monthly income is tagged and the button re-evaluated, but the value is neither
        /// reformatted nor validated.
        /// </summary>
        private void EntryOtherIncomePerMonth_Unfocused(object sender, FocusEventArgs e)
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

        /// <summary>
        /// The button is re-checked on every keystroke in the previous-company name, so it reacts
        /// before focus leaves the field.
        /// </summary>
        private void EntryPassCompanyName_TextChanged(object sender, TextChangedEventArgs e)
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

        private void EntryPassCompanyName_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // The tag is sent before validation, so it happens whether or not the field is
                // filled in.
                IFinHelper.TagPostElement("PreviousCompanyName", "Y");

                // An empty value turns the line red with the please-specify message. Any value
                // clears the message and resets the line to gray.
                if (IFinHelper.IsNoValue(EntryPassCompanyName.Text))
                {
                    EntryPassCompanyName.ModeLineColor = ColorLineEntry.Red;
                    EntryPassCompanyName.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify;
                }
                else
                {
                    EntryPassCompanyName.ModeLineColor = ColorLineEntry.Gray;
                    EntryPassCompanyName.ErrorMessage = "";
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The current company name is only tagged. Nothing here validates it or re-checks the
        /// button.
        /// </summary>
        private void EntryCompanyName_Unfocused(object sender, FocusEventArgs e)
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

        /// <summary>
        /// Like the previous-company name, the previous position re-checks the button on each text
        /// change.
        /// </summary>
        private void EntryPassPosition_TextChanged(object sender, TextChangedEventArgs e)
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
        /// Unfocus adds the tag and re-checks the button, with no red/gray validation of the text.
        /// </summary>
        private void EntryPassPosition_Unfocused(object sender, FocusEventArgs e)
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

        /// <summary>
        /// Choosing a previous-service year tags and re-checks the button. The work-experience
        /// recalculation waits for the picker to lose focus.
        /// </summary>
        private void PickerPassWorkYear_SelectedIndexChanged(object sender, object e)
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
        /// Validates the previous-years picker, then runs the button check before
        /// CalculateWorkExperience, in the same order as the other year and month pickers.
        /// </summary>
        private void PickerPassWorkYear_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerPassWorkYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPassWorkYear);
                PickerPassWorkYear.ModeLineColor = PickerPassWorkYear.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerPassWorkYear.lblDisplayPlaceholder.IsVisible = !PickerPassWorkYear.lblDisplayData.IsVisible;

                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The same pattern as the previous-years picker, tagging the months key instead.
        /// </summary>
        private void PickerPassWorkMonth_SelectedIndexChanged(object sender, object e)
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
        /// The months counterpart of the previous-years validation, which also recalculates work
        /// experience last.
        /// </summary>
        private void PickerPassWorkMonth_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerPassWorkMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerPassWorkMonth);
                PickerPassWorkMonth.ModeLineColor = PickerPassWorkMonth.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerPassWorkMonth.lblDisplayPlaceholder.IsVisible = !PickerPassWorkMonth.lblDisplayData.IsVisible;

                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntryPassSalary_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Previous salary is reformatted like the current salary but only checked for being
        /// positive. No minimum applies and isSalaryLower is left untouched. Example: "8000"
        /// becomes "8,000" with a gray line, and "0" becomes an empty string with a red
        /// please-specify line.
        /// </summary>
        private void EntryPassSalary_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("PreviousSalarySA", "Y");
                double passsalary = Helper.ObjToDouble(PassSalary, 0);
                PassSalary = passsalary.ToString("#,#", CultureInfo.InvariantCulture);
                if (passsalary > 0)
                {

                    EntryPassSalary.ModeLineColor = ColorLineEntry.Gray;
                    EntryPassSalary.ErrorMessage = "";
                }
                else
                {
                    EntryPassSalary.ModeLineColor = ColorLineEntry.Red;
                    EntryPassSalary.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        private void EntrySEIncome_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        /// <summary>
        /// Self-employed income follows the salary logic but compares against LoanMinIncomeSe.
        /// </summary>
        private void EntrySEIncome_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                IFinHelper.TagPostElement("MonthlyIncomeSE", "Y");

                // Formatting behaves as for salary. For example, "30000" is rewritten as "30,000"
                // and zero becomes an empty string.
                double seincome = BrasaRex.Views.DigitalLending.Helper.ObjToDouble(SeIncome, 0);
                SeIncome = seincome.ToString("#,#", CultureInfo.InvariantCulture);
                if (seincome > 0)
                {
                    // Example: with a minimum of 30000, an income of 25000 turns the line red and
                    // quotes 30,000, while exactly 30000 passes with a gray line and sets the flag
                    // to false.
                    if (seincome < IFinSaveDraftModel.Instance.LoanMinIncomeSe)
                    {
                        // This writes the same flag as EntrySalary_Unfocused, so validating either
                        // field overrides the result of the other.
                        isSalaryLower = true;
                        EntrySEIncome.ModeLineColor = ColorLineEntry.Red;
                        EntrySEIncome.ErrorMessage = $"{BrasaRex.Resources.IFinResources.ifinincome_part1} (ขั้นต่ำ {IFinSaveDraftModel.Instance.LoanMinIncomeSe.ToString("#,#", CultureInfo.InvariantCulture)} {BrasaRex.Resources.IFinResources.ifinincome_part2}";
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
                    isSalaryLower = true;
                    EntrySEIncome.ModeLineColor = ColorLineEntry.Red;
                    EntrySEIncome.ErrorMessage = BrasaRex.Resources.IFinResources.esig_field_validation_msg_please_specify;
                }

                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Choosing a business-operation year tags and re-checks the button. Recalculation happens
        /// only in the unfocus handler.
        /// </summary>
        private void PickerBusinessYear_SelectedIndexChanged(object sender, object e)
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
        /// Business-year validation follows the shared toggle, then runs the button check and
        /// CalculateWorkExperience in that order.
        /// </summary>
        private void PickerBusinessYear_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerBusinessYear.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerBusinessYear);
                PickerBusinessYear.ModeLineColor = PickerBusinessYear.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerBusinessYear.lblDisplayPlaceholder.IsVisible = !PickerBusinessYear.lblDisplayData.IsVisible;
                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Business-month selection mirrors the business-year selection with its own key.
        /// </summary>
        private void PickerBusinessMonth_SelectedIndexChanged(object sender, object e)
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
        /// Business-month validation toggles the label and placeholder and recalculates work
        /// experience after the button check.
        /// </summary>
        private void PickerBusinessMonth_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerBusinessMonth.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerBusinessMonth);
                PickerBusinessMonth.ModeLineColor = PickerBusinessMonth.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerBusinessMonth.lblDisplayPlaceholder.IsVisible = !PickerBusinessMonth.lblDisplayData.IsVisible;

                CheckEnableButton();
                CalculateWorkExperience();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Occupation selection only re-checks the button and sends no tag.
        /// </summary>
        private void PickerSeOccupation_SelectedIndexChanged(object sender, object e)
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
        /// The occupation picker uses the shared label/placeholder toggle but does not recalculate
        /// work experience.
        /// </summary>
        private void PickerSeOccupation_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerSeOccupation.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeOccupation);
                PickerSeOccupation.ModeLineColor = PickerSeOccupation.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerSeOccupation.lblDisplayPlaceholder.IsVisible = !PickerSeOccupation.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Choosing a self-employed income country only re-checks the button, with no tag call.
        /// </summary>
        private void PickerSeCountryIncome_SelectedIndexChanged(object sender, object e)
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
        /// The self-employed income-country picker validates with the same toggle and then
        /// re-checks the button.
        /// </summary>
        private void PickerSeCountryIncome_PickerUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                PickerSeCountryIncome.lblDisplayData.IsVisible = IFinHelper.ValidateNotNullWithoutRedLine(PickerSeCountryIncome);
                PickerSeCountryIncome.ModeLineColor = PickerSeCountryIncome.lblDisplayData.IsVisible ? ColorLineEntry.Green : ColorLineEntry.Red;
                PickerSeCountryIncome.lblDisplayPlaceholder.IsVisible = !PickerSeCountryIncome.lblDisplayData.IsVisible;
                CheckEnableButton();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
    }
}
