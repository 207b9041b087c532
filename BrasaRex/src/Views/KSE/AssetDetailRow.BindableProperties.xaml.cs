using BrasaRex.DTO;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
    public partial class AssetDetailRow : Grid
    {
        #region bindable properties

        /// <summary>
        /// data bindable property
        /// </summary>
        public static readonly BindableProperty IsExpandProperty =
                                    BindableProperty.Create("IsExpand",
                                                          typeof(bool),
                                                          typeof(AssetDetailRow),
                                                          false,
                                                          defaultBindingMode: BindingMode.OneWay,
                                                          propertyChanged: OnIsExpandChanged);

        /// <summary>
        ///  data bindable property
        /// </summary>
        public static readonly BindableProperty AccountProperty =
                                    BindableProperty.Create("Account",
                                                          typeof(AccountEntity),
                                                          typeof(AssetDetailRow),
                                                          null,
                                                          defaultBindingMode: BindingMode.OneWay,
                                                          propertyChanged: OnAccountChanged);

        /// <summary>
        /// data bindable property
        /// </summary>
        public static readonly BindableProperty IsAssetProperty =
                                    BindableProperty.Create("IsAsset",
                                                          typeof(bool),
                                                          typeof(AssetDetailRow),
                                                          true,
                                                          defaultBindingMode: BindingMode.OneWay,
                                                          propertyChanged: OnIsAssetChanged);

        /// <summary>
        /// data bindable property
        /// </summary>
        public static readonly BindableProperty SecuritiesProperty =
                                    BindableProperty.Create("Securities",
                                                          typeof(SecuritiesEntity),
                                                          typeof(AssetDetailRow),
                                                          null,
                                                          defaultBindingMode: BindingMode.OneWay,
                                                          propertyChanged: OnSecuritiesChanged);

        /// <summary>
        /// data bindable property
        /// </summary>
        public static readonly BindableProperty MutualFundProperty =
                                   BindableProperty.Create("MutualFund",
                                                         typeof(MutualFundCutomerEntity),
                                                         typeof(AssetDetailRow),
                                                         null,
                                                         defaultBindingMode: BindingMode.OneWay,
                                                         propertyChanged: OnMutualFundChanged);

        /// <summary>
        /// data bindable property
        /// </summary>
        public static readonly BindableProperty IsEnlargeProperty =
                                    BindableProperty.Create("IsEnlarge",
                                                          typeof(bool),
                                                          typeof(AssetDetailRow),
                                                          true,
                                                          defaultBindingMode: BindingMode.OneWay,
                                                          propertyChanged: OnIsAssetChanged);
        #endregion bindable properties
    }
}
