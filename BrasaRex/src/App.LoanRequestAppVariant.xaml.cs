/*
 * Starts the Xamarin.Forms application and decides which page the user lands on. The constructor
 * shows Global.SplashScreen and starts CallAPIAsync, which loads service data and then swaps in
 * the starter screen, but only if nothing else has replaced the splash in the meantime. OnStart
 * reads a StorageData record saved as JSON through SyrorelDAO and checks whether the stored login
 * profile has data. It then uses the recorded last page index and reference number to rebuild
 * Global.FormState from a FinAppLevel record before choosing MainPage. OnSleep writes
 * Global.StorageData back, so the page index saved at sleep is what the next OnStart acts on, and
 * OnResume tidies a stored evidence file and refreshes list data.
 */
using SYROREL.COMMONUI.DTO;
using Newtonsoft.Json;
using BrasaRex.Core;
using BrasaRex.Database;
using BrasaRex.DLO;
using BrasaRex.DTO;
using BrasaRex.DTO.Constant;
using BrasaRex.SAL;
using BrasaRex.View;
using Plugin.Permissions;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Essentials.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex
{
    public partial class App : Application
    {
        /// <summary>
        /// Static callback that the GotoProfile subscription invokes with index 0. It is invoked
        /// without a null check, so it has to be assigned before that message is first sent.
        /// </summary>
        public static ChangeNavigationToSideMenu ActionSideMenu { set; get; }

        /// <summary>
        /// The order here matters. The message subscription is registered before any page appears,
        /// the splash page becomes MainPage next, and only then is CallAPIAsync started, so the
        /// splash reference it captures is the page just assigned.
        /// </summary>
        public App()
        {
            InitializeComponent();
            // Firebase setup runs once per App construction, before the splash page is assigned
            // and before any request in CallAPIAsync.
            FirebaseService.Instance.Setup();
            // The subscription is tied to this App instance and expects a string payload. The
            // value itself is ignored and the handler always asks for side menu index 0.
            MessagingCenter.Instance.Subscribe<string>(this, Constant.MessagingCenter.GotoProfile, value =>
            {
                ActionSideMenu.Invoke(0);
            });



            // The returned task is not awaited, so the constructor goes on assigning MainPage
            // while any open popups are still being closed.
            PopupNavigation.PopAllAsync();
            // CallAPIAsync later compares MainPage against this exact page object. Replacing it
            // before that comparison suppresses the switch to the starter screen.
            MainPage = Global.SplashScreen;

            // Started without await, so the constructor returns at once with the splash shown.
            // OnStart can then run and change MainPage while these requests are still in flight.
            CallAPIAsync();
        }

        /// <summary>
        /// Runs the three start-up requests one after another, then moves from the splash to the
        /// starter screen. It is async void, so there is nothing the constructor could await, and
        /// the values the three calls return are discarded here.
        /// </summary>
        private async void CallAPIAsync()
        {
            // Captured before the first await so the check at the end can tell whether OnStart, or
            // anything else, assigned a different page while the requests ran.
            var splashPage = MainPage;
            // Each call is awaited before the next one starts. IFinListOfValue posts to
            // URL_DGLLOAN_SERVICE, so it begins only after this service address request has
            // completed.
            await WebServicesManager.Current.GetURL_ServicesCenter();
            // In sim mode this returns the fixed list after a 300 ms delay. Otherwise it sends a
            // request and, on a failure, returns a list carrying the error instead of throwing, so
            // the next step still runs.
            await SyrorelConnection.Current.IFinListOfValue();
            // Receives the geolocation implementation singleton as its argument; its result is not
            // kept here.
            await SyrorelConnection.Current.GetMinMilesDistanceAdviceMsg(GeoLocationImpl.Instance);
            // MainPage is a UI property, so the comparison and the swap are queued onto the main
            // thread rather than done on whatever thread resumed the await.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Example: a logged-out start with a stored SideMenu index sets MainPage to
                // Global.SideMenu before the requests finish, so this test is false and the side
                // menu stays. If OnStart assigned nothing, the splash is still current and the
                // starter screen replaces it.
                if (MainPage == splashPage)
                {
                    MainPage = Global.StarterScreen;
                }
            });
        }

        /// <summary>
        /// Restores the user's place after launch. With a login profile that has data, it first
        /// re-logs the device and can resume the loan status page; otherwise it goes straight to
        /// the stored page. Each branch dispatches on LastAccessPageIndex. An index with no
        /// matching case leaves MainPage untouched, so CallAPIAsync later shows the starter screen.
        /// Being async void, the platform does not wait for it to finish.
        /// </summary>
        protected override async void OnStart()
        {
            // The base call runs before any page or popup change made by this override.
            base.OnStart();
            // Null when no storage row exists yet. Every case below is reached only after null has
            // been ruled out, either directly or through the first condition of its chain.
            var storageData = GetStorageData();

            // HasData on the stored profile chooses between the re-login path and the path that
            // goes straight to the stored page.
            if (Global.ApplicationState.CurrentLoginProfile.HasData)
            {
                // Runs on a long-running task and reloads LoanRequestList from the server by
                // token. Result is false when no local profile exists or the server reports any
                // error code other than "0".
                var loginResult = await Global.ApplicationState.TryLogonNewDevice();

                // A failed re-login drops the session and lands on the side menu, whatever page
                // was stored.
                if (!loginResult.Result)
                {
                    Global.LoginState.LogOff();
                    MainPage = Global.SideMenu;

                    return;
                }
                else
                {
                    // Null storage data is handled here, which is why the later else-if checks can
                    // read storageData.LastAccessPageIndex without their own null test.
                    if (storageData == null || storageData.LastAccessPageIndex == (int)EnumLastAccessPage.SideMenu)
                    {
                        MainPage = Global.SideMenu;

                        return;
                    }
                    else if (storageData != null && storageData.LastAccessPageIndex == (int)EnumLastAccessPage.LoanStatusPage)
                    {
                        // The loan status resume always uses the first loan request.
                        // LoanRequestList must hold at least one entry by now, because an empty
                        // list makes the indexer throw ArgumentOutOfRangeException.
                        int indexLoanRequestList = 0;
                        // Assigning PreviousLoanRequest raises PreviousLoanRequestAction in
                        // ApplicationState, so subscribers are notified before the resume calls
                        // start.
                        Global.ApplicationState.PreviousLoanRequest = Global.ApplicationState.LoanRequestList[indexLoanRequestList];


                        // The same loading popup reference is kept so that every outcome below can
                        // hide it before showing an error popup or changing the page.
                        var loadingPopup = Global.LoadingPopup;
                        // Shown before the synchronous resume calls so it is up while they run.
                        await PopupNavigation.PushSpecialAsync(loadingPopup);

                        // Called synchronously with the profile's NToken and the first request's
                        // number. Item1 carries the pass or fail flag and the description; Item2
                        // is the state handed to the view model.
                        var resultResumeApplication = ResumeApplication(Global.ApplicationState.CurrentLoginProfile.NToken, Global.ApplicationState.LoanRequestList[indexLoanRequestList].LoanRequestNo);

                        // Only a successful Item1 moves on to the view model; otherwise the else
                        // branch shows an error and logs off.
                        if (resultResumeApplication.Item1.Result)
                        {
                            // The view model gets Item2 before its API call, so
                            // CallResumeMyMoneyLoanAPI works on the state of this resume.
                            ResumeMyMoneyLoanViewModel.Current.SetState(resultResumeApplication.Item2);

                            // Called without await; its Result and Description are read straight
                            // from the returned object.
                            var resumeAppResult = ResumeMyMoneyLoanViewModel.Current.CallResumeMyMoneyLoanAPI();

                            // This failure both shows the error and logs off. The handle failure
                            // further down differs: it shows the error but keeps the session and
                            // the current page.
                            if (!resumeAppResult.Result)
                            {
                                await loadingPopup.HidePopup();

                                var confirmationPopup = Global.ConfirmationPopup;
                                confirmationPopup.SetViewState(new ConfirmationPopupState($"Error: {resumeAppResult.Description}", Constant.Alert1SingleButton));
                                await PopupNavigation.PushAsync(confirmationPopup);

                                // Log off comes before the page change, so the side menu opens for
                                // a logged-out user.
                                Global.LoginState.LogOff();
                                MainPage = Global.SideMenu;
                            }
                            else
                            {
                                // Awaited, unlike the call above. The loading popup stays up until
                                // this call finishes and is hidden straight after, before its
                                // result is checked.
                                var resultHandleResumeMyMoney = await ResumeMyMoneyLoanViewModel.Current.HandleResumeMyMoneyLoanAPI();

                                await loadingPopup.HidePopup();

                                // A failed handle shows the error and returns without changing
                                // MainPage. If CallAPIAsync has not yet made its main-thread
                                // check, the splash is still current there and is replaced by the
                                // starter screen.
                                if (!resultHandleResumeMyMoney.Result)
                                {
                                    var confirmationPopup = Global.ConfirmationPopup;
                                    confirmationPopup.SetViewState(new ConfirmationPopupState($"Error {resultHandleResumeMyMoney.Description}", Constant.Alert1SingleButton));
                                    await PopupNavigation.PushAsync(confirmationPopup);

                                    return;
                                }
                                else
                                {
                                    // Exact, case-sensitive match on the literal "IN PROGRESS",
                                    // the same text that
                                    // RefreshMyCustomerLoanRequestStatusWithLoanRequestNo writes
                                    // into a request's Status. Any other status, e.g. "In
                                    // Progress", logs off and opens the side menu.
                                    if (resultHandleResumeMyMoney.Status == "IN PROGRESS")
                                    {
                                        MainPage = Global.LoanStatusPage;
                                    }
                                    else
                                    {
                                        Global.LoginState.LogOff();
                                        MainPage = Global.SideMenu;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // ResumeApplication failed before any view-model work, so hiding the
                            // loading popup is the only cleanup needed.
                            await loadingPopup.HidePopup();

                            // The failure description fills both the title text, after an "Error "
                            // prefix, and the message.
                            ErrorPopupState errorPopupState = new ErrorPopupState($"Error {resultResumeApplication.Item1.Description}", $"{resultResumeApplication.Item1.Description}");
                            // ResetViewState is chained here, so its return value is the popup
                            // that gets pushed.
                            await PopupNavigation.PushAsync(Global.ErrorPopup.ResetViewState(errorPopupState));

                            Global.LoginState.LogOff();
                            MainPage = Global.SideMenu;
                        }

                        // Shared exit for both resume outcomes, so no later page-index case runs.
                        return;
                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.FParamLoanTypePage)
                    {
                        // Maps the stored number to a request-type constant. Any number other than
                        // the MyHome or MyWork values, including an unknown one, falls through to
                        // MyMoney.
                        string loanType;

                        switch (storageData.LoanType)
                        {
                            case (int)EnumLoanId.MyHome:
                                {
                                    loanType = Constant.LoanRequestTypeMyHome;
                                    break;
                                }
                            case (int)EnumLoanId.MyWork:
                                {
                                    loanType = Constant.LoanRequestTypeMyWork;
                                    break;
                                }
                            default:
                                {
                                    loanType = Constant.LoanRequestTypeMyMoney;
                                    break;
                                }
                        }

                        // The loading popup covers only the parameter request. It is hidden before
                        // the result is checked, so both outcomes start without it.
                        var loadingPopup = Global.LoadingPopup;

                        await PopupNavigation.PushSpecialAsync(loadingPopup);

                        var myLoanHomeViewModel = MyLoanHomeViewModel.Current;
                        // The view model's state is set first and its LoanType is read back next.
                        // The request therefore uses whatever value the view model exposes after
                        // SetState, not loanType directly.
                        myLoanHomeViewModel.SetState(new ParamLoanTypeStatePage(loanType));

                        var param = myLoanHomeViewModel.LoanType;
                        // Only a successful Result goes on to read the stored record.
                        var result = await SyrorelConnection.Current.IFinParamLoanType(param);

                        await loadingPopup.HidePopup();

                        // On failure the error popup is shown and MainPage is left as it was, so
                        // the splash may still give way to the starter screen.
                        if (!result.Result)
                        {
                            var confirmationPopup = Global.ConfirmationPopup;
                            confirmationPopup.SetViewState(new ConfirmationPopupState($"Error: {result.Description}", Constant.Alert1SingleButton));

                            await PopupNavigation.PushAsync(confirmationPopup);

                            return;
                        }
                        else
                        {
                            // The saved reference number selects the FinAppLevel record. A missing
                            // record, or one whose LoanType is not MyMoney, sends the user to the
                            // side menu instead.
                            var finAppLevel = await SyrorelDAO.Current.FetchFromFinAppLevelWithRefNoAsync(storageData.RefNo);

                            if (finAppLevel != null && finAppLevel.LoanType == Constant.LoanRequestTypeMyMoney)
                            {
                                // SelectedLoanType is set to MyMoney whatever loanType was mapped
                                // to. PreviousFParamLoanType carries the mapped value with an
                                // empty second field.
                                Global.FormState.SelectedLoanType = Constant.LoanRequestTypeMyMoney;
                                Global.ApplicationState.PreviousFParamLoanType = new FParamLoanTypeData(loanType, "");
                                // Only the MyWork mapping animates the loan page here; MyHome and
                                // MyMoney leave it where it is.
                                if (storageData.LoanType == (int)EnumLoanId.MyWork)
                                {
                                    Global.MyLoanPage.AnimateToMyWorkLoanType();
                                }
                                MainPage = Global.FParamLoanPage;
                            }
                            else
                            {
                                // The side menu is assigned first and the loan page is moved to
                                // MyMoney afterwards.
                                MainPage = Global.SideMenu;
                                Global.MyLoanPage.AnimateToMyMoneyLoanType();
                            }
                            return;
                        }
                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.CustomerTypePage)
                    {
                        // In the logged-in path the customer type page always restores a MyMoney
                        // request and never reads storageData.LoanType. The logged-out path
                        // differs: there both pages share the stored-type mapping.
                        string loanType = Constant.LoanRequestTypeMyMoney;

                        var loadingPopup = Global.LoadingPopup;

                        await PopupNavigation.PushSpecialAsync(loadingPopup);

                        var myLoanHomeViewModel = MyLoanHomeViewModel.Current;
                        // Same handshake as the parameter page case: set the state, read LoanType
                        // back, then send the request.
                        myLoanHomeViewModel.SetState(new ParamLoanTypeStatePage(Constant.LoanRequestTypeMyMoney));

                        var param = myLoanHomeViewModel.LoanType;
                        var result = await SyrorelConnection.Current.IFinParamLoanType(param);

                        await loadingPopup.HidePopup();

                        if (!result.Result)
                        {
                            var confirmationPopup = Global.ConfirmationPopup;
                            confirmationPopup.SetViewState(new ConfirmationPopupState($"Error: {result.Description}", Constant.Alert1SingleButton));

                            await PopupNavigation.PushAsync(confirmationPopup);

                            return;
                        }
                        else
                        {
                            // Same rule as the parameter page case: only a MyMoney record restores
                            // the form.
                            var finAppLevel = await SyrorelDAO.Current.FetchFromFinAppLevelWithRefNoAsync(storageData.RefNo);

                            if (finAppLevel != null && finAppLevel.LoanType == Constant.LoanRequestTypeMyMoney)
                            {
                                double incomeSellF = Convert.ToDouble(finAppLevel.IncomeSell);
                                double incomeLandlordF = Convert.ToDouble(finAppLevel.IncomeLandlord);
                                double incomeOtherF = Convert.ToDouble(finAppLevel.IncomeOther);
                                double incomeTransferF = Convert.ToDouble(finAppLevel.IncomeTransfer);
                                double incomeLaborF = Convert.ToDouble(finAppLevel.IncomeLabor);
                                double incomeOwnHomeF = Convert.ToDouble(finAppLevel.IncomeOwnHome);

                                // Kept as text; they are converted to long only when the record
                                // marks an existing customer.
                                string customerId = finAppLevel.CustomerId;
                                string finCustomerId = finAppLevel.FinCustomerId;

                                // Built only to feed the four selection objects below. Its first
                                // argument is empty and it takes just three of the six incomes, so
                                // it is not a full copy of the record.
                                var ocrLoanRequestData = new OcrLoanRequestData(
                                           "",
                                           finAppLevel.FinalPayTypeId,
                                           finAppLevel.FinalPayTypeName,
                                          finAppLevel.SourceOfIncomeId,
                                           finAppLevel.SourceOfIncomeName,
                                           finAppLevel.IncomeSell,
                                           finAppLevel.IncomeOwnHome,
                                           finAppLevel.IncomeLandlord,
                                           finAppLevel.VehicleBrand,
                                           finAppLevel.VehicleModel,
                                           finAppLevel.VehicleRegNo);

                                // Pay type and income source are rebuilt as id-and-name pairs from
                                // the values copied into ocrLoanRequestData.
                                var finalPayTypeData = new FinalPayTypeData(ocrLoanRequestData.FinalPayTypeId, ocrLoanRequestData.FinalPayTypeName);
                                var sourceOfIncomeData = new SourceOfIncomeData(ocrLoanRequestData.SourceOfIncomeId, ocrLoanRequestData.SourceOfIncomeName);

                                // The record gives brand and model only as text, so the same text
                                // serves as both id and name.
                                var vehicleBrandData = new VehicleBrandData(ocrLoanRequestData.VehicleBrand, ocrLoanRequestData.VehicleBrand);
                                var vehicleModelData = new VehicleModelData(ocrLoanRequestData.VehicleModel, ocrLoanRequestData.VehicleModel);


                                // Unlike the parameter page case, SelectedLoanType follows
                                // loanType here, and loanType is fixed to MyMoney in this case.
                                if (!string.IsNullOrEmpty(loanType))
                                {
                                    Global.FormState.SelectedLoanType = loanType;
                                    Global.ApplicationState.PreviousFParamLoanType = new FParamLoanTypeData(loanType, "");
                                }

                                // These pass the current Global.LOAN_TYPE_ID and Global.REF_CODE
                                // to the view models. Neither value comes from finAppLevel, so
                                // they reflect whatever those globals hold at this point.
                                Global.MyLoanPage.SendReferenceToMyLoanHomeViewModel(Global.LOAN_TYPE_ID);
                                Global.MyLoanPage.SendReferenceToApplyMyMoneyLoanViewModel(Global.REF_CODE);
                                // The customer type read from the record decides whether real
                                // customer ids reach ExistCustomerCheck.
                                Global.FormState.SelectedCustomerType = finAppLevel.CustomerType;
                                if (Global.FormState.SelectedCustomerType == Constant.ExistCustomerType)
                                {
                                    // For text, Convert.ToInt64 gives 0 for null and throws
                                    // FormatException for non-numeric text. A customer who is not
                                    // existing passes 0 for both ids instead.
                                    long customerIdLong = Convert.ToInt64(customerId);
                                    long finCustomerIdLong = Convert.ToInt64(finCustomerId);
                                    Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, customerIdLong, finCustomerIdLong);
                                }
                                else
                                {
                                    Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, 0, 0);
                                }
                                // Personal details go into FormState fields, while the mobile
                                // number goes to the view model through the loan page.
                                Global.FormState.SelectedTitleNameId = finAppLevel.TitleNameId;
                                Global.FormState.SelectedFirstName = finAppLevel.FirstName;
                                Global.FormState.SelectedLastName = finAppLevel.LastName;
                                Global.FormState.SelectedThaiIdCardNo = finAppLevel.NationalId;
                                Global.MyLoanPage.SendMobileNoToApplyMyMoneyLoanViewModel(finAppLevel.MobileNo);
                                Global.FormState.SelectedCarLicensePlateNo = finAppLevel.VehicleRegNo;
                                Global.FormState.SelectedCity = finAppLevel.City;
                                // The other-car checkbox is always cleared on restore, whatever
                                // the record holds.
                                Global.FormState.SelectedCheckedOtherCarCheckBox = false;
                                // With VAT registration the first tab's address line comes from
                                // Address2; without it, from Address1. The remaining address parts
                                // use the same fields in both arms.
                                if (finAppLevel.VatFlag == Constant.ValueYes)
                                {
                                    Global.FormState.SelectedCheckedVATRegistrationCheckBox = true;
                                    // "filled" is written only when Address1 is null, so an
                                    // existing value survives. Whether set here or kept, the value
                                    // is sent to the address drop-down view model after this
                                    // if-else.
                                    if (Global.LoadLoanRequestData.Address1 == null)
                                    {
                                        Global.LoadLoanRequestData.Address1 = "filled";
                                    }
                                    Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address2;
                                    Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                    Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                    Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                    Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                    Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                    Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                    Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                    Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                                }
                                else
                                {
                                    Global.FormState.SelectedCheckedVATRegistrationCheckBox = false;
                                    if (Global.LoadLoanRequestData.Address1 == null)
                                    {
                                        Global.LoadLoanRequestData.Address1 = "filled";
                                    }
                                    Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address1;
                                    Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                    Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                    Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                    Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                    Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                    Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                    Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                    Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                                }
                                Global.MyLoanPage.SendToMyLoanDropDownBoxAddress1ViewModel(Global.LoadLoanRequestData.Address1);

                                // The second tab always takes the institution address fields,
                                // whatever the VAT flag says.
                                Global.FormState.LoanRequest2TabViewContentAddress1 = finAppLevel.InstitutionAddress1;
                                Global.FormState.LoanRequest2TabViewContentAlley = finAppLevel.InstitutionAliasName;
                                Global.FormState.SelectedInstitutionAddressSubDistrictId = finAppLevel.InstitutionSubDistrictId;
                                Global.FormState.LoanRequest2TabViewContentSubDistrictText = finAppLevel.InstitutionSubDistrictName;
                                Global.FormState.SelectedInstitutionDistrictId = finAppLevel.InstitutionDistrictId;
                                Global.FormState.LoanRequest2TabViewContentDistrictText = finAppLevel.InstitutionDistrictName;
                                Global.FormState.SelectedInstitutionProvinceId = finAppLevel.InstitutionProvinceId;
                                Global.FormState.LoanRequest2TabViewContentProvinceText = finAppLevel.InstitutionProvinceName;
                                Global.FormState.LoanRequest2TabViewContentPostcodeText = finAppLevel.InstitutionZipCode;

                                // Reference person 1 fills the other-car fields and reference
                                // person 3 fills the car fields; reference person 2 is not read.
                                Global.FormState.SelectedOtherCarFirstName = finAppLevel.ReferenceFirstName1;
                                Global.FormState.SelectedOtherCarLastName = finAppLevel.ReferenceLastName1;
                                Global.FormState.SelectedOtherCarLandlordMobileNo = finAppLevel.ReferenceMobileNo1;

                                Global.FormState.SelectedCarFirstName = finAppLevel.ReferenceFirstName3;
                                Global.FormState.SelectedCarLastName = finAppLevel.ReferenceLastName3;
                                Global.FormState.SelectedCarLandlordMobileNo = finAppLevel.ReferenceMobileNo3;

                                // These are the values parsed at the top of this case; e.g. an
                                // IncomeSell of "15000" is stored as 15000.0.
                                Global.FormState.SelectedIncomeSell = incomeSellF;
                                Global.FormState.SelectedIncomeLandlord = incomeLandlordF;
                                Global.FormState.SelectedIncomeOther = incomeOtherF;
                                Global.FormState.SelectedIncomeTransfer = incomeTransferF;
                                Global.FormState.SelectedIncomeLabor = incomeLaborF;
                                Global.FormState.SelectedIncomeOwnHome = incomeOwnHomeF;

                                // Brand and model are stored twice: as selection objects and as
                                // plain text.
                                Global.FormState.SelectedDueDate = finAppLevel.DueDate;
                                Global.FormState.SelectedCarBrandIdData = vehicleBrandData;
                                Global.FormState.SelectedCarModelIdData = vehicleModelData;
                                Global.FormState.CarBrand = finAppLevel.VehicleBrand;
                                Global.FormState.CarModel = finAppLevel.VehicleModel;
                                Global.FormState.CarRegistrationBook = finAppLevel.RegistrationBookName;

                                // Pay type and income source selections are the last form values
                                // set before the page switch.
                                Global.FormState.FinalPayTypeIdData = finalPayTypeData;
                                Global.FormState.SourceOfIncomeIdData = sourceOfIncomeData;

                                // The page is swapped only after every form field has been
                                // assigned.
                                MainPage = Global.FParamLoanPage;
                            }
                            else
                            {
                                // Same fallback as the parameter page case: side menu first, then
                                // the MyMoney animation.
                                MainPage = Global.SideMenu;
                                Global.MyLoanPage.AnimateToMyMoneyLoanType();
                            }
                        }

                        return;
                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.UploadDebtPage)
                    {
                        // The upload page is rebuilt from literal parameter values plus
                        // Global.CAMPAIGN. It reads neither storageData.RefNo nor the server, so
                        // it does not depend on a stored record.
                        var paramLoanTypeData = new ParamLoanTypeData(
                            Constant.LoanRequestTypeMyMoney,
                            "100000",
                            Global.CAMPAIGN,
                            "25000",
                            "0.12",
                            "2");

                        // The action is updated before the page is set, and the OCR navigation
                        // runs afterwards. That navigation uses ApplicationState.OcrResult, which
                        // starts as a new empty GetOcrResult unless something has replaced it.
                        Global.Action1.UpdateViewAction(paramLoanTypeData);
                        MainPage = Global.ApplyLoanRequestPage;
                        Global.UploadDebtScreen.TryToGotoOcrScreen(Global.ApplicationState.OcrResult);

                        return;
                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.PeriodPage)
                    {
                        // The period page needs no parameter request: it reads the record directly
                        // and fills a wider set of FormState fields than the parameter page cases
                        // do.
                        var finAppLevel = await SyrorelDAO.Current.FetchFromFinAppLevelWithRefNoAsync(storageData.RefNo);
                        if (finAppLevel != null && finAppLevel.LoanType == Constant.LoanRequestTypeMyMoney)
                        {
                            // The loan type, already known to be MyMoney from the check above, is
                            // copied to the form, and the loan page is animated to MyMoney.
                            if (!string.IsNullOrEmpty(finAppLevel.LoanType))
                            {
                                Global.FormState.SelectedLoanType = finAppLevel.LoanType;
                                Global.ApplicationState.PreviousFParamLoanType = new FParamLoanTypeData(finAppLevel.LoanType, "");
                                Global.MyLoanPage.AnimateToMyMoneyLoanType();
                            }

                            // The record's RefCode is written to both reference globals before the
                            // SendReference calls below.
                            long currentRefCode = finAppLevel.RefCode;
                            Global.ReferenceCode = currentRefCode;
                            Global.ReferenceCodeData.RefNo = currentRefCode;
                            Global.MyLoanPage.SendReferenceToMyLoanHomeViewModel(Global.LOAN_TYPE_ID);
                            Global.MyLoanPage.SendReferenceToApplyMyMoneyLoanViewModel(Global.REF_CODE);
                            Global.FormState.SelectedCustomerType = finAppLevel.CustomerType;
                            if (Global.FormState.SelectedCustomerType == Constant.ExistCustomerType)
                            {
                                long customerIdLong = Convert.ToInt64(finAppLevel.CustomerId);
                                long finCustomerIdLong = Convert.ToInt64(finAppLevel.FinCustomerId);
                                Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, customerIdLong, finCustomerIdLong);
                            }
                            else
                            {
                                Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, 0, 0);
                            }
                            Global.FormState.SelectedTitleNameId = finAppLevel.TitleNameId;
                            Global.FormState.SelectedFirstName = finAppLevel.FirstName;
                            Global.FormState.SelectedLastName = finAppLevel.LastName;
                            Global.FormState.SelectedThaiIdCardNo = finAppLevel.NationalId;
                            Global.MyLoanPage.SendMobileNoToApplyMyMoneyLoanViewModel(finAppLevel.MobileNo);

                            // Unlike the parameter page cases, this path also fills the unprefixed
                            // identity fields, using a fixed sex id and the title id converted to
                            // text.
                            Global.FormState.NationalId = finAppLevel.NationalId;
                            Global.FormState.SexId = Constant.SexIdMyMoney;

                            Global.FormState.TitleNameId = Convert.ToString(finAppLevel.TitleNameId);
                            Global.FormState.TitleNameFirstName = finAppLevel.TitleName;
                            Global.FormState.FirstName = finAppLevel.FirstName;
                            Global.FormState.LastName = finAppLevel.LastName;

                            Global.FormState.SelectedCarLicensePlateNo = finAppLevel.VehicleRegNo;
                            Global.FormState.SelectedCity = finAppLevel.City;
                            // The VAT checkbox is computed straight from the flag, and the same
                            // comparison then picks the address set.
                            Global.FormState.SelectedCheckedVATRegistrationCheckBox = finAppLevel.VatFlag == Constant.ValueYes ? true : false;
                            Global.FormState.SelectedCheckedOtherCarCheckBox = false;
                            if (finAppLevel.VatFlag == Constant.ValueYes)
                            {
                                if (Global.LoadLoanRequestData.Address1 == null)
                                {
                                    Global.LoadLoanRequestData.Address1 = "filled";
                                }
                                // The address status, like the address line, comes from set 2 with
                                // VAT registration and from set 1 without it.
                                Global.FormState.AddressStatusId = Convert.ToString(finAppLevel.AddressStatusId2);
                                Global.FormState.AddressStatusName = finAppLevel.AddressStatusName2;
                                Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address2;
                                Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                            }
                            else
                            {
                                // Same null-only "filled" marker as in the VAT arm.
                                if (Global.LoadLoanRequestData.Address1 == null)
                                {
                                    Global.LoadLoanRequestData.Address1 = "filled";
                                }
                                Global.FormState.AddressStatusId = Convert.ToString(finAppLevel.AddressStatusId1);
                                Global.FormState.AddressStatusName = finAppLevel.AddressStatusName1;
                                Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address1;
                                Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                            }
                            Global.MyLoanPage.SendToMyLoanDropDownBoxAddress1ViewModel(Global.LoadLoanRequestData.Address1);

                            // The institution address status id and name are MyMoney constants,
                            // not fields of the record.
                            Global.FormState.InstitutionAddressStatusId = Constant.InstitutionAddressStatusIdMyMoney;
                            Global.FormState.InstitutionAddressStatusName = Constant.InstitutionAddressStatusNameMyMoney;
                            Global.FormState.LoanRequest2TabViewContentAddress1 = finAppLevel.InstitutionAddress1;
                            Global.FormState.LoanRequest2TabViewContentAlley = finAppLevel.InstitutionAliasName;
                            Global.FormState.SelectedInstitutionAddressSubDistrictId = finAppLevel.InstitutionSubDistrictId;
                            Global.FormState.LoanRequest2TabViewContentSubDistrictText = finAppLevel.InstitutionSubDistrictName;
                            Global.FormState.SelectedInstitutionDistrictId = finAppLevel.InstitutionDistrictId;
                            Global.FormState.LoanRequest2TabViewContentDistrictText = finAppLevel.InstitutionDistrictName;
                            Global.FormState.SelectedInstitutionProvinceId = finAppLevel.InstitutionProvinceId;
                            Global.FormState.LoanRequest2TabViewContentProvinceText = finAppLevel.InstitutionProvinceName;
                            Global.FormState.LoanRequest2TabViewContentPostcodeText = finAppLevel.InstitutionZipCode;

                            // This path also restores the reference persons' title ids, which the
                            // parameter page cases leave out.
                            Global.FormState.SelectedOtherCarTitleNameId = finAppLevel.ReferenceTitleNameFirstName1;
                            Global.FormState.SelectedOtherCarFirstName = finAppLevel.ReferenceFirstName1;
                            Global.FormState.SelectedOtherCarLastName = finAppLevel.ReferenceLastName1;

                            Global.FormState.SelectedOtherCarLandlordMobileNo = finAppLevel.ReferenceMobileNo1;

                            Global.FormState.SelectedCarTitleNameId = finAppLevel.ReferenceTitleNameFirstName3;
                            Global.FormState.SelectedCarFirstName = finAppLevel.ReferenceFirstName3;
                            Global.FormState.SelectedCarLastName = finAppLevel.ReferenceLastName3;
                            Global.FormState.SelectedCarLandlordMobileNo = finAppLevel.ReferenceMobileNo3;

                            // Each income gets a constant id, its raw text and its parsed value;
                            // e.g. IncomeSell "12000" gives IncomeSellText "12000" and
                            // SelectedIncomeSell 12000.0. Parsing is interleaved with the writes
                            // here, so a FormatException leaves the earlier fields already set.
                            Global.FormState.IncomeSellId = Constant.IncomeSellIdMyMoney;
                            Global.FormState.IncomeSellText = finAppLevel.IncomeSell;
                            double incomeSellF = Convert.ToDouble(finAppLevel.IncomeSell);
                            Global.FormState.SelectedIncomeSell = incomeSellF;

                            Global.FormState.IncomeLandlordId = Constant.IncomeLandlordIdMyMoney;
                            Global.FormState.IncomeLandlordText = finAppLevel.IncomeLandlord;
                            double incomeLandlordF = Convert.ToDouble(finAppLevel.IncomeLandlord);
                            Global.FormState.SelectedIncomeLandlord = incomeLandlordF;

                            Global.FormState.IncomeOtherId = Constant.IncomeOtherIdMyMoney;
                            Global.FormState.IncomeOtherText = finAppLevel.IncomeOther;
                            double incomeOtherF = Convert.ToDouble(finAppLevel.IncomeOther);
                            Global.FormState.SelectedIncomeOther = incomeOtherF;

                            Global.FormState.IncomeTransferId = Constant.IncomeTransferIdMyMoney;
                            Global.FormState.IncomeTransferText = finAppLevel.IncomeTransfer;
                            double incomeTransferF = Convert.ToDouble(finAppLevel.IncomeTransfer);
                            Global.FormState.SelectedIncomeTransfer = incomeTransferF;

                            Global.FormState.IncomeLaborId = Constant.IncomeLaborIdMyMoney;
                            Global.FormState.IncomeLaborText = finAppLevel.IncomeLabor;
                            double incomeLaborF = Convert.ToDouble(finAppLevel.IncomeLabor);
                            Global.FormState.SelectedIncomeLabor = incomeLaborF;

                            // Last of the six incomes; each one follows the same three-field
                            // pattern.
                            Global.FormState.IncomeOwnHomeId = Constant.IncomeOwnHomeIdMyMoney;
                            Global.FormState.IncomeOwnHomeText = finAppLevel.IncomeOwnHome;
                            double incomeOwnHomeF = Convert.ToDouble(finAppLevel.IncomeOwnHome);
                            Global.FormState.SelectedIncomeOwnHome = incomeOwnHomeF;

                            // CarLicencePlateNo and City are filled from their own record fields,
                            // separately from the selected plate number and city set earlier.
                            Global.FormState.SelectedDueDate = finAppLevel.DueDate;
                            Global.FormState.CarLicencePlateNo = finAppLevel.CarLicencePlateNo;
                            Global.FormState.City = finAppLevel.City;
                            // New selection objects use the text as both id and name, as in the
                            // parameter page cases.
                            Global.FormState.SelectedCarBrandIdData = new VehicleBrandData(finAppLevel.VehicleBrand, finAppLevel.VehicleBrand);
                            Global.FormState.SelectedCarModelIdData = new VehicleModelData(finAppLevel.VehicleModel, finAppLevel.VehicleModel);
                            Global.FormState.CarBrand = finAppLevel.VehicleBrand;
                            Global.FormState.CarModel = finAppLevel.VehicleModel;
                            Global.FormState.CarRegistrationBook = finAppLevel.RegistrationBookName;

                            // Awaited so the refresh completes before PeriodPage becomes MainPage;
                            // the returned value is not used.
                            var resultRefreshCarBrandAndModel = await EnquiryModelViewModel.Current.RefreshCarBrandAndModel(finAppLevel.VehicleBrand, finAppLevel.VehicleModel);

                            MainPage = Global.PeriodPage;
                        }
                        else
                        {
                            // Missing or non-MyMoney record: side menu first, then the MyMoney
                            // animation.
                            MainPage = Global.SideMenu;
                            Global.MyLoanPage.AnimateToMyMoneyLoanType();
                        }

                        return;
                    }
                }
            }
            else
            {
                // Without profile data there is no re-login and no loan status case. A stored
                // LoanStatusPage index therefore matches none of the cases below, and MainPage is
                // left for CallAPIAsync to switch to the starter screen.
                if (storageData == null || storageData.LastAccessPageIndex == (int)EnumLastAccessPage.SideMenu)
                {
                    MainPage = Global.SideMenu;

                    return;
                }
                else
                {
                    // Both pages share one restore here, and both map storageData.LoanType. A
                    // stored MyWork type with a MyMoney record therefore sets SelectedLoanType to
                    // MyWork, whereas the logged-in path sets MyMoney for either page.
                    if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.FParamLoanTypePage || storageData.LastAccessPageIndex == (int)EnumLastAccessPage.CustomerTypePage)
                    {

                        string loanType;

                        // Same mapping as before: MyHome and MyWork values map to their constants,
                        // and every other number maps to MyMoney.
                        switch (storageData.LoanType)
                        {
                            case (int)EnumLoanId.MyHome:
                                {
                                    loanType = Constant.LoanRequestTypeMyHome;
                                    break;
                                }
                            case (int)EnumLoanId.MyWork:
                                {
                                    loanType = Constant.LoanRequestTypeMyWork;
                                    break;
                                }
                            default:
                                {
                                    loanType = Constant.LoanRequestTypeMyMoney;
                                    break;
                                }
                        }

                        var loadingPopup = Global.LoadingPopup;

                        // The popup covers only the parameter request and is hidden before the
                        // result is checked.
                        await PopupNavigation.PushSpecialAsync(loadingPopup);

                        var myLoanHomeViewModel = MyLoanHomeViewModel.Current;
                        // State is set, then LoanType is read back for the request, as in the
                        // logged-in cases.
                        myLoanHomeViewModel.SetState(new ParamLoanTypeStatePage(loanType));

                        var param = myLoanHomeViewModel.LoanType;
                        var result = await SyrorelConnection.Current.IFinParamLoanType(param);

                        await loadingPopup.HidePopup();

                        // A failed request shows the error and keeps MainPage unchanged.
                        if (!result.Result)
                        {
                            var confirmationPopup = Global.ConfirmationPopup;
                            confirmationPopup.SetViewState(new ConfirmationPopupState($"Error: {result.Description}", Constant.Alert1SingleButton));

                            await PopupNavigation.PushAsync(confirmationPopup);

                            return;
                        }
                        else
                        {
                            // The record is looked up by the saved reference number; only a
                            // MyMoney record continues.
                            var finAppLevel = await SyrorelDAO.Current.FetchFromFinAppLevelWithRefNoAsync(storageData.RefNo);

                            if (finAppLevel != null && finAppLevel.LoanType == Constant.LoanRequestTypeMyMoney)
                            {

                                // Parsed before any form write, with the same rules as before:
                                // null gives 0, and non-numeric text throws FormatException.
                                double incomeSellF = Convert.ToDouble(finAppLevel.IncomeSell);
                                double incomeLandlordF = Convert.ToDouble(finAppLevel.IncomeLandlord);
                                double incomeOtherF = Convert.ToDouble(finAppLevel.IncomeOther);
                                double incomeTransferF = Convert.ToDouble(finAppLevel.IncomeTransfer);
                                double incomeLaborF = Convert.ToDouble(finAppLevel.IncomeLabor);
                                double incomeOwnHomeF = Convert.ToDouble(finAppLevel.IncomeOwnHome);

                                string customerId = finAppLevel.CustomerId;
                                string finCustomerId = finAppLevel.FinCustomerId;

                                // Helper object used only to build the four selection objects
                                // below.
                                var ocrLoanRequestData = new OcrLoanRequestData(
                                           "",
                                           finAppLevel.FinalPayTypeId,
                                           finAppLevel.FinalPayTypeName,
                                          finAppLevel.SourceOfIncomeId,
                                           finAppLevel.SourceOfIncomeName,
                                           finAppLevel.IncomeSell,
                                           finAppLevel.IncomeOwnHome,
                                           finAppLevel.IncomeLandlord,
                                           finAppLevel.VehicleBrand,
                                           finAppLevel.VehicleModel,
                                           finAppLevel.VehicleRegNo);

                                var finalPayTypeData = new FinalPayTypeData(ocrLoanRequestData.FinalPayTypeId, ocrLoanRequestData.FinalPayTypeName);
                                var sourceOfIncomeData = new SourceOfIncomeData(ocrLoanRequestData.SourceOfIncomeId, ocrLoanRequestData.SourceOfIncomeName);

                                var vehicleBrandData = new VehicleBrandData(ocrLoanRequestData.VehicleBrand, ocrLoanRequestData.VehicleBrand);
                                var vehicleModelData = new VehicleModelData(ocrLoanRequestData.VehicleModel, ocrLoanRequestData.VehicleModel);


                                // Here loanType comes from the stored number, so the form's loan
                                // type can differ from the MyMoney type of the record.
                                if (!string.IsNullOrEmpty(loanType))
                                {
                                    Global.FormState.SelectedLoanType = loanType;
                                    Global.ApplicationState.PreviousFParamLoanType = new FParamLoanTypeData(loanType, "");
                                }

                                Global.MyLoanPage.SendReferenceToMyLoanHomeViewModel(Global.LOAN_TYPE_ID);
                                Global.MyLoanPage.SendReferenceToApplyMyMoneyLoanViewModel(Global.REF_CODE);
                                Global.FormState.SelectedCustomerType = finAppLevel.CustomerType;
                                // Existing customers pass their ids converted to long; everyone
                                // else passes 0 and 0.
                                if (Global.FormState.SelectedCustomerType == Constant.ExistCustomerType)
                                {
                                    long customerIdLong = Convert.ToInt64(customerId);
                                    long finCustomerIdLong = Convert.ToInt64(finCustomerId);
                                    Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, customerIdLong, finCustomerIdLong);
                                }
                                else
                                {
                                    Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, 0, 0);
                                }
                                Global.FormState.SelectedTitleNameId = finAppLevel.TitleNameId;
                                Global.FormState.SelectedFirstName = finAppLevel.FirstName;
                                Global.FormState.SelectedLastName = finAppLevel.LastName;
                                Global.FormState.SelectedThaiIdCardNo = finAppLevel.NationalId;
                                Global.MyLoanPage.SendMobileNoToApplyMyMoneyLoanViewModel(finAppLevel.MobileNo);

                                Global.FormState.SelectedCarLicensePlateNo = finAppLevel.VehicleRegNo;
                                Global.FormState.SelectedCity = finAppLevel.City;
                                Global.FormState.SelectedCheckedOtherCarCheckBox = false;
                                // VAT registration picks Address2 for the first tab address line;
                                // otherwise Address1 is used.
                                if (finAppLevel.VatFlag == Constant.ValueYes)
                                {
                                    Global.FormState.SelectedCheckedVATRegistrationCheckBox = true;

                                    // The marker is written only when Address1 is null.
                                    if (Global.LoadLoanRequestData.Address1 == null)
                                    {
                                        Global.LoadLoanRequestData.Address1 = "filled";
                                    }
                                    Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address2;
                                    Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                    Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                    Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                    Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                    Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                    Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                    Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                    Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                                }
                                else
                                {
                                    Global.FormState.SelectedCheckedVATRegistrationCheckBox = false;
                                    if (Global.LoadLoanRequestData.Address1 == null)
                                    {
                                        Global.LoadLoanRequestData.Address1 = "filled";
                                    }
                                    Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address1;
                                    Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                    Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                    Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                    Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                    Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                    Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                    Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                    Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                                }
                                // Sent after both arms, so the drop-down receives the value in
                                // either case.
                                Global.MyLoanPage.SendToMyLoanDropDownBoxAddress1ViewModel(Global.LoadLoanRequestData.Address1);

                                // The second tab takes the institution address, the same in both
                                // VAT arms.
                                Global.FormState.LoanRequest2TabViewContentAddress1 = finAppLevel.InstitutionAddress1;
                                Global.FormState.LoanRequest2TabViewContentAlley = finAppLevel.InstitutionAliasName;
                                Global.FormState.SelectedInstitutionAddressSubDistrictId = finAppLevel.InstitutionSubDistrictId;
                                Global.FormState.LoanRequest2TabViewContentSubDistrictText = finAppLevel.InstitutionSubDistrictName;
                                Global.FormState.SelectedInstitutionDistrictId = finAppLevel.InstitutionDistrictId;
                                Global.FormState.LoanRequest2TabViewContentDistrictText = finAppLevel.InstitutionDistrictName;
                                Global.FormState.SelectedInstitutionProvinceId = finAppLevel.InstitutionProvinceId;
                                Global.FormState.LoanRequest2TabViewContentProvinceText = finAppLevel.InstitutionProvinceName;
                                Global.FormState.LoanRequest2TabViewContentPostcodeText = finAppLevel.InstitutionZipCode;

                                // Only reference persons 1 and 3 are restored.
                                Global.FormState.SelectedOtherCarFirstName = finAppLevel.ReferenceFirstName1;
                                Global.FormState.SelectedOtherCarLastName = finAppLevel.ReferenceLastName1;
                                Global.FormState.SelectedOtherCarLandlordMobileNo = finAppLevel.ReferenceMobileNo1;

                                Global.FormState.SelectedCarFirstName = finAppLevel.ReferenceFirstName3;
                                Global.FormState.SelectedCarLastName = finAppLevel.ReferenceLastName3;
                                Global.FormState.SelectedCarLandlordMobileNo = finAppLevel.ReferenceMobileNo3;

                                // These incomes were parsed at the top of this case.
                                Global.FormState.SelectedIncomeSell = incomeSellF;
                                Global.FormState.SelectedIncomeLandlord = incomeLandlordF;
                                Global.FormState.SelectedIncomeOther = incomeOtherF;
                                Global.FormState.SelectedIncomeTransfer = incomeTransferF;
                                Global.FormState.SelectedIncomeLabor = incomeLaborF;
                                Global.FormState.SelectedIncomeOwnHome = incomeOwnHomeF;

                                Global.FormState.SelectedDueDate = finAppLevel.DueDate;
                                Global.FormState.SelectedCarBrandIdData = vehicleBrandData;
                                Global.FormState.SelectedCarModelIdData = vehicleModelData;
                                Global.FormState.CarBrand = finAppLevel.VehicleBrand;
                                Global.FormState.CarModel = finAppLevel.VehicleModel;
                                Global.FormState.CarRegistrationBook = finAppLevel.RegistrationBookName;

                                Global.FormState.FinalPayTypeIdData = finalPayTypeData;
                                Global.FormState.SourceOfIncomeIdData = sourceOfIncomeData;

                                // The page is set after all the form assignments.
                                MainPage = Global.FParamLoanPage;
                            }
                            else
                            {
                                // Fallback for a missing or non-MyMoney record.
                                MainPage = Global.SideMenu;
                                Global.MyLoanPage.AnimateToMyMoneyLoanType();
                            }
                        }

                        return;

                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.UploadDebtPage)
                    {

                        // Same literal parameters as the logged-in upload case; no record or
                        // server call is involved.
                        var paramLoanTypeData = new ParamLoanTypeData(
                                        Constant.LoanRequestTypeMyMoney,
                                        "100000",
                                        Global.CAMPAIGN,
                                        "25000",
                                        "0.12",
                                        "2");

                        // Same order as before: action first, then the page, then the OCR
                        // navigation.
                        Global.Action1.UpdateViewAction(paramLoanTypeData);

                        MainPage = Global.ApplyLoanRequestPage;

                        Global.UploadDebtScreen.TryToGotoOcrScreen(Global.ApplicationState.OcrResult);

                        return;
                    }
                    else if (storageData.LastAccessPageIndex == (int)EnumLastAccessPage.PeriodPage)
                    {
                        // This logged-out period page restore mirrors the logged-in one field for
                        // field.
                        var finAppLevel = await SyrorelDAO.Current.FetchFromFinAppLevelWithRefNoAsync(storageData.RefNo);
                        if (finAppLevel != null && finAppLevel.LoanType == Constant.LoanRequestTypeMyMoney)
                        {
                            if (!string.IsNullOrEmpty(finAppLevel.LoanType))
                            {
                                Global.FormState.SelectedLoanType = finAppLevel.LoanType;
                                Global.ApplicationState.PreviousFParamLoanType = new FParamLoanTypeData(finAppLevel.LoanType, "");
                                Global.MyLoanPage.AnimateToMyMoneyLoanType();
                            }

                            // RefCode goes to both reference globals before the view models are
                            // told about the reference.
                            long currentRefCode = finAppLevel.RefCode;
                            Global.ReferenceCode = currentRefCode;
                            Global.ReferenceCodeData.RefNo = currentRefCode;
                            Global.MyLoanPage.SendReferenceToMyLoanHomeViewModel(Global.LOAN_TYPE_ID);
                            Global.MyLoanPage.SendReferenceToApplyMyMoneyLoanViewModel(Global.REF_CODE);
                            Global.FormState.SelectedCustomerType = finAppLevel.CustomerType;
                            if (Global.FormState.SelectedCustomerType == Constant.ExistCustomerType)
                            {
                                long customerIdLong = Convert.ToInt64(finAppLevel.CustomerId);
                                long finCustomerIdLong = Convert.ToInt64(finAppLevel.FinCustomerId);
                                Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, customerIdLong, finCustomerIdLong);
                            }
                            else
                            {
                                Global.MyLoanPage.ExistCustomerCheck(Global.NATIONAL_ID, 0, 0);
                            }
                            Global.FormState.SelectedTitleNameId = finAppLevel.TitleNameId;
                            Global.FormState.SelectedFirstName = finAppLevel.FirstName;
                            Global.FormState.SelectedLastName = finAppLevel.LastName;
                            Global.FormState.SelectedThaiIdCardNo = finAppLevel.NationalId;
                            Global.MyLoanPage.SendMobileNoToApplyMyMoneyLoanViewModel(finAppLevel.MobileNo);

                            // Unprefixed identity fields are filled only on the period page path.
                            Global.FormState.NationalId = finAppLevel.NationalId;
                            Global.FormState.SexId = Constant.SexIdMyMoney;

                            Global.FormState.TitleNameId = Convert.ToString(finAppLevel.TitleNameId);
                            Global.FormState.TitleNameFirstName = finAppLevel.TitleName;
                            Global.FormState.FirstName = finAppLevel.FirstName;
                            Global.FormState.LastName = finAppLevel.LastName;

                            Global.FormState.SelectedCarLicensePlateNo = finAppLevel.VehicleRegNo;
                            Global.FormState.SelectedCity = finAppLevel.City;
                            // The checkbox and the address-set choice below both test the same VAT
                            // flag.
                            Global.FormState.SelectedCheckedVATRegistrationCheckBox = finAppLevel.VatFlag == Constant.ValueYes ? true : false;
                            Global.FormState.SelectedCheckedOtherCarCheckBox = false;
                            if (finAppLevel.VatFlag == Constant.ValueYes)
                            {
                                if (Global.LoadLoanRequestData.Address1 == null)
                                {
                                    Global.LoadLoanRequestData.Address1 = "filled";
                                }
                                // Status set 2 goes with Address2.
                                Global.FormState.AddressStatusId = Convert.ToString(finAppLevel.AddressStatusId2);
                                Global.FormState.AddressStatusName = finAppLevel.AddressStatusName2;
                                Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address2;
                                Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                            }
                            else
                            {
                                if (Global.LoadLoanRequestData.Address1 == null)
                                {
                                    Global.LoadLoanRequestData.Address1 = "filled";
                                }
                                // Status set 1 goes with Address1.
                                Global.FormState.AddressStatusId = Convert.ToString(finAppLevel.AddressStatusId1);
                                Global.FormState.AddressStatusName = finAppLevel.AddressStatusName1;
                                Global.FormState.LoanRequest1TabViewContentAddress1 = finAppLevel.Address1;
                                Global.FormState.LoanRequest1TabViewContentAlley = finAppLevel.AliasName;
                                Global.FormState.SelectedAddressSubDistrictId = finAppLevel.SubDistrictId;
                                Global.FormState.LoanRequest1TabViewContentSubDistrictText = finAppLevel.SubDistrictName;
                                Global.FormState.SelectedDistrictId = finAppLevel.DistrictId;
                                Global.FormState.LoanRequest1TabViewContentDistrictText = finAppLevel.DistrictName;
                                Global.FormState.SelectedProvinceId = finAppLevel.ProvinceId;
                                Global.FormState.LoanRequest1TabViewContentProvinceText = finAppLevel.ProvinceName;
                                Global.FormState.LoanRequest1TabViewContentPostcodeText = finAppLevel.ZipCode;
                            }
                            Global.MyLoanPage.SendToMyLoanDropDownBoxAddress1ViewModel(Global.LoadLoanRequestData.Address1);

                            // Institution status values are constants, not record fields.
                            Global.FormState.InstitutionAddressStatusId = Constant.InstitutionAddressStatusIdMyMoney;
                            Global.FormState.InstitutionAddressStatusName = Constant.InstitutionAddressStatusNameMyMoney;
                            Global.FormState.LoanRequest2TabViewContentAddress1 = finAppLevel.InstitutionAddress1;
                            Global.FormState.LoanRequest2TabViewContentAlley = finAppLevel.InstitutionAliasName;
                            Global.FormState.SelectedInstitutionAddressSubDistrictId = finAppLevel.InstitutionSubDistrictId;
                            Global.FormState.LoanRequest2TabViewContentSubDistrictText = finAppLevel.InstitutionSubDistrictName;
                            Global.FormState.SelectedInstitutionDistrictId = finAppLevel.InstitutionDistrictId;
                            Global.FormState.LoanRequest2TabViewContentDistrictText = finAppLevel.InstitutionDistrictName;
                            Global.FormState.SelectedInstitutionProvinceId = finAppLevel.InstitutionProvinceId;
                            Global.FormState.LoanRequest2TabViewContentProvinceText = finAppLevel.InstitutionProvinceName;
                            Global.FormState.LoanRequest2TabViewContentPostcodeText = finAppLevel.InstitutionZipCode;

                            Global.FormState.SelectedOtherCarTitleNameId = finAppLevel.ReferenceTitleNameFirstName1;
                            Global.FormState.SelectedOtherCarFirstName = finAppLevel.ReferenceFirstName1;
                            Global.FormState.SelectedOtherCarLastName = finAppLevel.ReferenceLastName1;

                            Global.FormState.SelectedOtherCarLandlordMobileNo = finAppLevel.ReferenceMobileNo1;

                            Global.FormState.SelectedCarTitleNameId = finAppLevel.ReferenceTitleNameFirstName3;
                            Global.FormState.SelectedCarFirstName = finAppLevel.ReferenceFirstName3;
                            Global.FormState.SelectedCarLastName = finAppLevel.ReferenceLastName3;
                            Global.FormState.SelectedCarLandlordMobileNo = finAppLevel.ReferenceMobileNo3;

                            // Each income gets a constant id, its text and its parsed double; a
                            // FormatException midway leaves the earlier incomes set.
                            Global.FormState.IncomeSellId = Constant.IncomeSellIdMyMoney;
                            Global.FormState.IncomeSellText = finAppLevel.IncomeSell;
                            double incomeSellF = Convert.ToDouble(finAppLevel.IncomeSell);
                            Global.FormState.SelectedIncomeSell = incomeSellF;

                            Global.FormState.IncomeLandlordId = Constant.IncomeLandlordIdMyMoney;
                            Global.FormState.IncomeLandlordText = finAppLevel.IncomeLandlord;
                            double incomeLandlordF = Convert.ToDouble(finAppLevel.IncomeLandlord);
                            Global.FormState.SelectedIncomeLandlord = incomeLandlordF;

                            Global.FormState.IncomeOtherId = Constant.IncomeOtherIdMyMoney;
                            Global.FormState.IncomeOtherText = finAppLevel.IncomeOther;
                            double incomeOtherF = Convert.ToDouble(finAppLevel.IncomeOther);
                            Global.FormState.SelectedIncomeOther = incomeOtherF;

                            Global.FormState.IncomeTransferId = Constant.IncomeTransferIdMyMoney;
                            Global.FormState.IncomeTransferText = finAppLevel.IncomeTransfer;
                            double incomeTransferF = Convert.ToDouble(finAppLevel.IncomeTransfer);
                            Global.FormState.SelectedIncomeTransfer = incomeTransferF;

                            Global.FormState.IncomeLaborId = Constant.IncomeLaborIdMyMoney;
                            Global.FormState.IncomeLaborText = finAppLevel.IncomeLabor;
                            double incomeLaborF = Convert.ToDouble(finAppLevel.IncomeLabor);
                            Global.FormState.SelectedIncomeLabor = incomeLaborF;

                            Global.FormState.IncomeOwnHomeId = Constant.IncomeOwnHomeIdMyMoney;
                            Global.FormState.IncomeOwnHomeText = finAppLevel.IncomeOwnHome;
                            double incomeOwnHomeF = Convert.ToDouble(finAppLevel.IncomeOwnHome);
                            Global.FormState.SelectedIncomeOwnHome = incomeOwnHomeF;

                            Global.FormState.SelectedDueDate = finAppLevel.DueDate;
                            Global.FormState.CarLicencePlateNo = finAppLevel.CarLicencePlateNo;
                            Global.FormState.City = finAppLevel.City;
                            Global.FormState.SelectedCarBrandIdData = new VehicleBrandData(finAppLevel.VehicleBrand, finAppLevel.VehicleBrand);
                            Global.FormState.SelectedCarModelIdData = new VehicleModelData(finAppLevel.VehicleModel, finAppLevel.VehicleModel);
                            Global.FormState.CarBrand = finAppLevel.VehicleBrand;
                            Global.FormState.CarModel = finAppLevel.VehicleModel;
                            Global.FormState.CarRegistrationBook = finAppLevel.RegistrationBookName;

                            // Awaited so the refresh finishes before the period page is shown.
                            var resultRefreshCarBrandAndModel = await EnquiryModelViewModel.Current.RefreshCarBrandAndModel(finAppLevel.VehicleBrand, finAppLevel.VehicleModel);

                            MainPage = Global.PeriodPage;
                        }
                        else
                        {
                            // Missing or non-MyMoney record: side menu, then the MyMoney
                            // animation.
                            MainPage = Global.SideMenu;
                            Global.MyLoanPage.AnimateToMyMoneyLoanType();
                        }

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the app goes to the background. Popups are closed without awaiting, then the
        /// storage record is written synchronously, so the page index saved here is what OnStart
        /// reads on the next launch.
        /// </summary>
        protected override void OnSleep()
        {
            PopupNavigation.PopAllAsync();

            SetStorageDataObjectToDatabase();
        }
        /// <summary>
        /// Steps run in order: version check, evidence file cleanup and the first-launch reset are
        /// awaited. The list refresh and popup close that follow are both started without awaiting.
        /// </summary>
        protected override async void OnResume()
        {
            // Handle when your app resumes
            await VersionTracking.Check();
            // Runs before the first-launch check, so on a first launch the evidence row can be
            // removed before CleanDB runs.
            await RemoveSelFEEEvidenceFile();

            // On a first launch the preferences are reset and the database is cleaned before the
            // lists are refreshed.
            if (VersionTracking.IsFirstLaunchEver)
            {
                PreferenceHelper preferenceHelper = new PreferenceHelper();
                preferenceHelper.ResetWhenUpdateApp();
                await SyrorelDAO.Current.CleanDB();
            }

            // The returned Task is not awaited, so PopAllAsync runs while both requests are still
            // in flight.
            updateAppVersion();
            PopupNavigation.PopAllAsync();
        }

        /// <summary>
        /// Saves Global.StorageData as JSON in one stored row: a row is inserted if
        /// FetchStorageDataObject finds none, otherwise the found row is overwritten by its Id. If
        /// Global.StorageData is null, Json.NET writes the text null, which GetStorageData reads
        /// back as null, sending OnStart to the side menu.
        /// </summary>
        private void SetStorageDataObjectToDatabase()
        {
            var storageData = Global.StorageData;
            var storageJsonStr = JsonConvert.SerializeObject(storageData);
            var storageDataObject = SyrorelDAO.Current.FetchStorageDataObject();

            // Upsert keyed on the fetched row's Id, so repeated sleeps overwrite that row rather
            // than adding another.
            if (storageDataObject == null)
            {
                SyrorelDAO.Current.InsertStorageDataObject(storageJsonStr);
            }
            else
            {
                SyrorelDAO.Current.UpdateStorageDataObject(storageJsonStr, storageDataObject.Id);
            }
        }

        /// <summary>
        /// Reverse of SetStorageDataObjectToDatabase. It returns null when no row exists, and also
        /// when the stored JSON is the text null. Malformed JSON makes Json.NET throw rather than
        /// return null.
        /// </summary>
        private StorageData GetStorageData()
        {
            var storageDataObject = SyrorelDAO.Current.FetchStorageDataObject();

            StorageData storageData = null;


            if (storageDataObject != null)
            {
                storageData = JsonConvert.DeserializeObject<StorageData>(storageDataObject.StorageDataJsonStr);
            }

            return storageData;
        }

        /// <summary>
        /// Cleans up a stored evidence entry with DocTypeId "SEL F EVI" that
        /// Global.TakeSelfeeResult no longer lists. It acts only when the database has such an
        /// entry and the in-memory list lacks one. The file is then renamed, and only after that is
        /// its row deleted.
        /// </summary>
        private async Task RemoveSelFEEEvidenceFile()
        {
            var docEvidences = await SyrorelDAO.Current.FetchAllFinDocEvidenceDataAsync();
            // The match needs the exact text "SEL F EVI", spaces included.
            var isSelFEEvidenceAvailable = docEvidences.Exists(docEvidence => docEvidence.DocTypeId == "SEL F EVI");
            if (isSelFEEvidenceAvailable)
            {
                // Evidence that the in-memory result still lists is kept; only a stored entry
                // missing from that list is cleaned up.
                var isValid = Global.TakeSelfeeResult.DocEvidenceList.Exists(docEvidence => docEvidence.DocTypeId == "SEL F EVI");
                if (!isValid)
                {
                    var eSelFee = await SyrorelDAO.Current.FetchFromFinDocEvidenceWithDocTypeIdAsync("SEL F EVI");
                    // The row can be absent by the time of this second fetch, and then nothing
                    // happens.
                    if (!(eSelFee is null))
                    {
                        var fileName = eSelFee.FileName;
                        var dir = DependencyService.Get<IFileDirectory>().GetFilePath();
                        // Without a directory path neither the file nor the row is touched, so the
                        // next resume tries again.
                        if (dir != null)
                        {
                            var filePath = Path.Combine(dir, fileName);
                            // The file is renamed with a .tmp suffix rather than deleted; e.g. a
                            // stored name "a.jpg" becomes "a.jpg.tmp". File.Move throws if the
                            // source is missing or the target already exists, and then the row
                            // delete is skipped.
                            File.Move(filePath, filePath + ".tmp");

                            // Deleting after the rename means a failed rename keeps the row for
                            // another attempt on a later resume.
                            await SyrorelDAO.Current.DeleteFinDocEvidenceAsync(eSelFee.Id);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Repeats the second and third start-up requests of CallAPIAsync without the service
        /// address lookup, so the list request uses whatever URL_DGLLOAN_SERVICE holds by then.
        /// </summary>
        private async Task updateAppVersion()
        {
            await SyrorelConnection.Current.IFinListOfValue();
            await SyrorelConnection.Current.GetMinMilesDistanceAdviceMsg(GeoLocationImpl.Instance);
        }
    }
}
