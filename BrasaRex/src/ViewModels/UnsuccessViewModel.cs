/*
 * Forwards the buttons and lifecycle events of a failure screen to callbacks on the UnsuccessParam
 * it receives at navigation. Each override lets the base class act first and then calls the
 * matching Param callback; only Back skips the base. The handlers depend on InitializeAsync having
 * received an UnsuccessParam.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Services.Network.NHTTP;
using BrasaRex.Models.DTO;
using BrasaRex.ViewModels.Parameters;
using BrasaRex.Views;
using BrasaRex.Views.TermandConditions;
using Xamarin.Forms;
using BrasaRex.Views.Transfer;
using BrasaRex.Services;
using BrasaRex.Views.Savings;
using BrasaRex.Services.CardlessService;
using Newtonsoft.Json;
using BrasaRex.Services.Network.CtsApi;
using BrasaRex.SAL;
using Xamarin.Essentials;
using BrasaRex.Views.ScanQR;
using BrasaRex.Views.Register;
using BrasaRex.Views.Finance;
using BrasaRex.Views.Common;
using BrasaRex.Contracts;
using BrasaRex.DTO.UserProfile;
using BrasaRex.Services.Strings;
using BrasaRex.ViewModels.UserProfile;
using BrasaRex.ViewModels.Base;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using BrasaRex.Properties;
using BrasaRex.Views.CustomControls;
using BrasaRex.Views.Login;
using BrasaRex.Views.UserProfile;
using BrasaRex.Views.UserProfile.RequestTemp;

namespace BrasaRex.ViewModels {
    public class UnsuccessViewModel : ViewModelBase {
        public UnsuccessParam Param {
            get {
                return _param;
            }
            set {
                _param = value;
                // Raises the change through the expression-based helper, so bindings to Param
                // refresh whenever it is assigned.
                RaisePropertyChanged(() => Param);
            }
        }

        public UnsuccessViewModel() { }

        private UnsuccessParam _param;

        public override Task InitializeAsync(object navigationData) {
            if (navigationData is UnsuccessParam unsuccessParam) {
                Param = unsuccessParam;

                // ButtonTitle labels Next, ButtonSecondTitle labels Previous and BackButtonTitle
                // labels Back; the base InitializeAsync still runs for any navigationData.
                NextButtonTitle = unsuccessParam.ButtonTitle;
                PreviousButtonTitle = unsuccessParam.ButtonSecondTitle;
                BackTitle = unsuccessParam.BackButtonTitle;
            }
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Leaves out the base call, so OnBackClicked takes the place of the default back handling;
        /// the returned task is already complete.
        /// </summary>
        public override Task BackToPreviousExecute() {
            Param.OnBackClicked();
            return Task.FromResult(true);
        }

        public override void PreviousExecute() {
            // Base handling runs before the cancel callback.
            base.PreviousExecute();
            Param.OnCancelClicked();
        }

        public override void NextExecute() {
            // Base handling runs before the submit callback.
            base.NextExecute();
            Param.OnSubmitClicked();
        }

        public override void DisappearingExecute() {
            // Base handling runs before the OnDisappear callback.
            base.DisappearingExecute();
            Param.OnDisappear();
        }
    }
}
