/*
 * Shows the outcome of adding, deleting or editing a linked account by picking an icon, a title
 * and a detail message from resource strings. The choice depends on the operation, its success
 * flag and the account type. The constructors store the operation state and call InitialForms to
 * fill the bound properties. They then make the page its own binding context and subscribe to
 * three messages named after the states. On success InitialForms also broadcasts two messages to
 * other screens. Done and the hardware back button both end in OnBackButtonPressed, which sends
 * the state-named message that removes this page or, in the robo flow, fetches customer data and
 * pushes the next page.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Robo;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BrasaRex.Views.Loan.LoanManageAccount
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultPage : ContentPage
    {
        /// <summary>
        /// Backing field for the result icon. It is set only through Image_Icon_Process, so every
        /// change is announced to bindings.
        /// </summary>
        private ImageSource _Image_Icon_Process;
        /// <summary>
        /// Result icon bound by the XAML. Unlike the plain auto-properties below, its setter raises
        /// PropertyChanged, so the view would still update if it were assigned after BindingContext
        /// is set.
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
                OnPropertyChanged(nameof(Image_Icon_Process));
            }
        }

        /// <summary>
        /// Icon loaded from an embedded resource by its manifest name. Each read builds a new
        /// ImageSource; no instance is cached.
        /// </summary>
        public ImageSource Image_Icon_Save
        {
            get {
                return ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_capture.png");
            }
        }
        /// <summary>
        /// Title and detail text are auto-properties with no change notification. The view shows
        /// only what they hold when BindingContext is assigned, so both parameterised constructors
        /// run InitialForms before that assignment.
        /// </summary>
        public string ResultTitle { get; set; }
        public string ResultMessage { get; set; }
        public string Data_Username { get; set; }
        public string Data_ReferenceNo { get; set; }
        public bool IsFlowAppform { get; set; }

        /// <summary>
        /// Icon used when the operation succeeded. InitialForms copies it into Image_Icon_Process
        /// when the success flag is true.
        /// </summary>
        private ImageSource Icon_Success
        {
            get
            {
                return ImageSource.FromResource("BrasaRex.Images.UserProfile.icon_oval.png");
            }
        }

        /// <summary>
        /// Icon used when the operation failed. InitialForms chooses it whenever the success flag
        /// is false, whatever the operation.
        /// </summary>
        private ImageSource Icon_Failed
        {
            get
            {
                return ImageSource.FromResource("BrasaRex.Images.UserProfile.display_BigFialed.png");
            }
        }

        /// <summary>
        /// Selects the back behaviour in OnBackButtonPressed. Only the four-argument constructor
        /// assigns it, so pages built any other way take the state-message path.
        /// </summary>
        private bool IsRobo
        {
            set; get;
        }
        /// <summary>
        /// The operation this page reports on. OnBackButtonPressed uses it to pick which
        /// state-named message to send. The parameterless constructor leaves it at the enum's
        /// default value.
        /// </summary>
        private LOAN_MANAGE_ACCOUNT_STATE currentLoanManagementState;
        /// <summary>
        /// Builds the page with no result data. InitialForms is not called, so the icon and texts
        /// stay null and no message subscriptions are made.
        /// </summary>
        public ResultPage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
        }

        /// <summary>
        /// Builds the page from a result alone. result must not be null, because its Result flag is
        /// read at once. No account is passed, so InitialForms picks only the icon and leaves the
        /// title and message null for every state.
        /// </summary>
        public ResultPage(DTO.ResultEntity result, LOAN_MANAGE_ACCOUNT_STATE manageAccountState)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            currentLoanManagementState = manageAccountState;
            // Runs before InitializeComponent. It only sets properties and sends messages, and the
            // XAML reads the values once BindingContext is set below.
            InitialForms(result.Result, result, null, manageAccountState);
            InitializeComponent();
                
            // Assigned after the properties are filled, so the title and message, which do not
            // notify, are read with their final values.
            BindingContext = this;

            // Each subscription listens for the message named after one state, which
            // OnBackButtonPressed sends. The callback ignores the sender, so every ResultPage
            // subscribed under that name reacts, not just the page that sent it. Each one removes
            // itself from the navigation stack and drops that one subscription.
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
            });
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString(), (sender) =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString());
            });
            MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString(), (sender) =>
            {
                Navigation.RemovePage(this);
                MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString());
            });
        }

        /// <summary>
        /// Main constructor. It takes the result, the account it concerns, the operation and
        /// whether the page belongs to the robo flow. InitializeComponent runs first here, and
        /// BindingContext is set last, so the bound values are complete when the view reads them.
        /// </summary>
        public ResultPage(DTO.ResultEntity result, DTO.AccountEntity account, LOAN_MANAGE_ACCOUNT_STATE manageAccountState, bool isrobo = false)
        {
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                // Must be set before any back press, because OnBackButtonPressed branches on it.
                IsRobo = isrobo;
                currentLoanManagementState = manageAccountState;
                // With a non-null account this fills the title and message by account type. On
                // success it also broadcasts the refresh messages before the page is shown.
                InitialForms(result.Result, result, account, manageAccountState);
                BindingContext = this;
                // Same three state-named subscriptions as the two-argument constructor. Whichever
                // one fires removes the page when OnBackButtonPressed sends the matching name.
                MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString(), (sender) =>
                   {
                    Navigation.RemovePage(this);
                       MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
                   });
                MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString(), (sender) =>
                   {
                       Navigation.RemovePage(this);
                       MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString());
                   });
                MessagingCenter.Subscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString(), (sender) =>
                    {
                        Navigation.RemovePage(this);
                        MessagingCenter.Unsubscribe<ResultPage>(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString());
                    });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fills the icon, title and message for one operation and, on success, notifies other
        /// screens. isSuccess is result.Result passed separately, and result supplies ErrorMessage
        /// for the failure detail. Texts are set only when account is not null. Example:
        /// ADD_ACCOUNT with isSuccess false, AccType Fixed and ErrorMessage "Timeout" gives the
        /// failed icon, the title add_unsuccess_fixed and the message "Timeout".
        /// </summary>
        private void InitialForms(bool isSuccess, DTO.ResultEntity result, DTO.AccountEntity account, LOAN_MANAGE_ACCOUNT_STATE manageAccountState)
        {
            // There is no default case. Any other state leaves the icon, title and message unset,
            // but the success broadcast below still runs.
            switch (manageAccountState)
            {
                case LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT:

                    // The icon depends only on the success flag. Each case repeats the same
                    // choice.
                    if (isSuccess == true)
                    {
                        Image_Icon_Process = Icon_Success;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                    }
                    // The helpers read account.AccType, so they are called only with a non-null
                    // account. With a null account the title and message stay null.
                    if (account != null)
                    {
                        ResultTitle = GetAddSuccessHeadMessage(account, isSuccess);
                        ResultMessage = GetAddSuccessDetailMessage(account, isSuccess, result.ErrorMessage);
                    }
                    break;
                case LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT:
                    if (isSuccess == true)
                    {
                        Image_Icon_Process = Icon_Success;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                    }
                    // Insurance accounts are checked first and get fixed insurance texts whatever
                    // their AccType. The remove helpers are reached only for other accounts.
                    if (account != null && account.IsInsurance == true)
                    {
                        if (isSuccess)
                        {
                            ResultTitle = BrasaRex.Resources.InsuranceResources.Remove_Success_Insurance_header;
                            ResultMessage = BrasaRex.Resources.InsuranceResources.Remove_Success_Insurance_detail;
                        }
                        else
                        {
                            // A failed insurance removal shows the fixed failure texts.
                            // result.ErrorMessage is not used on this path.
                            ResultTitle = BrasaRex.Resources.InsuranceResources.Remove_UnSuccess_Insurance_header;
                            ResultMessage = BrasaRex.Resources.InsuranceResources.Remove_UnSuccess_Insurance_detail;
                        }
                    }
                    else if (account != null)
                    {
                        ResultTitle = GetRemoveSuccessHeadMessage(account, isSuccess);
                        ResultMessage = GetRemoveSuccessDetailMessage(account, isSuccess, result.ErrorMessage);
                    }
                    break;
                case LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT:
                    if (isSuccess == true)
                    {
                        Image_Icon_Process = Icon_Success;
                    }
                    else
                    {
                        Image_Icon_Process = Icon_Failed;
                    }
                    if (account != null)
                    {
                        ResultTitle = GetEditSuccessHeadMessage(account, isSuccess);
                        ResultMessage = GetEditSuccessDetailMessage(account, isSuccess, result.ErrorMessage);
                    }
                    break;
            }
            // Runs for every state once the switch is done, including when no texts were set.
            if (isSuccess)
            {
                // Sent with this page typed as object, so only subscribers registered for object
                // under this name receive it.
                MessagingCenter.Send<object>(this, "overview_invalidate");
                var res = new DTO.ResultEntity() { Result = true };
                // Subscribers to ManageAccountMenu receive this new ResultEntity as the sender.
                // Only its Result flag is set; no other field of the original result is carried
                // over.
                MessagingCenter.Send<DTO.ResultEntity>(res, "ManageAccountMenu");
            }
        }
        /// <summary>
        /// Handler for the Done button. It reuses the back-button logic, so both ways of leaving
        /// the page behave the same.
        /// </summary>
        public void OnDoneClicked(object sender, EventArgs e)
        {
            OnBackButtonPressed();
        }
        /// <summary>
        /// Returning true stops the platform's default back navigation. The page leaves the stack
        /// through the state message that its own subscription handles or, in the robo flow, when
        /// the next page is pushed on top of it.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // In the robo flow the app moves forward to an SMAGraphRecommed page built from fresh
            // customer data instead of closing this page. No state message is sent here, so this
            // page stays in the stack.
            if (IsRobo==true)
            {
                 // The task is not awaited. The method returns true at once while the fetch runs
                 // in the background.
                 Task.Run(async () =>
                      {
                          try
                          {
                             // The waiting sign is shown and removed from this background task. If
                             // GetCustomerData throws, the catch removes the sign and tells the
                             // user.
                             FullWaitingSign.ShowWaitingSign(this);
                              // Network call on the background thread. Its response goes unchanged
                              // to the SMAGraphRecommed constructor.
                              var response = await PrinoMex.Current.Connection.GetCustomerData();
                              // Page navigation touches the UI, so the push is marshalled to the
                              // main thread.
                              Device.BeginInvokeOnMainThread(async () =>
                              {
                                  await NavigationUtils.PushPageWithoutTabBar(this, new SMAGraphRecommed(response));
                              });
                              // Runs as soon as the push is queued, not after it completes,
                              // because BeginInvokeOnMainThread returns without waiting.
                              FullWaitingSign.RemoveWaitingSign(this);
                          }
                          catch (Exception ex)
                          {
                              // On failure, removing the sign and showing the error dialog both
                              // run on the main thread, in that order.
                              Device.BeginInvokeOnMainThread(async () =>
                              {
                                  FullWaitingSign.RemoveWaitingSign(this);
                                  await ErrorUtils.ShowErrorDialog(this, ex);
                              });
                          }

                      });

            }
            else
            {
                // Sends the message named after the current operation. The subscriptions made in
                // the constructor receive it and remove the page. For a state outside these three
                // nothing is sent and the page stays.
                switch (currentLoanManagementState)
                {
                    case LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT:
                        MessagingCenter.Send(this, LOAN_MANAGE_ACCOUNT_STATE.ADD_ACCOUNT.ToString());
                        break;
                    case LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT:
                        MessagingCenter.Send(this, LOAN_MANAGE_ACCOUNT_STATE.DELETE_ACCOUNT.ToString());
                        break;
                    case LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT:
                        MessagingCenter.Send(this, LOAN_MANAGE_ACCOUNT_STATE.EDIT_ACCOUNT.ToString());
                        break;
                }
            }

            // Returned in both branches, so the default back handling never runs for this page.
            return true;
        }

        /// <summary>
        /// Maps the account type and success flag to the title for an add. Saving, eSaving and
        /// DSaving share one text. EWallet and InsuranceInfo use texts from their own resource
        /// classes. Example: AccType CreditCard gives add_success_creditcard when isSuccess is true
        /// and add_unsuccess_creditcard when it is false.
        /// </summary>
        private static string GetAddSuccessHeadMessage(DTO.AccountEntity account, bool isSuccess)
        {
            if (isSuccess)
            {
                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.add_success_saving;       
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.add_success_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.add_success_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.add_success_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.add_success_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.add_success_creditcard;
                    case DTO.AccountType.PersonalLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Add_Success_Header;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_kpc;
                    case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.add_success_smilecashline;
                    case DTO.AccountType.InsuranceInfo:
                        return BrasaRex.Resources.InsuranceResources.Manualadd_Confirm_Success_Header;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.add_success_prepaid_card;
                    // Any other AccountType value yields null, so the bound title is null.
                    default:
                        return null;
                }
            }
            // Reached only when isSuccess is false. It mirrors the success table with the
            // unsuccess texts, including the shared saving text.
            switch (account.AccType)
            {
                case DTO.AccountType.Saving:
                case DTO.AccountType.eSaving:
                case DTO.AccountType.DSaving:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_saving;
                case DTO.AccountType.Current:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_current;
                case DTO.AccountType.Fixed:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_fixed;
                case DTO.AccountType.MutualFund:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_mutualfund;
                case DTO.AccountType.Securities:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_securities;
                case DTO.AccountType.CreditCard:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_creditcard;
                case DTO.AccountType.PersonalLoan:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_personalloan;
                case DTO.AccountType.HomeLoan:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_homeloan;
                case DTO.AccountType.AutoLoan:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_autoloan;
                case DTO.AccountType.EWallet:
                    return BrasaRex.Resources.EWalletResource.EWallet_Add_Unsuccess_Header;
                case DTO.AccountType.iFinLoan:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_ifin;
                case DTO.AccountType.KPCLoan:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_kpc;
                case DTO.AccountType.SmileCashLine2:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_smilecashline;
                case DTO.AccountType.InsuranceInfo:
                    return BrasaRex.Resources.InsuranceResources.Manualadd_Confirm_Unsuccess_Header;
                case DTO.AccountType.PrepaidCard:
                    return BrasaRex.Resources.NewLoanResources.add_unsuccess_prepaid_card;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Detail text for an add. Only success is looked up by account type. On failure the
        /// caller's ErrorMessange is returned as given, so the detail shows the result's error text
        /// for every type.
        /// </summary>
        private static string GetAddSuccessDetailMessage(DTO.AccountEntity account, bool isSuccess, string ErrorMessange)
        {
            if (isSuccess)
            {
                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_saving;
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_creditcard;
                    case DTO.AccountType.PersonalLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Add_Success_Detail;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_kpc;
                    case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_smilecashline;
                    case DTO.AccountType.InsuranceInfo:
                        return BrasaRex.Resources.InsuranceResources.Manualadd_Confirm_Success_Detail;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.add_success_detail_prepaid_card;
                    default:
                        return null;
                }
            }
            return ErrorMessange;
        }

        /// <summary>
        /// Title for an edit. The layout matches the add lookup, but SmileCashLine2 shares the
        /// personal loan texts and InsuranceInfo is not listed. Editing an insurance-type account
        /// therefore gives a null title in both outcomes.
        /// </summary>
        private static string GetEditSuccessHeadMessage(DTO.AccountEntity account, bool isSuccess)
        {
            if (isSuccess)
            {
                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.edit_success_saving;
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.edit_success_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.edit_success_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.edit_success_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.edit_success_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.edit_success_creditcard;
                    case DTO.AccountType.PersonalLoan:
                     case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.edit_success_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Edit_Success_Header;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_kpc;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.edit_success_prepaid_card;
                    default:
                        return null;
                }
            }
            switch (account.AccType)
            {
                case DTO.AccountType.Saving:
                case DTO.AccountType.eSaving:
                case DTO.AccountType.DSaving:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_saving;
                case DTO.AccountType.Current:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_current;
                case DTO.AccountType.Fixed:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_fixed;
                case DTO.AccountType.MutualFund:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_mutualfund;
                case DTO.AccountType.Securities:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_securities;
                case DTO.AccountType.CreditCard:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_creditcard;
                case DTO.AccountType.PersonalLoan:
                case DTO.AccountType.SmileCashLine2:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_personalloan;
                case DTO.AccountType.HomeLoan:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_homeloan;
                case DTO.AccountType.AutoLoan:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_autoloan;
                case DTO.AccountType.EWallet:
                    return BrasaRex.Resources.EWalletResource.EWallet_Edit_Unsuccess_Header;
                case DTO.AccountType.PrepaidCard:
                    return BrasaRex.Resources.NewLoanResources.edit_unsuccess_prepaid_card;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Detail text for an edit. Unlike the title lookup, SmileCashLine2 has its own success
        /// detail here. Failure returns ErrorMessage for every type, and on success InsuranceInfo
        /// or any other unlisted type gives null.
        /// </summary>
        private static string GetEditSuccessDetailMessage(DTO.AccountEntity account, bool isSuccess, string ErrorMessage)
        {
            if (isSuccess)
            {

                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_saving;
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_creditcard;
                    case DTO.AccountType.PersonalLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Edit_Success_Detail;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_kpc;
                    case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_smilecashline;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.edit_success_detail_prepaid_card;
                    default:
                        return null;
                }
            }
            return ErrorMessage;
        }

        /// <summary>
        /// Title for removing an account not flagged IsInsurance. InsuranceInfo is not listed, so
        /// that type gives null here in both outcomes. InitialForms handles flagged insurance
        /// accounts before this is called.
        /// </summary>
        private static string GetRemoveSuccessHeadMessage(DTO.AccountEntity account, bool isSuccess)
        {
            if (isSuccess)
            {
                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.remove_success_saving;
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.remove_success_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.remove_success_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.remove_success_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.remove_success_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.remove_success_creditcard;
                    case DTO.AccountType.PersonalLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Delete_Success_Header;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_kpc;
                    case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.remove_success_smilecashline;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.remove_success_prepaid_card;
                    default:
                        return null;
                }
            }
            // Failure table for removal. It lists the same types as the success table, and each
            // has its own unsuccess text.
            switch (account.AccType)
            {
                case DTO.AccountType.Saving:
                case DTO.AccountType.eSaving:
                case DTO.AccountType.DSaving:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_saving;
                case DTO.AccountType.Current:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_current;
                case DTO.AccountType.Fixed:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_fixed;
                case DTO.AccountType.MutualFund:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_mutualfund;
                case DTO.AccountType.Securities:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_securities;
                case DTO.AccountType.CreditCard:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_creditcard;
                case DTO.AccountType.PersonalLoan:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_personalloan;
                case DTO.AccountType.HomeLoan:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_homeloan;
                case DTO.AccountType.AutoLoan:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_autoloan;
                case DTO.AccountType.EWallet:
                    return BrasaRex.Resources.EWalletResource.EWallet_Delete_Unsuccess_Header;
                case DTO.AccountType.iFinLoan:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_ifin;
                case DTO.AccountType.KPCLoan:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_kpc;
                case DTO.AccountType.SmileCashLine2:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_smilecashline;
                case DTO.AccountType.PrepaidCard:
                    return BrasaRex.Resources.NewLoanResources.remove_unsuccess_prepaid_card;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Detail text for a removal: type-specific on success, and the caller's ErrorMessage on
        /// failure whatever the type. Example: AccType HomeLoan with isSuccess false and
        /// ErrorMessage "Not allowed" returns "Not allowed"; with isSuccess true it returns
        /// remove_success_detail_homeloan.
        /// </summary>
        private static string GetRemoveSuccessDetailMessage(DTO.AccountEntity account, bool isSuccess, string ErrorMessage)
        {
            if (isSuccess)
            {

                switch (account.AccType)
                {
                    case DTO.AccountType.Saving:
                    case DTO.AccountType.eSaving:
                    case DTO.AccountType.DSaving:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_saving;
                    case DTO.AccountType.Current:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_current;
                    case DTO.AccountType.Fixed:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_fixed;
                    case DTO.AccountType.MutualFund:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_mutualfund;
                    case DTO.AccountType.Securities:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_securities;
                    case DTO.AccountType.CreditCard:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_creditcard;
                    case DTO.AccountType.PersonalLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_personalloan;
                    case DTO.AccountType.HomeLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_homeloan;
                    case DTO.AccountType.AutoLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_autoloan;
                    case DTO.AccountType.EWallet:
                        return BrasaRex.Resources.EWalletResource.EWallet_Delete_Success_Detail;
                    case DTO.AccountType.iFinLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_ifin;
                    case DTO.AccountType.KPCLoan:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_kpc;
                    case DTO.AccountType.SmileCashLine2:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_smilecashline;
                    case DTO.AccountType.PrepaidCard:
                        return BrasaRex.Resources.NewLoanResources.remove_success_detail_prepaid_card;
                    default:
                        return null;
                }
            }
            return ErrorMessage;
        }
    }
}
