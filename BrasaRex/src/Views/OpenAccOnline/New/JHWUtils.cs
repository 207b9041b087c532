/*
 * Holds static state and helpers for the JHW flow: a shared customer-ID flag, a language switch
 * from English to Thai that records whether it made the change so it can be undone, a navigation
 * routine that picks the next page from a server state check, and an uppercase MD5 hex helper.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.SAL;
using Xamarin.Forms;

using BrasaRex.Views.Custom;

namespace BrasaRex.Views.OpenAccOnline.New
{
    public class JHWUtils
    {
        public static string JHWCustID;

        /// <summary>
        /// Static, so every caller shares one flag for the app's lifetime; it is false until
        /// SetCustomerIDFlag is called.
        /// </summary>
        private static bool _hasCustomerID = false;

        public static void SetCustomerIDFlag(bool flag)
        {
            _hasCustomerID = flag;
        }

        public static bool GetCustomerIDFlag()
        {
            return _hasCustomerID;
        }

        /// <summary>
        /// Switches only from English to Thai and sets IsJHWChangeLanguage, so ResetLanguage undoes
        /// exactly this change and leaves any other language alone.
        /// </summary>
        public static void SetLanguage()
        {
            if (PrinoMex.Current.Language == "en")
            {
                PrinoMex.Current.IsJHWChangeLanguage = true;
                PrinoMex.Current.Language = "th";
            }
        }

        /// <summary>
        /// Reverts to English only if SetLanguage made the switch; without a prior switch, or on a
        /// second call, it does nothing.
        /// </summary>
        public static void ResetLanguage()
        {
            if (PrinoMex.Current.IsJHWChangeLanguage)
            {
                PrinoMex.Current.IsJHWChangeLanguage = false;
                PrinoMex.Current.Language = "en";
            }
        }


        public static void GoToJadHaiDRegisterNewCustomer()
        {
            // Runs on the main thread because it changes the UI; the waiting sign is removed once
            // the state check returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                FullWaitingSign.ShowWaitingSign(NavigationUtils.GetCurrentPage());
                JHWUtils.SetLanguage();

                int? jhwTransactionID = PrinoMex.Current.JHWTransactionID;
                string jhwGuidTransactionID = PrinoMex.Current.JHWGuidTransactionID;
                ResultEntity result = await PrinoMex.Current.Connection.CheckRequestStateJHW(jhwTransactionID, jhwGuidTransactionID);

                FullWaitingSign.RemoveWaitingSign(NavigationUtils.GetCurrentPage());

                // On error, the unsuccess page is shown when the result requests it, otherwise an
                // error dialog, and routing stops.
                if (result.IsError())
                {
                    if (result.IsUnsuccessPage == true)
                    {
                        await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new JHWUnsuccessPage(result));
                        return;
                    }
                    await ErrorUtils.ShowErrorDialog(NavigationUtils.GetCurrentPage(), result);
                    return;
                }

                // A true result leads to the existing-application page; any other successful
                // result falls through to the content page.
                if (result.Result)
                {
                    await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new JHWExistingApplicationPage());
                    return;
                }

                await NavigationUtils.PushPageWithoutTabBar(NavigationUtils.GetCurrentPage(), new Content.ContentDetailPage(436));


            });
        }

		public static string CreateMD5(string input)
		{
			// Use input string to calculate MD5 hash
			using (MD5 md5 = MD5.Create())
			{
				// ASCII encoding replaces each non-ASCII character with '?', so such inputs can
				// produce the same hash.
				byte[] inputBytes = Encoding.ASCII.GetBytes(input);
				byte[] hashBytes = md5.ComputeHash(inputBytes);

				// Convert the byte array to hexadecimal string
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < hashBytes.Length; i++)
				{
					// "X2" gives two uppercase hex digits per byte, so the 16-byte MD5 hash
					// becomes a 32-character string.
					sb.Append(hashBytes[i].ToString("X2"));
				}
				return sb.ToString();
			}
		}

	}
}
