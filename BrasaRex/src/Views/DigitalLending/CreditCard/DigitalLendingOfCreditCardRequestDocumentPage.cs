/*
 * Handles taps on a credit card request page: three pairs of opposed choice labels and one
 * checkbox. Each label handler swaps the tick and oval images for its pair, writes a pair of
 * opposite flags into the shared RegisterDetailModel.Current.CreditCardRequestDocumentPage record,
 * and then calls SetModel. A call with both sender and e null still updates the images and calls
 * SetModel but leaves the stored flags untouched. Any exception is logged with Helper.DebugError
 * and then shown in an error dialog.
 */
using BrasaRex.Models.Common;
using BrasaRex.Models.DigitalLending;
using BrasaRex.Services;
using BrasaRex.ViewModels.DigitalLending;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    public partial class DigitalLendingOfCreditCardRequestDocumentPage : ContentPage
    {
        async void LabelUpper0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);
                // The model write is skipped only when both arguments are null; a call where just
                // one is null still writes. For example, LabelUpper0_Tapped(null, null) shows the
                // tick on imgYes0 but keeps the stored Employee and Owner values.
                if (!(sender == null && e == null))
                {
                    // Employee and Owner are always written together with opposite values, so
                    // after this handler exactly one of them is true.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner = false;
                }
                // SetModel runs after the flags are written, so it sees the new values. It also
                // runs in the null-argument case.
                SetModel();
            }
            catch
                (Exception ex)
            {
                // If the exception came from SetModel, the flags above were already changed and
                // stay changed.
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        async void LabelLower0_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);
                if (!(sender == null && e == null))
                {
                    // This is the mirror of the upper handler, so Owner becomes true and Employee
                    // false.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee = false;
                }
                SetModel();
            }
            catch
                (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }


        async void LabelUpper1_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);
                // Both radio lines return to PinkishGrayColor whichever option is chosen. If that
                // resource key is missing or its value is not a Color, the lookup or cast throws
                // and the catch below reports it.
                Radiobutton1Line.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                Radiobutton2Line.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

                if (!(sender == null && e == null))
                {
                    // OnlyCreditCard and CreditCardWithLoan are kept opposite, in the same way as
                    // the Employee and Owner pair.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan = false;
                }
                SetModel();
                // CardOnlyRowVisible is set after SetModel. It is true here and false in the lower
                // handler, so the row follows the card-only choice.
                CardOnlyRowVisible = true;
            }
            catch
                (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        async void LabelLower1_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);
                Radiobutton1Line.Color = (Color)Application.Current.Resources["PinkishGrayColor"];
                Radiobutton2Line.Color = (Color)Application.Current.Resources["PinkishGrayColor"];

                if (!(sender == null && e == null))
                {
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard = false;
                }
                SetModel();
                CardOnlyRowVisible = false;
            }
            catch
     (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        async void LabelUpper2_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes2 = ImageSource.FromResource(PathImgtick);
                imgNo2 = ImageSource.FromResource(PathImgOvel);
                if (!(sender == null && e == null))
                {
                    // NeedAdditionalCard and DontNeedAdditionalCard form a third opposite pair,
                    // with their images held in imgYes2 and imgNo2.
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard = false;
                }
                SetModel();
            }
            catch
                (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        async void LabelLower2_Tapped(object sender, EventArgs e)
        {
            try
            {
                imgYes2 = ImageSource.FromResource(PathImgOvel);
                imgNo2 = ImageSource.FromResource(PathImgtick);
                if (!(sender == null && e == null))
                {
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard = true;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard = false;
                }
                SetModel();
            }
            catch
     (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }


        async void Checkbox_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The visibility of Checkboxtoggle serves as the checkbox state. Each tap flips
                // it, and NeedLoanLater copies the new value, so the two stay equal.
                Checkboxtoggle.IsVisible = !Checkboxtoggle.IsVisible;
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater = Checkboxtoggle.IsVisible;
                SetModel();
            }
            catch
                (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }

        /// <summary>
        /// Sets the same checkbox state to a given value instead of flipping it, so calling it
        /// twice with true leaves the box checked. Unlike the label handlers, it always writes the
        /// model.
        /// </summary>
        async void Checkbox_Setter(Boolean value)
        {
            try
            {
                Checkboxtoggle.IsVisible = value;
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater = value;
                SetModel();
            }
            catch
                (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);

            }
        }
    }
}
