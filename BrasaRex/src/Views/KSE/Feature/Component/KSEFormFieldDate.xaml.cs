/*
 * Builds a date field: a horizontal stack holding one SyrorelDatePicker, placed inside this
 * AbsoluteLayout, that starts on today and accepts only today or later. A bindable Header pushes
 * its text into a private label through OnHeaderChanged. Valid is a flag that callers set and
 * read; nothing here changes it.
 */
using System;
using BrasaRex.Views.Custom;
using Xamarin.Forms;

namespace BrasaRex.Views.KSE.Feature.Component
{
    public class KSEFormFieldDate : AbsoluteLayout
    {
        private readonly Label headerText;
        private readonly BoxView lineColor;
        public SyrorelDatePicker datePicker;

        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(
                nameof(Header),
                typeof(string),
                typeof(KSEFormFieldDate),
                string.Empty,
                BindingMode.OneWay,
                propertyChanged: OnHeaderChanged);

        public string Header { get; set; }

        /// <summary>
        /// Runs only when HeaderProperty's stored value changes through SetValue or a binding, so
        /// it does not run for the empty default.
        /// </summary>
        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var obj = (KSEFormFieldDate)bindable;

            obj.headerText.Text = (string)newValue;
        }

        public KSEFormFieldDate()
        {
            headerText = new Label();

            var stackFrame = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            // Nested initializers without new assign into the DateDialog and lblDateDisplay
            // objects the picker already holds, so both must be non-null once it is constructed.
            // DateTime.Today is read once here, so the minimum date does not advance while the
            // control stays alive.
            datePicker = new SyrorelDatePicker
            {
                DateDialog =
                {
                    MinimumDate = DateTime.Today
                },
                Date = DateTime.Today,
                lblDateDisplay =
                {
                    TextColor = Color.White
                },
                Margin = new Thickness(0,0,0,10),
                ModeLineColor = ColorLineEntry.KSEGray
            };

            stackFrame.Children.Add(datePicker);
            Children.Add(stackFrame);
            
            BindingContext = this;
        }
        
        public bool Valid { get; set; }
    }
}
