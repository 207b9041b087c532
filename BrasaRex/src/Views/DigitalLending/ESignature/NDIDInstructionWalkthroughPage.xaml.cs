/*
 * Shows a three-step NDID walkthrough and, when the user taps start, fetches the identity-provider
 * list for the current e-signature draft. It then either submits straight to a lone provider with
 * company code "025" or hands the list to the provider selection page. Request data comes from the
 * shared IFinSaveDraftModel and IFinModel singletons, which must already hold the draft before the
 * tap. The fetched list is cached in resultIdpList and reused on later taps once _dataLoaded is
 * set. On the auto-select path the select and submit calls run in sequence, and success ends in
 * menu "35".
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.JsonBodys;
using BrasaRex.Rests;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.SAL;
using BrasaRex.DTO.NDID;
using System.Threading;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NDIDInstructionWalkthroughPage : ContentPage
    {
        /// <summary>
        /// Set at the end of the main-thread handler when it does not return early; while true,
        /// taps skip the network fetch and reuse resultIdpList.
        /// </summary>
        private bool _dataLoaded = false;

        public List<WalkthroughStep> Steps { get; set; }

        private bool _isActivityIndicatorRunning;
        /// <summary>
        /// Last fetched provider list, shared between the fetch and the main-thread handler and
        /// kept across taps for reuse.
        /// </summary>
        private IdentityProvideList resultIdpList;
        /// <summary>
        /// Re-entry guard so a second tap during processing returns at once instead of starting
        /// another fetch.
        /// </summary>
        private bool started = false;

        /// <summary>
        /// Builds Steps before InitializeComponent, so the list is complete when the XAML is
        /// loaded; Steps itself raises no change notification if reassigned.
        /// </summary>
        public NDIDInstructionWalkthroughPage(string accountNo = "")
        {
            Steps = new List<WalkthroughStep>();
            // Three steps, numbered 1 to 3, so step i loads image walkthrough_step{i}.png and
            // resource keys walkthrough_step{i}_title and walkthrough_step{i}_description; for
            // example, i = 2 gives walkthrough_step2.png.
            for (int i = 1; i <= 3; i++)
            {
                var step = new WalkthroughStep();
                step.Source = ImageSource.FromResource("BrasaRex.Images.NDID.walkthrough_step" + i + ".png");
                step.TitleText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_title");
                step.DescriptionText = NDIDResources.ResourceManager.GetString("walkthrough_step" + i + "_description");
                // Only the second step carries and shows the account number passed in; it stays
                // empty when the caller passes nothing.
                if (i == 2)
                {
                    step.AccountNo = accountNo;
                    step.IsAccountNoShown = true;
                }
                // The first step's description is left-aligned (Start); steps 2 and 3 are centred.
                if (i == 1)
                {
                    step.DescriptionTextAlignment = TextAlignment.Start;
                }
                else
                {
                    step.DescriptionTextAlignment = TextAlignment.Center;
                }
                Steps.Add(step);
            }
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                // Raised with the literal property name, so renaming the property needs this
                // string changed too.
                OnPropertyChanged("IsActivityIndicatorRunning");
            }
        }

        /// <summary>
        /// Fetches the identity providers, then either auto-selects and submits the single "025"
        /// provider or opens the provider selection page. When there is more than one provider in a
        /// list, isProcess stays set, so the selection page is pushed.
        /// </summary>
        public async void StartButton_Tapped(object sender, EventArgs e)
        {
            bool isProcess = false;
            try
            {
                if (started == true)
                    return;
                started = true;
                isProcess = true;
                FullWaitingSign.ShowWaitingSign(this);

                // The page view is posted on every tap that passes the guard, including taps that
                // reuse the cached list.
                PrinoMex.Current.PostPageView("ApplyNewAccountSelectIdp", "ApplyNewAccount");
                if (_dataLoaded == false)
                {
                    // All arguments come from the shared draft singletons, and the final "ndid" is
                    // passed as a literal.
                    resultIdpList = await PrinoMex.Current.Connection.IFinESignatureListIdp(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.IAL, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.AAL, "ndid");
                }
                // The handler is queued, not awaited, so the lines after this call run as soon as
                // it is posted, before the list is examined.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // An error leaves isProcess false and returns, so no provider branch and no
                    // navigation runs and _dataLoaded stays false.
                    if (resultIdpList.IsError())
                    {
                        _dataLoaded = false;
                        isProcess = false;
                        if (resultIdpList.IsUnsuccessPage != true)
                        {
                            await ErrorUtils.ShowErrorDialog(this, resultIdpList);
                        }
                        return;
                    }

                    if (isProcess == true && resultIdpList.Idps != null)
                    {
                        // More than one provider, a single non-"025" provider, or none leaves
                        // isProcess set, so the selection page is pushed.
                        foreach (var idp in resultIdpList.Idps)
                        {
                            // The loop body runs at most once: it breaks at once unless the list
                            // has exactly one provider with code "025". For example, [A("025")] is
                            // auto-selected, while [A("025"), B("014")] breaks with isProcess
                            // still true.
                            if (resultIdpList.Idps.Count > 1 || idp.CompanyCode != "025")
                                break;
                            // Cleared here, so a "025" provider with no matching service also
                            // skips the later branches.
                            isProcess = false;
                            var nodeID = default(string);
                            var serviceID = default(string);

                            // The inner break leaves only the source loop, so the service loop
                            // goes on and a later matching service overwrites nodeID and
                            // serviceID; the last match wins.
                            if (resultIdpList?.Service != null)
                            {
                                foreach (var service in resultIdpList?.Service)
                                {
                                    if (service.ASList?.AsSource != null)
                                    {
                                        foreach (AuthoritativeSourceEntity asSource in service.ASList.AsSource)
                                        {
                                            if (asSource.ReferenceIdpID == idp.IdpID)
                                            {
                                                nodeID = asSource.NodeID;
                                                serviceID = service.ServiceID;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Both values stay null when no authoritative source references the
                            // provider; the handler then returns without navigating and without
                            // setting _dataLoaded.
                            if (nodeID == default || serviceID == default)
                                return;

                            FullWaitingSign.ShowWaitingSign(this);
                            PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpSelect", idp.MarketingNameEN);

                            // The select call runs off the UI thread. The await ends once that
                            // call returns and its result handler is queued, not when the submit
                            // finishes, so _dataLoaded is set before the submit result is known.
                            await Task.Run(async () =>
                            {
                                // Passes the chosen provider with the node and service found
                                // above; the submit step below runs only if this call succeeds.
                                var result = await PrinoMex.Current.Connection.IFinESignatureSelectedIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, idp, nodeID, serviceID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                                //case FAIL : render fail page
                                FullWaitingSign.RemoveWaitingSign(this);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (result.IsError())
                                    {
                                        // IsUnsuccessPage selects a full failure page in place of
                                        // the stack; any other error shows an alert and leaves the
                                        // user on this page.
                                        if (result.IsUnsuccessPage == true)
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                                        else
                                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                                    }
                                    else
                                    {
                                        // The submit call's result is checked below.
                                        var submitResult = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email, "ndid");
                                        if (submitResult.IsError())
                                        {
                                            if (submitResult.IsUnsuccessPage == true)
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitResult), 1);
                                            else
                                                await IFinHelper.ShowErrorDisplayAlert(this, submitResult, false);
                                        }
                                        else
                                        {
                                            // The token source is created inline and not kept, so
                                            // this menu call cannot be cancelled from here.
                                            MenuUtils.ExecuteMenu(this, "35", new CancellationTokenSource().Token);

                                            isProcess = false;
                                        }
                                    }
                                });
                            });
                            break;
                        }

                    }

                    // IdpsByIden is used only when Idps is null, not when it is empty. An empty
                    // Idps runs neither loop, leaves isProcess true, and pushes the selection page
                    // with that empty list.
                    if (isProcess == true && resultIdpList.Idps == null && resultIdpList.IdpsByIden != null)
                    {
                        foreach (var idp in resultIdpList.IdpsByIden)
                        {
                            // Same rule as the Idps branch: only a single "025" provider is
                            // auto-selected.
                            if (resultIdpList.IdpsByIden.Count > 1 || idp.CompanyCode != "025")
                                break;
                            isProcess = false;
                            var nodeID = default(string);
                            var serviceID = default(string);
                            if (resultIdpList?.Service != null)
                            {
                                foreach (var service in resultIdpList?.Service)
                                {
                                    if (service.ASList?.AsSource != null)
                                    {
                                        foreach (AuthoritativeSourceEntity asSource in service.ASList.AsSource)
                                        {
                                            if (asSource.ReferenceIdpID == idp.IdpID)
                                            {
                                                nodeID = asSource.NodeID;
                                                serviceID = service.ServiceID;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // No matching source for the provider ends the handler here, as in the
                            // Idps branch.
                            if (nodeID == default || serviceID == default)
                                return;

                            FullWaitingSign.ShowWaitingSign(this);
                            PrinoMex.Current.PostEvent("ApplyNewAccount", "ApplyNewAccountIdpSelect", idp.MarketingNameEN);

                            await Task.Run(async () =>
                            {
                                var result = await PrinoMex.Current.Connection.IFinESignatureSelectedIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, idp, nodeID, serviceID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                                //case FAIL : render fail page
                                FullWaitingSign.RemoveWaitingSign(this);
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (result.IsError())
                                    {
                                        if (result.IsUnsuccessPage == true)
                                            await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result), 1);
                                        else
                                            await IFinHelper.ShowErrorDisplayAlert(this, result, false);
                                    }
                                    else
                                    {
                                        // Same submit as in the Idps branch, using the draft's
                                        // e-mail and the "ndid" literal.
                                        var submitResult = await PrinoMex.Current.Connection.IFinESignatureSubmitRequestToIDP(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.GUID, IFinModel.Instance.DraftId, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No, IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Email, "ndid");
                                        if (submitResult.IsError())
                                        {
                                            if (submitResult.IsUnsuccessPage == true)
                                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(submitResult), 1);
                                            else
                                                await IFinHelper.ShowErrorDisplayAlert(this, submitResult, false);
                                        }
                                        else
                                        {
                                            MenuUtils.ExecuteMenu(this, "35", new CancellationTokenSource().Token);

                                            isProcess = false;
                                        }
                                    }
                                });
                            });
                            break;
                        }

                    }
                    // Still true only when the fetch succeeded and no provider was auto-selected. The
                    // user then chooses a provider on the selection page, which replaces this page.
                    if (isProcess == true)
                    {
                        // The selection page receives the whole fetched list and replaces this
                        // page in the navigation stack.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDConfirmIdentitySelectPage(resultIdpList), 0);
                    }

                    // Not reached on paths that return early, including the error path.
                    _dataLoaded = true;
                });
                // Runs right after the handler is queued, so a new tap can be accepted and the
                // waiting sign is removed while the list is still being handled.
                started = false;
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception error)
            {
                // Only exceptions thrown before the handler is queued, such as a failing fetch,
                // reach here. They skip the reset of started, so later taps return at once.
                Helper.DebugError(this, error);
            }
        }

        /// <summary>
        /// Returning true cancels the default back navigation, so the hardware back button does
        /// nothing on this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            // Sets the title to a fixed identifier before the page view is tagged; the navigation
            // bar is hidden, so this title is not shown there.
            Title = "NDIDInstructionWalkthrough";
            IFinHelper.TagPostPageView(this);
        }
    }
}
