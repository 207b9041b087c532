/*
 * Fills the third credit-card registration page, which holds work details and the choice of
 * mailing address. It reads the saved draft in RegisterDetailModel.Current.CreditCardPage3 and,
 * for some fields, falls back to the customer's KYC profile. SetLayoutInitial loads lookup lists
 * into the pickers and applies each saved selection. It ends by replaying one of the two address
 * tap handlers, which swap the tick and oval images and set the pair of mailing-address flags in
 * the shared draft.
 */
using BrasaRex.Controls;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Services;
using BrasaRex.Themes;
using BrasaRex.Utils;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRegisterDetailPage3 : ContentPage
    {
        /// <summary>
        /// Any exception is only logged, so controls set before the failing step keep their new
        /// values and the rest stay as they were.
        /// </summary>
        private void SetLayoutInitial()
            {
            try
            {
                // imgYes starts as the tick and imgNo as the oval, matching the current-address
                // choice until a tap handler below changes them.
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);

                // With no province chosen on this page yet, the address text is built from the KYC
                // address fetched with code "O". Otherwise the draft's own formatted address is
                // shown.
                if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(RegisterDetailModel.Current.CreditCardPage3.ProvinceOption))
                {
                    DGLKYCAddressEntity addr = RegisterDetailModel.GetKYCAddress(RegisterDetailModel.Current, "O") ;
                    AddressBinding = RegisterDetailModel.GetFullAddressZENVARO(addr);
                    // Raises change notification so the bound view shows the new address text.
                    OnPropertyChanged("AddressBinding");
                }
                else
                {
                    AddressBinding = RegisterDetailModel.Current.CreditCardPage3.FormatFullAddressEdit;
                    OnPropertyChanged("AddressBinding");
                }
                
                // Every lookup list below comes from the same ResponseDataLovList, filtered by a
                // different key. Each list is cleared first, so calling this method again does not
                // duplicate entries.
                BusinessTypeList.Clear();
                var responseBussinessTypeLov = RegisterDetailModel.Current.ResponseDataLovList;
                var lovBussinessTypeResult = Helper.LoadLovList(responseBussinessTypeLov, "BUSINESS_TYPE", true);
                foreach (var item in lovBussinessTypeResult)
                {
                    BusinessTypeList.Add(item.NameDisplay);
                }


                JobTypeList.Clear();
                var responseJobTypeLov = RegisterDetailModel.Current.ResponseDataLovList;
                var lovJobTypeResult = Helper.LoadLovList(responseJobTypeLov, "JOB_TYPE_ZENVARO", true);
                foreach (var item in lovJobTypeResult)
                {
                    JobTypeList.Add(item.NameDisplay);
                }

                JobPositionList.Clear();
                var responseJobPositionLov = RegisterDetailModel.Current.ResponseDataLovList;
                var lovJobPositionResult = Helper.LoadLovList(responseJobPositionLov, "JOB_POSITION", true);
                foreach (var item in lovJobPositionResult)
                {
                    JobPositionList.Add(item.NameDisplay);
                }

                ConvenientTimeList.Clear();
                var responseConvenientTimeLov = RegisterDetailModel.Current.ResponseDataLovList;
                var lovConvenientTimeResult = Helper.LoadLovList(responseConvenientTimeLov, "AVAILABLE_TIME", true);
                foreach (var item in lovConvenientTimeResult)
                {
                    ConvenientTimeList.Add(item.NameDisplay);
                }

                SourceOfOtherIncome.Clear();
                var responseSourceOfOtherIncomeLov = RegisterDetailModel.Current.ResponseDataLovList;
                var lovSourceOfOtherIncomeResult = Helper.LoadLovList(responseSourceOfOtherIncomeLov, "SOURCE_OF_OTH_INCOME", true);
                foreach (var item in lovSourceOfOtherIncomeResult)
                {
                    SourceOfOtherIncome.Add(item.NameDisplay);
                }

                // Setting ItemsSource to null first makes the picker rebind. The same list
                // instance is assigned again after being cleared and refilled. The display label
                // is blanked before the saved value is selected through
                // SelectOptionModel.IndexOfDisplay.
                PickerBuisnessType.ctrPicker.ItemsSource = null;
                PickerBuisnessType.ctrPicker.ItemsSource = BusinessTypeList;
                PickerBuisnessType.lblDisplayData.Text = "";
                PickerBuisnessType.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerBuisnessType.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.BuisnessType);

                PickerWorkType.ctrPicker.ItemsSource = null;
                PickerWorkType.ctrPicker.ItemsSource = JobTypeList;
                PickerWorkType.lblDisplayData.Text = "";
                PickerWorkType.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerWorkType.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.WorkType);

                PickerWorkPosition.ctrPicker.ItemsSource = null;
                PickerWorkPosition.ctrPicker.ItemsSource = JobPositionList;
                PickerWorkPosition.lblDisplayData.Text = "";
                PickerWorkPosition.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerWorkPosition.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.WorkPosition);

                EntryDepartment.Text = RegisterDetailModel.Current.CreditCardPage3.Department;

                // A customer counts as KYC when the profile carries a KycCustomer. Only then can
                // the fallbacks below read profile data.
                bool isKYC = (RegisterDetailModel.Current.CustomerProfile.KycCustomer != null);

                // A saved phone number, even an empty string, wins because only null triggers the
                // fallback. With no draft value and no KYC, both phone entries are left untouched.
                if (RegisterDetailModel.Current.CreditCardPage3?.WorkPhoneNumber != null)
                {
                    EntryWorkPhoneNumber.Text = RegisterDetailModel.Current.CreditCardPage3.WorkPhoneNumber;
                    EntryWorkPhoneNumberExt.Text = RegisterDetailModel.Current.CreditCardPage3.WorkPhoneNumberExt;
                }
                else if (isKYC)
                {
                    EntryWorkPhoneNumber.Text = RegisterDetailModel.Current.ConfirmProfileData.Extra_Office_Phone;
                    EntryWorkPhoneNumberExt.Text = RegisterDetailModel.Current.ConfirmProfileData.Extra_Office_Phone_Ex;
                }

                // The start and end time pickers share ConvenientTimeList, so both offer identical
                // choices.
                PickerSinceTime.ctrPicker.ItemsSource = null;
                PickerSinceTime.ctrPicker.ItemsSource = ConvenientTimeList;
                PickerSinceTime.lblDisplayData.Text = "";
                PickerSinceTime.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerSinceTime.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.Since);

                PickerToTime.ctrPicker.ItemsSource = null;
                PickerToTime.ctrPicker.ItemsSource = ConvenientTimeList;
                PickerToTime.lblDisplayData.Text = "";
                PickerToTime.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerToTime.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.To);
                
                // The company name falls back to the KYC office address ("O"), and only when that
                // address exists. Otherwise the entry keeps its current text.
                if (RegisterDetailModel.Current.CreditCardPage3?.NameWork != null)
                {
                    EntryNameCurrentWork.Text = RegisterDetailModel.Current.CreditCardPage3.NameWork;
                }
                else if (isKYC)
                {
                    DGLKYCAddressEntity addr = RegisterDetailModel.GetKYCAddress(RegisterDetailModel.Current, "O"); //officeAddr
                    if (addr != null)
                    {
                        EntryNameCurrentWork.Text = addr.CompanyName;
                    }
                }

                // Duration, salary and income entries always take the draft values directly, with
                // no KYC fallback.
                EntryCurrentWorkDurationYearTime.Text = RegisterDetailModel.Current.CreditCardPage3.WorkDurationYear;
                EntryCurrentWorkDurationMonthTime.Text = RegisterDetailModel.Current.CreditCardPage3.WorkDurationMonth;
                EntryCurrentWorkSalary.Text = RegisterDetailModel.Current.CreditCardPage3.WorkSalary;
                EntryCurrentWorkOtherIncome.Text = RegisterDetailModel.Current.CreditCardPage3.WorkOtherIncome;

                PickerCurrentWorkOtherSource.ctrPicker.ItemsSource = null;
                PickerCurrentWorkOtherSource.ctrPicker.ItemsSource = SourceOfOtherIncome;
                PickerCurrentWorkOtherSource.lblDisplayData.Text = "";
                PickerCurrentWorkOtherSource.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(PickerCurrentWorkOtherSource.ctrPicker.Items, RegisterDetailModel.Current.CreditCardPage3.WorkOtherSource);

                // If exactly one mailing flag is set, that saved choice is restored. If both or
                // neither are set, the KYC mailing address decides. A KYC value other than Current
                // or Office, or a non-KYC customer, leaves the flags and images unchanged.
                if (RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtCurrentAddress && !RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtOffice)
                {
                    // The tap handler ignores its sender and arguments, so passing nulls only
                    // replays the image swap and flag update.
                    LabelCurrentHomeAddress_Tapped(null, null);
                }
                else if (!RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtCurrentAddress && RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtOffice)
                {
                    LabelCurrentWorkAddress_Tapped(null, null);
                }
                else if (isKYC)
                {
	                switch (RegisterDetailModel.Current.CustomerProfile.KycCustomer.MailingAddress)
	                {
		                case MailingAddressZENVARO.Current:
			                LabelCurrentHomeAddress_Tapped(null, null);
			                break;
						case MailingAddressZENVARO.Office:
							LabelCurrentWorkAddress_Tapped(null, null);
							break;
	                }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Resets the line colour and text colour of both the year and the month duration entries,
        /// whichever one raised the event. The two fields are always restyled as a pair.
        /// </summary>
        private void OnTextChangeDurationLineColor(object sender, EventArgs e)
        {
            try
            {
                // The styling runs on the UI thread, so the event may be raised from any thread
                // without touching controls off it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    EntryCurrentWorkDurationYearTime.lineColorEntry.Color = EntryCurrentWorkDurationYearTime.LineGray;
                    EntryCurrentWorkDurationYearTime.txtBoxData.TextColor = EntryCurrentWorkDurationYearTime.BlackColor;

                    EntryCurrentWorkDurationMonthTime.lineColorEntry.Color = EntryCurrentWorkDurationMonthTime.LineGray;
                    EntryCurrentWorkDurationMonthTime.txtBoxData.TextColor = EntryCurrentWorkDurationMonthTime.BlackColor;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Selects the current home address as the mailing address. It puts the tick on imgYes and
        /// sets the draft flags so that only IsMailingAddressAtCurrentAddress is true. Because the
        /// method is async void, callers cannot await it. Its only await is the error dialog in the
        /// catch block.
        /// </summary>
        private async void LabelCurrentHomeAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes = ImageSource.FromResource(PathImgtick);
                imgNo = ImageSource.FromResource(PathImgOvel);
                // Both flags are written together so that exactly one is true. SetLayoutInitial
                // relies on this to restore the choice later.
                RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtCurrentAddress = true;
                RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtOffice = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // Unlike SetLayoutInitial, a failure here is also shown to the user after it is
                // logged.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Mirror of LabelCurrentHomeAddress_Tapped. It moves the tick to imgNo and leaves
        /// IsMailingAddressAtOffice as the only true flag.
        /// </summary>
        private async void LabelCurrentWorkAddress_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The image sources are the reverse of the home-address case, so imgNo carries the
                // tick when the office is chosen.
                imgYes = ImageSource.FromResource(PathImgOvel);
                imgNo = ImageSource.FromResource(PathImgtick);
                // Clearing the home flag keeps the flags exclusive. If both stayed true,
                // SetLayoutInitial would skip both saved branches and fall back to KYC.
                RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtCurrentAddress = false;
                RegisterDetailModel.Current.CreditCardPage3.IsMailingAddressAtOffice = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // Errors are logged and then reported in a dialog, as in the home-address handler.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

    }
}
