/*
 * Settings bag for one navigation step: target page, stack-removal options and an optional async
 * callback taking a page.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.ViewModels.Parameters
{
    public class NavigationParam
    {
        public Page NextPage { get; set; }
        public bool IsPushAndRemoveNavigationStack { get; set; } = false;
        /// <summary>
        /// Defaults leave the stack intact: no push-and-remove, current page kept, removal starting
        /// from index 1.
        /// </summary>
        public int RemoveNavigationStackFromIndex { get; set; } = 1;
        public bool IsRemoveCurrentPage { get; set; } = false;
        public Func<Page, System.Threading.Tasks.Task> GoToNextPageCallback { get; set; }
    }
}
