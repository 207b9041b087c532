/*
 * Runs the deeplink verification lookup when its page appears. It calls RetrieveVerifyAsync with
 * the D4V token stored on PrinoMex.Current. On an error result it shows the unsuccess page with
 * the returned message. On success it stores the data and opens the confirm page. Any exception
 * leads to the unsuccess page with a generic resource message.
 */
using BrasaRex.Services;
using BrasaRex.Views.Deeplink4Verify;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    public class D4VWaitingViewModel : Base.ViewModelBase
    {
        public D4VWaitingViewModel() : base(null)
        {

        }

        /// <summary>
        /// Each time the page appears, a new retrieval starts after the base appearing logic.
        /// </summary>
        public async override void AppearingExecute()
        {
            base.AppearingExecute();

            await Deeplink4VerifyProcess();
        }

        private async Task Deeplink4VerifyProcess()
        {
            try
            {
                var d4vResult = await SAL.PrinoMex.Current.Connection.RetrieveVerifyAsync(SAL.PrinoMex.Current.D4VTokenId);
                if (d4vResult.IsError())
                {
                    await ErrorUtils.D4VShowUnsuccessPage(null, d4vResult.ErrorMessage);
                    return;
                }

                // Stored on the shared PrinoMex.Current, so later steps can read it, and also
                // passed to the confirm page under "entity".
                SAL.PrinoMex.Current.D4VData = d4vResult;
                var param = new Dictionary<string, object>
                {
                    { "entity", d4vResult }
                };
                await NavigationUtils.NavigateToAsync<D4VConfirmPage, D4VComfirmViewModel>(param, true);
            }
            catch (Exception exception)
            {
                // The exception is discarded; only the generic message below is shown.
                _ = exception;

                await ErrorUtils.D4VShowUnsuccessPage(null, Resources.Deeplink4VerifyResources.D4V_Error_Massage);
            }
        }

        /// <summary>
        /// Adds nothing to the base initialization; the work starts on appearing instead.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }
    }
}
