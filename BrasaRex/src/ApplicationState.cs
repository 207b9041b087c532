/*
 * Holds the session data shared across pages, which other code reads as Global.ApplicationState:
 * the login profile, the customer's loan requests, list-of-value lists, document, OCR and
 * token-validation results, and the last visited page. Notification text and PreviousLoanRequest
 * reach views through events raised each time they are set. TryLogonNewDevice and
 * RefreshMyCustomerLoanRequestStatusWithLoanRequestNo fetch loan requests by token and store them
 * through SyrorelDAO. Some members work through Global.ApplicationState rather than this, so they
 * act on that instance.
 */
using SYROREL.COMMONUI.DTO;
using BrasaRex.Core;
using BrasaRex.Database;
using BrasaRex.DLO;
using BrasaRex.DTO;
using BrasaRex.Module.Calendar;
using BrasaRex.Module.Document;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;
using static BrasaRex.DTO.Constant.EnumAuthResult;

namespace BrasaRex
{
    public class ApplicationState
    {
        public string DocumentNotification;
        public event EventHandler<EventArgsDocument> DocumentNotificationAction;
        /// <summary>
        /// Stores the text before raising the event, so a handler reading DocumentNotification sees
        /// the same value as its event args. With no subscribers, only the field changes.
        /// </summary>
        public void UpdateDocumentNotificationAction(string data)
        {
            DocumentNotification = data;
            DocumentNotificationAction?.Invoke(this, new EventArgsDocument(data));
        }

        public string MenuNotification;
        public event EventHandler<EventArgsMenu> MenuNotificationAction;
        /// <summary>
        /// Same store-then-notify pattern, for the menu notification.
        /// </summary>
        public void UpdateMenuNotificationAction(string data)
        {
            MenuNotification = data;
            MenuNotificationAction?.Invoke(this, new EventArgsMenu(data));
        }

        /// <summary>
        /// Runs the whole login sequence on a LongRunning task, so LoanRequestList is changed off
        /// the UI thread. Result is true only when a local profile exists and the server's
        /// ErrorCode is "0".
        /// </summary>
        public async Task<LoginResult> TryLogonNewDevice()
        {
            return await Task.Factory.StartNew(delegate
            {
                KdmProfileData kdmProfile = SyrorelDAO.Current.GetLoanKdmProfile();
                LoginResult loginResult = new LoginResult();
                if (kdmProfile == null)
                {
                    loginResult.Result = false;
                    return loginResult;
                }
                // Cleared before the request, so any failure below returns with an empty list
                // rather than stale entries.
                LoanRequestList?.Clear();
                GetMyCustomersByToken getMyCustomersByToken = SyrorelConnection.Current.FGetMyCustomersByToken(kdmProfile.NToken);
                // Both "999" and any other non-"0" code simply return false here. Unlike the
                // refresh method below, nothing is deleted and nobody is logged off.
                if (getMyCustomersByToken.ErrorCode == "999")
                {
                    loginResult.Result = false;
                    return loginResult;
                }
                if (getMyCustomersByToken.ErrorCode != "0")
                {
                    loginResult.Result = false;
                    return loginResult;
                }
                // A null server list is neither stored nor added, yet the call still succeeds with
                // an empty LoanRequestList. App.OnStart's loan status resume cannot index such a
                // list.
                if (getMyCustomersByToken.LoanRequestList != null)
                {
                    SyrorelDAO.Current.StoreLoanRequestList(getMyCustomersByToken.LoanRequestList);
                    SyrorelDAO.Current.StoreReferenceCodeAndStatusIsSavedFileFlagLoanRequestList(getMyCustomersByToken.LoanRequestList);
                }
                // CheckLevelForm runs on each request before it joins the shared list.
                foreach (var loanRequest in getMyCustomersByToken.LoanRequestList ?? new List<LoanRequestData>())
                {
                    loanRequest.CheckLevelForm();
                }
                LoanRequestList.AddRange(getMyCustomersByToken.LoanRequestList ?? new List<LoanRequestData>());
                loginResult.Result = true;
                return loginResult;
            }, TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Synchronous refresh by the stored NToken. Error "999" deletes the stored profile, logs
        /// off and shows the side menu, while any other non-"0" code returns with no change. On
        /// success the server list is stored, but only the matching in-memory request is changed,
        /// to "IN PROGRESS", which App.OnStart tests for.
        /// </summary>
        public void RefreshMyCustomerLoanRequestStatusWithLoanRequestNo(string loanRequestNo)
        {
            var nToken = SyrorelDAO.Current.GetNToken();
            var getMyCustomersByToken = SyrorelConnection.Current.FGetMyCustomersByToken(nToken);
            if (getMyCustomersByToken.ErrorCode == "999")
            {
                SyrorelDAO.Current.DeleteKdmProfile();
                Global.LoginState.LogOff();
                Application.Current.MainPage = Global.SideMenu;
                return;
            }
            if (getMyCustomersByToken.ErrorCode != "0")
            {
                return;
            }
            if (getMyCustomersByToken.LoanRequestList != null)
            {
                SyrorelDAO.Current.StoreLoanRequestList(getMyCustomersByToken.LoanRequestList);
                SyrorelDAO.Current.StoreReferenceCodeAndStatusIsSavedFileFlagLoanRequestList(getMyCustomersByToken.LoanRequestList);
            }

            // Find returns null when no request has this number, so the number must already be
            // present in Global.ApplicationState.LoanRequestList.
            var updateLoanRequest = Global.ApplicationState.LoanRequestList.Find(x => x.LoanRequestNo == loanRequestNo);
            updateLoanRequest.Status = "IN PROGRESS";
            updateLoanRequest.CheckLevelForm();
        }

        public GetOcrResult OcrResult { get; set; } = new GetOcrResult();

        /// <summary>
        /// Fills PreviousLoanRequest from the OCR bank statement only when it is null, so an
        /// existing value is never overwritten. The assignment raises PreviousLoanRequestAction.
        /// </summary>
        public void RefreshPreviousBankStatement()
        {
            if (Global.ApplicationState.PreviousLoanRequest == null)
            {
                if (OcrResult.BankStatementData != null)
                {
                    Global.ApplicationState.PreviousLoanRequest = OcrResult.BankStatementData;
                }
            }
        }
        public KdmProfileData CurrentLoginProfile { get; set; } = new KdmProfileData();
        public List<LoanRequestData> LoanRequestList { get; set; } = new List<LoanRequestData>();


        public ValidateVerifyTokenNewLoanRequestResult ValidateVerifyTokenNewLoanRequestResult { get; set; } = new ValidateVerifyTokenNewLoanRequestResult();
        public ValidateVerifyTokenConsentResult ValidateVerifyTokenConsentResult { get; set; } = new ValidateVerifyTokenConsentResult();

        public ValidateVerifyTokenDocumentAnalysisResult ValidateVerifyTokenDocumentAnalysisResult { get; set; } = new ValidateVerifyTokenDocumentAnalysisResult();
        public ValidateVerifyTokenDocumentUploadResult ValidateVerifyTokenDocumentUploadResult { get; set; } = new ValidateVerifyTokenDocumentUploadResult();


        public TakeSelfeeResult TakeSelfeeResult { get; set; } = new TakeSelfeeResult();

        #region Document
        public List<DocumentTypeGroupData> DocumentTypeGroupList { get; set; } = new List<DocumentTypeGroupData>();
        public List<DocumentTypeData> DocumentTypeList { get; set; } = new List<DocumentTypeData>();
        public List<DocEvidenceData> DocEvidenceList { get; set; } = new List<DocEvidenceData>();
        #endregion

        #region Information
        public List<InterestData> InterestList { get; set; } = new List<InterestData>();
        public List<InformationSectionHeaderDTO> InformationSectionHeaderList { get; set; } = new List<InformationSectionHeaderDTO>();
        #endregion

        #region Notification
        public List<NotificationLogData> FNotificationLogList { get; set; } = new List<NotificationLogData>();
        #endregion

        #region LoanDetail
        public List<SpecialAgreementListDTO> SpecialAgreementList { get; set; } = new List<SpecialAgreementListDTO>();
        #endregion

        #region Profile
        public ObservableCollectionRange<AddressData> AddressList { get; set; } = new ObservableCollectionRange<AddressData>();
        public ObservableCollectionRange<MinistryAddrData> MinistryAddrList { get; set; } = new ObservableCollectionRange<MinistryAddrData>();
        public List<ListOfValueEntity> DegreeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> GenderList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> TitleNameList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> MaritalStatusList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> OccupationTypeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> WorkYearsList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> WorkMonthList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> SourceOfIncomeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> AddressStatusList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> RelationList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> OfficeTitleList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> BankCodeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> PayDueDateMonthList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> OtpMessageTypeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> OtpTypeList { get; set; } = new List<ListOfValueEntity>();
        public List<ListOfValueEntity> OtpLengthList { get; set; } = new List<ListOfValueEntity>();
        #endregion

        /// <summary>
        /// Has no initializer, and the three page-index properties below read it directly, so it
        /// must be assigned before any of them is used.
        /// </summary>
        public StorageData CurrentStorageData { get; set; }
        public bool CurrentStatusIsSaved { get; set; }
        /// <summary>
        /// Compares against the same enum values that App.OnStart dispatches on.
        /// </summary>
        public bool CurrentLastAccessPageIsFParamLoanType
        {
            get
            {
                return CurrentStorageData.LastAccessPageIndex == (int)EnumLastAccessPage.FParamLoanTypePage;
            }
        }

        public bool CurrentLastAccessPageIsOcrScreen
        {
            get
            {
                return CurrentStorageData.LastAccessPageIndex == (int)EnumLastAccessPage.UploadDebtPage;
            }
        }

        public bool CurrentLastAccessPageIsPeriodPage
        {
            get
            {
                return CurrentStorageData.LastAccessPageIndex == (int)EnumLastAccessPage.PeriodPage;
            }
        }

        public ParamLoanTypeData PreviousFParamLoanType { get; set; }
        /// <summary>
        /// The setter raises PreviousLoanRequestAction on every assignment, even when the same
        /// object or null is set again.
        /// </summary>
        public LoanRequestData PreviousLoanRequest
        {
            get => _previousLoanRequest;
            set
            {
                _previousLoanRequest = value;
                PreviousLoanRequestAction?.Invoke(this, new EventArgsLoanRequestData(_previousLoanRequest));
            }
        }
        public event EventHandler<EventArgsLoanRequestData> PreviousLoanRequestAction;

        private LoanRequestData _previousLoanRequest;

        public LoanRequestData New { get; set; }
        public LoanRequestData Active { get; set; }
        public LoanRequestData Closed { get; set; }

        public event EventHandler<EventNotificationLogArgs> NotificationLogAction;

        /// <summary>
        /// Counts notifications whose read flag is the unread constant or null, and raises
        /// NotificationLogAction with the count as text; e.g. 3 unread out of 5 gives "3".
        /// </summary>
        private void UpdateNotificationLog()
        {
            var notificationCount = Global.ApplicationState.FNotificationLogList.FindAll(c => c.IsReadMessage == Constant.ChatStatusUnRead || c.IsReadMessage == null);
            NotificationLogAction?.Invoke(this, new EventNotificationLogArgs(notificationCount.Count.ToString())); ;
        }
    }
}
