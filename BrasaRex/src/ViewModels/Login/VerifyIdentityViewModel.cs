/*
 * Runs a generic identity-verification page whose behaviour is supplied by a
 * VerifyIdentityParam<T>. InitializeAsync fills AccountInfo from the param, locks fields that
 * already have a value and styles the header. Next runs the param's ValidateData, then
 * CallServiceVerify, then HandleServiceVerifyResult, passing the service result of type T from the
 * second step to the third. Next is enabled only by the param's HasNoEmptyRequiredField check,
 * which is re-run whenever AccountInfo changes. MappingParamByVeirfyCallback lets an
 * IVerifyIdentityCallback<T> supply most of these events in one call.
 */
using Xamarin.Forms;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.ViewModels.AccountInfo;
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Login.Callback;
using BrasaRex.Views;
using BrasaRex.Views.Custom;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BrasaRex.ViewModels.Login
{
    public class VerifyIdentityParam<T>
    {
        public string CardNoPlaceHolder { get; set; }
        public string AccountNoPlaceHolder { get; set; }
        public string CitizenID { get; set; }
        public string DateOfBirthText { get; set; }
        public string AccountNo { get; set; }
        public string CardNo { get; set; }
        public string PostCode { get; set; }
        public bool IsShowLinkNoDebitCardInfo { get; set; }
        public bool IsUseBELNERIOCaption { get; set; }
        /// <summary>
        /// When true, the date of birth stays editable even if DateOfBirthText is prefilled.
        /// </summary>
        public bool IsForceEnableInputDateOfBirth { get; set; }

        public event Action<AccountInfoViewModel> ConfigureVisibility;
        public event Func<AccountInfoViewModel, Page, bool> HasNoEmptyRequiredField;
        public event Func<AccountInfoViewModel, Page, Task<bool>> ValidateData;
        public event Func<AccountInfoViewModel, Task<T>> CallServiceVerify;
        public event Func<T, Page, Task> HandleServiceVerifyResult;
        public event Func<Page, AccountInfoViewModel, Task> NoDebitCardInfoExecute;
        public event EventHandler PageAppearing;

        public void OnConfigureVisibility(AccountInfoViewModel accountInfo)
        {
            ConfigureVisibility?.Invoke(accountInfo);
        }
        public bool OnHasNoEmptyRequiredField(AccountInfoViewModel accountInfo, Page page)
        {
            // With no handler attached the check passes, so Next is enabled without any
            // required-field rule.
            return HasNoEmptyRequiredField == null || HasNoEmptyRequiredField(accountInfo, page) == true;
        }
        public Task<bool> OnValidateData(AccountInfoViewModel accountInfo, Page page)
        {
            // This and the pass-throughs below return null rather than a task when no handler is
            // attached.
            return ValidateData?.Invoke(accountInfo, page);
        }
        public Task<T> OnCallServiceVerify(AccountInfoViewModel accountInfo)
        {
            return CallServiceVerify?.Invoke(accountInfo);
        }
        public Task OnHandleServiceVerifyResult(T verifyResult, Page page)
        {
            return HandleServiceVerifyResult?.Invoke(verifyResult, page);
        }
        public Task OnNoDebitCardInfoExecute(Page page, AccountInfoViewModel accountInfo)
        {
            return NoDebitCardInfoExecute?.Invoke(page, accountInfo);
        }
        public void OnPageAppearing(Page sender)
        {
            PageAppearing?.Invoke(sender, EventArgs.Empty);
        }


        /// <summary>
        /// Each call adds another set of handlers. For the events that return values, a multicast
        /// call yields only the last handler's result, while ConfigureVisibility runs once for each
        /// call made. NoDebitCardInfoExecute and PageAppearing are not wired here.
        /// </summary>
        public void MappingParamByVeirfyCallback(IVerifyIdentityCallback<T> callback)
        {
            ConfigureVisibility += (accountInfo) =>
            {
                callback?.ConfigureVisibility(accountInfo);
            };
            HasNoEmptyRequiredField += (accountInfo, page) =>
            {
                // A null callback yields false here, so a param mapped with a null callback fails
                // the required-field check and keeps Next disabled.
                return callback?.HasNoEmptyRequiredField(accountInfo, page) == true;
            };
            ValidateData += (accountInfo, page) =>
            {
                return callback?.ValidateData(accountInfo, page);
            };
            CallServiceVerify += (accountInfo) =>
            {
                return callback?.CallServiceVerify(accountInfo);
            };
            HandleServiceVerifyResult += (otpEntity, page) =>
            {
                return callback?.HandleServiceVerifyResult(otpEntity, page);
            };
        }
    }

    public class VerifyIdentityViewModel<T> : ViewModelBase
    {
        private Thickness pageHeaderMargin;
        public Thickness PageHeaderMargin
        {
            get => pageHeaderMargin;
            private set => SetProperty(ref pageHeaderMargin, value);
        }

        private Style pageHeaderStyle;
        public Style PageHeaderStyle
        {
            get => pageHeaderStyle;
            private set => SetProperty(ref pageHeaderStyle, value);
        }

        private Color pageHeaderTextColor;
        public Color PageHeaderTextColor
        {
            get => pageHeaderTextColor;
            private set => SetProperty(ref pageHeaderTextColor, value);
        }

        private string cardNoPlaceHolder;
        public string CardNoPlaceHolder
        {
            get => cardNoPlaceHolder;
            private set => SetProperty(ref cardNoPlaceHolder, value);
        }

        private string accountNoPlaceHolder;
        public string AccountNoPlaceHolder
        {
            get => accountNoPlaceHolder;
            private set => SetProperty(ref accountNoPlaceHolder, value);
        }

        private bool isShowLinkNoDebitCardInfo;
        public bool IsShowLinkNoDebitCardInfo
        {
            get => isShowLinkNoDebitCardInfo;
            private set => SetProperty(ref isShowLinkNoDebitCardInfo, value);
        }

        public AccountInfoViewModel AccountInfo { get; set; } = new AccountInfoViewModel();         

        public ICommand NoDebitCardInfoCommand { get; }         

        private VerifyIdentityParam<T> param;
        /// <summary>
        /// Guards NoDebitCardInfoCommand against running twice at once. It is independent of
        /// IsBusy, so the link and Next do not hold each other off.
        /// </summary>
        private bool isNoDebitCardInfoCommandExecuting = false;

        public VerifyIdentityViewModel()
        {
            // Any AccountInfo change raises a change for NextCommand, so the required-field check
            // in CanNextExecute is re-evaluated.
            AccountInfo.PropertyChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(NextCommand));
            };
            NoDebitCardInfoCommand = new Command(async () =>
            {
                if (!isNoDebitCardInfoCommandExecuting)
                {
                    isNoDebitCardInfoCommandExecuting = true;
                    try
                    {
                        // Exceptions from the param's handler are swallowed, and the flag is reset
                        // afterwards.
                        await param.OnNoDebitCardInfoExecute(Page, AccountInfo);
                    }
                    catch (Exception ex)
                    {
                    }
                    isNoDebitCardInfoCommandExecuting = false;
                }
            });
        }

        public override Task InitializeAsync(object navigationData)
        {
            if(navigationData is VerifyIdentityParam<T> param)
            {
                this.param = param;
                
                CardNoPlaceHolder = param.CardNoPlaceHolder;
                AccountNoPlaceHolder = param.AccountNoPlaceHolder;

                // Prefilled values are written before ConfigureIsEnableInput and
                // OnConfigureVisibility run, so the visibility handler sees them.
                AccountInfo.CitizenID.Value = param.CitizenID;
                AccountInfo.DateOfBirth.Value.Text = param.DateOfBirthText;
                AccountInfo.AccountNo.Value = param.AccountNo;
                AccountInfo.CardNo.Value = param.CardNo;
                AccountInfo.PostalCode.Value = param.PostCode;

                ConfigurePageHeader(param);
                ConfigureIsEnableInput(param);

                this.param?.OnConfigureVisibility(AccountInfo);

                IsShowLinkNoDebitCardInfo = param.IsShowLinkNoDebitCardInfo;
            }
            return Task.FromResult(true);
        }

        private void ConfigurePageHeader(VerifyIdentityParam<T> param)
        {
            // The BELNERIO caption uses a top margin of 4 and a bottom margin of 15, against 8 on
            // top and 0 below otherwise; left and right are 20 in both cases.
            if (param.IsUseBELNERIOCaption)
            {
                PageHeaderMargin = new Thickness(20, 4, 20, 15);
                PageHeader = LoginResources.verify_new_device_instruction_belnerio;
                PageHeaderStyle = "Style-Label-MainBody".ToAppFontStyle();
                PageHeaderTextColor = "BlackColor".ToAppColor();
                return;
            }

            PageHeaderMargin = new Thickness(20, 8, 20, 0);
            PageHeader = LoginResources.account_information;
            PageHeaderStyle = "Style-Label-SubNavigationBold".ToAppFontStyle();
            PageHeaderTextColor = "WarmGrayColor".ToAppColor();
        }

        private void ConfigureIsEnableInput(VerifyIdentityParam<T> param)
        {
            // A field is editable only when its prefilled value is blank, so a prefilled CitizenID
            // locks that field while a blank one leaves it open.
            AccountInfo.CitizenID.IsEnableInput = param.CitizenID.IsNullOrWhiteSpace();
            if (param.IsForceEnableInputDateOfBirth)
            {
                AccountInfo.DateOfBirth.IsEnableInput = true;
            }
            else
            {
                AccountInfo.DateOfBirth.IsEnableInput = param.DateOfBirthText.IsNullOrWhiteSpace();
            }

            AccountInfo.AccountNo.IsEnableInput = param.AccountNo.IsNullOrWhiteSpace();
            AccountInfo.CardNo.IsEnableInput = param.CardNo.IsNullOrWhiteSpace();

            AccountInfo.PostalCode.IsEnableInput = param.PostCode.IsNullOrWhiteSpace();
        }

        public override async void NextExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            FullWaitingSign.ShowWaitingSign(this.Page);
            try
            {
                // Each step runs only if the one before it succeeded. Validation must return true
                // before the service is called, and the service result goes straight to the result
                // handler, even when it is null.
                var isValid = await param?.OnValidateData(AccountInfo, Page);
                if (isValid == true)
                {
                    var otpEntity = await param?.OnCallServiceVerify(AccountInfo);

                    await param?.OnHandleServiceVerifyResult(otpEntity, Page);
                }
            }
            catch (Exception ex)
            {
            }

            FullWaitingSign.RemoveWaitingSign(this.Page);

            IsBusy = false;
        }

        public override bool CanNextExecute()
        {
            // Returns false until a param has been received, so Next stays disabled on a page
            // opened without one.
            return param != null && param.OnHasNoEmptyRequiredField(AccountInfo, Page) == true;
        }

        public override void AppearingExecute()
        {
            // Passes the page itself as the sender, while the touch and set-PIN pages pass their
            // view model.
            param?.OnPageAppearing(Page);
        }
    }
}
