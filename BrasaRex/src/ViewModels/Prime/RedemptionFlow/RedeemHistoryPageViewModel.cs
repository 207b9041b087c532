/*
 * Shows a redeemed coupon from history with its QR code, barcode, dates and a live countdown to
 * expiry. The constructor computes the seconds left until CouponExpireDate, starts a timer whose
 * callback redraws the countdown label, and decodes the code images and localized text. On each
 * tick the callback shows the displayed count, re-syncs it with wall-clock time measured from
 * _timeCall when it has drifted, and decrements it. At zero it stops the timer, hides the
 * countdown and redeem views and sets IsExpire. The timer runs for either expiry type; the type
 * only decides whether the countdown is shown.
 */
using System;

using BrasaRex.Services;
using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;

using BrasaRex.Resources;

namespace BrasaRex.ViewModels.Prime.RedemptionFlow
{
    public class RedeemHistoryPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Cancelled by the callback at expiry or on any callback error; nothing else here stops
        /// it.
        /// </summary>
        private Timer timer;
        /// <summary>
        /// Set in the constructor; each tick measures elapsed real time from it.
        /// </summary>
        private DateTime? _timeCall;
        /// <summary>
        /// Seconds currently displayed; reduced by one per tick and corrected toward
        /// tempSecondsReal.
        /// </summary>
        private double tempSeconds { get; set; }
        /// <summary>
        /// Wall-clock seconds remaining, recomputed on each tick that has not passed expiry.
        /// </summary>
        private double tempSecondsReal { get; set; }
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

        public Boolean _displayCoundownTime;
        public Boolean DisplayCoundownTime
        {
            get => this._displayCoundownTime;
            set
            {
                this._displayCoundownTime = value;
                this.OnPropertyChanged("DisplayCoundownTime");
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
        
        /// <summary>
        /// Replaced in the constructor by the seconds from now to CouponExpireDate; a coupon that
        /// has already expired makes this negative, so the first tick expires it.
        /// </summary>
        private double _timedefault = 5 * 60;

        public RedeemHistoryPageViewModel(ConfirmDetail historyDetail) : base()
        {
            try
            {
                this.ConfirmDetail = historyDetail;
                this.IsDisplayRedeem = true;
                // A null CouponExpireDate throws here; the catch leaves only ConfirmDetail and
                // IsDisplayRedeem set and starts no timer.
                this._timedefault = (historyDetail.CouponExpireDate.Value - DateTime.Now).TotalSeconds;
                this.TimeCallBackBindData();
                if (historyDetail.CouponExpireType == CouponExpireType.TIME_COUNTER)
                {
                    this.DisplayCoundownTime = true;
                    this.IsExpire = false;
                }

                // For EXPIRE_DATE the countdown is hidden but keeps running, so IsDisplayRedeem
                // and IsExpire still change when it reaches zero.
                if (historyDetail.CouponExpireType == CouponExpireType.EXPIRE_DATE)
                {
                    this.DisplayCoundownTime = false;
                }

                this._timeCall = DateTime.Now;

                // Images are decoded only when a string is present; otherwise the byte arrays stay
                // null. Malformed Base64 throws, and the catch then skips the remaining text
                // fields.
                if (!String.IsNullOrEmpty(historyDetail.QrCodeBase64String))
                {
                    this.QRCodeByte = Convert.FromBase64String(historyDetail.QrCodeBase64String);
                }

                if(!String.IsNullOrEmpty(historyDetail.BarCodeBase64String))
                {
                    this.BarCodeByte = Convert.FromBase64String(historyDetail.BarCodeBase64String);
                }

                if (PrinoMex.Current.Language == "en")
                {
                    this.PrivilegeName = historyDetail.PrivilegeNameEN;
                    this.RedeemExpire = historyDetail.CouponExpireDate.Value.ToDateTimeStringFormat(false , false , 0);
                    this.RedeemDate = String.Format(PrimeResources.regular_redeem_date , historyDetail.RedeemDate.Value.ToDateTimeStringFormat(false, false, 0));
                }
                else
                {
                    this.PrivilegeName = historyDetail.PrivilegeNameTH;
                    // Thai times get the " น." suffix, including after the formatted redeem date.
                    this.RedeemExpire = historyDetail.CouponExpireDate.Value.ToDateTimeStringFormat(false, false, 0) + " น.";
                    this.RedeemDate = String.Format(PrimeResources.regular_redeem_date, historyDetail.RedeemDate.Value.ToDateTimeStringFormat(false, false, 0)) + " น.";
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
                // The label shows hours, minutes and seconds without days, so 90000 s (25 h) reads
                // 01 : 00 : 00. Fractions are dropped, so 299.6 s reads 00 : 04 : 59.
                var timeDefault = TimeSpan.FromSeconds(this.tempSeconds);
                this.TimeCountDown = String.Format("{0} {1:D2} : {2:D2} : {3:D2}", PrimeResources.redeem_countdown, timeDefault.Hours, timeDefault.Minutes, timeDefault.Seconds);
                // The expiry check uses the value shown on this tick, so a count of 0 is displayed
                // as the views switch.
                if (timeDefault.TotalSeconds <= 0)
                {
                    this.timer.Cancel();
                    this.DisplayCoundownTime = false;
                    this.IsDisplayRedeem = false;
                    this.IsExpire = true;
                }
                else
                {
                    var now = DateTime.Now - this._timeCall.Value;
                    // Past the real expiry, the count is forced to 1, so the decrement below makes
                    // the next tick reach zero.
                    if (now.TotalSeconds > this._timedefault)
                    {
                        this.tempSeconds = 1;
                    }
                    else
                    {
                        this.tempSecondsReal = this._timedefault - now.TotalSeconds;
                        // Only a shown count at least 3 s above the real one is corrected. With
                        // _timedefault 300 and 14 s elapsed, a shown 290 against a real 286 snaps
                        // to 286 and then drops to 285. A shown count below the real one is left
                        // alone.
                        if ((this.tempSeconds - this.tempSecondsReal) >= 3)
                        {
                            this.tempSeconds = this.tempSecondsReal;
                        }
                    }
                }
                // Also runs after the expiry branch; the count then goes below zero, but the timer
                // has already been cancelled.
                --this.tempSeconds;
            }
            catch (Exception ex)
            {
                // Any error stops the countdown for good, leaving the last label and flags in
                // place.
                this.timer.Cancel();
            }
        }

        public void TimeCallBackBindData()
        {
            Timer.TimerCallback timeCallBack = this.TimeLabelCallBack;
            // The callback is scheduled with timing arguments 1000 and 1000; each call removes one
            // second from the count.
            this.timer = new Timer(timeCallBack, null, 1000, 1000);
            // Set after the timer is created; the count starts at the full remaining seconds.
            this.tempSeconds = this._timedefault;
        }
    }
}
