/*
 * Builds a vertical form of single-choice questions from a list bound to ItemsSource. Each time
 * ItemsSource is set to a non-null value, the existing children are cleared and GenerateItems
 * adds, for each question, a grid holding a numbered header and radio options, followed by a
 * separator line. The options are laid out in pairs or in one column. Every option grid comes from
 * CreateRadioButton. Checking one option unchecks the others in the same question's grid and
 * writes the chosen item's Value, or null, into that question's SelectedValue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class QuestionAnswerFormView : StackLayout
    {
        /// <summary>
        /// The change handler runs only when the property value itself is replaced, so adding or
        /// removing questions in the same list does not rebuild the form.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
          BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(QuestionAnswerFormView), null, BindingMode.OneWay, propertyChanged: OnItemsSourceChanged);
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);

        }
        /// <summary>
        /// A null value leaves the current children as they are; any other value replaces them
        /// with its questions.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as QuestionAnswerFormView;
            if (newValue == null)
            {
                return;
            }
            // Children are cleared before the type check in GenerateItems, so a source that is not
            // a List<DTO.Question> leaves the form empty.
            control.Children.Clear();
            control.GenerateItems();
        }
        public QuestionAnswerFormView()
        {
            this.Orientation = StackOrientation.Vertical;
        }
        private void GenerateItems()
        {
            // Only a List<DTO.Question> is rendered; an array or another collection type fails
            // this cast and produces no questions.
            var t = this.ItemsSource as List<DTO.Question>;
            if (t != null)
            {
                for (int i = 0; i < t.Count; i++)
                {
                    // An alignment that matches neither case adds no question grid, but the
                    // separator below is still added.
                    switch (t[i].Alignment)
                    {
                        case DTO.QuestionAlignment.Horizontal:
                            this.Children.Add(BuildRadioGroupHorizontal(i, t[i]));
                            break;
                        case DTO.QuestionAlignment.Vertical:
                            this.Children.Add(BuildRadioGroupVertical(i, t[i]));
                            break;
                    }
                    // The separator follows every question, including the last one.
                    this.Children.Add(new BoxView
                    {
                        HeightRequest = 1,
                        BackgroundColor = Color.Gray,
                        Margin = new Thickness(0, 10, 0, 10),
                        Style = (Style)Application.Current.Resources["LineListView"]
                    });
                }
            }
        }
        private Grid BuildRadioGroupHorizontal(int index, DTO.Question question)
        {
            Grid sectionLayout = new Grid();
            sectionLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            sectionLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            sectionLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label header = new Label { BindingContext = question, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] };
            // The header shows the one-based position before the title, so the third question with
            // Title "Age" reads "3. Age".
            header.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.Default, null, null, $"{index + 1}. {{0}}"));
            sectionLayout.Children.Add(header, 0, 0);
            Grid.SetColumnSpan(header, 2);
            var items = question.Items;
            // Rows of two options: 5 items give Math.Ceiling(2.5) = 3 option rows, numbered 1 to 3
            // because row 0 holds the header.
            int c = (int)Math.Ceiling((double)items.Count / 2);
            int iOffset = 0;
            for (int i = 1; i <= c; i++)
            {
                sectionLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The count is capped at what remains, so with 5 items the offsets 0, 2 and 4 take
                // 2, 2 and 1 items, and GetRange never runs past the end.
                List<DTO.QuestionAnswerItem> l = items.GetRange(iOffset, Math.Min(2, items.Count - iOffset));
                for (int j = 0; j < l.Count; j++)
                {
                    var rad = CreateRadioButton(l[j], (bindingObject, sender, e) =>
                    {
                        SyrorelRadioButton clickedRadioButton = sender as SyrorelRadioButton;
                        // Only this question's grid is searched, so options in different questions
                        // stay independent; the header Label has no "RadioButton" ClassId and is
                        // skipped.
                        var rads = sectionLayout.Children.Where(x => x.ClassId == "RadioButton").ToList();
                        foreach (var item in rads)
                        {
                            // This relies on CreateRadioButton adding the radio button as the
                            // grid's first child, before its label.
                            var radio = ((Grid)item).Children[0] as SyrorelRadioButton;
                            if (sender != radio)
                            {
                                radio.Checked = false;
                            }
                        }
                        // bindingObject is the answer item that CreateRadioButton passes to the
                        // callback, and SelectedValue becomes null when the clicked button ends up
                        // unchecked.
                        question.SelectedValue = clickedRadioButton.Checked == true ? ((DTO.QuestionAnswerItem)bindingObject).Value : null;
                    });
                    // j picks the left or right column and i the row, so the items fill the grid
                    // left to right in pairs.
                    sectionLayout.Children.Add(rad, j, i);
                }
                iOffset += 2;

            }



            return sectionLayout;
        }
        /// <summary>
        /// Uses the same header and exclusive-selection logic as the horizontal layout, but with a
        /// single column that puts option i in row i + 1, below the header in row 0.
        /// </summary>
        private Grid BuildRadioGroupVertical(int index, DTO.Question question)
        {
            Grid sectionLayout = new Grid();
            sectionLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            sectionLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label header = new Label { BindingContext = question, Style = (Style)Application.Current.Resources["Style-Label-MainBody"] };
            header.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.Default, null, null, $"{index + 1}. {{0}}"));
            sectionLayout.Children.Add(header, 0, 0);
            var items = question.Items;
            for (int i = 0; i < items.Count; i++)
            {
                sectionLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var rad = CreateRadioButton(items[i], (bindingObject, sender, e) =>
                {
                    SyrorelRadioButton clickedRadioButton = sender as SyrorelRadioButton;
                    var rads = sectionLayout.Children.Where(x => x.ClassId == "RadioButton").ToList();
                    foreach (var item in rads)
                    {
                        var radio = ((Grid)item).Children[0] as SyrorelRadioButton;
                        if (sender != radio)
                        {
                            radio.Checked = false;
                        }
                    }
                    question.SelectedValue = clickedRadioButton.Checked == true ? ((DTO.QuestionAnswerItem)bindingObject).Value : null;
                });
                sectionLayout.Children.Add(rad, 0, i + 1);
            }
            return sectionLayout;
        }
        /// <summary>
        /// Returns a two-column grid with the radio button in an auto-width column and the item's
        /// bold Title in the remaining width.
        /// </summary>
        private Grid CreateRadioButton(DTO.QuestionAnswerItem item, Action<object, object, EventArgs> callback)
        {
            Grid radioButton = new Grid();
            // The group callbacks use this ClassId to find the option grids among a question's
            // children.
            radioButton.ClassId = "RadioButton";
            radioButton.Padding = new Thickness(5);
            radioButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            radioButton.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            Label header = new Label
            {
                BindingContext = item,
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"]
            };
            header.SetBinding(Label.TextProperty, new Binding("Title", BindingMode.Default));
            SyrorelRadioButton syrorelRadioButton = new SyrorelRadioButton
            {
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 5, 0, 0)
            };
            // The handler captures item, so the callback learns which answer the toggled button
            // belongs to.
            syrorelRadioButton.CheckChanged += (sender, e) =>
            {
                callback.Invoke(item, sender, e);
            };
            radioButton.Children.Add(syrorelRadioButton, 0, 0);
            radioButton.Children.Add(header, 1, 0);
            return radioButton;

        }
    }
}
