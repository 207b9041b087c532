/*
 * Declares the bindable properties of a Grid-based row, through which XAML or code sets an expand
 * flag, an asset flag and account, securities and mutual-fund entities. Each property sends its
 * changes to its own static change handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Resources.Vietnam;
using BrasaRex.Helpers;

namespace BrasaRex.Views.KSE
{
	public partial class DynamicAssetDetailRowMain : Grid
    {
        /// <summary>
        /// Starts as false, and a change handler runs only when a new value differs from the
        /// current one, so setting false on a fresh row invokes nothing.
        /// </summary>
        public static readonly BindableProperty IsExpandProperty = BindableProperty.Create(propertyName: "IsExpand", returnType: typeof(bool), declaringType: typeof(DynamicAssetDetailRowMain), defaultValue: false, propertyChanged: OnIsExpandChanged);

        public static readonly BindableProperty AccountProperty = BindableProperty.Create(propertyName: "Account", returnType: typeof(AccountEntity), declaringType: typeof(DynamicAssetDetailRowMain), defaultValue: default(AccountEntity), propertyChanged: OnAccountChanged);


        /// <summary>
        /// Defaults to true, unlike IsExpand, so a row whose IsAsset is never set reads true and
        /// fires no handler for it.
        /// </summary>
        public static readonly BindableProperty IsAssetProperty = BindableProperty.Create(propertyName: "IsAsset", returnType: typeof(bool), declaringType: typeof(DynamicAssetDetailRowMain), defaultValue: true, propertyChanged: OnIsAssetChanged);

        public static readonly BindableProperty SecuritiesProperty = BindableProperty.Create(propertyName: "Securities", returnType: typeof(SecuritiesEntity), declaringType: typeof(DynamicAssetDetailRowMain), defaultValue: default(SecuritiesEntity), propertyChanged: OnSecuritiesChanged);

        /// <summary>
        /// Like Account and Securities, this defaults to its type's default value and invokes its
        /// handler only when a different entity is assigned.
        /// </summary>
        public static readonly BindableProperty MutualFundProperty = BindableProperty.Create(propertyName: "MutualFund", returnType: typeof(MutualFundCutomerEntity), declaringType: typeof(DynamicAssetDetailRowMain), defaultValue: default(MutualFundCutomerEntity), propertyChanged: OnMutualFundChanged);
    }
}
