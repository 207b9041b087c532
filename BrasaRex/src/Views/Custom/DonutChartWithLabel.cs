/*
 * A grid that pairs a DonutChart with a legend. Setting Items rebuilds everything: the change
 * callback clears the children, places the chart in the left column and adds one legend row per
 * item in the right column. The chart can carry an overlay built from ViewTemplate. ViewTemplate
 * has no change callback, so it is read only during that rebuild; it must be set before Items, or
 * it takes effect on the next Items change. Items is enumerated by both the chart and the legend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class DonutChartWithLabel : Grid
    {

        public IEnumerable<ChartItem> Items
        {
            get => (IEnumerable<ChartItem>)GetValue(ItemsProperty);
            set => SetValue(ItemsProperty, value);
        }
        /// <summary>
        /// The declared return type is the non-generic IEnumerable, while the getter casts to
        /// IEnumerable&lt;ChartItem&gt;, so a bound value must pass that cast.
        /// </summary>
        public static readonly BindableProperty ItemsProperty = BindableProperty.Create(
            propertyName: "Items",
            returnType: typeof(IEnumerable),
            declaringType: typeof(DonutChartWithLabel),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: ItemsPropertyChangedDelegate
        );
        public DataTemplate ViewTemplate
        {
            get => (Xamarin.Forms.DataTemplate)GetValue(ViewTemplateProperty);
            set => SetValue(ViewTemplateProperty, value);
        }
        public static readonly BindableProperty ViewTemplateProperty = BindableProperty.Create(
            propertyName: "ViewTemplate",
            returnType: typeof(DataTemplate),
            declaringType: typeof(DonutChartWithLabel),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay
        );
        public DonutChartWithLabel()
        {
            // The columns split the width 4.5 to 5.5 between chart and legend; the zero-width
            // middle column receives no children.
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4.5, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0) });
            ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5.5, GridUnitType.Star) });
        }
        private static void ItemsPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            var control = bindable as DonutChartWithLabel;

            // A null Items returns before Clear, so the previously built chart and legend stay on
            // screen.
            if (control.Items == null)
            {
                return;
            }
            // Clearing first stops repeated Items changes from stacking old charts and legends.
            control.Children.Clear();
            //Donut chart
            CreateChart(control);
            //Label
            CreateRightLabel(control);
        }
        private static void CreateChart(DonutChartWithLabel element)
        {
            AbsoluteLayout absoluteLayout = new AbsoluteLayout();
            ChartView chartView = new ChartView();
            DonutChart mychart = new DonutChart();
            mychart.Items = element.Items;
            chartView.Chart = mychart;
            // Proportional flags with a 0,0,1,1 rectangle make the chart fill the whole layout.
            absoluteLayout.Children.Add(chartView, new Rectangle(0, 0, 1d, 1d), AbsoluteLayoutFlags.All);

            if(element.ViewTemplate != null)
           {
                // The overlay is added after the chart with the same bounds, so it sits on top at
                // full size. Its BindingContext is copied from the control only at creation time.
                var view = (View)element.ViewTemplate.CreateContent();
                view.BindingContext = element.BindingContext;
                absoluteLayout.Children.Add(view, new Rectangle(0, 0, 1d, 1d), AbsoluteLayoutFlags.All);
            }
            element.Children.Add(absoluteLayout, 0, 0);
        }
        private static void CreateRightLabel(DonutChartWithLabel element)
        {
            Grid rightLabel = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Each row holds a fixed-size dot, then the value text sized to its content, then the
            // title taking the remaining width.
            rightLabel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            rightLabel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
            rightLabel.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            foreach (var item in element.Items)
            {
                RowDefinition rowDefinition = new RowDefinition() { Height = GridLength.Auto };
                rightLabel.RowDefinitions.Add(rowDefinition);
                CircleImage circleImage = new CircleImage();
                circleImage.WidthRequest = 10;
                circleImage.HeightRequest = 10;
                circleImage.VerticalOptions = LayoutOptions.Center;
                // The Skia colour is converted to a Forms colour, so the dot matches its sector in
                // the chart.
                circleImage.BackgroundColor = item.Color.ToFormsColor();
                Label numberRecord = new Label() {
                    Style=Application.Current.Resources["Style-Label-SubBody"] as Style,
                    TextColor = Color.White,
                    Text = item.DisplayValueLabel };
                Label textPercent = new Label() {
                    Style=Application.Current.Resources["Style-Label-SubBody"] as Style,
                    TextColor = Color.White, LineBreakMode = LineBreakMode.NoWrap, Text = item.DisplayTitleLabel };

                // The row was just appended, so this index is the row count minus one; legend rows
                // follow the same order as the chart sectors.
                int curRow = rightLabel.RowDefinitions.IndexOf(rowDefinition);
                rightLabel.Children.Add(circleImage, 0, curRow);
                rightLabel.Children.Add(numberRecord, 1, curRow);
                rightLabel.Children.Add(textPercent, 2, curRow);
            }
            // Column 2 is the wider star column on the right.
            element.Children.Add(rightLabel, 2, 0);
        }
    }
}
