/*
 * Shows a loan product web page and one action button whose label and click behaviour depend on
 * the drop-lead type passed to the constructor. Each time the page appears it checks service
 * availability and downtime. Only once per page instance, it then loads system config into the
 * shared IFinModel and IFinSaveDraftModel singletons, points the web view at the configured
 * product path and picks the button label. The button either leaves for the overview (or a staff
 * contact page) or runs a chain of server calls that stops at the first failure and otherwise
 * pushes the loan calculator page. Failures show an error alert or replace the navigation stack
 * with an unsuccess page.
 */
using BrasaRex.Constants;
using BrasaRex.Controllers;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.ESignature;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;
using static BrasaRex.Views.Login.DeferredDeeplink;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.IFin
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IFinProductDetailPage : ContentPage
	{
		private int _productID;
		private string buttonText;

		/// <summary>
		/// Bindable label for the action button. NextButton_OnClicked compares it with the resource
		/// strings to decide what a click does, so this text is the page's mode, not just its
		/// display.
		/// </summary>
		public string ButtonText
		{
			get => buttonText;
			set
			{
				buttonText = value;
				OnPropertyChanged(nameof(ButtonText));
			}
		}

		private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Set only after the config load and URL setup succeed, so later OnAppearing calls (for
        /// example after returning from a pushed page) skip the reload. A failed load leaves it
        /// false, and the load is retried on the next appearance.
        /// </summary>
        private bool _dataLoaded;

        /// <summary>
        /// Raised true only around the system config request in GetSystemConfig and lowered as soon
        /// as the response arrives, before it is checked.
        /// </summary>
        public bool IsActivityIndicatorRunning
		{
			get => _isActivityIndicatorRunning;
			set
			{
				_isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
		}

        private bool isEnableNextButton = false;

        /// <summary>
        /// Kept false while OnAppearing runs its checks and loads, and set true once they finish.
        /// Early returns on service errors leave it false.
        /// </summary>
        public bool IsEnableNextButton
        {
            get => isEnableNextButton;
			set
			{
                isEnableNextButton = value;
                OnPropertyChanged(nameof(IsEnableNextButton));
			} 
        }

        private Page page;
		/// <summary>
		/// Guard against repeated taps: a click runs its flow only while this is true, and the flow
		/// sets it false at once. The loan calculator paths set it back to true when they end. The
		/// home paths leave it false, and OnAppearing sets it true again.
		/// </summary>
		private bool nextButtonClicked = true;
		/// <summary>
		/// Chooses the button label and whether the full-screen web view is shown in
		/// ChangeButtonName. On the home path it also chooses between the staff contact page and
		/// the overview.
		/// </summary>
		private IFinDropLeadType dropLeadType;
		/// <summary>
		/// Filled from the PATH_PRODUCT_DETAIL config entry. It stays empty if that entry is
		/// missing or blank.
		/// </summary>
		string pathProductDetail = string.Empty;

		/// <summary>
		/// If InitializeComponent throws, the error is only logged and dropLeadType is never
		/// assigned, so it keeps the enum's default value.
		/// </summary>
		public IFinProductDetailPage(IFinDropLeadType _dropLeadType)
		{
			try
			{
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);
				dropLeadType = _dropLeadType;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

        /// <summary>
        /// Reads PathDropLeadDotCom from the draft model's SystemConfig, so it gives a useful URL
        /// only after GetSystemConfig has stored that entry. ChangeButtonName, its only caller
        /// here, runs after a successful config load. The page's own navigation bar is hidden
        /// before the popup is shown.
        /// </summary>
        private void ShowWebView()
        {
            StackLayoutNavigationBar.IsVisible = false;
            string URL = Helper.GetFullSourceUrl(IFinSaveDraftModel.Instance.SystemConfig.PathDropLeadDotCom);
            FullPopupWebView.Show(this, URL, true, false, true);
        }

        /// <summary>
        /// Tags analytics for two known failure codes and ignores all others. ToUpper makes the
        /// match case-insensitive, so "m0560" also counts. Its caller reaches it only after IsError
        /// returned true, which needs a non-null ErrorCode.
        /// </summary>
        private void PostEventFail(BaseEntity result)
		{
			switch (result.ErrorCode.ToUpper())
			{
				case "M0560":
					IFinHelper.TagPostEvent("FailAgeLimit", "FAIL");
                    break;
				case "M0568":
					IFinHelper.TagPostEvent("FailNationality", "FAIL");
                    break;
				default:
                    break;
			}
		}

        /// <summary>
        /// Calls the user validation service and copies the returned customer profile into the
        /// shared draft model and drop-lead model. It returns true on success. On an error code, or
        /// any exception, it returns false. The error UI is queued on the main thread and not
        /// awaited, so the false result comes back before that UI appears.
        /// </summary>
        private async Task<bool> GetValidationUser()
        {

            try
            {
                // Call API
                ESignAllPageDataModel resultDataModel = await PrinoMex.Current.Connection.IFinESignatureValidationUser();
                // Wraps the error fields in a BaseEntity so the same object can feed IsError,
                // PostEventFail, the unsuccess page and the alert helper.
                BaseEntity response = new BaseEntity
                {
                    ErrorCode = resultDataModel.ErrorCode,
                    ErrorMessage = resultDataModel.ErrorMessage,
                    IsUnsuccessPage = resultDataModel.IsUnsuccessPage
                };

                // Uses the local IsError rule: any ErrorCode character other than '0' counts as
                // failure, so "M0560" fails while "000" or null passes.
                if (IsError(response.ErrorCode))
                {
                    // The server decides between a full unsuccess page (tagged first through
                    // PostEventFail) and a plain alert that keeps the user on this page.
                    if (resultDataModel.IsUnsuccessPage)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            PostEventFail(response);
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(response), PageCount.EightPage);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, response, false);
                        });
                    }

                    return false;
                }

                // From here every field is copied into the singleton draft model that later pages
                // read. Most string fields are normalised from null (and, where IsNullOrEmpty is
                // used, from empty) to an empty string, so consumers can call string methods
                // without null checks.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_EN_Title_Name = resultDataModel.RM_EN_Title_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_EN_First_Name = resultDataModel.RM_EN_First_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_EN_Last_Name = resultDataModel.RM_EN_Last_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_TH_Title_Name = resultDataModel.RM_TH_Title_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_TH_First_Name = resultDataModel.RM_TH_First_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_TH_Last_Name = resultDataModel.RM_TH_Last_Name ?? string.Empty;
                // Transaction_ID is copied as returned. If the service supplies one,
                // NextButton_OnClicked sees HasValue and skips GetTransactionID.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = resultDataModel.Transaction_ID;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID = resultDataModel.GUID;
                // Customer_Status must not be null for CheckCustomerMetrix, which calls ToUpper on
                // it; the ?? here makes a missing status an empty string.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status = resultDataModel.Customer_Status ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type = resultDataModel.Customer_Type ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Type_Des = resultDataModel.Customer_Type_Des ?? string.Empty;
                // Numeric and money fields go through Helper conversion calls instead of being
                // copied directly.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Request_Income = Helper.ObjToDouble(resultDataModel.Request_Income);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Income = Helper.ObjToStr(resultDataModel.Income);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL = Helper.ObjToDecimal(resultDataModel.IAL, 0);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL = Helper.ObjToDecimal(resultDataModel.AAL, 0);
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date = resultDataModel.Birth_Date;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.ID_Card_Expire_Date = resultDataModel.ID_Card_Expire_Date;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Code = resultDataModel.En_Title_Code ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Title_Name = resultDataModel.En_Title_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Code = resultDataModel.Th_Title_Code ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name = !String.IsNullOrEmpty(resultDataModel.Th_Title_Name) ? resultDataModel.Th_Title_Name : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name = !String.IsNullOrEmpty(resultDataModel.Th_First_Name) ? resultDataModel.Th_First_Name : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name = !String.IsNullOrEmpty(resultDataModel.Th_Last_Name) ? resultDataModel.Th_Last_Name : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name = !String.IsNullOrEmpty(resultDataModel.En_First_Name) ? resultDataModel.En_First_Name : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name = !String.IsNullOrEmpty(resultDataModel.En_Last_Name) ? resultDataModel.En_Last_Name : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Nationality = !String.IsNullOrEmpty(resultDataModel.Nationality) ? resultDataModel.Nationality : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date = resultDataModel.Birth_Date;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No = !String.IsNullOrEmpty(resultDataModel.Id_No) ? resultDataModel.Id_No : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Gender = !String.IsNullOrEmpty(resultDataModel.Gender) ? resultDataModel.Gender : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Age = resultDataModel.Age;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email = !String.IsNullOrEmpty(resultDataModel.Email) ? resultDataModel.Email : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = resultDataModel.Mailing_Address ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = resultDataModel.Mailing_Address_Des ?? string.Empty;

                // The contact names are built from the values just stored, joined by one space:
                // "Ann" and "Lee" give "Ann Lee". Two empty parts give a single space, not an
                // empty string.
                IFinModel.Instance.IFinDropLead.ContactFullNameEN = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.En_Last_Name}";
                IFinModel.Instance.IFinDropLead.ContactFullNameTH = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} {IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}";
                // The phone number from validation becomes the number used for OTP in the
                // drop-lead model.
                IFinModel.Instance.IFinDropLead.MobileNoOTP = !String.IsNullOrEmpty(resultDataModel.Phone) ? resultDataModel.Phone : "";
                IFinModel.Instance.IFinDropLead.Email = !String.IsNullOrEmpty(resultDataModel.Email) ? resultDataModel.Email : "";

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_AddressFull = !String.IsNullOrEmpty(resultDataModel.IDCard_AddressFull) ? resultDataModel.IDCard_AddressFull : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Address = !String.IsNullOrEmpty(resultDataModel.IDCard_Address) ? resultDataModel.IDCard_Address : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District = !String.IsNullOrEmpty(resultDataModel.IDCard_District) ? resultDataModel.IDCard_District : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_District_Des = !String.IsNullOrEmpty(resultDataModel.IDCard_District_Des) ? resultDataModel.IDCard_District_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District = !String.IsNullOrEmpty(resultDataModel.IDCard_Sub_District) ? resultDataModel.IDCard_Sub_District : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Sub_District_Des = !String.IsNullOrEmpty(resultDataModel.IDCard_Sub_District_Des) ? resultDataModel.IDCard_Sub_District_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province = !String.IsNullOrEmpty(resultDataModel.IDCard_Province) ? resultDataModel.IDCard_Province : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Province_Des = !String.IsNullOrEmpty(resultDataModel.IDCard_Province_Des) ? resultDataModel.IDCard_Province_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode = !String.IsNullOrEmpty(resultDataModel.IDCard_Zipcode) ? resultDataModel.IDCard_Zipcode : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Zipcode_Des = !String.IsNullOrEmpty(resultDataModel.IDCard_Zipcode_Des) ? resultDataModel.IDCard_Zipcode_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Village = resultDataModel.IDCard_Village ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Moo = resultDataModel.IDCard_Moo ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Soi = resultDataModel.IDCard_Soi ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IDCard_Road = resultDataModel.IDCard_Road ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status = !String.IsNullOrEmpty(resultDataModel.Address_Status) ? resultDataModel.Address_Status : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Address_Status_Des = !String.IsNullOrEmpty(resultDataModel.Address_Status_Des) ? resultDataModel.Address_Status_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Status = !String.IsNullOrEmpty(resultDataModel.Home_Personal_Status) ? resultDataModel.Home_Personal_Status : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Home_Personal_Des = !String.IsNullOrEmpty(resultDataModel.Home_Personal_Des) ? resultDataModel.Home_Personal_Des : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Address = resultDataModel.Current_Address ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Village = resultDataModel.Current_Village ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Moo = resultDataModel.Current_Moo ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Soi = resultDataModel.Current_Soi ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Road = resultDataModel.Current_Road ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province = resultDataModel.Current_Province ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Province_Des = resultDataModel.Current_Province_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District = resultDataModel.Current_District ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_District_Des = resultDataModel.Current_District_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District = resultDataModel.Current_Sub_District ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Sub_District_Des = resultDataModel.Current_Sub_District_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode = resultDataModel.Current_Zipcode ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Current_Zipcode_Des = resultDataModel.Current_Zipcode_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title = resultDataModel.Office_Title ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Title_Des = resultDataModel.Office_Title_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Name = resultDataModel.Office_Name ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Address = resultDataModel.Office_Address ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Building = resultDataModel.Office_Building ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Moo = resultDataModel.Office_Moo ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Soi = resultDataModel.Office_Soi ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Road = resultDataModel.Office_Road ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province = resultDataModel.Office_Province ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Province_Des = resultDataModel.Office_Province_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District = resultDataModel.Office_District ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_District_Des = resultDataModel.Office_District_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District = resultDataModel.Office_Sub_District ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Sub_District_Des = resultDataModel.Office_Sub_District_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode = resultDataModel.Office_Zipcode ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Office_Zipcode_Des = resultDataModel.Office_Zipcode_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1 = resultDataModel.Phone1 ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone1_To = resultDataModel.Phone1_To ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address = resultDataModel.Mailing_Address ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Mailing_Address_Des = resultDataModel.Mailing_Address_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone = !String.IsNullOrEmpty(resultDataModel.Phone) ? resultDataModel.Phone : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email = !String.IsNullOrEmpty(resultDataModel.Email) ? resultDataModel.Email : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_Type = !String.IsNullOrEmpty(resultDataModel.Id_Type) ? resultDataModel.Id_Type : "";
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO = !String.IsNullOrEmpty(resultDataModel.CIF_NO) ? resultDataModel.CIF_NO : "";
                // Loan amounts and consent text blocks are copied without null handling, so nulls
                // from the service pass through unchanged.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.TotalApprovedLoan = resultDataModel.TotalApprovedLoan;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CreditLoan1 = resultDataModel.CreditLoan1;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CreditLoan2 = resultDataModel.CreditLoan2;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CreditLoan3 = resultDataModel.CreditLoan3;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CreditLoan4 = resultDataModel.CreditLoan4;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Consent = resultDataModel.Content_Consent;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Credit_Risk = resultDataModel.Content_Credit_Risk;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Interest = resultDataModel.Content_Interest;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Content_Terms_Condition = resultDataModel.Content_Terms_Condition;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type = resultDataModel.Job_Type ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type_Des = resultDataModel.Job_Type_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_Job_Code = resultDataModel.RM_Job_Code ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.RM_Job_Des = resultDataModel.RM_Job_Des ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married = resultDataModel.Married ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Married_Code = resultDataModel.Married_Code ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification = resultDataModel.Qualification ?? string.Empty;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Qualification_Code = resultDataModel.Qualification_Code ?? string.Empty;

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Fetches the system config list from the new-customer or the IFin endpoint, depending on
        /// the current e-signature flow. It copies recognised entries into the shared models and
        /// records the product page path on this page. It returns false on a service error or any
        /// exception. The finally block removes the full waiting sign whatever the outcome.
        /// </summary>
        private async Task<bool> GetSystemConfig()
        {
            try
            {
                IsActivityIndicatorRunning = true;
                SystemConfigList systemConfigResult;
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    systemConfigResult = await PrinoMex.Current.Connection.NewESignatureSystemConfig();
                }
                else
                {
                    systemConfigResult = await PrinoMex.Current.Connection.IFinSystemConfig();
                }
                // The indicator is lowered before the error check, so it does not stay up on
                // either the error or the success path.
                IsActivityIndicatorRunning = false;

                if (systemConfigResult.IsError())
                {
                    // Reads IsUnsuccessPage through .Value rather than GetValueOrDefault. A null
                    // flag therefore throws here, and the catch below turns that into a false
                    // result.
                    if (systemConfigResult.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(systemConfigResult), PageCount.EightPage);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, systemConfigResult, false);
                        });
                    }

                    return false;
                }

                // Each entry is matched against every known name in turn. An entry with a blank or
                // whitespace value is ignored, so the model keeps its previous value. If the same
                // name appears twice, the later non-blank value wins.
                foreach (var item in systemConfigResult.Configs)
                {
                    if (item.ConfigName == "PATH_PRODUCT_DETAIL")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            this.pathProductDetail = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "LOAN_MIN_INCOME_SA")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            // Convert.ToInt32 throws on a non-numeric value, which ends the loop
                            // early through the catch and makes the whole load return false.
                            // Entries handled before it have already been stored.
                            IFinModel.Instance.LoanMinIncomeSa = Convert.ToInt32(item.ConfigValue);
                            // The minimum incomes are written to both models because other pages
                            // read them from either one.
                            IFinSaveDraftModel.Instance.LoanMinIncomeSa = Convert.ToInt32(item.ConfigValue);
                        }
                    }

                    if (item.ConfigName == "LOAN_MIN_INCOME_SE")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinModel.Instance.LoanMinIncomeSe = Convert.ToInt32(item.ConfigValue);
                            IFinSaveDraftModel.Instance.LoanMinIncomeSe = Convert.ToInt32(item.ConfigValue);
                        }
                    }

                    if (item.ConfigName == "LOAN_INCOME_PERIOD_AMT")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinModel.Instance.LoanIncomePeriodAmount = Convert.ToDouble(item.ConfigValue);
                        }
                    }

                    if (item.ConfigName == "CONTENT_CONSENT")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinSaveDraftModel.Instance.SystemConfig.ContentConsent = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "CONTENT_CREDIT_RISK")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinSaveDraftModel.Instance.SystemConfig.ContentCreditRisk = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "CONTENT_INTEREST")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinSaveDraftModel.Instance.SystemConfig.ContentInterest = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "CONTENT_TERMS_CONDITION")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinSaveDraftModel.Instance.SystemConfig.ContentTermsCondition = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "PATH_DROPLEAD_DOTCOM")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            IFinSaveDraftModel.Instance.SystemConfig.PathDropLeadDotCom = item.ConfigValue;
                        }
                    }

                    if (item.ConfigName == "TITLE_ERROR_INCOME_TH")
                    {
                        if (!string.IsNullOrEmpty(item.ConfigValue) && !string.IsNullOrWhiteSpace(item.ConfigValue))
                        {
                            // This entry carries two values: ConfigValue becomes the error title
                            // and ConfigDescription the error message.
                            IFinSaveDraftModel.Instance.SystemConfig.TitleErrorIncomeTh = item.ConfigValue;
                            IFinSaveDraftModel.Instance.SystemConfig.MessageErrorIncomeTh = item.ConfigDescription;
                        }
                    }
                }
                return true;

            }
            
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Sets the draft model's GUID, then asks the flow-specific endpoint for a transaction ID
        /// and stores it on the draft model. It returns false on a service error or exception,
        /// after queuing the error UI on the main thread.
        /// </summary>
        private async Task<bool> GetTransactionID()
        {
            try
            {
                IFinHelper.SetESignSaveAllDataModelGUID();
                ResultEntity result;
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    result = await PrinoMex.Current.Connection.NewESignatureGetTransactionID();
                }
                else
                {
                    result = await PrinoMex.Current.Connection.IFinESigGetTransactionID();
                }

                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // GetValueOrDefault treats a missing unsuccess flag as false, so a null
                        // flag shows the alert instead of replacing the stack.
                        if (result.IsUnsuccessPage.GetValueOrDefault())
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), PageCount.EightPage);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        }
                    });
                    return false;
                }

                // ResultValue is converted to a long through Helper.ObjToLong before being stored
                // as the transaction ID.
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID = Helper.ObjToLong(result.ResultValue, 0);

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Maps the drop-lead type to a button label and an analytics tag. NONBAY, RM_FAIL,
        /// DOPA_ABNORMAL and INCORRECTINFO get the home label and also open the full-screen web
        /// view. DOPA_LASER, NOTNCB and any other value get the loan calculator label. It must run
        /// after GetSystemConfig, because ShowWebView reads a config path.
        /// </summary>
        private void ChangeButtonName()
		{


            switch (dropLeadType)
            {
                case IFinDropLeadType.NONBAY:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "NONBAY");
                        ButtonText = IFinResources.homebutton;
                        ShowWebView();
						break;
					}
                case IFinDropLeadType.RM_FAIL:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "RM_FAIL");
                        ButtonText = IFinResources.homebutton;
                        ShowWebView();
						break;
					}
                case IFinDropLeadType.DOPA_LASER:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "DOPA_LASER");
                        ButtonText = IFinResources.ifinloancalculatebutton;
						break;
					}
                case IFinDropLeadType.DOPA_ABNORMAL:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "DOPA_ABNORMAL");
                        ButtonText = IFinResources.homebutton;
                        ShowWebView();
						break;
					}
                case IFinDropLeadType.INCORRECTINFO:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "INCORRECTINFO");
                        ButtonText = IFinResources.homebutton;
                        ShowWebView();
						break;
					}
                case IFinDropLeadType.NOTNCB:
					{
                        IFinHelper.TagPostEvent("iFinProductDetail", "NOTNCB");
                        ButtonText = IFinResources.ifinloancalculatebutton;
						break;
					}
                default:
					{
                        // Unlisted types are tagged with their enum name and fall back to the loan
                        // calculator label.
                        IFinHelper.TagPostEvent("iFinProductDetail", dropLeadType.ToString() );
                        ButtonText = IFinResources.ifinloancalculatebutton;
						break;
					}

            }
        }

		/// <summary>
		/// Sets the draft model's customer matrix type from Customer_Status and IAL. The `next`
		/// flag makes the first matching block win and skips the rest. Example: status "au" with
		/// IAL 2.3 matches the first block (2.3 &gt;= 2.3) and gives E1A_AC_CASA; status "AU" with
		/// IAL 1.0 fails both &gt;= tests and gives E1C_AC_CASA. Any status other than AU after
		/// upper-casing leaves the existing matrix value untouched.
		/// </summary>
		private void CheckCustomerMetrix()
		{
			bool next = true;

			decimal amt = 2.3M;
			if (next)
			{
				// ToUpper would throw on a null status. GetValidationUser, which runs before this
				// in the click flow, always stores a non-null string.
				if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU")
				{
					if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL >= amt)
					{
						IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.E1A_AC_CASA;
						next = false;
					}
				}
			}

			if (next)
			{
				if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU")
				{
					if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL >= amt)
					{
						IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.E1B_AC_CASA;
						next = false;
					}
				}
			}


			if (next)
			{
				if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Customer_Status.ToUpper() == "AU")
				{
					if (IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL < amt)
					{
						IFinSaveDraftModel.Instance.IFinESignatureCustomerMetrix = ESigCustomerType.E1C_AC_CASA;
						next = false;
					}
				}
			}
		}

        /// <summary>
        /// Posts a log summary for the current transaction ID through the flow-specific endpoint,
        /// with fixed code and flag arguments. It returns false on error or exception. The error UI
        /// is queued on the main thread, but the return value does not wait for it.
        /// </summary>
        private async Task<bool> InsertLogSummary()
		{
            try
            {
                ResultEntity result;
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    result = await PrinoMex.Current.Connection.NewESignatureInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, "EIFIN001", "Y");
                }
                else
                {
                    result = await PrinoMex.Current.Connection.IFinESigInsertLogSummary(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, "EIFIN001", "Y");
                }

                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The error is checked inside the queued action so the unsuccess page or alert
                    // is shown only on failure. A successful result queues an action that does
                    // nothing.
                    if (result.IsError())
                    {
                        if (result.IsUnsuccessPage.GetValueOrDefault())
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), PageCount.EightPage);
                        }
                        else
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                        }
                    }
                });

                if (result.IsError())
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Treats an error code as success when it is null, empty, or made only of '0' characters:
        /// "0", "00" and "" all return false. Any other character, such as "M0568" or "01", returns
        /// true on the first non-'0' character found.
        /// </summary>
        private bool IsError(string ErrorCode)
        {
            if (ErrorCode == null)
            {
                return false;
            }

            foreach (var item in ErrorCode)
            {
                if (item != '0')
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs on every appearance, not just the first. It first checks service availability, then
        /// downtime, and leaves on the first failure. Availability failures show an alert. Downtime
        /// failures replace the navigation stack with the unsuccess page. The config and URL load
        /// runs only while _dataLoaded is false. The waiting sign is removed on each early exit
        /// because the load's own finally block is never reached there.
        /// </summary>
        protected override async void OnAppearing()
		{
			try
			{
                IFinHelper.TagPostPageView(this, null);
                ResultEntity checkResult = await PrinoMex.Current.Connection.DGLLoan_ServiceAvailable();

                if (checkResult.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await IFinHelper.ShowServiceAvailableDisplayAlert(this, checkResult, false);
                    return;
                }

                ResultEntity result = await PrinoMex.Current.Connection.DGLLoan_CheckServiceDowntime();

                if (result.IsError())
                {
                    FullWaitingSign.RemoveWaitingSign(this);
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), PageCount.EightPage);
                    return;
                }

				// Re-arms the next button whenever the page reappears, including after a home-path
				// click that left the guard false.
				nextButtonClicked = true;
				// The button stays disabled while the checks and loading run, and is enabled at
				// the end. It is also enabled when the config load failed and only logged an
				// error.
				IsEnableNextButton = false;
                if (!_dataLoaded)
                {
                    bool next = true;

                    if (next)
                    {
                        next = await GetSystemConfig();
                    }

                    if (next)
                    {
                        string pathProductDetail;
                        if (PrinoMex.Current.Language == "th")
                        {
                            pathProductDetail = this.pathProductDetail;
                        }
                        else
                        {
                            pathProductDetail = this.pathProductDetail;
                        }
                        
                    
                        // The field starts as an empty string and is never set to null here, so
                        // this test always passes. A missing config entry therefore sends an empty
                        // path to GetFullSourceUrl.
                        if (pathProductDetail != null)
                        {
                            string URL = Helper.GetFullSourceUrl(pathProductDetail);
                            IFinHelper.TagPostEvent("LoadUrlIFinProductDetail", URL);
                            // The full URL is tagged in analytics before the web view is pointed
                            // at it.
                            WebView.Uri = URL;
                        }

                        // Called only after the config succeeded, because the web view shown for
                        // some drop-lead types reads a config path. Marking the data loaded
                        // afterwards stops later appearances from repeating the URL load and tag
                        // events.
                        ChangeButtonName();
                        _dataLoaded = true;
                    }
                }

				IsEnableNextButton = true;

			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// The back button first navigates within the web view when it has history, and leaves the
		/// page only when there is none. Before leaving, it clears a pending push notification that
		/// carries an app flow value, so that flow is not replayed. Any exception still clears that
		/// notification and pops the page, so the user is not stuck here.
		/// </summary>
		private async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (WebView.IsCanGoBack)
				{
                    // Setting false first ensures that the true assignment is a real value change,
                    // so a property-change-driven back navigation fires each time, even if the
                    // property was already true.
                    WebView.GoBack = false;
                    WebView.GoBack = true;
                    return;
				}
				if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
				{
                    PushNotificationInfo.Current = null;
                }
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    // In the new-customer flow the overview or login navigation is started first,
                    // and the page pop below runs after it in either flow.
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                }
				await NavigationUtils.PopPage(this);
			}
            
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
                if (!Helper.IsNoValue(PushNotificationInfo.Current?.DglAppFlow))
                {
                    PushNotificationInfo.Current = null;
                }
                await NavigationUtils.PopPage(this);
            }
		}

		/// <summary>
		/// Handles the single action button. Any click first tags analytics, then runs only if the
		/// guard flag allows it. A deferred deep-link session first updates the campaign status.
		/// The rest of the behaviour is chosen by flow and by the current ButtonText. A label that
		/// matches neither resource string does nothing further.
		/// </summary>
		private async void NextButton_OnClicked(object sender, EventArgs e)
		{
			try
			{
                IFinHelper.TagPostEvent("ClickNextIFinProductDetail", "Y");
                if (nextButtonClicked)
				{
					nextButtonClicked = false;
					if (PrinoMex.Current.IsDeferredDeepLink)
					{
						// The status update is awaited before any further step, so a slow call
						// delays the rest of the click.
						await PrinoMex.Current.Connection.UpdateStatusDeepLinkCampaign(PrinoMex.Current.DeepLinkTranID, DeeplinkStatus.ApplyIFin);
					}

                    if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                    {
						// New-customer loan calculator path: get a transaction ID if none is
						// stored, then insert the log summary, then push the calculator page. Each
						// step runs only if the previous one returned true, so any failure stops
						// the chain and leaves the user here.
						if (ButtonText == IFinResources.ifinloancalculatebutton)
						{
                            IFinHelper.TagPostEvent("ClickNextIFinProductDetail", "IFinLoanCalculate1Page");
                            FullWaitingSign.ShowWaitingSign(this);
                            nextButtonClicked = false;

                            bool next = true;

                            if (next)
                            {
                                if (!IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID.HasValue)
                                {
                                    next = await GetTransactionID();
                                }
                            }

                            if (next)
                            {
                                next = await InsertLogSummary();
                            }

                            if (next)
                            {

                                // The push is queued on the main thread and not awaited. The guard
                                // is re-armed and the waiting sign removed below before navigation
                                // completes, which is why the queued action shows and removes its
                                // own waiting sign.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this);
                                    await NavigationUtils.PushPageWithoutTabBar(this, new IFinLoanCalculate1Page());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });

                            }

                            nextButtonClicked = true;

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else if (ButtonText == IFinResources.homebutton)
                        {
                            IFinHelper.TagPostEvent("ClickNextIFinProductDetail", "GoToOverviewPage");
                            FullWaitingSign.ShowWaitingSign(this);
                            nextButtonClicked = false;
                            // On the home path, DOPA_ABNORMAL goes to the staff contact end page,
                            // and every other type goes to the overview.
                            if (dropLeadType == IFinDropLeadType.DOPA_ABNORMAL)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new StaffContactEndPage());
                            }
                            else
                            {
                                NavigationUtils.GoToOverviewPage();
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }

                    }
                    else
                    {
						// Existing-customer loan calculator path: validate the user and fill the
						// draft model, get a transaction ID only if validation did not supply one,
						// classify the customer, log the summary, then push the calculator. This
						// order matters: CheckCustomerMetrix reads the status and IAL that
						// GetValidationUser stores, and the log uses the transaction ID from
						// either earlier step.
						if (ButtonText == IFinResources.ifinloancalculatebutton)
						{
                            IFinHelper.TagPostEvent("ClickNextIFinProductDetail", "IFinLoanCalculate1Page");
                            FullWaitingSign.ShowWaitingSign(this);
                            nextButtonClicked = false;

                            bool next = true;
                            if (next)
                            {
                                next = await GetValidationUser();
                            }

                            if (next)
                            {
                                if (!IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID.HasValue)
                                {
                                    next = await GetTransactionID();
                                }
                            }

                            if (next)
                            {
                                // The classification cannot fail, so `next` keeps its value here.
                                CheckCustomerMetrix();
                            }

                            if (next)
                            {
                                next = await InsertLogSummary();
                            }

                            if (next)
                            {

                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    FullWaitingSign.ShowWaitingSign(this);
                                    await NavigationUtils.PushPageWithoutTabBar(this, new IFinLoanCalculate1Page());
                                    FullWaitingSign.RemoveWaitingSign(this);
                                });

                            }

                            nextButtonClicked = true;

                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                        else if (ButtonText == IFinResources.homebutton)
                        {
                            IFinHelper.TagPostEvent("ClickNextIFinProductDetail", "GoToOverviewPage");
                            FullWaitingSign.ShowWaitingSign(this);
                            nextButtonClicked = false;
                            if (dropLeadType == IFinDropLeadType.DOPA_ABNORMAL)
                            {
                                await NavigationUtils.PushPageWithoutTabBar(this, new StaffContactEndPage());
                            }
                            else
                            {
                                NavigationUtils.GoToOverviewPage();
                            }
                            FullWaitingSign.RemoveWaitingSign(this);
                        }
                    }
                    
				}
			}
			catch (Exception ex)
			{
                // Clears any waiting sign left by the branch that threw before the error is
                // logged. The guard flag stays as the branch left it.
                FullWaitingSign.RemoveWaitingSign(this);
                Helper.DebugError(this, ex);
			}
		}

        /// <summary>
        /// Returning true marks the hardware back button as handled, so it does nothing on this
        /// page. Leaving happens only through BackButton_Clicked or the action button.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
