/*
 * Event handlers for the e-signature address step. They move the user back to the personal info
 * page or forward to the work info page, open address form pages for the current and office
 * addresses, and keep exactly one mailing-address radio button checked. Going forward first calls
 * SaveData and then saves the draft through IFinHelper using lastSavePoint. The radio handler
 * relies on the shared MailingIsCurrentAddress field to know which choice was checked before the
 * change.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.IFin;
using Rg.Plugins.Popup.Extensions;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    public partial class ESignatureAddressInfoPage : ContentPage
    {
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // The page just beneath this one is at index Count - 2, because the last entry in the
            // stack is this page.
            var pageCount = Navigation.NavigationStack.Count;
            // If the user arrived from the personal info page, popping returns to it. Otherwise
            // the stack is replaced with a new personal info page, so back always lands on that
            // step.
            if (Navigation.NavigationStack[pageCount - 2] is ESignaturePersonalInfoPage)
            {
                await NavigationUtils.PopPage(this);
            }
            else
            {
                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignaturePersonalInfoPage());

                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void NextButton_OnClicked(object sender, EventArgs e)
        {
            // The save and navigation run on the main thread because both touch the UI and show a
            // waiting sign.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool success = true;
                if (success)
                {
                    SaveData();
                    // The draft is saved under the current DraftId at lastSavePoint. A false
                    // result stops the move to the work info page.
                    success = await IFinHelper.IFinSaveDraft(this, true, IFinModel.Instance.DraftId, lastSavePoint, IFinSaveDraftModel.Instance);
                }
                if (success)
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    await NavigationUtils.PushPageWithoutTabBar(this, new ESignatureWorkInfoPage());
                    FullWaitingSign.RemoveWaitingSign(this);
                }
            });
        }

        private void IDCardAddress_Tapped(object sender, EventArgs e)
        {
            
        }

        private async void CurrentAddress_Tapped(object sender, EventArgs e)
        {
            // This guard keeps a quick double tap from pushing a second form page while one is
            // already on top.
            if(NavigationUtils.GetCurrentPage() is ESignatureAddressFormPopupPage)
                return;

            // The first argument 1 selects the current-address form, and office handlers pass 2.
            // The Label edit handlers below open the same pages.
            var page = new ESignatureAddressFormPopupPage(1, "ที่อยู่ปัจจุบัน");
            await Navigation.PushAsync(page);
        }

        private async void OfficeAddress_Tapped(object sender, EventArgs e)
        {
            if(NavigationUtils.GetCurrentPage() is ESignatureAddressFormPopupPage)
                return;

            var page = new ESignatureAddressFormPopupPage(2, "ที่อยู่ที่ทำงาน");
            await Navigation.PushAsync(page);
        }

        /// <summary>
        /// Each branch tags the chosen address with "Y", updates MailingIsCurrentAddress and then
        /// calls CheckEnableButton.
        /// </summary>
        private void OnRadioButtonMaillingAddress_CheckChanged(object sender, EventArgs e)
        {
            if (RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked)
            {

                IFinHelper.TagPostElement("CurrentAddress", "Y");
                MailingIsCurrentAddress = true;
                CheckEnableButton();

            }
            else if (!RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked)
            {

                IFinHelper.TagPostElement("WorkAddress", "Y");
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked && MailingIsCurrentAddress)
            {

                IFinHelper.TagPostElement("WorkAddress", "Y");
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }
            else if (RadioButtonCurrentAddress.Checked && RadioButtonOfficeAddress.Checked && !MailingIsCurrentAddress)
            {

                IFinHelper.TagPostElement("CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();
            }
            else if (!RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked && MailingIsCurrentAddress)
            {

                IFinHelper.TagPostElement("CurrentAddress", "Y");
                RadioButtonCurrentAddress.Checked = true;
                RadioButtonOfficeAddress.Checked = false;
                MailingIsCurrentAddress = true;
                CheckEnableButton();
            }
            else if (!RadioButtonCurrentAddress.Checked && !RadioButtonOfficeAddress.Checked && !MailingIsCurrentAddress)
            {

                IFinHelper.TagPostElement("WorkAddress", "Y");
                RadioButtonCurrentAddress.Checked = false;
                RadioButtonOfficeAddress.Checked = true;
                MailingIsCurrentAddress = false;
                CheckEnableButton();
            }
        }

        private void LabelEditIdCardAddress_Tapped(object sender, EventArgs e)
        {
            // The alert passes an empty left-button text and only an OK button, so it is
            // informational and gives no way to edit the ID card address.
            var page = new DglDisplayAlert(
                IFinResources.esig_idcardaddressinfo,
                IFinResources.esig_idcardaddressinfo_details,
                "",
                IFinResources.ok,
                256
            );
            DglDisplayAlert.Show(this, page);

            // The alert is closed only through this right-button handler.
            page.BtnRightClicked += (sender2, e2) =>
            {
                DglDisplayAlert.Close(this);
            };
        }

        private async void LabelEditCurrentAddress_Tapped(object sender, EventArgs e)
        {
            // This uses the same double-push guard and form type 1 as CurrentAddress_Tapped.
            if(NavigationUtils.GetCurrentPage() is ESignatureAddressFormPopupPage)
                return;

            var page = new ESignatureAddressFormPopupPage(1, "ที่อยู่ปัจจุบัน");
            await Navigation.PushAsync(page);
        }

        private async void LabelEditOfficeAddress_Tapped(object sender, EventArgs e)
        {
            // This uses the same double-push guard and form type 2 as OfficeAddress_Tapped.
            if(NavigationUtils.GetCurrentPage() is ESignatureAddressFormPopupPage)
                return;

            var page = new ESignatureAddressFormPopupPage(2, "ที่อยู่ที่ทำงาน");
            await Navigation.PushAsync(page);
        }
    }
}
