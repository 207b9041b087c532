/*
 * Event handlers for the debenture subscription edit form: two buttons open the edit page under a
 * waiting sign, pickers fill txtIncome and txtAssign, a tap toggles the consent checkbox, and the
 * company name entry filters its own text. Nearly every handler ends with UpdateNextButton, so the
 * Next button is re-evaluated after each change. CheckSpecial is a separate single-character test.
 */
using BrasaRex.DataSources;
using BrasaRex.Models;
using BrasaRex.Services;
using BrasaRex.Validation;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Setting;
using Rg.Plugins.Popup.Services;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
    public partial class DebentureEditSubscriptionFormPage : ContentPage
    {
        /// <summary>
        /// Shows the waiting sign, then pushes the edit page with Id 1. The finally block removes
        /// the sign even when navigation throws.
        /// </summary>
        private async void EditButtonAdress_Clicked(object sender, EventArgs e) // Adress
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                int Id = 1;
                await NavigationUtils.PushPageWithoutTabBar(this, new DebentureEditAddressPage(Id));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Opens the same page type as the address button; only the Id passed, 2, tells the two
        /// cases apart.
        /// </summary>
        private async void EditButtonCompany_Clicked(object sender, EventArgs e) // Company
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                int Id = 2;
                await NavigationUtils.PushPageWithoutTabBar(this, new DebentureEditAddressPage(Id));
            }
            catch (Exception ex)
            {
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Index 0 hides the assign picker and fixes txtAssign to "THAILAND". Index 1 shows it and
        /// copies its country, where index 0 gives a single space. Any other index leaves both
        /// values unchanged, but txtIncome is still updated.
        /// </summary>
        private void IncomePicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            if (IncomePicker.ctrPicker.SelectedIndex == 0)
            {
                IsShowAssign = false;
                txtAssign = "THAILAND";
            }
            else if (IncomePicker.ctrPicker.SelectedIndex == 1)
            {
                IsShowAssign = true;
                if (AssignCountryPicker.ctrPicker.SelectedIndex == 0)
                {
                    txtAssign =" ";
                }
                else
                {
                    txtAssign = AssignCountryPicker.SelectedItem.ToString();
                }
            }
            
            txtIncome = IncomePicker.SelectedItem.ToString();
            UpdateNextButton();
        }
        private void AssignCountryPicker_SelectedIndexChanged(object sender, SelectedIndexChangedEventArgs e)
        {
            var SelectedIndex = e.SelectedIndex;
            // The index is read from the control rather than from e. Index 0 stores a single
            // space, and any other index stores the item text from e.
            if (AssignCountryPicker.ctrPicker.SelectedIndex != 0)
            {
                txtAssign = e.SelectedItem.ToString();
            }
            else if (AssignCountryPicker.ctrPicker.SelectedIndex == 0)
            {
                txtAssign = " ";
            }
            UpdateNextButton();
        }
        /// <summary>
        /// The checked state is only read here; the handler exists to re-evaluate the Next button.
        /// </summary>
        private void CheckBox_Checked(object sender, EventArgs e)
        {
            var currentCheckBox = CheckBox.IsChecked;
            UpdateNextButton();
        }
         private void CompanyNameEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // When _loadedcom is true, every disallowed character is removed, wherever it
                // sits in the text.
                if (_loadedcom == true)
                {
                    var r = new Regex(@"[^ก-์,๐-๙,0-9,a-z,A-Z,/%*,-:;.()\[\]_\'?&+!=ฯ฿ฺ," + "\" ]");
                    string asd = CompanyName.Text;

                    if (r.IsMatch(asd))
                    {
                        asd = r.Replace(asd, "");
                    }

                    // After stripping, text longer than 61 characters is cut to its first 61 and
                    // trimmed. For example, 70 allowed characters leave 61, minus any trailing
                    // spaces.
                    if (asd.Length > 61)
                    {
                        asd = asd.Remove(61).Trim();
                        CompanyName.Text = asd;
                    }
                    else
                    {
                        CompanyName.Text = asd;
                    }
                }
                else
                {
                    // Before _loadedcom is set, the text is not cleaned. Any disallowed character
                    // clears the whole entry instead.
                    var r = new Regex(@"[^ก-์,๐-๙,0-9,a-z,A-Z,/%*,-:;.()\[\]_\'?&+!=ฯ฿ฺ," + "\" ]");
                    string asd = CompanyName.Text;
                    if (r.IsMatch(asd))
                    {
                        asd = "";
                        CompanyName.Text = asd;
                    }
                    else
                    {
                        CompanyName.Text = asd;
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// The toggle follows the isCheck field rather than CheckBox.IsChecked, so both are set
        /// together to stay in step.
        /// </summary>
        private void TapCheckBox_Tapped(object sender, EventArgs e)
        {
            try
            {
                if (isCheck == false)
                {
                    CheckBox.IsChecked = true;
                    isCheck = true;
                }
                else
                {
                    CheckBox.IsChecked = false;
                    isCheck = false;
                }
                UpdateNextButton();
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returns a space when the character is allowed and otherwise returns the character
        /// itself. Allowed means it falls in the listed code ranges, which include the Thai block
        /// 3585–3674. For example, 'A' (65) gives ' ', while '#' (35) is returned as '#'.
        /// </summary>
        private char CheckSpecial(char userInput)
        {
            string strchk = userInput.ToString();
            char a = ' ';
            if (!string.IsNullOrEmpty(strchk))
            {
                // The string comes from one char, so this loop runs exactly once.
                foreach (var ch in strchk)
                {
                    int ascii = (int)ch;

                    if ((ascii >= 32 && ascii <= 34) || (ascii >= 37 && ascii <= 47) || (ascii == 58) || (ascii == 59) || (ascii == 61)
                        || (ascii == 63) || (ascii == 64) || (ascii >= 48 && ascii <= 57) || (ascii >= 65 && ascii <= 93)
                        || (ascii >= 95 && ascii <= 122) || (ascii >= 3585 && ascii <= 3674))
                    {
                        // Clearing strchk does not stop the loop, which already holds the original
                        // string, and the following check always leaves a as a space.
                        strchk = string.Empty;
                        if (ExtentionStaticClass.IsNullOrEmptyOrWhiteSpace(strchk))
                        {
                            a = ' ';
                        }
                    }
                    else
                    {
                        a = ch;
                    }
                }
            }
            return a;
        }
    }
}
