/*
 * Holds the texts and switch state for the VBV main page and sends the on/off enrolment request.
 * The enrolment flag given to the constructor fixes both the initial switch position and what
 * PreEnroll asks for.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.ViewModels.Base;
using System;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.TravelCard
{
    public class VBVMainPageViewModel : ViewModelBase
    {
        private string _title;
        private string _onOff;
        private string _unlock;
        private bool _onOffToggle;
        private string _msgAlert;
        private string _msgAlertNotEnroll;
        private string _confirm;
        /// <summary>
        /// Set only in the constructor; Toggle changes OnOffToggle but never this flag.
        /// </summary>
        private bool _vbvEnrollFlag;
        private string _cardNumber;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }
        public string OnOff
        {
            get
            {
                return _onOff;
            }
            set
            {
                _onOff = value;
                OnPropertyChanged();
            }
        }
        public string Unlock
        {
            get
            {
                return _unlock;
            }
            set
            {
                _unlock = value;
                OnPropertyChanged();
            }
        }
        public bool OnOffToggle
        {
            get
            {
                return _onOffToggle;
            }
            set
            {
                _onOffToggle = value;
                OnPropertyChanged();
            }
        }
        public string MsgAlert
        {
            get
            {
                return _msgAlert;
            }
            set
            {
                _msgAlert = value;
                OnPropertyChanged();
            }
        }
        public string MsgAlertNotEnroll
        {
            get
            {
                return _msgAlertNotEnroll;
            }
            set
            {
                _msgAlertNotEnroll = value;
                OnPropertyChanged();
            }
        }
        public string Confirm
        {
            get
            {
                return _confirm;
            }
            set
            {
                _confirm = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Labels go from resources into backing fields, so no change notifications fire during
        /// construction.
        /// </summary>
        public VBVMainPageViewModel(bool vbvEnrollFlag) : base(null)
        {
            _title = TravelCardResources.vbv_header;
            _onOff = TravelCardResources.vbv_on_off;
            _unlock = TravelCardResources.vbv_unlock_otp;
            _onOffToggle = vbvEnrollFlag;
            _msgAlert = TravelCardResources.vbv_unlock_otp_pop_up;
            _msgAlertNotEnroll = TravelCardResources.vbv_unlock_otp_not_enroll;
            _confirm = TravelCardResources.account_detail_ok;
            _vbvEnrollFlag = vbvEnrollFlag;
        }

        /// <summary>
        /// Requests the opposite of the enrolment state given at construction. If enrolled, it
        /// sends EnrollFlag false with OffVBV; if not, true with OnVBV. The response is returned
        /// without checking.
        /// </summary>
        public async Task<VBVEnrollResponse> PreEnroll()
        {
            VBVEnrollRequest request = new VBVEnrollRequest() { EnrollFlag = !_vbvEnrollFlag };
            VBVEnrollResponse response = await PrinoMex.Current.Connection.PreEnrollVBV(request, _vbvEnrollFlag ? ActivityType.OffVBV : ActivityType.OnVBV);
            return response;
        }

        /// <summary>
        /// Goes through the property so the bound switch is notified; two calls restore the
        /// original position.
        /// </summary>
        public void Toggle()
        {
            OnOffToggle = !OnOffToggle;
        }
    }
}
