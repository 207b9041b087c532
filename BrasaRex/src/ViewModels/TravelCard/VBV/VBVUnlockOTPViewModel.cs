/*
 * Drives the VBV unlock-OTP flow. The constructor fills the display texts and images from
 * resources. PreSetUnLockOTP asks the server to issue an OTP and keeps the returned reference.
 * ConfirmUnlockOTP then submits the code the user entered, and GetVBVInfo reads the current card
 * status. PreSetUnLockOTP must come before ConfirmUnlockOTP, and both use the UnlockOTPVBV
 * activity type.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.TravelCard;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.TravelCard.VBV
{
    /// <summary>
    /// Derives from ContentView, so OnPropertyChanged here is BindableObject's, which raises
    /// PropertyChanged for bindings.
    /// </summary>
    public class VBVUnlockOTPViewModel : ContentView
    {
        private string cardNumber;
        private ImageSource _cardImage;
        private string _successImage;
        private string _failImage;
        private string _title;
        private string _header;
        private string _detail;
        private string _confirm;
        private string _cancel;
        private string _titleOTP;
        private string _otpRef;
        private string _successMsg;
        private string _successHeader;
        private string _unSuccessHeader;
        private string _btnDone;

        public ImageSource CardImage { get { return _cardImage; } set { _cardImage = value; OnPropertyChanged(); } }
        public string SuccessImage { get { return _successImage; } set { _successImage = value; OnPropertyChanged(); } }
        public string FailImage { get { return _failImage; } set { _failImage = value; OnPropertyChanged(); } }
        public string LblTitle { get { return _title; } set { _title = value; OnPropertyChanged(); } }
        public string LblHeader { get { return _header; } set { _header = value; OnPropertyChanged(); } }
        public string LblDetail { get { return _detail; } set { _detail = value; OnPropertyChanged(); } }
        public string BtnConfirm { get { return _confirm; } set { _confirm = value; OnPropertyChanged(); } }
        public string BtnCancel { get { return _cancel; } set { _cancel = value; OnPropertyChanged(); } }
        public string TitleOTP { get { return _titleOTP; } set { _titleOTP = value; OnPropertyChanged(); } }
        public string OTPRef { get { return _otpRef; } set { _otpRef = value; OnPropertyChanged(); } }
        public string SuccessMsg { get { return _successMsg; } set { _successMsg = value; OnPropertyChanged(); } }
        public string SuccessHeader { get { return _successHeader; } set { _successHeader = value; OnPropertyChanged(); } }
        public string UnSuccessHeader { get { return _unSuccessHeader; } set { _unSuccessHeader = value; OnPropertyChanged(); } }
        public string BtnDone { get { return _btnDone; } set { _btnDone = value; OnPropertyChanged(); } }


        /// <summary>
        /// Assigns backing fields directly, so no change notifications fire; bindings read these
        /// values when first attached.
        /// </summary>
        public VBVUnlockOTPViewModel()
        {
            _cardImage = ImageSource.FromResource("BrasaRex.Images.TravelCard.travel_card_lock.png");
            _title = TravelCardResources.vbv_unlock_otp_title;
            _header = TravelCardResources.vbv_unlock_otp_header;
            _detail = TravelCardResources.vbv_unlock_otp_detail;
            _confirm = TravelCardResources.card_cancel_confirm;
            _cancel = TravelCardResources.card_apply_cancel;
            _successMsg = TravelCardResources.vbv_unlock_otp_success_message;
            _successHeader = TravelCardResources.vbv_on_off_success_header;
            _unSuccessHeader = TravelCardResources.vbv_on_off_fail_header;
            _successImage = TravelCardResources.card_apply_alert_success_image;
            _failImage = TravelCardResources.card_apply_alert_failed_image;
            _btnDone = TravelCardResources.card_apply_done;
        }
        /// <summary>
        /// vbvOTPFlag is the current state, and the request asks for the opposite. The result is
        /// returned as is, null or errored included, for the caller to judge. Only a successful
        /// response with a reference number sets IsHistory to false and stores the OTP header and
        /// reference. These go straight into the backing fields, so TitleOTP and OTPRef return them
        /// without raising PropertyChanged.
        /// </summary>
        public async Task<VBVUnlockOTPResponse> PreSetUnLockOTP(bool vbvOTPFlag)
        {
            VBVUnlockOTPRequest _request = new VBVUnlockOTPRequest() { ActiveFlag = !vbvOTPFlag };
            var currentPage = NavigationUtils.GetCurrentPage();
            FullWaitingSign.ShowWaitingSign(currentPage);
            var result = await PrinoMex.Current.Connection.PreSetVBVUnlockOTP(_request, ActivityType.UnlockOTPVBV);
            if (result != null && !result.IsError() && result.RefNo != null)
            {
                PrinoMex.Current.IsHistory = false;               

                if (result.RefNo != null)
                {
                    _titleOTP = StringResources.OTPPage_header_page;
                    _otpRef = result.RefNo;
                }
            }
            FullWaitingSign.RemoveWaitingSign(currentPage);
            return result;
        }

        /// <summary>
        /// Sends the entered code under the same activity type used by PreSetUnLockOTP and returns
        /// the server's result unchanged.
        /// </summary>
        public async Task<ResultEntity> ConfirmUnlockOTP(string otpPassword)
        {
            var result = await PrinoMex.Current.Connection.ConfirmUnlockOTP(otpPassword, DTO.ActivityType.UnlockOTPVBV);
            return result;
        }

        /// <summary>
        /// Passes the server's current VBV card information through unchanged.
        /// </summary>
        public async Task<VBVCardInfoResponse> GetVBVInfo()
        {
            return await PrinoMex.Current.Connection.GetVBVInfo();
        }
    }
}
