/*
 * Adds a Grid extension that places a view at a given row and column, with row and column spans
 * that default to 1.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.MFAO
{
    public static class XamarinHelper
    {
        /// <summary>
        /// Every argument is checked before any attached property is set, so a rejected call leaves
        /// both the view and the grid unchanged; row comes before column.
        /// </summary>
        public static void AddChild(this Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            if (row < 0)
                throw new ArgumentOutOfRangeException(nameof(row));
            if (column < 0)
                throw new ArgumentOutOfRangeException(nameof(column));
            if (rowspan <= 0)
                throw new ArgumentOutOfRangeException(nameof(rowspan));
            if (columnspan <= 0)
                throw new ArgumentOutOfRangeException(nameof(columnspan));
            if (view == null)
                throw new ArgumentNullException(nameof(view));

            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }
    }
}
