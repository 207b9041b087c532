/*
 * Shows the sign-and-print step of a digital lending application and sets its title and
 * submit-button text by lending type. The constructor stores the type and selected model, fills
 * the texts, and binds the page to itself so the XAML reads the properties below. On each
 * appearance, a background task queues work on the main thread that turns the indicator on, awaits
 * content creation, rebinds and turns the indicator off. The submit handler covers the page with a
 * waiting sign while it runs the branch for the type.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Controllers;
using BrasaRex.Resources;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfApplicationSignPrintPage : ContentPage
    {
        #region vairbale
        private string _textTitle;
        private string _textBtnSubmit;
        private bool _isIndicatorRunning;

        /// <summary>
        /// Both are set once in the constructor; _type selects the branch in SetTitle and in
        /// BtnSubmit_Clicked.
        /// </summary>
        private readonly DigitalLendingType _type;
        private readonly DigitalLendingOfProductPage.DataDetailModel _selectModel;
        #endregion

        #region property binding
        public string TextTitle
        {
            get => _textTitle;
            set
            {
                _textTitle = value;
                // The name passed must match the property name exactly, or the bound view is not
                // refreshed.
                OnPropertyChanged("TextTitle");
            }
        }
        public string TextBtnSubmit
        {
            get => _textBtnSubmit;
            set
            {
                _textBtnSubmit = value;
                OnPropertyChanged("TextBtnSubmit");
            }
        }
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged("IsIndicatorRunning");
            }
        }
        #endregion

        public DigitalLendingOfApplicationSignPrintPage(DigitalLendingType type, DigitalLendingOfProductPage.DataDetailModel model)
        {
            try
            {
                // These are assigned before SetTitle, which reads _type to choose the texts.
                _type = type;
                _selectModel = model;

                InitializeComponent();
                #region initial
                NavigationPage.SetHasNavigationBar(this, false);

                SetTitle();

                // The page is its own binding source, and the texts are already set when the
                // bindings are first applied.
                this.BindingContext = this;
                #endregion
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the page is still created even if
                // setup stopped partway.
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so both UI changes are posted to the main thread and run
        /// in the order queued. The returned task is already complete and does not wait for the
        /// posted work.
        /// </summary>
        private Task Loading()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                IsIndicatorRunning = true;
            });

            Device.BeginInvokeOnMainThread(async () =>
            {
                await CreateContent();
                // Assigning the context again makes the bindings read the properties anew after
                // content creation.
                this.BindingContext = this;
                IsIndicatorRunning = false;
            });

            return Task.FromResult(true);
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // The task is not awaited, so a failure inside Loading is not caught by this try
                // block.
                Task.Run(Loading);
            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        private void SetTitle()
        {
            switch (_type)
            {
                case DigitalLendingType.Loan:
                    {
                        break;
                    }
                case DigitalLendingType.CreditCard:
                    {
                        TextTitle = DigitalLendingResources.title_register_creditcard_status_request_sign_print;
                        TextBtnSubmit = DigitalLendingResources.btn_register_creditcard_status_request_sign_print;
                        break;
                    }
                default: break;
            }
        }

        private Task CreateContent()
        {
            return Task.FromResult(true);
        }

        #region action
        public async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                #region action after tap button
                FullWaitingSign.ShowWaitingSign(this);

                switch (_type)
                {
                    case DigitalLendingType.Loan:
                        {
                            break;
                        }
                    case DigitalLendingType.CreditCard:
                        {
                            await DisplayAlert("", "TODO Back", "OK");
                            break;
                        }
                    default: break;
                }

                // This line runs only after the awaited branch finishes, so the sign stays up
                // while the alert is shown.
                FullWaitingSign.RemoveWaitingSign(this);
                #endregion
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
    }
}
