// Stand-in for Xamarin.RangeSlider.Forms' RangeSlider: a slider with a lower and an upper thumb between
// MinimumValue and MaximumValue. The values are kept in order (Minimum <= Lower <= Upper <= Maximum) and,
// when StepValue is set, on steps of StepValue from MinimumValue.
using System;
using Xamarin.Forms;

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f, propertyChanged: Reorder);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), 0f, propertyChanged: Reorder);

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f, coerceValue: CoerceLower);

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 0f, coerceValue: CoerceUpper);

        public static readonly BindableProperty StepValueProperty =
            BindableProperty.Create(nameof(StepValue), typeof(float), typeof(RangeSlider), 0f, propertyChanged: Reorder);

        public static readonly BindableProperty MinThumbHiddenProperty =
            BindableProperty.Create(nameof(MinThumbHidden), typeof(bool), typeof(RangeSlider), false);

        public float MinimumValue
        {
            get => (float)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public float MaximumValue
        {
            get => (float)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public float LowerValue
        {
            get => (float)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public float UpperValue
        {
            get => (float)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        public float StepValue
        {
            get => (float)GetValue(StepValueProperty);
            set => SetValue(StepValueProperty, value);
        }

        public bool MinThumbHidden
        {
            get => (bool)GetValue(MinThumbHiddenProperty);
            set => SetValue(MinThumbHiddenProperty, value);
        }

        float Snap(float value)
        {
            value = Math.Min(Math.Max(value, MinimumValue), Math.Max(MinimumValue, MaximumValue));
            if (StepValue > 0)
                value = Math.Min(MinimumValue + (float)Math.Round((value - MinimumValue) / StepValue) * StepValue, Math.Max(MinimumValue, MaximumValue));
            return value;
        }

        static object CoerceLower(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            return Math.Min(slider.Snap((float)value), slider.UpperValue);
        }

        static object CoerceUpper(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            return Math.Max(slider.Snap((float)value), slider.LowerValue);
        }

        static void Reorder(BindableObject bindable, object oldValue, object newValue)
        {
            var slider = (RangeSlider)bindable;
            slider.CoerceValue(LowerValueProperty);
            slider.CoerceValue(UpperValueProperty);
            slider.CoerceValue(LowerValueProperty);
        }
    }
}
