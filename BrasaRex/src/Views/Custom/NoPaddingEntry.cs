/*
 * Entry subclass that carries bindable Value and Length properties plus fields and properties that
 * this class only stores. The only one it assigns is ShouldReactToTextChanges, set to true in the
 * constructor.
 */
using System;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
    public class NoPaddingEntry : Entry
    {
        /// <summary>
        /// Value defaults to 0 and binds two-way by default.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value), returnType: typeof(int),
                                                    declaringType: typeof(FormattedNumberEntry), defaultValue: 0, defaultBindingMode: BindingMode.TwoWay);
        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Length defaults to 8 and binds two-way by default.
        /// </summary>
        public static readonly BindableProperty LengthProperty = BindableProperty.Create(propertyName: nameof(Length), returnType: typeof(int),
                                                declaringType: typeof(FormattedNumberEntry), defaultValue: 8, defaultBindingMode: BindingMode.TwoWay);

        public int Length
        {
            get => (int)GetValue(LengthProperty);
            set => SetValue(LengthProperty, value);
        }
        public int DPS;
        public int TextMaxLength;
        public bool IsEllipsize { get; set; }
        public Decimal THBMaxValue;
        public Decimal Rate;
        public bool IsTHB;
        public bool ShouldReactToTextChanges { get; set; }

        /// <summary>
        /// Stays null until other code assigns it, so callers must check before invoking it.
        /// </summary>
        public Action<int> SetSelection;

        public NoPaddingEntry()
        {
            ShouldReactToTextChanges = true;
        }
    }

}
