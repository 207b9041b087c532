/*
 * Holds two settable string values with no logic or checks, so any caller can read or replace
 * either value directly.
 */
using BrasaRex.Models;
using BrasaRex.Models.DigitalLending;
using BrasaRex.Resources;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Car4Cash
{
    #region Export Data Values

    public class LoanApplicationData
    {
        public string EditedFenlarexRefNo { get; set; }
        /// <summary>
        /// Stored as text, so no date format is checked here.
        /// </summary>
        public string EditedUpdatedDate { get; set; }
    }


    #endregion
}
