/*
 * A Grid that builds receipt rows from a list rather than from a template. Whenever ItemsSource is
 * assigned a List<ResultRowItem>, it clears its rows, columns and children and adds one
 * auto-height row and one view per item, all in a single stretching column. Which fields of an
 * item are set decides the kind of view it gets. Any other ItemsSource value, including null,
 * leaves the existing rows in place. Changes made inside the same list object are not picked up,
 * because the rebuild runs only when the property itself changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class SyrorelReceiptListView : Grid
    {
        #region ListView
        /// <summary>
        /// The binding is one-way, and the rebuild happens in OnPropertyChanged rather than in a
        /// change callback on this property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(SyrorelReceiptListView), null, BindingMode.OneWay);
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(SyrorelReceiptListView), null, BindingMode.OneWay);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        #endregion

        public SyrorelReceiptListView() : base()
        {
            // Zero spacing lets the row views sit directly against each other.
            RowSpacing = 0;
            ColumnSpacing = 0;

        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                // Only this exact list type triggers the rebuild; an array or ObservableCollection
                // holding the same items fails the pattern match and is ignored.
                if (ItemsSource is List<BrasaRex.DTO.ResultRowItem> ls)
                {
                    // Clearing all three collections first makes row indexes start at 0 and drops
                    // the views from any previous list.
                    RowDefinitions.Clear();
                    ColumnDefinitions.Clear();
                    Children.Clear();
                    ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    foreach (var item in ls)
                    {
                        var rowdef = new RowDefinition() { Height = GridLength.Auto };
                        RowDefinitions.Add(rowdef);
                        // The new definition is always the last one, so this equals the row count
                        // minus one; for the third item it is 2.
                        int newRowIndex = this.RowDefinitions.IndexOf(rowdef);

                        // The checks run in a fixed order and the first match wins: ImageSource,
                        // then AryDetailHeader, AryTitle and QRCimagevalue, and finally the plain
                        // title-and-data view. For example, an item with both ImageSource and
                        // AryTitle set gets the image form, and its AryTitle is not used.
                        if (item.ImageSource != null)
                        {
                            Children.Add(
                            new SyrorelReceiptView(
                            true,
                            item.ImageSource,
                            item.Data,
                            item.IsAddBottomLine,
                            item.AddRowArrow,
                            item.AryDetail), 0, newRowIndex
                            );
                        }
                        else
                        {
                            if (item.AryDetailHeader != null)
                            {
                                Children.Add(
                                    new SyrorelReceiptView(
                                        item.Title,
                                        item.Data,
                                        item.IsAddBottomLine,
                                        item.AryDetailHeader,
                                        item.AryDetail,
                                        null,
                                        item.IsIncreaseDatFontSize
                                        ), 0, newRowIndex
                                        );
                            }
                            else if (item.AryTitle != null)
                            {
                                Children.Add(
                                    new SyrorelReceiptView(
                                        item.AryTitle,
                                        item.AryData,
                                        item.IsAddBottomLine
                                        ), 0, newRowIndex
                                        );
                            }
                            else if (item.QRCimagevalue != null)
                            {
                                // Only items with none of ImageSource, AryDetailHeader or AryTitle
                                // set reach this QR view.
                                Children.Add(
                               new SyrorelMiniQRView(
                                    item.Title,
                                    item.Data,
                                    item.QRCimagevalue,
                                    item.txtQRCDesc,
                                    item.IsAddBottomLine,
                                    false), 0, newRowIndex
                                    );

                            }
                            else
                            {
                                // This fallback passes no detail header and false for the last
                                // argument, where the header branch passes the item's own
                                // IsIncreaseDatFontSize.
                                Children.Add(
                                    new SyrorelReceiptView(
                                        item.Title,
                                        item.Data,
                                        item.IsAddBottomLine,
                                        null,
                                        item.AryDetail,
                                        null,
                                        false), 0, newRowIndex
                                        );
                            }
                            
                        }
                      
                        
                    }

                }
            }
        }
    }

}
