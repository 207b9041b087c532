/*
 * Handles two inputs on the first registration step: the marital status picker and the male/female
 * choice. A status change shows or hides the married_check section and clears its spouse fields
 * when it is hidden. A gender tap moves the tick image to the chosen side, resets both radio lines
 * to PinkishGrayColor, and stores mutually exclusive Male/Female flags in the shared
 * RegisterDetailModel.Current.Page1.
 */
using BrasaRex.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfRegisterDetailPage1 : ContentPage
    {

        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Visibility and field changes run on the main thread because they touch UI
                // controls.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var strValue = Helper.ObjToStr(picker_status.SelectedItem);
                    // The section shows only when the selected text matches the NameEn or NameTh
                    // of some MaritalStatusForCheck entry, ignoring case.
                    married_check.IsVisible = MaritalStatusForCheck.FirstOrDefault(p => strValue.Equals(p.NameEn, StringComparison.CurrentCultureIgnoreCase) || strValue.Equals(p.NameTh, StringComparison.CurrentCultureIgnoreCase)) != null;
                    // Once hidden, the title picker goes back to its first item and the four
                    // entries are blanked, so no spouse data is left behind.
                    if(!married_check.IsVisible)
                    {
                        picker_name_couple_title.ctrPicker.SelectedIndex = 0;
                        entry_name.Text = "";
                        entry_surname.Text = "";
                        entry_phone_number2.Text = "";
                        entry_child.Text = "";
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        private async void LabelMale_Tapped(object sender, EventArgs e)
        {
            try
            {
                // For male, imgYes1 gets the tick and imgNo1 the oval; the female handler swaps
                // them.
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);

                RadioButtonLineColor0.Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"];

                // Exactly one flag is true after each tap.
                RegisterDetailModel.Current.Page1.Male = true;
                RegisterDetailModel.Current.Page1.Female = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // The error is logged first, then shown to the user in a dialog.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
        private async void LabelFemale_Tapped(object sender, EventArgs e)
        {
            try
            {

                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);

                RadioButtonLineColor0.Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"];
                RadioButtonLineColor1.Color = (Color)Xamarin.Forms.Application.Current.Resources["PinkishGrayColor"];

                RegisterDetailModel.Current.Page1.Male = false;
                RegisterDetailModel.Current.Page1.Female = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }
    }
}
