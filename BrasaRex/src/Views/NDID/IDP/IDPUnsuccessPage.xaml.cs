/*
 * Extension method that places a view into a Grid cell with optional spans, checking every
 * argument before it changes the grid.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    public static class NDIDAddChildGridHelper
    {
        public static void AddChild(this Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            if (row < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(row));
            }
            if (column < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(column));
            }
            if (rowspan <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rowspan));
            }
            if (columnspan <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(columnspan));
            }
            // The range checks run first, so a bad index or span is reported even when view is
            // also null.
            if (view is null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            // For example, AddChild(v, 1, 0, columnspan: 2) puts v in row 1 across columns 0 and
            // 1.
            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }
    }
}
