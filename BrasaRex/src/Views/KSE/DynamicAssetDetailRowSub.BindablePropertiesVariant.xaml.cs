/*
 * Registers five two-way bindable properties on this row grid, each with a static callback that
 * Xamarin.Forms runs when the property's value changes.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.KSE
{
	public partial class DynamicAssetDetailRowSub : Grid
	{
        /// <summary>
        /// Starts collapsed (false); two-way mode lets a change made by the row flow back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty IsExpandProperty =
            BindableProperty.Create("IsExpand", typeof(bool), typeof(DynamicAssetDetailRowSub), false, BindingMode.TwoWay, null, OnIsExpandChanged);

        /// <summary>
        /// The entity properties default to null, so their change callbacks can receive a null
        /// value.
        /// </summary>
        public static readonly BindableProperty AccountProperty =
         BindableProperty.Create("Account", typeof(AccountEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay, null, OnAccountChanged);

        /// <summary>
        /// Defaults to true, unlike IsExpand, until a binding sets it.
        /// </summary>
        public static readonly BindableProperty IsAssetProperty =
        BindableProperty.Create("IsAsset", typeof(bool), typeof(DynamicAssetDetailRowSub), true, BindingMode.TwoWay, null, OnIsAssetChanged);

        public static readonly BindableProperty SecuritiesProperty =
         BindableProperty.Create("Securities", typeof(SecuritiesEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay, null, OnSecuritiesChanged);

        public static readonly BindableProperty MutualfundProperty =
        BindableProperty.Create("Mutualfund", typeof(MutualFundCutomerEntity), typeof(DynamicAssetDetailRowSub), null, BindingMode.TwoWay, null, OnMutualFundChanged);
    }
}
