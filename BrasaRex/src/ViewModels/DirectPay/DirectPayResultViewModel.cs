/*
 * Presents a DirectPayResultParam as a result page and forwards each button press and the page's
 * disappearance back to it. InitializeAsync copies button titles and images from the param. Each
 * action then calls the matching On method on the param, so the code that built the param decides
 * what each button does. Every action dereferences Param, so navigation must pass a
 * DirectPayResultParam before any button is used.
 */
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayResultViewModel : ViewModelBase
    {
        private DirectPayResultParam _param;

        public DirectPayResultParam Param
        {
            get
            {
                return this._param;
            }

            set
            {
                this._param = value;
                OnPropertyChanged(nameof(this.Param));
            }
        }

        private ImageSource _resultImage;
        
        public ImageSource ResultImage
        {
            get
            {
                return this._resultImage;
            }

            set
            {
                this._resultImage = value;
                OnPropertyChanged(nameof(this.ResultImage));
            }
        }
        
        private string _merchantImagePath;
        
        public string MerchantImagePath
        {
            get
            {
                return this._merchantImagePath;
            }

            set
            {
                this._merchantImagePath = value;
                OnPropertyChanged(nameof(this.MerchantImagePath));
            }
        }

        public DirectPayResultViewModel() : base(null)
        {
            PreviousButtonTitle = BrasaRex.Resources.MakeAPayResources.DirectPay_Back_Button;
        }

        public override Task InitializeAsync(object navigationData)
        {
            // Any other navigation data leaves Param null and the titles at their defaults.
            if (navigationData is DirectPayResultParam param)
            {
                Param = param;
                NextButtonTitle = param.ButtonTitle;
                BackTitle = param.BackButtonTitle;
                // ResultImage holds an embedded resource name, so it is loaded with FromResource;
                // MerchantImagePath is passed on as a string.
                ResultImage = ImageSource.FromResource(param.ResultImage);
                MerchantImagePath = param.MerchantImagePath;
            }
            return base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Does not call the base, so back leaves the page in place; only the param's
        /// BackButtonClicked subscribers react.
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
            // Runs after the base handler, so subscribers see the page already disappearing.
            Param.OnDisappear();
        }
    }
}
