/*
 * Holds the data for one sub-menu row and provides a base class of page hooks that subclasses
 * override; each hook does nothing by default.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.Menu;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Common
{
    public class SubMenuList
    {
        public SubMenuList()
        {
            // The resource indexer throws if "WhiteColor" is missing, so the row can only be built
            // after application resources are loaded.
            SeparatorRowColor = (Color)Application.Current.Resources["WhiteColor"];
        }
        public int MenuID { get; set; }

        public string MenuText { get; set; }

        public Color SeparatorRowColor { get; set; }

        public ImageSource image { get; set; }

        public bool showimage { get; set; }

        public string MenuTextAutomationId { get; set; }
    }

    public class ISubMenuPageCallBack
    {
        /// <summary>
        /// By default this returns the same page as an already completed task.
        /// </summary>
        public virtual Task<Page> OnBackPage(ContentPage page) => Task.FromResult((Page)page);
        public virtual void OnSelectedItemMenu(ContentPage page, SubMenuList SelectedItem) { }
        public virtual void OnLoadPage(ContentPage page, ProcessMode mode, bool isGotoTxn, object selectedObject,
            Label LblHeader, SyrorelBackNavigationBar NavBack, ListView ListMenu,
            BoxView SeparatorHeaderLine) { }
    }
}
