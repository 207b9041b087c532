/*
 * Shows the outcome of registering a mobile number, a citizen ID or both against an account. The
 * constructor sorts the result entity into one of four success cases, using the two result flags
 * and whether one or two IDs were requested. On first appearance, OnAppearing fills
 * DetailStackLayout with detail rows, then calls SuccessAction to set the bound image and title.
 * The Done button sends a message that the page itself subscribes to, and the subscription's
 * handler leaves the page.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RegisterPromptPay
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage
    {
        /// <summary>
        /// The four outcomes that SuccessAction turns into a status image and title; the
        /// constructor picks one, and OnAppearing overrides it with NoneSuccess when the result
        /// reports an error.
        /// </summary>
        public enum SuccessType
        {
            AllSuccess = 0,
            MobileSuccess = 1,
            CitizenSucces = 2,
            NoneSuccess = 3
        };

        private string _resultTitle;
        /// <summary>
        /// Raises OnPropertyChanged so the XAML binding picks up the value that SuccessAction
        /// assigns after the page is already built.
        /// </summary>
        public string ResultTitle
        {
            get
            {
                return _resultTitle;
            }
            set
            {
                _resultTitle = value;
                OnPropertyChanged(nameof(ResultTitle));
            }
        }

        private ImageSource _statusImageSource;
        /// <summary>
        /// Bound to the large status icon; like ResultTitle, it is only assigned from
        /// SuccessAction.
        /// </summary>
        public ImageSource StatusImageSource
        {
            get
            {
                return _statusImageSource;
            }
            set
            {
                _statusImageSource = value;
                OnPropertyChanged(nameof(StatusImageSource));
            }
        }

        /// <summary>
        /// Embedded-resource images: the check is for full success, including the only requested ID
        /// succeeding; the second is for one of two IDs succeeding; the third is for no success.
        /// </summary>
        private ImageSource _fullSuccessImageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigCheck.png");
        private ImageSource _someSuccessImageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigTIDDis.png");
        private ImageSource _noneSuccseeImageSource = ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");

        /// <summary>
        /// Localized texts are read once, when the page is constructed; one per SuccessType.
        /// </summary>
        private string _fullSuccessText = RegisterPromptPayResources.regpp_register_successful;
        private string _mobileSuccessText = RegisterPromptPayResources.regpp_register_mobile_success;
        private string _citizenidSuccessText = RegisterPromptPayResources.regpp_register_citizen_id_success;
        private string _noneSuccessText = RegisterPromptPayResources.regpp_register_unsuccessful;

        private SuccessType _successCase;

        /// <summary>
        /// True when only one ID was requested, which changes how a single success is classified
        /// and which image SuccessAction shows.
        /// </summary>
        private bool _isOne;
        /// <summary>
        /// Which IDs the user asked to register; OnAppearing shows a row only for a requested ID.
        /// </summary>
        private bool _isMobileCheck;
        private bool _isCitizenCheck;

        /// <summary>
        /// Keeps OnAppearing from adding the detail rows again each time the page reappears.
        /// </summary>
        private bool _IsLoaded;

        private RegisterAnyIDResultEntity _registerAnyIDResult;

        public ResultPage(RegisterAnyIDResultEntity param, bool isOne, bool isMobile, bool isCitizen)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            _registerAnyIDResult = param;

            _isOne = isOne;
            _isMobileCheck = isMobile;
            _isCitizenCheck = isCitizen;

            // Single-ID request: the mobile flag wins if both are set. Example: MobileResult false
            // and CitizenResult true gives CitizenSucces.
            if (_isOne)
            {
                if (_registerAnyIDResult.MobileResult)
                {
                    _successCase = SuccessType.MobileSuccess;
                }
                else if (_registerAnyIDResult.CitizenResult)
                {
                    _successCase = SuccessType.CitizenSucces;
                }
                else
                {
                    _successCase = SuccessType.NoneSuccess;
                }
            }
            else
            {
                // Two-ID request: both flags true gives AllSuccess, exactly one gives the matching
                // partial case, and neither gives NoneSuccess.
                if (_registerAnyIDResult.MobileResult && _registerAnyIDResult.CitizenResult)
                {
                    _successCase = SuccessType.AllSuccess;
                }
                else if (_registerAnyIDResult.MobileResult)
                {
                    _successCase = SuccessType.MobileSuccess;
                }
                else if (_registerAnyIDResult.CitizenResult)
                {
                    _successCase = SuccessType.CitizenSucces;
                }
                else
                {
                    _successCase = SuccessType.NoneSuccess;
                }
            }


            // The handler runs when OnDoneClicked sends this message. It pops this page and then
            // moves to the overview page.
            MessagingCenter.Subscribe<ResultPage>(this, "result-register-promptpay", (sender) =>
            {
                NavigationUtils.PopPage(this);
                NavigationUtils.GoToOverviewPage();
            });


            // The page binds to itself, so the XAML reads ResultTitle and StatusImageSource
            // directly.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (!_IsLoaded)
            {
                string firstName = PrinoMex.Current.CustomerFirstName;
                string lastName = PrinoMex.Current.CustomerLastName;

                // Detail rows are built only when the result has no error; otherwise the page
                // shows just the failure image and title.
                if (!_registerAnyIDResult.IsError())
                {
                    // The first row always shows the customer's full name and the masked account
                    // number; the negative top margin pulls it up under the header.
                    ResultRow detailResultRow1 = new ResultRow
                    {
                        Margin = new Thickness(60, -20, 20, 8),

                        HeaderText = RegisterPromptPayResources.regpp_account_no,
                        FirstDetail = firstName + " " + lastName,
                        SecondDetail = AccountUtils.GetTypeMaskAccount(_registerAnyIDResult.AccountRegister)
                    };
                    DetailStackLayout.Children.Add(detailResultRow1);


                    // A success row needs the mobile ID both requested and registered. If it was
                    // requested but not registered, a failure row with ErrorMessageMobile is
                    // shown. If it was not requested, no row appears.
                    if (_registerAnyIDResult.MobileResult && _isMobileCheck)
                    {
                        ResultRow detailResultRow2 = new ResultRow
                        {
                            HeaderText = RegisterPromptPayResources.regpp_mobile_no,
                            FirstDetail = AccountUtils.GetDisplayMobileNo(_registerAnyIDResult.AnyidMobile),
                            SecondDetail = RegisterPromptPayResources.regpp_reference + " " + _registerAnyIDResult.TranCodeMobile,
                            RegisterStatus = ShowRegisterStatus.ShowSuccessful
                        };
                        DetailStackLayout.Children.Add(detailResultRow2);
                    }
                    else
                    {
                        if (_isMobileCheck)
                        {
                            ResultRow detailResultRow2 = new ResultRow
                            {
                                HeaderText = RegisterPromptPayResources.regpp_mobile_no,
                                FirstDetail = AccountUtils.GetDisplayMobileNo(_registerAnyIDResult.AnyidMobile),
                                SecondDetail = RegisterPromptPayResources.regpp_reference + " " + _registerAnyIDResult.TranCodeMobile,
                                RegisterStatus = ShowRegisterStatus.ShowUnsuccessful,
                                ErrorCode = _registerAnyIDResult.ErrorMessageMobile,
                            };
                            DetailStackLayout.Children.Add(detailResultRow2);
                        }
                    }


                    // Same rule for the citizen ID: success row, failure row with
                    // ErrorMessageCitizen, or no row if the citizen ID was not requested.
                    if (_registerAnyIDResult.CitizenResult && _isCitizenCheck)
                    {
                        ResultRow detailResultRow3 = new ResultRow
                        {
                            HeaderText = RegisterPromptPayResources.regpp_citizen_id,
                            FirstDetail = AccountUtils.GetDisplayCitizenID(_registerAnyIDResult.AnyidCitizen),
                            SecondDetail = RegisterPromptPayResources.regpp_reference + " " + _registerAnyIDResult.TranCodeCitizen,
                            RegisterStatus = ShowRegisterStatus.ShowSuccessful
                        };
                        DetailStackLayout.Children.Add(detailResultRow3);
                    }
                    else
                    {
                        if (_isCitizenCheck)
                        {
                            ResultRow detailResultRow3 = new ResultRow
                            {
                                HeaderText = RegisterPromptPayResources.regpp_citizen_id,
                                FirstDetail = AccountUtils.GetDisplayCitizenID(_registerAnyIDResult.AnyidCitizen),
                                SecondDetail = RegisterPromptPayResources.regpp_reference + " " + _registerAnyIDResult.TranCodeCitizen,
                                RegisterStatus = ShowRegisterStatus.ShowUnsuccessful,
                                ErrorCode = _registerAnyIDResult.ErrorMessageCitizen,

                            };
                            DetailStackLayout.Children.Add(detailResultRow3);
                        }
                    }

                    // The last row always shows the transaction date.
                    ResultRow detailResultRow4 = new ResultRow
                    {
                        HeaderText = RegisterPromptPayResources.regpp_transaction_date,
                        FirstDetail = _registerAnyIDResult.Trandate.ToDateTimeStringFormat(true, false)
                    };
                    DetailStackLayout.Children.Add(detailResultRow4);
                }
                else
                {
                    // An error result overrides the constructor's classification.
                    _successCase = SuccessType.NoneSuccess;
                    SuccessAction();
                }



                // Applies the image and title for the final case, then marks the page as loaded.
                SuccessAction();
                _IsLoaded = true;
            }
        }


        void OnDoneClicked(object sender, EventArgs e)
        {
            // Broadcasts the message that the constructor's subscription handles, which does the
            // navigation away from this page.
            MessagingCenter.Send<ResultPage>(this, "result-register-promptpay");
        }

        /// <summary>
        /// Maps _successCase to StatusImageSource and ResultTitle. The partial cases show the
        /// full-success check when only one ID was requested, since everything requested succeeded.
        /// Example: two IDs requested and only the mobile one registered gives the partial image
        /// with the mobile-success text.
        /// </summary>
        void SuccessAction()
        {
            switch (_successCase)
            {
                case SuccessType.AllSuccess:
                    StatusImageSource = _fullSuccessImageSource;
                    ResultTitle = _fullSuccessText;
                    break;

                case SuccessType.MobileSuccess:

                    if(_isOne)
                    {
                        StatusImageSource = _fullSuccessImageSource;
                    }
                    else
                    {
                        StatusImageSource = _someSuccessImageSource;
                    }

                    ResultTitle = _mobileSuccessText;
                    break;

                case SuccessType.CitizenSucces:

                    if(_isOne)
                    {
                        StatusImageSource = _fullSuccessImageSource;
                    }
                    else
                    {
                        StatusImageSource = _someSuccessImageSource;
                    }

                    ResultTitle = _citizenidSuccessText;
                    break;

                case SuccessType.NoneSuccess:
                    StatusImageSource = _noneSuccseeImageSource;
                    ResultTitle = _noneSuccessText;
                    break;
            }
        }


        /// <summary>
        /// Returns the English error message when the app language is "en" and the Thai one
        /// otherwise; isMobile picks the mobile or the citizen message.
        /// </summary>
        private string GetErrorCode(RegisterAnyIDResultEntity result, bool isMobile)
        {
            if (isMobile)
            {
                if (PrinoMex.Current.Language == "en")
                {
                    return result.ErrorMessageMobileEN;
                }
                else
                {
                    return result.ErrorMessageMobileTH;
                }
            }
            else
            {
                if (PrinoMex.Current.Language == "en")
                {
                    return result.ErrorMessageCitizenEN;
                }
                else
                {
                    return result.ErrorMessageCitizenTH;
                }
            }
        }
    }
}
