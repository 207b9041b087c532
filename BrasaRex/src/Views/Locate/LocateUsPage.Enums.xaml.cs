/*
 * Declares three private enums nested in the LocateUsPage partial class: two sets of named states
 * and a location-type code whose values are fixed at 1, 2 and 3.
 */
using BrasaRex.ViewModels;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Locate
{
    public partial class LocateUsPage : ContentPage
    {
        private enum SEARCH_STATE
        {
            OPEN,
            FOCUS,
            UNFOCUS,
            SEARCH,
            CLOSE
        }
        /// <summary>
        /// Members take the values 0 to 3 in declaration order, so HIDDEN is this enum's default
        /// value.
        /// </summary>
        private enum VIEW_FACILITIES_STATE
        {
            HIDDEN,
            ONBUTTOM,
            ONCENTER,
            ONTOP
        }
        /// <summary>
        /// LocateEntity.LocationType values: 1 branch, 2 ATM, 3 center (shown as a branch).
        /// </summary>
        private enum LOCATION_TYPE
        {
            /// <summary>
            /// Because numbering starts at 1, a zero value, which is the enum's default, matches no
            /// member.
            /// </summary>
            BRANCH = 1,
            ATM = 2,
            CENTER = 3
        }
    }
}
