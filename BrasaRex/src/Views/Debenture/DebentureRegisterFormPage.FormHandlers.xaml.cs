/*
 * Event handlers for the debenture registration form. The two edit buttons open
 * DebentureEditAddressPage with a mode number. The pickers fill the shared txtAssign and txtIncome
 * values and toggle IsShowAssign. A tap area flips the checkbox through isCheck. The company name
 * entry filters its own text, and how strictly depends on _loadedcom. Most handlers end with
 * UpdateNextButton so the next button follows the latest input.
 */
using BrasaRex.Controller;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture {
    public partial class DebentureRegisterFormPage : ContentPage {

        /// <summary>
        /// The waiting sign goes up before the push and comes down in finally, so it is cleared
        /// whether the push completes or throws. This button passes 1 to the edit page.
        /// </summary>
        async void EditButtonAdress_Clicked(object sender, System.EventArgs e) {
            try {
                FullWaitingSign.ShowWaitingSign(this);
                int i = 1;
                await NavigationUtils.PushPageWithoutTabBar(this, new DebentureEditAddressPage(i));
            }
            catch (Exception exx) {

            }
            finally {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// The same flow as the address button, but it passes 2 to DebentureEditAddressPage.
        /// </summary>
        async void EditButtonCompany_Clicked(object sender, System.EventArgs e) {
            try {
                FullWaitingSign.ShowWaitingSign(this);
                int j = 2;
                await NavigationUtils.PushPageWithoutTabBar(this, new DebentureEditAddressPage(j));
            }
            catch (Exception exx) {

            }
            finally {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        void IncomePicker_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {

            // Index 0 hides the assign picker and fixes txtAssign to "THAILAND". Index 1 shows it
            // and copies the current assign choice. Any other index leaves the assign state
            // untouched.
            switch (IncomePicker.ctrPicker.SelectedIndex) {
                case 0:
                    IsShowAssign = false;
                    txtAssign = "THAILAND";
                    break;
                case 1:
                    IsShowAssign = true;
                    // Index 0 of the assign picker becomes a single space here, the same value its
                    // own handler uses, so both paths agree.
                    if(AssignCountryPicker.ctrPicker.SelectedIndex == 0) {
                        txtAssign = " ";
                    } else {
                        txtAssign = AssignCountryPicker.SelectedItem.ToString();
                    }
                    break;
                default:
                    break;
            }
            // txtIncome is set after the switch for every index, including the default case.
            txtIncome = IncomePicker.SelectedItem.ToString();

            UpdateNextButton();
        }

        void AssignCountryPicker_SelectedIndexChanged(object sender, Custom.SelectedIndexChangedEventArgs e) {
            // Index 0 stores a single space and any other index stores the picked item's text.
            if (AssignCountryPicker.ctrPicker.SelectedIndex != 0) {
                txtAssign = e.SelectedItem.ToString();
            } else if (AssignCountryPicker.ctrPicker.SelectedIndex == 0) {
                txtAssign = " ";
            }

            UpdateNextButton();
        }

        void CheckBox_Checked(object sender, System.EventArgs e) {
            bool result = CheckBox.IsChecked;

            UpdateNextButton();
        }

        void CompanyNameEntry_TextChanged(object sender, TextChangedEventArgs e) {
            try {
                // With _loadedcom set, disallowed characters are stripped and the rest is kept.
                // Otherwise a single disallowed character empties the whole entry.
                if (_loadedcom) {
                    // Every character outside the allowed set is removed, wherever it sits in the
                    // text. The commas in the class are literal, so commas are allowed too.
                    Regex r = new Regex("[^ก-์,๐-๙,0-9,a-z,A-Z,/%*,\\-:;.()\\[\\]_\\'?&+!=ฯ฿ฺ,\" ]");
                    string newVal = CompanyName.Text;
                    if (r.IsMatch(newVal)) {
                        newVal = r.Replace(newVal, "");
                    }
                    // For example, 70 characters become the first 61, then Trim runs, so the
                    // result can be shorter than 61.
                    if (newVal.Length > 61) {
                        newVal = newVal.Remove(61).Trim();
                    }

                    // Writing Text back re-enters this handler, but the text already passes the
                    // filter, so it stays as it is.
                    CompanyName.Text = newVal;
                } else {
                    Regex r = new Regex("[^ก-์,๐-๙,0-9,a-z,A-Z,/%*,\\-:;.()\\[\\]_\\'?&+!=ฯ฿ฺ,\" ]");
                    string newVal = CompanyName.Text;
                    if (r.IsMatch(newVal)) {
                        newVal = "";
                    }

                    CompanyName.Text = newVal;
                }
            } catch (Exception ex) {

            }
        }
        void TapCheckBox_Tapped(object sender, System.EventArgs e) {
            try {
                // isCheck mirrors the state this tap sets, so repeated taps alternate between
                // checked and unchecked.
                if (!isCheck) {
                    CheckBox.IsChecked = true;
                    isCheck = true;
                } else {
                    CheckBox.IsChecked = false;
                    isCheck = false;
                }
                UpdateNextButton();
            } catch (Exception ex) {
            }
        }
        /// <summary>
        /// Returns the input character when it lies outside the listed ranges, and a space
        /// otherwise. For example, 'A' (65) gives ' ', while '#' (35) gives '#'.
        /// </summary>
        char CheckSpecial(char userInput) {
            string strToCharToTxtOnly = userInput.ToString();
            char check = ' ';
            if (!string.IsNullOrEmpty(strToCharToTxtOnly)) {
                foreach (char c in strToCharToTxtOnly) {
                    int x = c;
                    // Codes 35, 36, 60, 62, 94, 123 and above (outside 0x0E01–0x0E5B), and those
                    // below 32 fall outside every range here.
                    if ((x >= 32 && x <= 34) || // space to "
                        (x >= 37 && x <= 47) || // % to /
                        (x == 58 || x == 59 || x == 61 || x == 63 || x == 64) ||
                        (x >= 48 && x <= 57) || // 0-9
                        (x >= 65 && x <= 93) || // A-Z
                        (x >= 95 && x <= 122) || // a-z _
                        (x >= 0x0e01 && x <= 0x0e5b)) // ก-ฺ฿-๛
                    {
                        strToCharToTxtOnly = string.Empty;
                        if (strToCharToTxtOnly.IsNullOrEmptyOrWhiteSpace()) {
                            check = ' ';
                        }

                    } else {
                        check = c;
                    }
                }
            }
            return check;
        }
    }
}
