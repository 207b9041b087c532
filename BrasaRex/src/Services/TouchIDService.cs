/*
 * Switches TouchID login on and off by pairing the platform ITouchIDService, which holds stored
 * login data and authenticates, with server calls on PrinoMex.Current.Connection. It keeps
 * PrinoMex.Current.IsTouchID in step with the stored login. The disable paths clear local data
 * before contacting the server. Log calls go through Task.Run and are not awaited.
 */
using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Services
{
    public class TouchIDService
    {
        public static async Task<ResultEntity> EnableTouchID()
        {
            // This is an empty string when the platform returns null or whitespace, so
            // SetUpTouchID never receives null from here.
            string authenPassWithKse = await SetupUserLogin().ConfigureAwait(false);

            var con = PrinoMex.Current.Connection;

            var result = await con.SetUpTouchID(true, authenPassWithKse).ConfigureAwait(false);

            // A null or error result clears the stored login and the flag, so IsTouchID stays
            // false after a failed setup, and the result is still returned, even when null.
            if (result == null || result.IsError())
            {
                ClearAllTouchIDLoginData();
            }
            else
            {
                PrinoMex.Current.IsTouchID = true;

                Task.Run(() => con.AddLogTouchID(ExtentionStaticClass.ToCustMD5(con.CustomerID), true).ConfigureAwait(false));
            }

            return result;
        }

        public static void DisableTouchID()
        {
            ClearAllTouchIDLoginData();

            var con = PrinoMex.Current.Connection;

            // Both server calls are queued without awaiting, so the method returns with local data
            // already cleared whatever the server replies.
            Task.Run(() => con.SetUpTouchID(false, null).ConfigureAwait(false));
            Task.Run(() => con.AddLogTouchID(ExtentionStaticClass.ToCustMD5(con.CustomerID), false).ConfigureAwait(false));
        }

        public static async Task<ResultEntity> DisableTouchIDWithServiceResult()
        {
            ClearAllTouchIDLoginData();

            var con = PrinoMex.Current.Connection;

            Task.Run(() => con.AddLogTouchID(ExtentionStaticClass.ToCustMD5(con.CustomerID), false).ConfigureAwait(false));

            // Unlike DisableTouchID, this awaits the server disable and returns its result, and
            // local data is already cleared even if that call fails.
            return await con.SetUpTouchID(false, null).ConfigureAwait(false);
        }

        public static bool HasUsernameLoginWithTouchID()
        {
            return DependencyService.Get<ITouchIDService>().HasUsernameLoginWithTouchID();
        }

        public static async Task<string> SetupUserLogin()
        {
            var data = await Task.Run(() => DependencyService.Get<ITouchIDService>().SetupUserLogin()).ConfigureAwait(false);
            return !string.IsNullOrWhiteSpace(data) ? data : "";
        }

        public static void ClearLoginDataBeforeRevalidateTouchID()
        {
            // This differs from ClearAllTouchIDLoginData only in passing false to RemoveUserLogin.
            DependencyService.Get<ITouchIDService>().RemoveUserLogin(false);
            PrinoMex.Current.IsTouchID = false;
        }

        public static async Task<UserTouchEntity> AuthenticateTouchID()
        {
            return await DependencyService.Get<ITouchIDService>().AuthenticateTouchID();
        }

        public static bool IsEnrolledTouchIDChanged()
        {
            return DependencyService.Get<ITouchIDService>().IsEnrolledTouchIDChanged();
        }

        private static void ClearAllTouchIDLoginData()
        {
            DependencyService.Get<ITouchIDService>().RemoveUserLogin(true);
            PrinoMex.Current.IsTouchID = false;
        }
    }
}
