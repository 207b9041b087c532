/*
 * Validates and stores the income step of the Car4Cash application. The form has two branches: the
 * owner branch (no slip) and the employee branch (with slip), picked by the nullable flag
 * _haveSlip. The unfocus handlers show alerts and set the pass flags, then call ValidateForm.
 * ValidateForm recomputes every flag quietly and enables NextButton only when the active branch
 * passes. NextButton_Clicked copies the fields into Car4CashDraftModel.Current and saves the draft
 * on the server. It then opens the car-detail page on success or the unsuccessful result page on
 * error.
 */
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    public partial class Car4CashPersonalInfoPage3_Income : ContentPage
    {
        /// <summary>
        /// Runs when the owner-experience picker loses focus. An empty picker and a too-short
        /// experience each show an alert. ValidateForm then runs and sets _isOwnerExperiencePass
        /// again by the same rule, this time without alerts.
        /// </summary>
        async private void PickerCurrent_Owner_Working_Age_PickerUnfocused(object sender, FocusEventArgs e)
        {
            if (!Car4CashHelper.ValidateNotNull(PickerCurrent_Owner_Working_Age))
            {
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message29, BrasaRex.Resources.Car4CashResources.ok);
                _isOwnerExperiencePass = false;
            }
            else if (PickerCurrent_Owner_Working_Age.ctrPicker.SelectedIndex > Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Owner_Working_Age.ctrPicker, BrasaRex.Resources.Car4CashResources.txtaddselect_owner_total_experience) + 1)
            {
                _isOwnerExperiencePass = true;
            }
            else
            {
                _isOwnerExperiencePass = false;
                await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_notpass_require_message, BrasaRex.Resources.RegisterResources.OK);
            }
            ValidateForm(sender, e);
        }
        /// <summary>
        /// Reformats the entry as it is typed, with group separators and no decimals, so "15000"
        /// becomes "15,000" in a culture that uses commas. The parsed value is also kept in
        /// _tempIncome.
        /// </summary>
        private void EntryIncome_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _tempIncome = Convert.ToDouble(EntryIncome.Text);
                EntryIncome.Text = String.Format("{0:n0}", _tempIncome);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Checks the income when the entry loses focus. An empty entry, or a value below
        /// MinimumSalary, shows an alert and clears _isOverMinimumSalary. A value below the minimum
        /// also turns the line red.
        /// </summary>
        async private void EntryIncome_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                // This tracking element is posted with "Y" every time the entry loses focus,
                // before any validation.
                SAL.PrinoMex.Current.PostElement("Car4CashApply", "Car4CashFenlarexCustomerIncomeHasSlipAmount", "Y");

                if (!Helper.ValidateNotNull(EntryIncome))
                {
                    await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_alert_message21, BrasaRex.Resources.Car4CashResources.ok);
                    _isOverMinimumSalary = false;
                }
                else if (Convert.ToDouble(EntryIncome.Text) < MinimumSalary)
                {
                    await DisplayAlert("", BrasaRex.Resources.Car4CashResources.car4cash_notpass_require_message, BrasaRex.Resources.RegisterResources.OK);
                    _isOverMinimumSalary = false;
                    EntryIncome.ModeLineColor = ColorLineEntry.Red;
                }
                else
                {
                    _isOverMinimumSalary = true;

                    // Converting the displayed text again keeps _tempIncome in step with what
                    // SaveData will store.
                    _tempIncome = Convert.ToDouble(EntryIncome.Text);
                    EntryIncome.ModeLineColor = ColorLineEntry.Gray;
                }

                ValidateForm(sender, e);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        /// <summary>
        /// Saving happens in this order: SaveData fills the draft model first, so the background
        /// save sends the current values.
        /// </summary>
        private void NextButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            SaveData();
            SAL.PrinoMex.Current.PostEvent("Car4CashApply", "Car4CashFenlarexCustomerIncomeNext", "Y");

            // Draft saving runs off the UI thread. Its page pushes are sent back to the main
            // thread, because navigation must run on the UI thread.
            _ = Task.Run(async () =>
                {
                    // Save point 4 marks this step as done in the draft, and it is sent to
                    // C4CSaveDraftData together with the draft id.
                    Car4CashDraftModel.Current.LatestSavePoint = 4;
                    Car4CashDraftModel.Current.SaveDateTime = DateTime.Now;
                    var SaveDraftResult = await SAL.PrinoMex.Current.Connection.C4CSaveDraftData(Car4CashDraftModel.Current.DraftId, Car4CashDraftModel.Current.LatestSavePoint);

                    try
                    {
                        // The local draft list is updated whether the server save succeeded or
                        // not. Only the page that is pushed next depends on SaveDraftResult.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            Car4CashDraftHelper.SaveDraftList(Car4CashDraftModel.Current);

                            if (!SaveDraftResult.IsError())
                            {
                                await Services.NavigationUtils.PushPageWithoutTabBar(this, new Car4CashPersonalInfoPage4_CarDetail());
                            }
                            else
                            {
                                await Services.NavigationUtils.PushPageWithoutTabBar(this, new Car4CashSuccessPage(Car4CashSuccessPage.Mode.Unsuccess, "", "", true, true));
                            }
                        });

                        // This runs on the background thread as soon as the UI work is queued, so
                        // the waiting sign can be removed before navigation finishes.
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                    catch (Exception)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                    }
                });
        }
        async private void BackButton_Clicked(object sender, EventArgs e)
        {
            await Services.NavigationUtils.PopPage(this);
        }

        /// <summary>
        /// Writes only the fields of the chosen branch. If _haveSlip is null, only HaveSlip is
        /// written, and the other draft fields keep their earlier values.
        /// </summary>
        private void SaveData()
        {
            Car4CashDraftModel.Current.Page3IncomeInfo.HaveSlip = _haveSlip;

            if (_haveSlip == false)
            {
                // For the owner branch, AgeOfCurrentOccupation is read from the owner picker. The
                // employee branch reads it from PickerCurrent_Working_Age instead.
                Car4CashDraftModel.Current.Page3IncomeInfo.AgeOfCurrentOccupation = Helper.ObjToStr(PickerCurrent_Owner_Working_Age.SelectedItem);
                Car4CashDraftModel.Current.Page3IncomeInfo.TotalIncome = _tempIncome;
            }
            else if(_haveSlip == true)
            {
                Car4CashDraftModel.Current.Page3IncomeInfo.Occupation = Helper.ObjToStr(Picker_Occupation.SelectedItem);
                Car4CashDraftModel.Current.Page3IncomeInfo.CompanyName = EntryWorking_Company.Text;
                Car4CashDraftModel.Current.Page3IncomeInfo.CompanyPhone = EntryPhone_Number.Text;
                Car4CashDraftModel.Current.Page3IncomeInfo.CompanyPhoneSub = EntryPhone_Number_Sub.Text;

                Car4CashDraftModel.Current.Page3IncomeInfo.AgeOfCurrentOccupation = Helper.ObjToStr(PickerCurrent_Working_Age.SelectedItem);
                Car4CashDraftModel.Current.Page3IncomeInfo.AgeOfCurrentOccupationExtra = Helper.ObjToStr(PickerCurrent_Working_Age_Extra.SelectedItem);
                Car4CashDraftModel.Current.Page3IncomeInfo.TotalIncome = _tempIncome;
            }
        }
        /// <summary>
        /// Recomputes every pass flag without alerts, and then sets NextButton.IsEnabled for the
        /// active branch. The ...WithoutRedLine helpers check for empty values without drawing a
        /// red line. Below the minimum income, though, this method does set the red line itself.
        /// </summary>
        public void ValidateForm(object sender, EventArgs e)
        {
            try
            {
                if (!Helper.ValidateNotNullWithoutRedLine(EntryIncome))
                {
                    _isOverMinimumSalary = false;
                }
                else if (Convert.ToDouble(EntryIncome.Text) < MinimumSalary)
                {
                    _isOverMinimumSalary = false;
                    EntryIncome.ModeLineColor = ColorLineEntry.Red;
                }
                else
                {
                    _isOverMinimumSalary = true;
                    _tempIncome = Convert.ToDouble(EntryIncome.Text);
                    EntryIncome.ModeLineColor = ColorLineEntry.Gray;
                }


                // The employee and extra pickers use the same "more than one past the label index"
                // rule as the owner picker, each with its own resource label.
                if (!Car4CashHelper.ValidateNotNullWithoutRedLine(PickerCurrent_Working_Age))
                {
                    _isEmployeeExperiencePass = false;
                }
                else if (PickerCurrent_Working_Age.ctrPicker.SelectedIndex > Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Working_Age.ctrPicker, BrasaRex.Resources.Car4CashResources.txtaddselect_current_experience) + 1)
                {
                    _isEmployeeExperiencePass = true;
                }
                else
                {
                    _isEmployeeExperiencePass = false;
                }

                // When the current-experience picker has nothing past its first entry selected,
                // the extra picker is reset to index 0. Index 0 is then judged by the same rule
                // below.
                if (PickerCurrent_Working_Age.ctrPicker.SelectedIndex <= 0)
                {
                    PickerCurrent_Working_Age_Extra.ctrPicker.SelectedIndex = 0;
                }
                if (!Car4CashHelper.ValidateNotNullWithoutRedLine(PickerCurrent_Working_Age_Extra))
                {
                    _isEmployeeExtraExperiencePass = false;
                }
                else if (PickerCurrent_Working_Age_Extra.ctrPicker.SelectedIndex > Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Working_Age_Extra.ctrPicker, BrasaRex.Resources.Car4CashResources.txtaddselect_total_experience) + 1)
                {
                    _isEmployeeExtraExperiencePass = true;
                }
                else
                {
                    _isEmployeeExtraExperiencePass = false;
                }

                if (!Car4CashHelper.ValidateNotNullWithoutRedLine(PickerCurrent_Owner_Working_Age))
                {
                    _isOwnerExperiencePass = false;
                }
                else if (PickerCurrent_Owner_Working_Age.ctrPicker.SelectedIndex > Helper.GetSelectOptionIndexByDisplay(PickerCurrent_Owner_Working_Age.ctrPicker, BrasaRex.Resources.Car4CashResources.txtaddselect_owner_total_experience) + 1)
                {
                    _isOwnerExperiencePass = true;
                }
                else
                {
                    _isOwnerExperiencePass = false;
                }

                // isNotPass means no branch has decided yet. Each block that handles a case sets
                // it to false, so only the first matching block sets the button state.
                bool isNotPass = true;

                //ช่องแรกสุด ว่างไม่ได้
                if (isNotPass)
                {
                    if (!_haveSlip.HasValue)
                    {
                        isNotPass = false;
                        NextButton.IsEnabled = false;
                    }
                }
                //_haveSlip = false เป็นเจ้าของกิจการ (ไม่มีสลิป) ตรวจสอบข้อมูลเบื้องต้น
                if (isNotPass)
                {
                    if (_haveSlip.Value == false)
                    {
                        isNotPass = false;

                        NextButton.IsEnabled = _isOverMinimumSalary && _isOwnerExperiencePass;
                    }
                }
                //_haveSlip = true เป็นลูกจ้าง (มีสลิป) ตรวจสอบข้อมูลเบื้องต้น
                if (isNotPass)
                {
                    if (_haveSlip.Value == true)
                    {
                        isNotPass = false;

                        _isOccupation = Car4CashHelper.ValidateNotNullWithoutRedLine(Picker_Occupation);
                        _isWorkingCompany = Helper.ValidateNotNullWithoutRedLine(EntryWorking_Company);
                        _isPhoneNumber = Helper.ValidateNotNullWithoutRedLine(EntryPhone_Number);

                        // The length check runs only when the phone entry is not empty, and its
                        // result does not feed into the button state.
                        if (_isPhoneNumber)
                        {
                            Helper.ValidateMaxLength(EntryPhone_Number, 10, 9);
                        }

                        // When Totalage_Age_Work_Grid is hidden, current-job experience alone must
                        // pass. When the grid is visible, either current or extra experience is
                        // enough.
                        if (!Totalage_Age_Work_Grid.IsVisible)
                        {
                            NextButton.IsEnabled = _isOccupation && _isWorkingCompany && _isPhoneNumber && _isOverMinimumSalary && _isEmployeeExperiencePass;
                        }
                        if (Totalage_Age_Work_Grid.IsVisible)
                        {
                            NextButton.IsEnabled = _isOccupation && _isWorkingCompany && _isPhoneNumber && _isOverMinimumSalary && (_isEmployeeExperiencePass || _isEmployeeExtraExperiencePass);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
        }
    }
}
