// Stand-in for Xamarin.Forms.Maps' Pin and PinType: a marked place on a map.
namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Only Generic and Place are defined; Xamarin.Forms.Maps' PinType also has SavedPin and
    /// SearchResult.
    /// </summary>
    public enum PinType
    {
        Generic,
        Place,
    }

    public class Pin : Element
    {
        public static readonly BindableProperty TypeProperty =
            BindableProperty.Create(nameof(Type), typeof(PinType), typeof(Pin), PinType.Generic);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(Position), typeof(Pin), default(Position));

        public static readonly BindableProperty AddressProperty =
            BindableProperty.Create(nameof(Address), typeof(string), typeof(Pin), null);

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(Pin), null);

        public PinType Type
        {
            get => (PinType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        public Position Position
        {
            get => (Position)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        public string Address
        {
            get => (string)GetValue(AddressProperty);
            set => SetValue(AddressProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }
    }
}
