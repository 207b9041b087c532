/*
 * Registers an IFacebookService implementation with the Xamarin.Forms DependencyService so shared
 * code can resolve it on Android. Its single Share method is marked obsolete.
 */
using System;
using BrasaRex.Services;

[assembly: Xamarin.Forms.Dependency(typeof(BrasaRex.Droid.Services.FacebookService))]
namespace BrasaRex.Droid.Services
{
    public class FacebookService : IFacebookService
    {
        /// <summary>
        /// Does nothing on this platform.
        /// </summary>
        [Obsolete]
        public void Share(string contentURL, string contentTitle = null, string contentDescription = null, string imageURL = null)
        {

        }
    }
}
