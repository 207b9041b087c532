/*
 * Filters the last-name entry as the user types and saves the page's draft. The text handler keeps
 * only allowed characters, writes the filtered text back and then revalidates the form.
 * SaveDraftData serializes and encrypts the shared draft model and stores it under the current
 * draft id.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.Loading;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;

namespace BrasaRex.Views.DigitalLending.IFin
{
    public partial class IFinPersonalInfoPage1_ConfirmProfile : ContentPage
    {
        private void EntryLastName_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            try
            {
                var entry = (BrasaRex.Views.Custom.SyrorelEntryLineColor)sender;
                StringBuilder filteredText = new StringBuilder();

                // A character is kept only if it lies in 0x0E01–0x0E4C and is not 0x0E3F; a space
                // (0x20) falls outside that range and is dropped.
                foreach (char c in entry.Text)
                {
                    if (c != 0x0E3F && c != (char)0x20 && c >= 0x0E01 && c <= 0x0E4C)
                    {
                        filteredText.Append(c);
                    }
                    else
                    {
                        Helper.ValidateNotNull(EntryReferrenceLastName);
                        // The alert is raised once for each rejected character, so pasting three
                        // rejected characters raises it three times.
                        AlertMessage(IFinResources.ifin_alert_message8);
                    }
                }

                string finalFilteredText = filteredText.ToString();
                // The text is written back only when something was removed. For example, a
                // six-character input with one rejected character becomes five characters.
                if (entry.Text.Length != finalFilteredText.Length)
                {
                    entry.Text = finalFilteredText;
                }

                ValidateData();
            }
            catch (Exception)
            { }
        }

        private void SaveDraftData()
        {
            var json = IFinHelper.IFinSerialize(IFinSaveDraftModel.Instance);
            var encrypted = IFinHelper.Encrypt(json);
            // The checksum is taken over the plain JSON, not over the encrypted text.
            var code = IFinHelper.IFinCalculateChecksum(json);

            var saveDraft = new IFinModel.IFinDraftDatabase
            {
                DraftID = IFinModel.Instance.DraftId,
                SaveData = encrypted,
                SaveDraftDate = DateTime.Now,
                LastSavePoint = 3,
                Code = code
            };

            var database = new IFinDataAccess();
            // Collects the row IDs of every stored draft that has the current DraftId.
            var oldData = database.ConnectDBGetItems()
                .Where(i => i.DraftID == IFinModel.Instance.DraftId)
                .Select(i => i.ID).ToList();

            if (oldData.Count() == 0)
            {
                database.ConnectDBSaveItem(saveDraft);
            }
            else
            {
                // When rows match, the new record takes the ID of the last matching row before it
                // is saved.
                saveDraft.ID = oldData.LastOrDefault();
                database.ConnectDBSaveItem(saveDraft);
            }
        }
    }
}
