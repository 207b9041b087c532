/*
 * Backs the make-a-pay unsuccessful page. It copies a MakeAPayUnsuccessParam's titles and image
 * into its own properties and forwards each button and the disappearing event to that param's On*
 * methods. Each override runs the base handling first, except back, which only notifies the param.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using BrasaRex;
using BrasaRex.ViewModels.Base;
using BrasaRex.Services;
using BrasaRex.Views.Login;
using BrasaRex.Views.InboxService;
using BrasaRex.Views.Common;
using BrasaRex.Views.Dashboard;
using BrasaRex.Views.MakeAPay;
using BrasaRex.ViewModels.Helper;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;

namespace BrasaRex.ViewModels.MakeAPay
{
    public class MakeAPayUnsuccessViewModel : ViewModelBase
    {
        #region Var
        private MakeAPayUnsuccessParam _param;
        public MakeAPayUnsuccessParam Param
        {
            get
            {
                return _param;
            }
            set
            {
                _param = value;
                OnPropertyChanged("Param");
            }
        }
        /// <summary>
        /// Copied once from the param in InitializeAsync, so later changes to
        /// Param.MerchantImagePath are not reflected here.
        /// </summary>
        private string _merchantImagePath;
        public string MerchantImagePath
        {
            get
            {
                return _merchantImagePath;
            }
            set
            {
                _merchantImagePath = value;
                OnPropertyChanged("MerchantImagePath");
            }
        }
        #endregion

        public MakeAPayUnsuccessViewModel() : base(null)
        {
        }
        /// <summary>
        /// The navigation data must be a MakeAPayUnsuccessParam, because the overrides below call
        /// Param without a null check. Next takes ButtonTitle and previous takes ButtonSecondTitle.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            var param = navigationData as MakeAPayUnsuccessParam;
            if (param != null)
            {
                Param = param;
                NextButtonTitle = param.ButtonTitle;
                PreviousButtonTitle = param.ButtonSecondTitle;
                BackTitle = param.BackButtonTitle;
                MerchantImagePath = param.MerchantImagePath;
            }
            return base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// Skips the base back handling and returns a completed task holding true, leaving what
        /// back does to the BackButtonClicked handler.
        /// </summary>
        public override Task BackToPreviousExecute()
        {
            Param.OnBackClicked();
            return Task.FromResult(true);
        }
        public override void PreviousExecute()
        {
            base.PreviousExecute();
            Param.OnCancelClicked();
        }
        public override void NextExecute()
        {
            base.NextExecute();
            Param.OnSubmitClicked();
        }
        public override void DisappearingExecute()
        {
            base.DisappearingExecute();
            Param.OnDisappear();
        }

    }
}
