/*
 * Shows a just-confirmed coupon with its QR code, barcode, dates and a countdown to expiry. The
 * constructor turns CouponExpireDate into seconds remaining, starts a repeating timer, and fills
 * the images and English or Thai text. The timer callback formats the current count, checks it
 * against real time elapsed since _timeCall, and subtracts one. When the count runs out it cancels
 * the timer, hides the countdown and redeem views and flags expiry. The countdown runs for both
 * expiry types; CouponExpireType only controls DisplayCoundownTime.
 */
using System;

using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;
using BrasaRex.Resources;

namespace BrasaRex.ViewModels.Prime.RedemptionFlow
{
    public class RedeemPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Stopped only by the callback, at expiry or when the callback throws.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Reference point for real elapsed time, set in the constructor.
        /// </summary>
        private DateTime? _timeCall;
        /// <summary>
        /// Count shown on screen; each tick decrements it and may pull it down to the real
        /// remainder.
        /// </summary>
        private double tempSeconds { get; set; }
        /// <summary>
        /// Real seconds remaining, recomputed on each tick before expiry.
        /// </summary>
        private double tempSecondsReal { get; set; }

        

        private String _privilegeName;
        public String PrivilegeName
        {
            get => this._privilegeName;
            set
            {
                this._privilegeName = value;
                this.OnPropertyChanged("PrivilegeName");
            }
        }

        private String _timeCountDown;
        public String TimeCountDown
        {
            get => this._timeCountDown;
            set 
            {
                this._timeCountDown = value;
                this.OnPropertyChanged("TimeCountDown");
            }
        }

        public Boolean _isExpire;
        public Boolean IsExpire
        {
            get => this._isExpire;
            set
            {
                this._isExpire = value;
                this.OnPropertyChanged("IsExpire");
            }
        }

        public Boolean _isDisplayRedeem;
        public Boolean IsDisplayRedeem
        {
            get => this._isDisplayRedeem;
            set
            {
                this._isDisplayRedeem = value;
                this.OnPropertyChanged("IsDisplayRedeem");
            }
        }

        public String _redeemDate;
        public String RedeemDate
        {
            get => this._redeemDate;
            set
            {
                this._redeemDate = value;
                this.OnPropertyChanged("RedeemDate");
            }
        }

        private String _redeemExpire;
        public String RedeemExpire
        {
            get => this._redeemExpire;
            set
            {
                this._redeemExpire = value;
                this.OnPropertyChanged("RedeemExpire");
            }
        }

        private Byte[] _qrCodeByte;
        public Byte[] QRCodeByte
        {
            get => this._qrCodeByte;
            set
            {
                this._qrCodeByte = value;
                this.OnPropertyChanged("QRCodeByte");
            }
        }

        private Byte[] _barCodeByte;
        public Byte[] BarCodeByte
        {
            get => this._barCodeByte;
            set
            {
                this._barCodeByte = value;
                this.OnPropertyChanged("BarCodeByte");
            }
        }

        private ConfirmDetail _confirmDetail;
        public ConfirmDetail ConfirmDetail
        {
            get => this._confirmDetail;
            set
            {
                this._confirmDetail = value;
                this.OnPropertyChanged("ConfirmDetail");
            }
        }

        private Boolean _displayCoundownTime;
        public Boolean DisplayCoundownTime
        {
            get => this._displayCoundownTime;
            set
            {
                this._displayCoundownTime = value;
                this.OnPropertyChanged("DisplayCoundownTime");
            }
        }

        /// <summary>
        /// Overwritten in the constructor with the seconds until CouponExpireDate; a negative
        /// value, for an already expired coupon, expires on the first tick.
        /// </summary>
        private double _timedefault = 5 * 60 ;

        public RedeemPageViewModel(ConfirmDetail confirmDetail) : base()
        {
            try
            {
                this.ConfirmDetail = confirmDetail;
                this.IsDisplayRedeem = true;                
                // If CouponExpireDate is null this throws, and the catch leaves the object with
                // only ConfirmDetail and IsDisplayRedeem set and no timer running.
                this._timedefault = (confirmDetail.CouponExpireDate.Value-DateTime.Now).TotalSeconds;
                this.TimeCallBackBindData();
                if(confirmDetail.CouponExpireType == CouponExpireType.TIME_COUNTER)
                {
                    this.DisplayCoundownTime = true;
                    this.IsExpire = false;
                }

                // For EXPIRE_DATE the countdown is only hidden; the timer still ends redemption
                // and sets IsExpire at zero.
                if(confirmDetail.CouponExpireType == CouponExpireType.EXPIRE_DATE)
                {
                    this.DisplayCoundownTime = false;
                }

                this._timeCall = DateTime.Now;

                // Each image is decoded only from a non-empty string and stays null otherwise;
                // invalid Base64 throws, and the remaining fields are then skipped by the catch.
                if (!String.IsNullOrEmpty(confirmDetail.QrCodeBase64String))
                {
                    this.QRCodeByte = Convert.FromBase64String(confirmDetail.QrCodeBase64String);
                }

                if (!String.IsNullOrEmpty(confirmDetail.BarCodeBase64String))
                {
                    this.BarCodeByte = Convert.FromBase64String(confirmDetail.BarCodeBase64String);
                }

                if (PrinoMex.Current.Language == "en")
                {
                    this.PrivilegeName = confirmDetail.PrivilegeNameEN;
                    this.RedeemExpire = confirmDetail.CouponExpireDate.Value.ToDateTimeStringFormat(false , false , 0);
                    this.RedeemDate = String.Format(PrimeResources.regular_redeem_date , confirmDetail.RedeemDate.Value.ToDateTimeStringFormat(false, false, 0));
                }
                else
                {
                    this.PrivilegeName = confirmDetail.PrivilegeNameTH;
                    // The Thai expiry and redeem texts end with " น.".
                    this.RedeemExpire = confirmDetail.CouponExpireDate.Value.ToDateTimeStringFormat(false, false, 0) + " น.";
                    this.RedeemDate = String.Format(PrimeResources.regular_redeem_date, confirmDetail.RedeemDate.Value.ToDateTimeStringFormat(false, false, 0)) + " น.";
                }

            }
            catch (Exception ex)
            {
            }
        }

        public void TimeLabelCallBack(Object x)
        {
            try
            {
                // Days are not shown and fractions are cut: 90000 s displays 01 : 00 : 00, and
                // 59.9 s displays 00 : 00 : 59.
                var timeDefault = TimeSpan.FromSeconds(this.tempSeconds);
                this.TimeCountDown = String.Format("{0} {1:D2} : {2:D2} : {3:D2}", PrimeResources.redeem_countdown, timeDefault.Hours, timeDefault.Minutes, timeDefault.Seconds);
                // Tests the count just displayed, so 00 : 00 : 00 appears on the same tick the
                // views switch.
                if (timeDefault.TotalSeconds <= 0)
                {
                    this.timer.Cancel();
                    this.DisplayCoundownTime = false;
                    this.IsDisplayRedeem = false;
                    this.IsExpire = true;
                }
                else
                {
                    var now = DateTime.Now-this._timeCall.Value;
                    // Once real time has passed expiry, the count is set to 1 so the next tick
                    // lands on zero.
                    if(now.TotalSeconds > this._timedefault)
                    {
                        this.tempSeconds = 1;
                    }
                    else
                    {
                        this.tempSecondsReal = this._timedefault - now.TotalSeconds;
                        // Corrects only when the display is 3 s or more ahead of reality:
                        // _timedefault 120 and 30 s elapsed give a real 90, so a shown 94 becomes
                        // 90 and then 89; a shown count behind reality is kept.
                        if((this.tempSeconds - this.tempSecondsReal) >= 3)
                        {
                            this.tempSeconds = this.tempSecondsReal;
                        }
                    }
                    
                }
                // Runs on the expiry tick too; the count drops below zero after the timer is
                // cancelled.
                --this.tempSeconds;
            }
            catch (Exception ex)
            {
                // Any failure in a tick cancels the timer, freezing the label and flags as they
                // were.
                this.timer.Cancel();
            }
        }

        public void TimeCallBackBindData()
        {
            Timer.TimerCallback timeCallBack = this.TimeLabelCallBack;
            // Callback timer with timing arguments 1000 and 1000; the countdown assumes one
            // decrement per call.
            this.timer = new Timer(timeCallBack, null, 1000, 1000);
            // Set after the timer starts, so the count begins at the full remaining seconds.
            this.tempSeconds = this._timedefault;

        }
    }
}
