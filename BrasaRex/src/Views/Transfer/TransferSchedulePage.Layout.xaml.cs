/*
 * Builds the schedule editor in code as a grid: close bar, a scrolling stack of five 57-unit rows
 * (recurring, weekly, monthly, start, end), and a save button. Each row layers a title, a
 * right-aligned value label, a divider and a nearly invisible picker in one band. The stack's
 * BindingContext is the page, so the pickers bind to the page's index properties and Schedule
 * dates, and their change events reach the page's handlers.
 */
using BrasaRex.Services.Api;
using BrasaRex.Services.Api.Model.Transfer;
using BrasaRex.Services.Converter;
using BrasaRex.Services.Settings;
using BrasaRex.Services.Translate;
using BrasaRex.Services.Transfer;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Transfer.Models;
using BrasaRex.Views.Transfer.ViewModel;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Transfer {
    public partial class TransferSchedulePage : ContentPage {
        /// <summary>
        /// Set to this page in InitializeComponent and used as the stack's BindingContext, so paths
        /// like "Schedule.StartDate" resolve against the page itself.
        /// </summary>
        private TransferSchedulePage _page;
        private AbsoluteLayout RecurringRow;
        private Label RecurringValueLabel;
        private Picker RecurringPicker;
        private AbsoluteLayout WeeklyRow;
        private Label WeeklyValueLabel;
        private Picker WeeklyDatePicker;
        private AbsoluteLayout MonthlyRow;
        private Label MonthlyValueLabel;
        private Picker MonthlyDatePicker;
        private AbsoluteLayout StartRow;
        private Label StartDateLabel;
        private Label StartValueLabel;
        private DatePicker StartPicker;
        private AbsoluteLayout EndRow;
        private Label EndValueLabel;
        private DatePicker EndPicker;

        /// <summary>
        /// Each row adds its picker last because later AbsoluteLayout children draw on top, so the
        /// picker, not the labels beneath it, receives taps across the band. One DateConverter
        /// instance serves both date bindings.
        /// </summary>
        private void InitializeComponent() {
            var dateConverter = new DateConverter();
            var lineStyle = new Style(typeof(BoxView));
            lineStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 1d });
            lineStyle.Setters.Add(new Setter { Property = BoxView.ColorProperty, Value = StaticResource("LightGrayColor") });
            lineStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(20, 0, 0, 0) });
            Resources = new ResourceDictionary {
                { "LineStyle", lineStyle },
                { "DateConverter", dateConverter }
            };

            _page = this;

            var stack = new StackLayout {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Spacing = 0,
                BindingContext = _page
            };

            var headerLabel = new Label {
                HeightRequest = 64,
                Margin = new Thickness(20, 0, 20, 0),
                Text = Translate("schedule_header_schedule"),
                VerticalTextAlignment = TextAlignment.Start
            };
            headerLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubMain");
            stack.Children.Add(headerLabel);

            RecurringRow = CreateRow();
            RecurringRow.Children.Add(CreateTitleLabel("schedule_label_recurring"));
            RecurringValueLabel = CreateValueLabel();
            RecurringValueLabel.Text = Translate("schedule_label_recurring");
            RecurringRow.Children.Add(RecurringValueLabel);
            RecurringRow.Children.Add(CreateLine(lineStyle));
            RecurringPicker = CreatePicker("RecurringPickerIndex");
            RecurringPicker.SelectedIndexChanged += RecurringPicker_SelectedIndexChanged;
            RecurringRow.Children.Add(RecurringPicker);
            stack.Children.Add(RecurringRow);

            WeeklyRow = CreateRow();
            WeeklyRow.Children.Add(CreateTitleLabel("schedule_label_weekly"));
            WeeklyValueLabel = CreateValueLabel();
            WeeklyValueLabel.Text = Translate("schedule_label_recurring");
            WeeklyRow.Children.Add(WeeklyValueLabel);
            WeeklyRow.Children.Add(CreateLine(lineStyle));
            WeeklyDatePicker = CreatePicker("WeeklyPickerIndex");
            WeeklyDatePicker.SelectedIndexChanged += WeeklyDatePicker_SelectedIndexChanged;
            WeeklyRow.Children.Add(WeeklyDatePicker);
            stack.Children.Add(WeeklyRow);

            MonthlyRow = CreateRow();
            MonthlyRow.Children.Add(CreateTitleLabel("schedule_label_monthly"));
            MonthlyValueLabel = CreateValueLabel();
            MonthlyValueLabel.Text = Translate("schedule_label_recurring");
            MonthlyRow.Children.Add(MonthlyValueLabel);
            MonthlyRow.Children.Add(CreateLine(lineStyle));
            MonthlyDatePicker = CreatePicker("MonthlyPickerIndex");
            MonthlyDatePicker.SelectedIndexChanged += MonthlyDatePicker_SelectedIndexChanged;
            MonthlyRow.Children.Add(MonthlyDatePicker);
            stack.Children.Add(MonthlyRow);

            StartRow = CreateRow();
            StartDateLabel = CreateTitleLabel("schedule_label_start");
            StartRow.Children.Add(StartDateLabel);
            StartValueLabel = CreateValueLabel();
            StartValueLabel.SetBinding(Label.TextProperty, new Binding("Schedule.StartDate", converter: dateConverter));
            StartRow.Children.Add(StartValueLabel);
            StartRow.Children.Add(CreateLine(lineStyle));
            StartPicker = CreateDatePicker("Schedule.StartDate");
            StartPicker.DateSelected += StartPicker_DateSelected;
            StartRow.Children.Add(StartPicker);
            stack.Children.Add(StartRow);

            EndRow = CreateRow();
            EndRow.Children.Add(CreateTitleLabel("schedule_label_end"));
            EndValueLabel = CreateValueLabel();
            EndValueLabel.SetBinding(Label.TextProperty, new Binding("Schedule.EndDate", converter: dateConverter));
            EndRow.Children.Add(EndValueLabel);
            EndRow.Children.Add(CreateLine(lineStyle));
            EndPicker = CreateDatePicker("Schedule.EndDate");
            EndPicker.DateSelected += EndPicker_DateSelected;
            EndRow.Children.Add(EndPicker);
            stack.Children.Add(EndRow);

            var scrollView = new ScrollView {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Content = stack
            };

            var saveButton = new Button {
                Text = Translate("schedule_button_save")
            };
            saveButton.SetDynamicResource(VisualElement.StyleProperty, "Style-Button-Primary");
            saveButton.Clicked += SaveButton_Clicked;

            var grid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(new SyrorelCloseNavigationBar(), 0, 0);
            grid.Children.Add(scrollView, 0, 1);
            grid.Children.Add(saveButton, 0, 2);

            Content = grid;
        }

        private static string Translate(string textKey) {
            var extension = new TranslateExtension {
                ClassName = "TransferResources",
                Text = textKey
            };
            // ProvideValue is called with a null service provider, so the extension must resolve
            // the text from ClassName and Text alone.
            return (string)((IMarkupExtension)extension).ProvideValue(null);
        }

        /// <summary>
        /// Reads only Application.Current.Resources, not the page Resources assigned in
        /// InitializeComponent, so LineStyle and DateConverter cannot be reached through it.
        /// </summary>
        private static object StaticResource(string key) {
            // Throws if the key is absent from the application resources; CreateValueLabel's cast
            // to Color also requires the entry to be a Color.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// The row is 57 units: a 56-unit band for the labels and picker, plus the 1-unit divider
        /// at y 56.
        /// </summary>
        private static AbsoluteLayout CreateRow() {
            return new AbsoluteLayout { HeightRequest = 57 };
        }

        /// <summary>
        /// Only width is proportional: x=0 and width=1 span the full row, while y and height stay
        /// absolute units, e.g. y=56, height=1 puts the divider just below a 56-unit label in the
        /// 57-unit row.
        /// </summary>
        private static void PlaceInRow(View view, double y, double height) {
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, y, 1, height));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.WidthProportional);
        }

        /// <summary>
        /// Title and value labels fill the same 56-unit band with equal 20-unit margins; only their
        /// Start and End text alignment keeps the title on the left and the value on the right.
        /// </summary>
        private static Label CreateTitleLabel(string textKey) {
            var label = new Label {
                Text = Translate(textKey),
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // A dynamic resource keeps following the style if the resource changes. Values set
            // directly above take precedence over the style's setters.
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBodyBold");
            PlaceInRow(label, 0, 56);
            return label;
        }

        private static Label CreateValueLabel() {
            var label = new Label {
                Margin = new Thickness(20, 0, 20, 0),
                TextColor = (Color)StaticResource("BrownishGrayColor"),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
            PlaceInRow(label, 0, 56);
            return label;
        }

        /// <summary>
        /// All five dividers share one Style instance, so changing lineStyle changes every row.
        /// </summary>
        private static BoxView CreateLine(Style lineStyle) {
            var line = new BoxView { Style = lineStyle };
            PlaceInRow(line, 56, 1);
            return line;
        }

        /// <summary>
        /// Pickers sit over the whole 56-unit row, nearly invisible (opacity 0.05, transparent
        /// text), so a tap anywhere on the row opens the picker while the value label underneath
        /// shows the choice.
        /// </summary>
        private static Picker CreatePicker(string indexPath) {
            var picker = new Picker {
                TextColor = Color.Transparent,
                Opacity = 0.05
            };
            // Picker.SelectedIndex binds two-way by default, so a choice writes back to the named
            // page property and also raises SelectedIndexChanged.
            picker.SetBinding(Picker.SelectedIndexProperty, indexPath);
            PlaceInRow(picker, 0, 56);
            return picker;
        }

        /// <summary>
        /// Same overlay approach as CreatePicker; the date is two-way data, so StartValueLabel and
        /// EndValueLabel refresh through their own bindings to the same path.
        /// </summary>
        private static DatePicker CreateDatePicker(string datePath) {
            var picker = new DatePicker {
                TextColor = Color.Transparent,
                Opacity = 0.05
            };
            // DatePicker.Date binds two-way by default. The nested path needs a non-null Schedule
            // on the page for a chosen date to be written back.
            picker.SetBinding(DatePicker.DateProperty, datePath);
            PlaceInRow(picker, 0, 56);
            return picker;
        }
    }
}
