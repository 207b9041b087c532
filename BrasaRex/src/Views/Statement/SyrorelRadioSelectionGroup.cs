/*
 * Lays out a list of radio controls in a Grid with radioPerRow equal-width columns per row and
 * treats them as one group. InitializeComponent builds the grid and hooks each radio's
 * SelectChanged, so any change clears every other radio and then syncs SelectedItem, whose setter
 * raises GroupSelectChanged only when the value really changes.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.Statement
{
    public class SyrorelRadioSelectionGroup : Grid
    {
        public event EventHandler GroupSelectChanged;

        private SyrorelRadioSelection selectedItem = null;
        public SyrorelRadioSelection SelectedItem
        {
            get => selectedItem;
            private set
            {
                if (value != selectedItem)
                {
                    selectedItem = value;
                    GroupSelectChanged?.Invoke(this, System.EventArgs.Empty);

                }
            }
        }

        /// <summary>
        /// Rows use ceiling division: 5 radios at 2 per row give (5+2-1)/2 = 3 rows, and radio 3
        /// lands in column 3 % 2 = 1, row 3 / 2 = 1.
        /// </summary>
        public void InitializeComponent(List<SyrorelRadioSelection> radioList, int radioPerRow = 1)
        {
            // Initial
            RowSpacing = 0;
            ColumnSpacing = 0;

            // Set up grid size
            ColumnDefinitions = new ColumnDefinitionCollection();
            for (int c = 0; c < radioPerRow; c++)
            {
                ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            RowDefinitions = new RowDefinitionCollection();
            for (int r = 0; r < ((radioList.Count + radioPerRow - 1) / radioPerRow); r++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            // Add children
            for (int i = 0; i < radioList.Count; i++)
            {
                SyrorelRadioSelection radio = radioList[i];
                radio.SelectChanged += (sender, e) => {
                    ClearAllSelection(radio);
                    UpdateSelectedItem(radio);
                };

                Children.Add(radio);
                SetColumn(radio, i % radioPerRow);
                SetRow(radio, i / radioPerRow);
            }
        }
        private void UpdateSelectedItem(SyrorelRadioSelection radio)
        {
            if (radio != null)
            {
                if (radio.Selected && SelectedItem != radio)
                {
                    SelectedItem = radio;
                    return;
                }
                if (!radio.Selected && SelectedItem == radio)
                {
                    SelectedItem = null;
                    return;
                }
            }
        }
        public void ClearAllSelection(SyrorelRadioSelection exclude = null)
        {
            foreach (View childView in Children)
            {
                SyrorelRadioSelection radio = childView as SyrorelRadioSelection;
                if (radio != null && childView != exclude)
                {
                    radio.Selected = false;
                    UpdateSelectedItem(radio);
                }
            }
        }
    }
}
