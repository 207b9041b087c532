/*
 * Shows the outcome of a digital lending email request as an icon, a title and an optional
 * message. The constructor reads the ResultEntity once and sets the bindable properties. It then
 * makes the page its own binding context so the XAML can read them. Done returns to the navigation
 * root, and the hardware back button is swallowed.
 */
using BrasaRex.DTO;
using BrasaRex.LIB;
using BrasaRex.Resources;
using BrasaRex.SAL;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingResultPage : ContentPage
    {
        #region Propertys
        private ImageSource _Image_Icon_Process;

        /// <summary>
        /// Each setter raises PropertyChanged with the property's name, so any bound XAML element
        /// refreshes when the value changes.
        /// </summary>
        public ImageSource Image_Icon_Process
        {
            get
            {
                return _Image_Icon_Process;
            }
            set
            {
                _Image_Icon_Process = value;
                OnPropertyChanged("Image_Icon_Process");
            }
        }

        private string _resultTitle;

        public string ResultTitle
        {
            get
            {
                return _resultTitle;
            }
            set
            {
                _resultTitle = value;
                OnPropertyChanged("ResultTitle");
            }
        }

        private string _resultMessage;

        public string ResultMessage
        {
            get
            {
                return _resultMessage;
            }
            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
            }
        }

        /// <summary>
        /// Creates a new resource ImageSource on every read.
        /// </summary>
        private ImageSource Icon_Success
        {
            get
            {
                return ImageSource.FromResource("BrasaRex.Images.Loan.display_big_check_success.png");
            }
        }

        private ImageSource Icon_Failed
        {
            get
            {
                return ImageSource.FromResource("BrasaRex.Images.Loan.display_big_check_fail.png");
            }
        }
        #endregion

        public DigitalLendingResultPage(ResultEntity result)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Success needs both no error and an ErrorCode of "0000" or "00" after Helper.Trim.
            // When there is no error but the code is, for example, "0001", the page still shows
            // failure with the returned ErrorMessage.
            if (!result.IsError())
            {
                if (Helper.Trim(result.ErrorCode).Equals("0000") || Helper.Trim(result.ErrorCode).Equals("00"))
                {
                    Image_Icon_Process = Icon_Success;
                    // On success ResultMessage is never set, so it stays null.
                    ResultTitle = DigitalLendingResources.digital_lending_send_email_successful;
                }
                else
                {
                    Image_Icon_Process = Icon_Failed;
                    ResultTitle = DigitalLendingResources.digital_lending_send_email_unsuccessful;
                    ResultMessage = result.ErrorMessage;
                }
            }
            else
            {
                Image_Icon_Process = Icon_Failed;
                ResultTitle = DigitalLendingResources.digital_lending_send_email_unsuccessful;
                ResultMessage = result.ErrorMessage;
            }

            // The page binds to itself, so the XAML bindings resolve against Image_Icon_Process,
            // ResultTitle and ResultMessage.
            BindingContext = this;
        }

        private void OnDoneClicked(object sender, EventArgs e)
        {
            // The pop is started but not awaited; this handler returns before navigation finishes.
            Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Returning true consumes the back button, so this page's own code leaves only through
        /// Done.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
