/*
 * Frame subtype that carries a nullable BorderRadius and a ModeLineColor as bindable properties,
 * plus a plain OutlineWidth value. BorderRadius changes are announced again through the frame's
 * PropertyChanged, so anything watching that event sees the property name. OutlineWidth is neither
 * bindable nor announced.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{    
    public class CustomFrame : Frame
    {
        #region Bindable Property BorderRadius

        /// <summary>
        /// Nullable int that defaults to null, meaning no radius is set. TwoWay lets a bound source
        /// receive values written on the frame, and OnBorderRadiusChange runs after each change.
        /// </summary>
        public static readonly BindableProperty BorderRadiusProperty = BindableProperty.Create("BorderRadius", typeof(int?), typeof(CustomFrame), null, BindingMode.TwoWay, null, OnBorderRadiusChange);
        public int? BorderRadius
        {
            get { return (int?)GetValue(BorderRadiusProperty); }
            set { SetValue(BorderRadiusProperty, value); }
        }

        private static void OnBorderRadiusChange(BindableObject bindable, object oldvalue, object newvalue)
        {
            var view = (CustomFrame)bindable;
            // Raises PropertyChanged again under the name "BorderRadius". For example, setting
            // BorderRadius = 9, as CustomMenu's badge does, produces this extra notification.
            view.OnPropertyChanged(BorderRadiusProperty.PropertyName);
        }
        #endregion
        #region Bindable Property ModeLineColor
        /// <summary>
        /// Declared with SyrorelEntryLineColor as its owner type, and the change callback casts
        /// the bindable to that type.
        /// </summary>
        public static readonly BindableProperty ModeLineColorProperty = BindableProperty.Create("ModeLineColor", typeof(ColorLineEntry), typeof(SyrorelEntryLineColor), ColorLineEntry.Gray, BindingMode.TwoWay, null, OnModeLineColorChanged);
        public ColorLineEntry ModeLineColor
        {
            get { return (ColorLineEntry)GetValue(ModeLineColorProperty); }
            set { SetValue(ModeLineColorProperty, value); }
        }
        private static void OnModeLineColorChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as SyrorelEntryLineColor;
            if (view == null)
                return;
            if ((ColorLineEntry)newValue == ColorLineEntry.Red)
            {
                view.lineColorEntry.Color = view.LineRed;
                view.txtBoxData.TextColor = view.LineRed;
            }
        }
        #endregion

        #region property OutlineWidth
        /// <summary>
        /// The value lives only in this field, and setting OutlineWidth raises no PropertyChanged,
        /// so a change made after the frame is shown is not announced to listeners.
        /// </summary>
        private double _outlinewidth = 0;
        public double OutlineWidth
        {
            get
            {
                return _outlinewidth;
            }
            set
            {
                _outlinewidth = value;
            }
        }
        #endregion
    }
}
