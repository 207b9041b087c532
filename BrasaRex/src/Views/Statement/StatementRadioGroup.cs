/*
 * Places a list of radio buttons in a grid and makes them mutually exclusive: a tap checks its
 * button and then clears every other button. It also finds the checked button or the button whose
 * selection value matches, returning null when none matches.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace BrasaRex.Views.Statement
{
    public class StatementRadioGroup : Grid
    {
        public StatementRadioButton SelectedItem
        {
            get
            {
                return (StatementRadioButton)Children.FirstOrDefault(radio => (radio as StatementRadioButton).IsCheck);
            }
        }

        /// <summary>
        /// Index c goes to column c % radioPerRow and row c / radioPerRow; with two per row, index
        /// 3 lands in column 1, row 1. A radioPerRow of zero throws DivideByZeroException.
        /// </summary>
        public void InitializeComponent(List<StatementRadioButton> radioList, int radioPerRow)
        {
            RowSpacing = 0;
            ColumnSpacing = 0;
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star }
            };
            RowDefinitions = new RowDefinitionCollection();
            for (int c = 0; c < radioList.Count / radioPerRow; c++)
            {
                RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            for (int c = 0; c < radioList.Count; c++)
            {
                var radio = radioList[c];
                radio.Tapped += (sender, e) => ClearAllSelection(radio);
                Children.Add(radio);
                SetColumn(radio, c % radioPerRow);
                SetRow(radio, c / radioPerRow);
            }
        }

        public void ClearAllSelection(StatementRadioButton exclude = null)
        {
            foreach (var radio_ in Children)
            {
                if (radio_ is StatementRadioButton radio)
                {
                    if (radio_ != (View)exclude) radio.IsCheck = false;
                }
            }
        }

        public StatementRadioButton FindRadioByValue(object value)
        {
            // Uses value equality, so a boxed value type matches a separately
            // boxed equal value.
            return (StatementRadioButton)Children.FirstOrDefault(radio => object.Equals((radio as StatementRadioButton).SelectionValue, value));
        }
    }
}
