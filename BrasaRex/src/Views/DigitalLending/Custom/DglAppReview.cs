/*
 * Renders a list of subject/detail pairs as a two-column table inside a Grid. The outer grid has
 * one auto-height row and one star column. Each time DataModelList is assigned, the change handler
 * clears the outer grid, builds a fresh inner grid with one auto row per item, and places a
 * subject label and a detail label in that row. Spacing, subject width and label styles are read
 * only at that moment, so set them before assigning the list. Exceptions are caught and passed to
 * Helper.DebugError.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending.Custom {
    public class DglAppReview : Grid {
        #region Custom Attribute Property

        /// <summary>
        /// Becomes the inner grid's RowSpacing, the vertical gap between item rows.
        /// </summary>
        public static readonly BindableProperty DataRowSpacingProperty = BindableProperty.Create("DataRowSpacing",
            typeof(double), typeof(DglAppReview), 20.0);

        /// <summary>
        /// Zero or less makes the subject column Auto, sized to its widest label; a positive value
        /// fixes it, e.g. 120 gives columns of 120 and star.
        /// </summary>
        public static readonly BindableProperty SubjectWidthProperty = BindableProperty.Create("SubjectWidth",
            typeof(double), typeof(DglAppReview), 0.0);

        /// <summary>
        /// The default is looked up when the class's static fields initialize, so
        /// Application.Current and this resource key must exist before the type is first used, or
        /// the lookup throws.
        /// </summary>
        public static readonly BindableProperty SubjectLabelStyleProperty = BindableProperty.Create(
            "SubjectLabelStyle", typeof(Style), typeof(DglAppReview),
            (Style)Application.Current.Resources["Style-Label-SubBodyBold"]);

        public static readonly BindableProperty DetailLabelStyleProperty = BindableProperty.Create(
            "DetailLabelStyle", typeof(Style), typeof(DglAppReview),
            (Style)Application.Current.Resources["Style-Label-SubBodyMedium"]);

        /// <summary>
        /// The default list object is shared by every instance. The change handler runs only when a
        /// different list is set, so adding items to the current list does not rebuild; assign a
        /// new list instead.
        /// </summary>
        public static readonly BindableProperty DataModelListProperty = BindableProperty.Create(
            "DataModelList", typeof(List<DataModel>), typeof(DglAppReview),
            new List<DataModel>(), BindingMode.TwoWay, propertyChanged: OnDataModelListChanged);

        /// <summary>
        /// One table row. SubjectLineBreakMode keeps the enum default unless set, while the detail
        /// wraps by character by default.
        /// </summary>
        public class DataModel {
            public string Subject { get; set; }
            public string Detail { get; set; }
            public LineBreakMode SubjectLineBreakMode { get; set; }
            public LineBreakMode DetailLineBreakMode { get; set; } = LineBreakMode.CharacterWrap;
        }

        public double DataRowSpacing {
            get { return (double)GetValue(DataRowSpacingProperty); }
            set { SetValue(DataRowSpacingProperty, value); }
        }

        public double SubjectWidth {
            get { return (double)GetValue(SubjectWidthProperty); }
            set { SetValue(SubjectWidthProperty, value); }
        }

        public Style SubjectLabelStyle {
            get { return (Style)GetValue(SubjectLabelStyleProperty); }
            set { SetValue(SubjectLabelStyleProperty, value); }
        }

        public Style DetailLabelStyle {
            get { return (Style)GetValue(DetailLabelStyleProperty); }
            set { SetValue(DetailLabelStyleProperty, value); }
        }

        public List<DataModel> DataModelList {
            get { return (List<DataModel>)GetValue(DataModelListProperty); }
            set { SetValue(DataModelListProperty, value); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Outer grid holds a single cell; all item rows live in the inner grid built on list
        /// change.
        /// </summary>
        public DglAppReview() {
            try {
                RowSpacing = 0;
                ColumnSpacing = 0;

                RowDefinitions.Add(
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                ColumnDefinitions.Add(
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            }
            catch (Exception exception) {
                Helper.DebugError(this, exception);
            }
        }

        #endregion

        #region Custom Attribute Property Events

        private static void OnDataModelListChanged(BindableObject bindable, object oldValue, object newValue) {
            DglAppReview _bindable = (DglAppReview)bindable;

            try {
                List<DataModel> newDataModelList = (List<DataModel>)newValue;
                // Clearing first means a null or empty list leaves the control blank rather than
                // showing stale rows.
                _bindable.Children.Clear();

                if (newDataModelList != null && newDataModelList.Count > 0) {
                    Grid grid = new Grid() {
                        RowSpacing = _bindable.DataRowSpacing,
                        ColumnSpacing = 0
                    };

                    foreach (DataModel dataModel in newDataModelList) {
                        grid.RowDefinitions.Add(
                            new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                    }

                    // Either branch yields two columns, so column indexes 0 and 1 used below are
                    // always valid.
                    if (_bindable.SubjectWidth > 0.0) {
                        grid.ColumnDefinitions.Add(
                            new ColumnDefinition() { Width = _bindable.SubjectWidth });
                        grid.ColumnDefinitions.Add(
                            new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    }
                    else {
                        grid.ColumnDefinitions.Add(
                            new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
                        grid.ColumnDefinitions.Add(
                            new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
                    }

                    // The inner grid is the only child, in the outer grid's sole row and column.
                    _bindable.Children.Add(grid, 0, 0);

                    for (int i = 0; i < newDataModelList.Count; i++) {
                        DataModel dataModel = newDataModelList[i];

                        // TextColor is set directly, so it overrides any color given by
                        // SubjectLabelStyle.
                        Label subtitleLabel = new Label() {
                            Margin = new Thickness(0, 0, 0, 0),
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalTextAlignment = TextAlignment.Start,
                            HorizontalTextAlignment = TextAlignment.Start,
                            LineBreakMode = dataModel.SubjectLineBreakMode,
                            Style = _bindable.SubjectLabelStyle,
                            TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                            Text = dataModel.Subject
                        };

                        // FillAndExpand with end alignment pushes the detail text to the right
                        // edge of the remaining width.
                        Label contentLabel = new Label() {
                            Margin = new Thickness(0, 0, 0, 0),
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalTextAlignment = TextAlignment.Start,
                            HorizontalTextAlignment = TextAlignment.End,
                            LineBreakMode = dataModel.DetailLineBreakMode,
                            Style = _bindable.DetailLabelStyle,
                            TextColor = (Color)Application.Current.Resources["BlackColor"],
                            Text = dataModel.Detail
                        };

                        // Row i matches the i-th auto row added above, one per list item.
                        grid.Children.Add(subtitleLabel, 0, i);
                        grid.Children.Add(contentLabel, 1, i);
                    }
                }
            }
            catch (Exception exception) {
                Helper.DebugError(_bindable, exception);
            }
        }

        #endregion
    }
}
