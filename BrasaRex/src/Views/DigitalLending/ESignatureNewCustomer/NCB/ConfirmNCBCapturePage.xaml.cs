/*
 * Runs an automatic sequence that verifies the customer's identity, captures a consent document
 * and opens an account; it starts the first time the page appears. SkipSelfieProcess reads a save
 * point from SQLite and runs only the steps that come after it. For the selfidp and iconfirm
 * channels it lists providers, selects one, submits a request, polls until it is approved and then
 * fetches NCB consent. Capture, consent saving and account opening follow while each earlier step
 * returns true. ListIDP fills idpListEntity and providerList for SelectedIDP, and the steps share
 * data through the singleton draft models. Each step shows its own error or unsuccess page before
 * returning false, and a false result stops every later step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Plugin.Permissions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Plugin.Permissions.Abstractions;
using BrasaRex.DTO;
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.OTP;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.DialogMessage;
using BrasaRex.Views.DigitalLending.ESignature;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmNCBCapturePage : ContentPage
    {
        /// <summary>
        /// Set on the first OnAppearing so that the whole process runs once per page instance, even
        /// if the page appears again after a modal or a return from the background.
        /// </summary>
        bool isLoaded = false;
        /// <summary>
        /// Milliseconds between polls in every status loop, and the wait after each pass of the
        /// approval loop.
        /// </summary>
        const int delayCheckRequest = 5000;
        /// <summary>
        /// Milliseconds the ConfirmNCBView stays on screen before it is rendered to an image, so
        /// the view has time to lay out before capture.
        /// </summary>
        const int delayWaitingScreen = 3000;

        /// <summary>
        /// Exposed as a property because the page binds to itself. SelectedIDP replaces it with a
        /// new entity that holds only the chosen BankABBR.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        /// <summary>
        /// Draft save point recorded by this page. The draft saves assign 20, 21 and 22 to it.
        /// SkipSelfieProcess declares a local of the same name, so its own step checks use the
        /// value read from SQLite, not this field.
        /// </summary>
        int lastSavePoint = 20;

        /// <summary>
        /// Bank-style entries built from provider data by ListIDP. They are appended in IdpsByIden
        /// order and then Idps order, and the list is never cleared.
        /// </summary>
        List<BankEntity> idpListEntity = new List<BankEntity>();
        /// <summary>
        /// Full provider response kept by ListIDP; SelectedIDP reads its Idps, IdpsByIden and
        /// Service lists.
        /// </summary>
        IdentityProvideList providerList = null;
        /// <summary>
        /// Provider chosen by SelectedIDP and sent to the server. It stays null if neither provider
        /// list has an entry with a matching IdpID.
        /// </summary>
        IdentityProvideEntity getSelectIDP = null;

        public ConfirmNCBCapturePage()
        {
            // If the XAML fails to load, the error is shown on the main thread and the user is
            // sent to the overview or login page, because the page cannot work without its
            // controls.
            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);

                // Binding to itself lets the XAML reach SelectedBank and other page members.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
            }
        }

        /// <summary>
        /// Records consent on the server for the current draft and ID number. On error it shows
        /// either the unsuccess page or an alert and returns false. Any exception also gives false,
        /// without a message.
        /// </summary>
        async Task<bool> NewESignatureSaveConsent()
        {
            try
            {
                // Uses the draft ID and the customer's ID number from the shared singletons, so
                // both must be set before this runs.
                var resultSaveConsent = await PrinoMex.Current.Connection.NewESignatureSaveConsent(IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);

                if (resultSaveConsent.IsError())
                {
                    await PrinoMex.Current.PostPageView("IFinESignatureSaveConsent", nameof(resultSaveConsent));
                    // IsUnsuccessPage is read with .Value, so the server result must carry a value
                    // in it whenever IsError is true.
                    if (resultSaveConsent.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The final argument 1 is passed to PushAndRemoveNavigationStack;
                            // other calls in this page leave it out.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultSaveConsent), 1);
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this, resultSaveConsent); });
                    }
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Polls the open-account status until the configured deadline. It triggers the
        /// open-account call when polling reports "-1" and returns true only on "10", after storing
        /// the account details. Other outcomes navigate or alert and return false.
        /// </summary>
        async Task<bool> GetNewESignatureOpenAccount()
        {
            try
            {
                // DELAY_TIMEOUT_MIN is in minutes, with 5 given to ObjToInt as the fallback. For
                // example, "3" gives a deadline three minutes from now, which allows about 36
                // polls at 5 seconds each.
                var getTimeOut = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(getTimeOut, 5));

                string selOccupation = string.Empty;
                string selOccupationName = string.Empty;
                // The occupation lookup applies only to the new-customer flow; other flows send an
                // empty RM_Job_Code.
                if (IFinModel.Instance.EsigFlow == ESignatureFlow.NewCustomer)
                {
                    // Finds the list-of-values entry in the OCCUPATION_TYPE group that matches the
                    // stored customer type description. If nothing matches, both values stay
                    // empty.
                    var itemOccupation = IFinHelper.GetLov(Helper.ObjToStr(IFinSaveDraftModel.Instance.saveAllPageDataModel.Customer_Type_Des), "OCCUPATION_TYPE");
                    if (itemOccupation != null)
                    {
                        selOccupation = IFinHelper.ObjToStr(itemOccupation.ListOfValueID);
                        selOccupationName = IFinHelper.ObjToStr(itemOccupation.Description);
                    }
                }

                ESignAllPageDataModel openAccountData = new ESignAllPageDataModel();
                // The draft's own model replaces the freshly created one, so RM_Job_Code below is
                // written into the model the draft holds.
                openAccountData = IFinSaveDraftModel.Instance.ESignSaveAllDataModel;
                openAccountData.Job_Type = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Job_Type;
                openAccountData.RM_Job_Code = selOccupation;
                // Starts with "0000" so the error-code checks below match nothing before the first
                // open-account call.
                ResultEntity resultOpenAccount = new ResultEntity { ErrorCode = "0000" };

                while (true)
                {
                    // The deadline is checked at the top of every pass. On expiry an X09 network
                    // error is shown and the loop exits, so the method returns false.
                    if (System.DateTime.Now > expireTime)
                    {
                        resultOpenAccount.ErrorCode = "X09";
                        resultOpenAccount.ErrorMessage = StringResources.error_message_network + " (X09)";
                        IFinHelper.TagPostEvent("FailSetupDatabase", resultOpenAccount.ErrorMessage);
                        Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(this, resultOpenAccount); });

                        break;
                    }

                    // Polls the server for the status of the open-account request. This call is
                    // made on every pass, including the first.
                    var getRequestStatus = await PrinoMex.Current.Connection.NewESignatureOpenAccountInterval();
                    
                    // The result of an open-account call is only examined on the next pass, after
                    // another status poll. M0733 from either response deletes all drafts and
                    // restarts at CheckCASAPage.
                    if (resultOpenAccount.ErrorCode.ToUpper() == "M0733"
                        || getRequestStatus.ErrorCode.ToUpper() == "M0733")
                    {
                        IFinHelper.TagPostEvent("FailJadHaiCondition", "FAIL");
                        
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Drafts are deleted before navigating, so a later launch cannot
                            // resume from this draft's save points.
                            IFinHelper.DeleteAllDraft();
                            
                            await TaskUtils.SafeInvoke(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new CheckCASAPage());
                            });
                        });
                        break;
                    }

                    // M0695 keeps the server's message when it is present, otherwise it uses a
                    // fixed one. It always shows the unsuccess page with its own title, whatever
                    // IsUnsuccessPage holds.
                    if (resultOpenAccount.ErrorCode.ToUpper() == "M0695")
                    {
                        string unsuccessPageTitileText = "ระบบทำรายการไม่สำเร็จ";
                        resultOpenAccount.ErrorMessage = resultOpenAccount.ErrorMessage ?? "กรุณารอการติดต่อกลับจากเจ้าหน้าที่ ภายใน 1-2 วันทำการ เพื่อดำเนินการสมัครต่อ";

                        // Unlike the other branches, this navigation is awaited here and does not
                        // go through BeginInvokeOnMainThread.
                        await TaskUtils.SafeInvoke(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultOpenAccount, unsuccessPageTitileText));
                        });
                        break;
                    }

                    // For M0507, IsUnsuccessPage chooses between the unsuccess page and an alert.
                    // In both cases polling stops.
                    if (resultOpenAccount.ErrorCode.ToUpper() == "M0507")
                    {
                        if (resultOpenAccount.IsUnsuccessPage.Value)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultOpenAccount));
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await IFinHelper.ShowErrorDisplayAlert(this, resultOpenAccount);
                            });
                        }
                        break;
                    }

                    // "-1" means no request is in progress, so the account is opened now with the
                    // identification channel derived from the draft. The result is then checked on
                    // the next pass.
                    if (getRequestStatus.ResultValue == "-1")
                    {
                        string selIdentificationChannel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
                        var resultOpenAccountResult = await PrinoMex.Current.Connection.NewESignatureOpenAccount(openAccountData, selIdentificationChannel);
                        resultOpenAccount = resultOpenAccountResult;
                    }
                    else
                    {
                        // Values from 1 to 9 mean the request is still running, so the loop just
                        // waits. Any other value that is not "10" is also treated as waiting.
                        if (Helper.ObjToInt(getRequestStatus.ResultValue) >= 1 && Helper.ObjToInt(getRequestStatus.ResultValue) <=9)
                        {
                        }
                        else if(getRequestStatus.ResultValue == "10")
                        {
                            // The account details come from the last open-account response, not
                            // from the status poll. If no open-account call was made on an earlier
                            // pass, the initial "0000" entity is copied.
                            ReceiveAccountNumber(resultOpenAccount);
                            return true;
                        }
                    }

                    // Five-second pause before the next deadline check and poll.
                    await Task.Delay(delayCheckRequest);
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Copies ResultID, ResultValue and CreatedDate of an open-account response into the
        /// draft's ResultOpenAccount as the account number, name and creation date.
        /// </summary>
        private void ReceiveAccountNumber(ResultEntity resultEntity)
        {
            IFinSaveDraftModel.Instance.ResultOpenAccount.AccNo = resultEntity.ResultID;
            IFinSaveDraftModel.Instance.ResultOpenAccount.AccName = resultEntity.ResultValue;
            IFinSaveDraftModel.Instance.ResultOpenAccount.CreatedDate = resultEntity.CreatedDate;
        }



        /// <summary>
        /// Runs the page's whole sequence, using the save point to resume. For example, a stored
        /// value of 21 skips identity verification and capture and runs only consent saving and
        /// account opening; 22 or higher goes straight to PIN setup. It always removes the waiting
        /// indicator at the end.
        /// </summary>
        async Task SkipSelfieProcess()
        {
            try
            {
                Debug.WriteLine($"-[{this.GetType().Name}]: SkipSelfieProcess START...");
                // This local hides the field of the same name and is never updated, so every step
                // check below compares against the value read at the start.
                int lastSavePoint = IFinHelper.GetLastSavePointFromSQLite(this);

                // ListIDP
                bool result = true;
                if (result)
                {
                    // The none and ndid channels skip identity verification and go straight to
                    // capture. Unknown channels fail the whole process.
                    switch (IFinSaveDraftModel.Instance.IdentificationCH)
                    {
                        case IdentificationChannel.none: break;
                        case IdentificationChannel.ndid: break;
                        case IdentificationChannel.selfidp:
                            // Provider listing, selection and submission run only before save
                            // point 20. Each step runs only if the one before returned true.
                            if (result && lastSavePoint < 20)
                            {
                                result = await ListIDP();
                            }
                            if (result && lastSavePoint < 20)
                            {
                                result = await SelectedIDP();
                            }
                            if (result && lastSavePoint < 20)
                            {
                                result = await TryToSubmitRequestToIDP();
                            }

                            if (result && lastSavePoint < 20)
                            {
                                // Writes 20 into the field and saves the draft, so a restart skips
                                // the three steps above.
                                result = await IFinHelper.IFinSaveDraft(this, lastSavePoint: this.lastSavePoint = 20);
                            }
                            if (result && lastSavePoint < 21)
                            {
                                // Polls every five seconds until the request is approved or fails.
                                // Any other ResultValue, including null, keeps polling, and this
                                // loop has no deadline.
                                bool isProcess = true;
                                while (isProcess)
                                {
                                    var resultCheckRequestStatus = await GetCheckRequestStatus();
                                    if (resultCheckRequestStatus.IsError())
                                    {
                                        isProcess = false;
                                        // For selfidp, a failed status check closes the open
                                        // request before the error is shown.
                                        await IFinHelper.CloseRequestNDIDAsync(this);
                                        result = false;
                                        if (resultCheckRequestStatus.IsUnsuccessPage.Value)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus));
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus);
                                            });
                                        }
                                    }
                                    else if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase))
                                    {
                                        isProcess = false;
                                    }
                                    else
                                    {
                                        isProcess = true;
                                    }

                                    await Task.Delay(delayCheckRequest);
                                }
                            }
                            if (result && lastSavePoint < 21)
                            {
                                // Consent is fetched right after approval, so the capture block
                                // below finds Ncb_Consent_Model already set and does not fetch it
                                // again.
                                result = await GetNCBConsent();
                            }
                            break;
                        // Same steps as selfidp, except that a failed status check posts a
                        // FailRPRequest event and does not close the request.
                        case IdentificationChannel.iconfirm:
                            if (result && lastSavePoint < 20)
                            {
                                result = await ListIDP();
                            }
                            if (result && lastSavePoint < 20)
                            {
                                result = await SelectedIDP();
                            }
                            if (result && lastSavePoint < 20)
                            {
                                result = await TryToSubmitRequestToIDP();
                            }

                            if (result && lastSavePoint < 20)
                            {
                                result = await IFinHelper.IFinSaveDraft(this, lastSavePoint: this.lastSavePoint = 20);
                            }
                            if (result && lastSavePoint < 21)
                            {
                                bool isProcess = true;
                                while (isProcess)
                                {
                                    var resultCheckRequestStatus = await GetCheckRequestStatus();
                                    if (resultCheckRequestStatus.IsError())
                                    {
                                        IFinHelper.TagPostEvent("FailRPRequest", "FAIL");
                                        isProcess = false;
                                        result = false;
                                        if (resultCheckRequestStatus.IsUnsuccessPage.Value)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultCheckRequestStatus));
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await IFinHelper.ShowErrorDisplayAlert(this, resultCheckRequestStatus);
                                            });
                                        }
                                    }
                                    else if ("approved".Equals(resultCheckRequestStatus.ResultValue, StringComparison.OrdinalIgnoreCase))
                                    {
                                        isProcess = false;
                                    }
                                    else
                                    {
                                        isProcess = true;
                                    }

                                    await Task.Delay(delayCheckRequest);
                                }
                            }
                            if (result && lastSavePoint < 21)
                            {
                                result = await GetNCBConsent();
                            }
                            break;
                        default:
                            result = false;
                            break;
                    }
                }

                // CaptureNCBConsent
                if (result && lastSavePoint < 21)
                {
                    // A resumed draft or a none/ndid channel may not have consent data yet, so it
                    // is fetched here first.
                    if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model))
                    {
                        result = await GetNCBConsent();
                    }
                    if (result)
                    {
                        // Shows the consent view, waits three seconds for it to render, and
                        // captures that same content as the image.
                        NCBCaptureX.Content = new ConfirmNCBView(true);
                        await Task.Delay(delayWaitingScreen);
                        result = await CaptureNCBConsent();
                    }
                }

                // NewESignatureSaveConsent
                if (result && lastSavePoint < 22)
                {
                    // Runs before the open-account step, while the save point is still below 22.
                    // Both steps are skipped together once 22 is reached.
                    result = await NewESignatureSaveConsent();
                }

                // GetNewESignatureOpenAccount
                if (result && lastSavePoint < 22)
                {
                    result = await DoOpenAccountProcess();
                }

                // On success the waiting sign is shown again before navigation. The finally block
                // removes it right after, because the navigation is only queued.
                if (result)
                {
                    FullWaitingSign.ShowWaitingSign(this);

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushPageWithoutTabBar(this, new SetupPinWalkthroughPage());
                    });
                }
                else
                {
                    // Any failed step ends here. ErrorGoToOverviewPageOrLoginPage and the true
                    // flag are passed so that this alert differs from the step-level alerts
                    // already shown.
                    Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this, new ResultEntity { ErrorCode = "ErrorGoToOverviewPageOrLoginPage" }, true); });
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                Debug.WriteLine($"-[{this.GetType().Name}]: SkipSelfieProcess END...");
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        /// <summary>
        /// Asks the server for the providers available for this ID number, draft and channel. It
        /// fills providerList and idpListEntity and returns false on an error, on an exception, or
        /// when both provider lists are null.
        /// </summary>
        async Task<bool> ListIDP()
        {
            try
            {
                string selIdentificationChannel = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
                var resultListDP = await PrinoMex.Current.Connection.NewESignatureListIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, selIdentificationChannel);

                if (resultListDP.IsError())
                {
                    // The page-view name says SelectedIDP even though this is the listing step.
                    await PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", nameof(resultListDP));

                    if (resultListDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultListDP));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await IFinHelper.ShowErrorDisplayAlert(this, resultListDP);
                        });
                    }

                    return false;
                }

                // An empty but non-null list still returns true; SelectedIDP then fails because
                // idpListEntity is empty.
                if (resultListDP.Idps == null && resultListDP.IdpsByIden == null)
                {
                    return false;
                }
                else
                {
                    providerList = resultListDP;

                    if (resultListDP.IdpsByIden != null)
                    {
                        foreach (IdentityProvideEntity item in resultListDP.IdpsByIden)
                        {
                            // Each provider maps IdpID to BankABBR and CompanyCode to BankCode.
                            // The English marketing name fills both BankNameEN and BankIName.
                            idpListEntity.Add(new BankEntity()
                            {
                                BankABBR = item.IdpID,
                                BankCode = item.CompanyCode,
                                BankNameTH = item.MarketingNameTH,
                                BankNameEN = item.MarketingNameEN,
                                BankIName = item.MarketingNameEN,
                            });
                        }
                    }
                    if (resultListDP.Idps != null)
                    {
                        foreach (IdentityProvideEntity item in resultListDP.Idps)
                        {
                            idpListEntity.Add(new BankEntity()
                            {
                                BankABBR = item.IdpID,
                                BankCode = item.CompanyCode,
                                BankNameTH = item.MarketingNameTH,
                                BankNameEN = item.MarketingNameEN,
                                BankIName = item.MarketingNameEN,
                            });
                        }
                    }

                    return true;
                }                
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Picks the first listed provider with BankCode "025" and looks up its full record and its
        /// node and service IDs in providerList. It then reports the selection to the server.
        /// Returns false if nothing is listed, no entry has that code, the server reports an error,
        /// or an exception is thrown.
        /// </summary>
        async Task<bool> SelectedIDP()
        {
            try
            {
                string selNodeID = null;
                string selServiceID = null;

                if (idpListEntity.Count == 0)
                {
                    return false;
                }

                // A new entity replaces any earlier selection, so an empty BankABBR here means no
                // entry matched.
                SelectedBank = new BankEntity();
                foreach (var item in idpListEntity)
                {
                    if (item.BankCode == "025")
                    {
                        SelectedBank.BankABBR = item.BankABBR;
                        break;
                    }
                }

                if (string.IsNullOrEmpty(SelectedBank.BankABBR)) return false;

                // Both lists are searched. A match in Idps overwrites one found in IdpsByIden,
                // because the second loop runs after the first.
                if (providerList.IdpsByIden != null)
                {
                    foreach (IdentityProvideEntity idpItem in providerList.IdpsByIden)
                    {
                        if (idpItem.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity()
                            {
                                IdpID = idpItem.IdpID,
                                IdpName = idpItem.IdpName,
                                MaxIAL = idpItem.MaxIAL,
                                MaxAAL = idpItem.MaxAAL,
                                CompanyCode = idpItem.CompanyCode,
                            };
                            break;
                        }
                    }
                }

                if (providerList.Idps != null)
                {
                    foreach (IdentityProvideEntity idpItem in providerList.Idps)
                    {
                        if (idpItem.IdpID == SelectedBank.BankABBR)
                        {
                            getSelectIDP = new IdentityProvideEntity()
                            {
                                IdpID = idpItem.IdpID,
                                IdpName = idpItem.IdpName,
                                MaxIAL = idpItem.MaxIAL,
                                MaxAAL = idpItem.MaxAAL,
                                CompanyCode = idpItem.CompanyCode,
                            };
                            break;
                        }
                    }
                }

                // The break leaves only the inner loop, so when several services reference the
                // provider, the last matching service sets selNodeID and selServiceID. If none
                // matches, both are sent as null.
                if (providerList?.Service != null)
                {
                    foreach (ServiceOperationEntity serviceItem in providerList?.Service)
                    {
                        if (serviceItem.ASList?.AsSource != null)
                        {
                            foreach (AuthoritativeSourceEntity asItem in serviceItem.ASList.AsSource)
                            {
                                if (asItem.ReferenceIdpID == SelectedBank.BankABBR)
                                {
                                    selNodeID = asItem.NodeID;
                                    selServiceID = serviceItem.ServiceID;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Uses the transaction ID and GUID stored in the draft, so they must be present
                // before this step.
                ResultEntity resultSelectIDP = await PrinoMex.Current.Connection.NewESignatureSelectedIDP(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID
                    , getSelectIDP
                    , selNodeID
                    , selServiceID
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                if (resultSelectIDP.IsError())
                {
                    await PrinoMex.Current.PostPageView("IFinESignatureSelectedIDP", "SelectIDP");
                    if (resultSelectIDP.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultSelectIDP));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this, resultSelectIDP); });
                    }

                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Submits the identification request to the chosen provider and stores the RP reference
        /// number on success. When the first submit fails with X09 or X05, it polls and resubmits
        /// until the status reaches "10" or the configured deadline passes. Any other error closes
        /// the request and shows an error.
        /// </summary>
        async Task<bool> TryToSubmitRequestToIDP()
        {
            try
            {
                var getTimeOut = await IFinHelper.GetSysConfigValue("DELAY_TIMEOUT_MIN");
                // Same deadline rule as GetNewESignatureOpenAccount: DELAY_TIMEOUT_MIN minutes,
                // with 5 as the ObjToInt fallback.
                DateTime expireTime = DateTime.Now.AddMinutes(Helper.ObjToInt(getTimeOut, 5));

                string gMobileID = IFinHelper.GetIdentificationChannel(IFinSaveDraftModel.Instance.IdentificationCH);
                RPRequestEntity result = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDP(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID
                    , IFinModel.Instance.DraftId
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email
                    , gMobileID);

                // A null IsUnsuccessPage is set to false so the final error block can test it
                // without a null value.
                if (result.IsUnsuccessPage == null)
                {
                    result.IsUnsuccessPage = false;
                }

                bool isProcess = true;

                // A first submit without error needs no polling. The reference number is kept for
                // GetCheckRequestStatus, with empty string replacing null.
                if (isProcess && !result.IsError())
                {
                    isProcess = false;
                    IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                    return true;
                }
                else if(isProcess && result.IsError())
                {
                    // X09 and X05 start the polling loop. Clearing isProcess makes a timeout fall
                    // past the closing block to the final return false, so the request is not
                    // closed in that case.
                    if (result.ErrorCode == "X09" || result.ErrorCode == "X05")
                    {
                        isProcess = false;

                        while (true)
                        {
                            if (System.DateTime.Now > expireTime)
                            {
                                result.ErrorCode = "X09";
                                result.ErrorMessage = StringResources.error_message_network + " (X09)";
                                Device.BeginInvokeOnMainThread(async () => { await ErrorUtils.ShowErrorDialog(this, result); });
                                break;
                            }

                            // This loop waits before each poll, while the open-account loop waits
                            // after it.
                            await Task.Delay(delayCheckRequest);
                            var resultInterval = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDPInterval();
                            if (resultInterval.IsError())
                            {
                                // A null IsUnsuccessPage counts as false, so the branch shows an
                                // alert rather than the unsuccess page.
                                resultInterval.IsUnsuccessPage = resultInterval.IsUnsuccessPage ?? false;
                                if (resultInterval.IsUnsuccessPage == true)
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(resultInterval));
                                    });
                                }
                                else
                                {
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        await IFinHelper.ShowErrorDisplayAlert(this, resultInterval);
                                    });
                                }
                                return false;
                            }
                            else if (resultInterval.ResultValue == "-1")
                            {
                                // The resubmission passes the same channel chosen for the first
                                // call.
                                result = await PrinoMex.Current.Connection.NewESignatureSubmitRequestToIDP(
                                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID
                                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID
                                    , IFinModel.Instance.DraftId
                                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No
                                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date
                                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email
                                    , gMobileID);
                                if (result.IsError())
                                {
                                    // A repeated X09 or X05 on resubmission is ignored and polling
                                    // continues. Any other error ends the method with false.
                                    if (result.ErrorCode == "X09" || result.ErrorCode == "X05")
                                    { }
                                    else
                                    {
                                        result.IsUnsuccessPage = result.IsUnsuccessPage ?? false;
                                        if (result.IsUnsuccessPage == true)
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                                            });
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(async () =>
                                            {
                                                await IFinHelper.ShowErrorDisplayAlert(this, result);
                                            });
                                        }
                                        return false;
                                    }
                                }
                            }
                            else if (Helper.ObjToInt(resultInterval.ResultValue) >= 1 && Helper.ObjToInt(resultInterval.ResultValue) <= 9)
                            { }
                            else if (resultInterval.ResultValue == "10")
                            {
                                // The reference number comes from the most recent submit response,
                                // the first one or a later resubmission.
                                IFinModel.Instance.IFinESignatureRPReferenceNumber = result.RPReferenceNo ?? string.Empty;
                                return true;
                            }
                        }
                    }
                }

                // Reached only for first-submit errors other than X09 and X05. The open request is
                // closed before the error is shown.
                if (isProcess && result.IsError())
                {
                    await IFinHelper.CloseRequestNDIDAsync(this);
                    isProcess = false;

                    if (result.IsUnsuccessPage == true)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this, result); });
                    }

                    return false;
                }

                return false;
            }
            catch (Exception)
            {
                // The type name is read into a local and not used; every exception simply gives
                // false.
                var objALL_CLASS_FILE = GetType().Name.ToString();
                return false;
            }
        }

        /// <summary>
        /// Checks the status of the submitted request using the reference number that
        /// TryToSubmitRequestToIDP stored, so it must run after a successful submit. An exception
        /// yields a new, empty ResultEntity.
        /// </summary>
        async Task<ResultEntity> GetCheckRequestStatus()
        {
            try
            {
                return await PrinoMex.Current.Connection.NewESignatureCheckRequestStatus(
                    IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID
                    , IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID
                    , IFinModel.Instance.IFinESignatureRPReferenceNumber);
            }
            catch (Exception)
            {
                return new ResultEntity();
            }
        }
        /// <summary>
        /// Fetches consent data for the current transaction and stores its date and reference in
        /// the draft. CaptureNCBConsent needs that reference to name the uploaded file.
        /// </summary>
        async Task<bool> GetNCBConsent()
        {
            try
            {
                var ncbConsentData = await PrinoMex.Current.Connection.NewESignatureGetNCBConsent(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID);

                if (ncbConsentData.IsError())
                {
                    // IsUnsuccessPage is read with .Value, so an error result must carry a value
                    // in it.
                    if(ncbConsentData.IsUnsuccessPage.Value)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(ncbConsentData));
                        });
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () => { await IFinHelper.ShowErrorDisplayAlert(this, ncbConsentData); });
                    }
                    return false;
                }

                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date = ncbConsentData.ncbConsentDate;
                IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model = ncbConsentData.ncbConsentRef;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Renders the on-screen consent view to an image and uploads it to the draft, then records
        /// save point 21. On this page it also asks for camera permission and fails without it. A
        /// missing consent reference is raised as an exception, which shows the error dialog and
        /// leaves to the overview page.
        /// </summary>
        async Task<bool> CaptureNCBConsent()
        {
            try
            {
                if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model))
                {
                    throw new Exception("Invalid NCB Consent.");
                }

                byte[] fileBytes = DependencyService.Get<ICaptureService>().ToImageData(this.NCBCaptureX.Content);
                // The rendered bytes are passed to ResizePhoto with 1080 and 6000 before being
                // saved and uploaded.
                fileBytes = DependencyService.Get<IPhotoService>().ResizePhoto(fileBytes, 1080, 6000);
                
                // The file is named after the consent reference; for example a reference "ABC"
                // gives "ABC.jpg".
                string fileName = $"{IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model}.jpg";
                try
                {
                    // The image is saved to the photo album only when no file name is stored yet
                    // or the name differs, ignoring case, so a retry with the same consent does
                    // not save it again. A save failure stops the method.
                    if (Helper.IsNoValue(IFinSaveDraftModel.Instance.ImageFileNameNCB) ||
                        !fileName.Equals(IFinSaveDraftModel.Instance.ImageFileNameNCB, StringComparison.OrdinalIgnoreCase))
                    {
                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                    }
                }
                catch (Exception ex)
                {
                    Helper.DebugError(this, ex);
                    return false;
                }

                // Fixed document code sent with the upload, along with the customer's CIF_NO as
                // the document reference and the count 1.
                string fileCode = "PLNECDG001D0024";
                string documentRefID = IFinSaveDraftModel.Instance.ESignSaveAllDataModel.CIF_NO;
                string draftID = IFinModel.Instance.DraftId;
                var resultUpload = await PrinoMex.Current.Connection.NewESignatureUploadDocumentToDestination(draftID, 1, fileBytes, fileCode, documentRefID, fileName);

                var result = resultUpload;
                // Upload errors always show the unsuccess page, without checking IsUnsuccessPage.
                if (result.IsError())
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result));
                    });
                    return false;
                }

                // The file name is stored before the draft save, so a resumed run can skip the
                // album save for this file. The result of the save is not checked.
                IFinSaveDraftModel.Instance.ImageFileNameNCB = fileName;
                await IFinHelper.IFinSaveDraft(this, lastSavePoint: lastSavePoint = 21);

                // The camera check runs only while this page is on top of the stack, so a
                // navigation already queued by an error elsewhere is not interrupted.
                if (this.Navigation.NavigationStack[this.Navigation.NavigationStack.Count-1] is ConfirmNCBCapturePage)
                {
                    PermissionStatus cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // If the permission response lacks the camera entry, the status from the
                        // first check stays in place.
                        var response = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera);
                        if (response.ContainsKey(Permission.Camera))
                        {
                            cameraStatus = response[Permission.Camera];
                        }
                    }

                    if (cameraStatus != PermissionStatus.Granted)
                    {
                        // If the user taps OK, the app settings open so camera access can be
                        // turned on. Either way the step fails.
                        if (await this.DisplayAlert(null, StringResources.permission_camera_disabled, StringResources.button_ok, StringResources.button_Cancel))
                        {
                            CrossPermissions.Current.OpenAppSettings();
                        }

                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
                return false;
            }
        }

        /// <summary>
        /// Opens the account and then saves the draft at save point 22. The save runs only if the
        /// account was opened.
        /// </summary>
        async Task<bool> DoOpenAccountProcess()
        {
            bool result = true;

            if (result)
            {
                result = await GetNewESignatureOpenAccount();
            }
            if (result)
            {
                result = await IFinHelper.IFinSaveDraft(this, lastSavePoint: lastSavePoint = 22);
            }

            return result;
        }

        /// <summary>
        /// Runs the sequence once; the isLoaded flag is set before awaiting, so a second appearance
        /// during the run does not start it again. Because the method is async void, its exceptions
        /// are caught here and reported, and the user is sent to the overview or login page.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                // Sets the title before the page view is tagged.
                this.Title = "SystemProcessing";
                IFinHelper.TagPostPageView(this);
                if (!isLoaded)
                {
                    isLoaded = true;

                    await SkipSelfieProcess();
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ErrorUtils.ShowErrorDialog(this, ex);
                    NavigationUtils.GoToOverviewPageOrLoginPage();
                });
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the hardware back press is handled, so the user
        /// cannot leave mid-process this way.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Leaves the flow by going to the overview page or the login page.
        /// </summary>
        private void DoneButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.GoToOverviewPageOrLoginPage();
        }
    }
}
