/*
 * Builds the RSP schedule page in code: a five-row grid holding a back navigation bar, a
 * translated header, a three-tab strip and, in row 3, either the schedule list or an empty
 * message. Nearly every visible state is a binding to a BindingContext property path. The page's
 * state object alone therefore decides which tab looks selected and whether the list or the
 * message shows. Tab taps, list selection and the back bar go to handlers of this partial class.
 */
using Newtonsoft.Json;
using BrasaRex.Models;
using BrasaRex.Util;
using BrasaRex.Views.Custom;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Schedule
{
    public partial class RSPListSchedule : ContentPage
    {
        /// <summary>
        /// Assigned only inside InitializeComponent, so it is null until the constructor has run
        /// it.
        /// </summary>
        private SyrorelBackNavigationBar CustomNavigationBar;
        private ListView ShowList;

        public RSPListSchedule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list and the empty message share row 3; their bound visibility flags are expected
        /// never to be true together.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["WhiteBackgroundColor"];

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            CustomNavigationBar = new SyrorelBackNavigationBar
            {
                StyleId = "CustomNavigationBar",
                Text = Translate("ScheduleListResource", "schedule_msg_More")
            };
            Grid.SetRow(CustomNavigationBar, 0);
            Grid.SetColumn(CustomNavigationBar, 0);
            CustomNavigationBar.Clicked += CustomNavigationBar_Clicked;
            rootGrid.Children.Add(CustomNavigationBar);

            var headerLayout = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(20, 6, 0, 0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(headerLayout, 1);
            Grid.SetColumn(headerLayout, 0);
            var headerLabel = new Label
            {
                Text = Translate("MutualFundResources", "RSP_Header"),
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            headerLayout.Children.Add(headerLabel);
            rootGrid.Children.Add(headerLayout);

            var tabsContainer = new Grid();
            Grid.SetRow(tabsContainer, 2);
            Grid.SetColumn(tabsContainer, 0);
            var tabsGrid = new Grid();
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tabsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            tabsGrid.Children.Add(CreateTab(0, "RSP_subscription", "opacitySubcrib", Subscribtion_Tapped));
            tabsGrid.Children.Add(CreateTab(1, "RSP_redemption", "opacityRedemp", Redemption_Tapped));
            tabsGrid.Children.Add(CreateTab(2, "RSP_switching", "opacitySwitch", Switching_Tapped));
            tabsGrid.Children.Add(CreateTabLine(0, "isShowline1"));
            tabsGrid.Children.Add(CreateTabLine(1, "isShowline2"));
            tabsGrid.Children.Add(CreateTabLine(2, "isShowline3"));

            tabsContainer.Children.Add(tabsGrid);
            rootGrid.Children.Add(tabsContainer);

            ShowList = new ListView
            {
                StyleId = "ShowList",
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 30, 0, 0),
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(ShowList, 3);
            Grid.SetColumn(ShowList, 0);
            ShowList.SetBinding(VisualElement.IsVisibleProperty, "isShowlist");
            ShowList.ItemSelected += ListView_ItemSelected;
            ShowList.ItemTemplate = new DataTemplate(LoadScheduleItemTemplate);
            rootGrid.Children.Add(ShowList);

            var emptyLayout = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(emptyLayout, 3);
            Grid.SetColumn(emptyLayout, 0);
            emptyLayout.SetBinding(VisualElement.IsVisibleProperty, "isShowNull");

            var emptyContent = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 15, 0, 15)
            };
            var emptyLabel = new Label
            {
                Text = Translate("ScheduleListResource", "NullValue"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            emptyLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            emptyContent.Children.Add(emptyLabel);
            var emptyLine = new BoxView
            {
                Style = (Style)Application.Current.Resources["LineListView"],
                Margin = new Thickness(0, 15, 0, 0)
            };
            emptyContent.Children.Add(emptyLine);
            emptyLayout.Children.Add(emptyContent);
            rootGrid.Children.Add(emptyLayout);

            Content = rootGrid;
        }

        /// <summary>
        /// Builds one tab cell for row 0 of the tab strip. Every call makes its own
        /// TapGestureRecognizer, so each column fires only the handler passed for it; for example,
        /// column 1 fires Redemption_Tapped.
        /// </summary>
        private Grid CreateTab(int column, string textKey, string opacityPath, EventHandler tapped)
        {
            var tab = new Grid();
            Grid.SetRow(tab, 0);
            Grid.SetColumn(tab, column);
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapped;
            tab.GestureRecognizers.Add(tapGesture);

            var label = new Label
            {
                Text = Translate("MutualFundResources", textKey),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 30, 0, 13)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-Action");
            // Opacity binds to a page-state path named by the caller, so dimming of unselected
            // tabs depends on that property existing on the BindingContext.
            label.SetBinding(VisualElement.OpacityProperty, opacityPath);
            tab.Children.Add(label);
            return tab;
        }

        private static BoxView CreateTabLine(int column, string visiblePath)
        {
            var line = new BoxView
            {
                Color = (Color)Application.Current.Resources["ReddishGrayColor"],
                HeightRequest = 2.1,
                WidthRequest = 80,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0)
            };
            // Row 1 sits under the tab labels in row 0; each column gets its own line, and its
            // bound visibility decides which tab shows as selected.
            Grid.SetRow(line, 1);
            Grid.SetColumn(line, column);
            line.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return line;
        }

        /// <summary>
        /// Resolves a localized string outside XAML, where className picks the resource class and
        /// text picks the key.
        /// </summary>
        private static string Translate(string className, string text)
        {
            var extension = new TranslateExtension { ClassName = className, Text = text };
            // ProvideValue is called with a null service provider, so this relies on
            // TranslateExtension reading only ClassName and Text and not the provider.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }
    }
}
