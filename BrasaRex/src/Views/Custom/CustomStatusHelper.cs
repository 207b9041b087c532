using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    /// <summary>
    /// Grid placement helper shared by the custom controls.
    /// </summary>
    public static class CustomStatusHelper
    {
        /// <summary>
        /// Add an element to specific position in a grid.
        /// </summary>
        /// <param name="grid">Grid.</param>
        /// <param name="view">Target view.</param>
        /// <param name="row">The start row position of the child to be placed. The row index starts at 0.</param>
        /// <param name="column">The start column position of the child to be placed. The column index starts at 0.</param>
        /// <param name="rowspan">The number of rows this child spans. Must be >= 1.</param>
        /// <param name="columnspan">The number of columns this child spans. Must be >= 1.</param>
        public static void AddChild(this Grid grid, View view, int row, int column, int rowspan = 1, int columnspan = 1)
        {
            if (row < 0)
                throw new ArgumentOutOfRangeException("row");
            if (column < 0)
                throw new ArgumentOutOfRangeException("column");
            if (rowspan <= 0)
                throw new ArgumentOutOfRangeException("rowspan");
            if (columnspan <= 0)
                throw new ArgumentOutOfRangeException("columnspan");
            if (view == null)
                throw new ArgumentNullException("view");

            Grid.SetRow(view, row);
            Grid.SetRowSpan(view, rowspan);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnspan);

            grid.Children.Add(view);
        }
    }
}
