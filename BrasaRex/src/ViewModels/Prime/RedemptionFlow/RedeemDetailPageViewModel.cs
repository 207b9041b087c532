/*
 * Holds one privilege's detail for the redeem screen and sends the redemption, reservation and
 * cancellation calls for it. The constructor unwraps PrivilegeDetailData and copies the quota,
 * reservation and history values plus English or Thai text. It also caches the customer ID. Each
 * of the four action methods starts from a newly constructed response, replaces it with the
 * connection's result, and returns that default object unchanged if the call throws. Callers
 * therefore get no exception from them and must inspect the response to tell failure from success.
 */
using System;
using System.Threading.Tasks;

using BrasaRex.ViewModels.Base;
using BrasaRex.DTO.Prime;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.Prime.RedemptionFlow
{
    public class RedeemDetailPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Source record for every request below; set once in the constructor.
        /// </summary>
        private PrivilegeDetailEntity _privileData;
        /// <summary>
        /// Customer ID cached at construction; ConfirmReservation reads the connection's current
        /// value instead.
        /// </summary>
        private string _custID;

        private string _bannerImgPath;
        public string BannerImgPath
        {
            get => this._bannerImgPath;
            set
            {
                this._bannerImgPath = value;
                this.OnPropertyChanged("BannerImgPath");
            }
        }

        private string _privilegeName;
        public string PrivilegeName
        {
            get => this._privilegeName;
            set
            {
                this._privilegeName = value;
                this.OnPropertyChanged("PrivilegeName");
            }
        }

        private string _detail;
        public string Detail
        {
            get => this._detail;
            set
            {
                this._detail = value;
                this.OnPropertyChanged("Detail");
            }
        }

        private string _condition;
        public string Condition
        {
            get => this._condition;
            set
            {
                this._condition = value;
                this.OnPropertyChanged("Condition");
            }
        }

        private string _conditionName;
        public string ConditionName
        {
            get => this._conditionName;
            set
            {
                this._conditionName = value;
                this.OnPropertyChanged("ConditionName");
            }
        }

        private QuotaType _outQuota;
        public QuotaType OutQuota
        {
            get => this._outQuota;
            set
            {
                this._outQuota = value;
                this.OnPropertyChanged("OutQuota");
            }
        }

        private bool _reserved;
        public bool Reserved
        {
            get => this._reserved;
            set
            {
                this._reserved = value;
                this.OnPropertyChanged("Reserved");
            }
        }

        private int _histId;
        public int HistId
        {
            get => this._histId;
            set
            {
                this._histId = value;
                this.OnPropertyChanged("HistId");
            }
        }

        private double _setHeight;
        public double SetHeight
        {
            get => this._setHeight;
            set
            {
                this._setHeight = value;
                this.OnPropertyChanged("SetHeight");
            }
        }

        /// <summary>
        /// Coupon count sent with every request; nothing in this class changes it, so it stays 1.
        /// </summary>
        private int _coupon = 1;

        public RedeemDetailPageViewModel(PrivilegeDetail info) : base()
        {
            // info and PrivilegeDetailData must be non-null, or construction throws here or on the
            // next line.
            this._privileData = info.PrivilegeDetailData;

            this.OutQuota = this._privileData.OutQuota;
            // A missing history id becomes 0, and ConfirmRedeemReserve and CancelReserve send that
            // 0 as is.
            this.HistId = this._privileData.HistId.HasValue ? this._privileData.HistId.Value : 0;
            this.Reserved = this._privileData.Reserved;

            // Only exactly "en" selects the English fields; ConditionName reuses the privilege
            // name.
            if (PrinoMex.Current.Language == "en")
            {
                this.BannerImgPath = this._privileData.BannerImgPathEN;
                this.PrivilegeName = this._privileData.PrivilegeNameEN;
                this.Detail = this._privileData.DetailEN;
                this.ConditionName = this._privileData.PrivilegeNameEN;
                this.Condition = this._privileData.ConditionEN;
            }
            else
            {
                this.BannerImgPath = this._privileData.BannerImgPathTH;
                this.PrivilegeName = this._privileData.PrivilegeNameTH;
                this.Detail = this._privileData.DetailTH;
                this.ConditionName = this._privileData.PrivilegeNameTH;
                this.Condition = this._privileData.ConditionTH;
            }
            this._custID = PrinoMex.Current.Connection.CustomerID;  
            // Banner height is screen width × 0.5333…, so 375 gives 200.
            this.SetHeight = DeviceInfo.Current.ScreenWidth * 0.5333333333333333;
        }

        public async Task<ConfirmRedemptionResponse> ConfirmRedemption()
        {
            ConfirmRedemptionResponse response = new ConfirmRedemptionResponse();
            try
            {
                // The request combines the current citizen ID, the privilege's id, quota and
                // content types, the fixed coupon count and the cached customer ID.
                ConfirmRedemptionRequest request = new ConfirmRedemptionRequest()
                {
                    citizenID = PrinoMex.Current.CustomerProfile.CitizenID,
                    PrivilegeID = this._privileData.PrivilegeId,
                    Coupon = this._coupon,
                    QuotaType = this._privileData.QuotaType,
                    ContentType = this._privileData.ContentType,
                    custID = this._custID
                };
                response = await PrinoMex.Current.Connection.ConfirmRedemption(request);
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        public async Task<ConfirmRedemptionResponse> ConfirmRedeemReserve()
        {
            ConfirmRedemptionResponse response = new ConfirmRedemptionResponse();
            try
            {
                // Redeems an existing reservation by its history id; with HistId 0 the call is
                // still made.
                response = await PrinoMex.Current.Connection.ConfirmRedeemReserve(this.HistId, this._custID);
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        public async Task<ConfirmReservationResponse> ConfirmReservation()
        {
            ConfirmReservationResponse response = new ConfirmReservationResponse();
            try
            {
                ConfirmRedemptionRequest request = new ConfirmRedemptionRequest()
                {
                    citizenID = PrinoMex.Current.CustomerProfile.CitizenID,
                    PrivilegeID = this._privileData.PrivilegeId,
                    Coupon = this._coupon,
                    QuotaType = this._privileData.QuotaType,
                    ContentType = this._privileData.ContentType,
                    custID = PrinoMex.Current.Connection.CustomerID
                };
                response = await PrinoMex.Current.Connection.ConfirmReservation(request);
            }
            catch (Exception ex)
            {
            }
            return response;
        }

        public async Task<PrivilegeDetail> CancelReserve()
        {
            // Cancellation returns a refreshed PrivilegeDetail; on failure this empty one is
            // returned instead.
            PrivilegeDetail response = new PrivilegeDetail();
            try
            {
                // Arguments go in this order: coupon count, customer ID, history id, privilege id.
                response = await PrinoMex.Current.Connection.CancelReserve(this._coupon , this._custID , this.HistId , this._privileData.PrivilegeId);
            }
            catch (Exception ex)
            {
            }
            return response;
        }
    }
}
