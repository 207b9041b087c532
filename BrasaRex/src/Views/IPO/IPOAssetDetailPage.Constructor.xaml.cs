/*
 * Builds the IPO asset detail page by loading its compiled XAML layout, running the quick action
 * bar setup after it, and setting the back flag to true.
 */
namespace BrasaRex.Views.IPO
{
    using Newtonsoft.Json;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using BrasaRex.Common;
    using BrasaRex.Common.DataLayer;
    using BrasaRex.SAL;
    using BrasaRex.Views.Custom;
    using nkma.Controls.Kit;
    using nkma.Controls.Kit.SkiaSharpKits;
    using BrasaRex.ViewModels;
    using BrasaRex.Models;
    using BrasaRex.Models.Entities;
    using BrasaRex.Common.Utils;
    using BrasaRex.Views.Custom.CustomList;
    using SQLite;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPOAssetDetailPage : ContentPage
    {
        //View Data Binding
        ProductModel productModel = new ProductModel();

        //Back
        private bool backFlag = true;

        /// <summary>
        /// nameof yields the string "IPOAssetDetailPage", so the tag follows the class name if it
        /// is renamed.
        /// </summary>
        private static readonly string PageTag = nameof(IPOAssetDetailPage); 

        // For setting the size of panel
        private static readonly double leftColumnWidth = (DeviceInfo.Current.ScreenWidth - 0d) / 2d;

        #region Initialisation

        void InitQuickActionBar()
        {
        }

        #endregion

        #region Constructor

        public IPOAssetDetailPage()
        {
            // This must run first, because it creates the elements declared in the XAML that any
            // later setup in the constructor may reach.
            InitializeComponent();
            InitQuickActionBar();

            //Back key
            backFlag = true;
        }

        ~IPOAssetDetailPage()
        {
        }
        #endregion
    }
}
