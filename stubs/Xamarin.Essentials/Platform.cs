// Stand-in for Xamarin.Essentials' Android Platform class: the activity hands Essentials its current
// activity and the user's answers to permission requests.
using System.Linq;

namespace Xamarin.Essentials
{
    public static partial class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            CurrentActivity = activity;
        }

        /// <summary>Records the user's answers to a permission request in the granted-permissions store.</summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            for (int i = 0; i < permissions.Length && i < grantResults.Length; i++)
            {
                var group = Permissions.GroupOf(permissions[i]);
                if (group != null)
                    Permissions.Record(group, grantResults[i] == Android.Content.PM.Permission.Granted);
            }
        }
    }
}
