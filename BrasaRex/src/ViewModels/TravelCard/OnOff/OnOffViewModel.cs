/*
 * Backs a card on/off switch. IsToggled holds the requested state, and UpdateFlag asks the user to
 * confirm the change, sends it to the server, and flips IsToggled back when the user cancels or
 * the server rejects it. ShouldUpdate gates UpdateFlag, and every call re-arms it after a 50 ms
 * delay. The constructor sets the resource labels and the initial state.
 */
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.OnOff
{
    public class OnOffViewModel : ViewModelBase
    {
        /// <summary>
        /// Last request sent; its CardNumber is set to string.Empty.
        /// </summary>
        public OnOffFlagCardRequest onoffCardRequest;
        private bool flag;

        /// <summary>
        /// When false, UpdateFlag skips the dialog and the server call.
        /// </summary>
        public bool ShouldUpdate { get; set; }

        #region Getter&Setter
        private string _title;
        public string lblTitle
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(lblTitle));
            }
        }

        private string _toggle;
        public string lblToggle
        {
            get => _toggle;
            set
            {
                _toggle = value;
                OnPropertyChanged(nameof(lblToggle));
            }
        }

        private string _descrip;
        public string lblDescription
        {
            get => _descrip;
            set
            {
                _descrip = value;
                OnPropertyChanged(nameof(lblDescription));
            }
        }

        private bool _isToggled;
        public bool IsToggled
        {
            get => _isToggled;
            set
            {
                _isToggled = value;
                OnPropertyChanged(nameof(IsToggled));
            }
        }
        #endregion

        /// <summary>
        /// Example: onOffFlag true gives IsToggled true and leaves ShouldUpdate false, so the first
        /// UpdateFlag call only waits and re-arms. With false, the first call already prompts.
        /// </summary>
        public OnOffViewModel(bool onOffFlag) : base()
        {
            flag = onOffFlag;
            lblTitle = TravelCardResources.card_apply_detail_header;
            lblToggle = TravelCardResources.onoff_toggle;
            lblDescription = TravelCardResources.onoff_discription;
            IsToggled = onOffFlag;

            if (!IsToggled)
            {
                ShouldUpdate = true;
            }
        }

        public async Task UpdateFlag()
        {
            if (ShouldUpdate)
            {
                // Cleared before the first await, so a call arriving while the dialog or request
                // is pending goes straight to the delay.
                ShouldUpdate = false;
                var currentPage = NavigationUtils.GetCurrentPage();

                // Texts follow the new state. IsToggled true means the card is being switched back
                // on, so the cancel-off title and the confirm-on text are shown; false picks the
                // off-card pair.
                var title = IsToggled ? TravelCardResources.onoff_cancel_off_card : TravelCardResources.onoff_off_card;
                var con_on = TravelCardResources.onoff_confirm_on_card;
                var con_off = TravelCardResources.onoff_confirm_off_card;
                var conf = IsToggled ? con_on : con_off;

                // Shown before the dialog and removed after both the dialog and the request.
                FullWaitingSign.ShowWaitingSign(currentPage);
                if (await Application.Current.MainPage.DisplayAlert(title, conf, TravelCardResources.card_apply_edit_address_confirm, TravelCardResources.card_apply_cancel))
                {
                    onoffCardRequest = new OnOffFlagCardRequest()
                    {
                        CardNumber = string.Empty,
                        OnOffFlag = IsToggled
                    };

                    var result = await PrinoMex.Current.Connection.OnOffFlag(onoffCardRequest);

                    // A null result or Result false counts as failure: the error is shown and
                    // IsToggled reverts, so the switch returns to its previous position.
                    if (result == null || !result.Result)
                    {
                        await ErrorUtils.ShowErrorDialog(currentPage, result);
                        IsToggled = !IsToggled;
                    }
                }
                else
                {
                    // Cancelling the dialog also reverts the switch.
                    IsToggled = !IsToggled;
                }
                FullWaitingSign.RemoveWaitingSign(currentPage);
            }
            // Runs whether or not the branch above ran, so a skipped call also re-arms
            // ShouldUpdate.
            await Task.Delay(50);
            ShouldUpdate = true;
        }
    }
}
