/*
 * Backs an on/off switch for a savings card and sends each confirmed change to the server. The
 * view binds IsToggled. When ShouldUpdate arms it, UpdateFlag asks the user to confirm the new
 * state and posts it with OnOffDSavingFlag. It flips IsToggled back if the user declines or the
 * call fails. ShouldUpdate is cleared while a change is handled and set again 50 ms after each
 * call. Calls arriving in between, such as one caused by the switch being flipped back, only
 * re-arm it.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using BrasaRex.Resources;
using BrasaRex.DTO.OpenAccOnline;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.OpenAccOnline.OnOffDSavingCard
{
    public class OnOffDSavingCardViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts false, and the constructor arms it only when the card starts off. So with
        /// currentFlag true, the first UpdateFlag call shows no dialog; it just waits 50 ms and
        /// arms the flag.
        /// </summary>
        public bool ShouldUpdate { get; set; } = false;
        public OnOffFlagDSavingCardRequest onoffCardRequest;
        public string cardNO { get; set; }
        bool flag;
        public string lblTitle { get { return _title; } set { this._title = value; OnPropertyChanged("lblTitle"); } }
        string _title;
        public string lblToggle { get { return _toggle; } set { this._toggle = value; OnPropertyChanged("lblToggle"); } }
        string _toggle;
        public string lblDescription { get { return _descrip; } set { this._descrip = value; OnPropertyChanged("lblDescription"); } }
        string _descrip;

        public bool IsToggled { get { return _isToggled; } set { this._isToggled = value; OnPropertyChanged("IsToggled"); } }
        bool _isToggled;

        public OnOffDSavingCardViewModel(bool currentFlag, string cardNumber) : base(null)
        {
            this.cardNO = cardNumber;
            this.flag = currentFlag;
            this.lblTitle = ZENDEREXResources.card_apply_detail_header;
            this.lblToggle = TravelCardResources.onoff_toggle;
            this.lblDescription = TravelCardResources.onoff_discription;
            this.IsToggled = currentFlag;

            if (!IsToggled)
            {
                ShouldUpdate = true;
            }
        }

        public async Task UpdateFlag()
        {
            if (ShouldUpdate)
            {
                ShouldUpdate = false;
                var currentPage = NavigationUtils.GetCurrentPage();
                // IsToggled already holds the state the user switched to. True picks the
                // onoff_cancel_off_card header with the on body, and false picks the
                // onoff_off_card header with the off body.
                var message_header = _isToggled ? ZENDEREXResources.onoff_cancel_off_card : ZENDEREXResources.onoff_off_card;
                var message_on = ZENDEREXResources.onoff_confirm_on_card;
                var message_off = ZENDEREXResources.onoff_confirm_off_card;
                var message_body = _isToggled ? message_on : message_off;
                FullWaitingSign.ShowWaitingSign(currentPage);
                if (await App.Current.MainPage.DisplayAlert(
                    message_header,
                    message_body,
                    ZENDEREXResources.card_apply_edit_address_confirm,
                    ZENDEREXResources.card_apply_cancel))
                {
                    OnOffFlagDSavingCardRequest onoffCardRequest = new OnOffFlagDSavingCardRequest()
                    {
                        CardNumber = this.cardNO,
                        OnOffFlag = IsToggled
                    };
                    // The request carries the switched-to state. A null result or Result false
                    // shows the error dialog and restores the previous switch position.
                    var result = await PrinoMex.Current.Connection.OnOffDSavingFlag(onoffCardRequest);
                    if (result == null || !result.Result)
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, result);
                        IsToggled = !IsToggled;
                    }
                }
                else
                {
                    IsToggled = !IsToggled;
                }
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            await Task.Delay(50);
            ShouldUpdate = true;
        }
    }
}
