/*
 * Shows a two-column subject and detail table on top of DglAppReview. Rebuild first copies
 * ItemsSource into DataModelList and then adjusts the first child Grid. Setting ItemsSource,
 * WrapLayoutMode, IsShowNormalMode, NormalModeDetailColumnFlex or IsShowIconCopyInRow calls
 * Rebuild; the other three properties only store their values. In rigid normal mode Rebuild sets
 * star widths, and it attaches copy-on-tap to the detail labels.
 */
using BrasaRex.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom
{
    /// <summary>
    /// The subject/detail table of DglAppReview fed through ItemsSource. Rigid keeps the subject
    /// column at a share of 1 against NormalModeDetailColumnFlex for the detail (in normal mode);
    /// NewLineWhenLarger lets the subject column size to its text. With IsShowIconCopyInRow a tap on
    /// a row copies its detail.
    /// </summary>
    public class ShowCustomerBasicInfoControl : DglAppReview
    {
        public enum LayoutMode { NewLineWhenLarger, Rigid }
        public enum Scope { Normal, FromCustomer, FromApplication }
        public enum TableKind { Old, New }

        /// <summary>
        /// The change callback fires once per property, so setting several of these properties in
        /// turn runs Rebuild once for each.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(List<DataModel>),
            typeof(ShowCustomerBasicInfoControl), null, propertyChanged: (b, o, n) => ((ShowCustomerBasicInfoControl)b).Rebuild());
        public static readonly BindableProperty WrapLayoutModeProperty = BindableProperty.Create(nameof(WrapLayoutMode), typeof(LayoutMode),
            typeof(ShowCustomerBasicInfoControl), LayoutMode.NewLineWhenLarger, propertyChanged: (b, o, n) => ((ShowCustomerBasicInfoControl)b).Rebuild());
        /// <summary>
        /// TableScope, TableType and IsShowIconTagIconInRow have no change callback, so setting
        /// them never calls Rebuild.
        /// </summary>
        public static readonly BindableProperty TableScopeProperty = BindableProperty.Create(nameof(TableScope), typeof(Scope),
            typeof(ShowCustomerBasicInfoControl), Scope.Normal);
        public static readonly BindableProperty TableTypeProperty = BindableProperty.Create(nameof(TableType), typeof(TableKind),
            typeof(ShowCustomerBasicInfoControl), TableKind.Old);
        public static readonly BindableProperty IsShowNormalModeProperty = BindableProperty.Create(nameof(IsShowNormalMode), typeof(bool),
            typeof(ShowCustomerBasicInfoControl), false, propertyChanged: (b, o, n) => ((ShowCustomerBasicInfoControl)b).Rebuild());
        public static readonly BindableProperty NormalModeDetailColumnFlexProperty = BindableProperty.Create(nameof(NormalModeDetailColumnFlex), typeof(int),
            typeof(ShowCustomerBasicInfoControl), 1, propertyChanged: (b, o, n) => ((ShowCustomerBasicInfoControl)b).Rebuild());
        public static readonly BindableProperty IsShowIconTagIconInRowProperty = BindableProperty.Create(nameof(IsShowIconTagIconInRow), typeof(bool),
            typeof(ShowCustomerBasicInfoControl), false);
        public static readonly BindableProperty IsShowIconCopyInRowProperty = BindableProperty.Create(nameof(IsShowIconCopyInRow), typeof(bool),
            typeof(ShowCustomerBasicInfoControl), false, propertyChanged: (b, o, n) => ((ShowCustomerBasicInfoControl)b).Rebuild());

        public List<DataModel> ItemsSource { get => (List<DataModel>)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public LayoutMode WrapLayoutMode { get => (LayoutMode)GetValue(WrapLayoutModeProperty); set => SetValue(WrapLayoutModeProperty, value); }
        public Scope TableScope { get => (Scope)GetValue(TableScopeProperty); set => SetValue(TableScopeProperty, value); }
        public TableKind TableType { get => (TableKind)GetValue(TableTypeProperty); set => SetValue(TableTypeProperty, value); }
        public bool IsShowNormalMode { get => (bool)GetValue(IsShowNormalModeProperty); set => SetValue(IsShowNormalModeProperty, value); }
        public int NormalModeDetailColumnFlex { get => (int)GetValue(NormalModeDetailColumnFlexProperty); set => SetValue(NormalModeDetailColumnFlexProperty, value); }
        public bool IsShowIconTagIconInRow { get => (bool)GetValue(IsShowIconTagIconInRowProperty); set => SetValue(IsShowIconTagIconInRowProperty, value); }
        public bool IsShowIconCopyInRow { get => (bool)GetValue(IsShowIconCopyInRowProperty); set => SetValue(IsShowIconCopyInRowProperty, value); }

        private void Rebuild()
        {
            // Because the list is copied, later in-place edits to the caller's list don't reach
            // DataModelList until ItemsSource is set again. A null source gives a null
            // DataModelList. The copy runs before the Grid check, so it happens even when the
            // layout isn't built yet.
            DataModelList = ItemsSource == null ? null : new List<DataModel>(ItemsSource);
            // Column work needs the first child to be a Grid with at least two column definitions.
            // Without one, or with no children yet, Rebuild stops here.
            if (Children.Count == 0 || !(Children[0] is Grid grid) || grid.ColumnDefinitions.Count < 2)
            {
                return;
            }
            // In any other combination of mode and normal mode, the existing column widths are
            // left as they are.
            if (WrapLayoutMode == LayoutMode.Rigid && IsShowNormalMode)
            {
                grid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                // For example, a flex of 3 gives widths of 1* and 3*, so the subject column takes
                // a quarter of the width and the detail column three quarters.
                grid.ColumnDefinitions[1].Width = new GridLength(NormalModeDetailColumnFlex, GridUnitType.Star);
            }
            if (IsShowIconCopyInRow)
            {
                foreach (View view in grid.Children)
                {
                    // Only direct Grid children are checked. A view with no column set counts as
                    // column 0 and is skipped.
                    if (Grid.GetColumn(view) == 1 && view is Label detail)
                    {
                        var tap = new TapGestureRecognizer();
                        // The handler reads detail.Text at tap time, not when it is attached, so
                        // it copies whatever the label shows then. The clipboard service is looked
                        // up through DependencyService on every tap.
                        tap.Tapped += (s, e) => DependencyService.Get<ICaptureService>().CopyTextToClipboard(detail.Text);
                        detail.GestureRecognizers.Add(tap);
                    }
                }
            }
        }
    }
}
