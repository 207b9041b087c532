/*
 * An Image that acts as a tappable two-state button, with Checked choosing which of two images is
 * shown. The images on screen come from the private imgCheck and imgUnCheck fields. The
 * CheckedImageSource, UnCheckedImageSource and RadioSkin change callbacks overwrite those fields
 * but never touch Source, so a new image appears only at the next Checked change. A tap flips
 * Checked through its bindable setter, whose callback swaps Source, and then raises CheckChanged
 * if the value really moved.
 */
using SkiaSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Custom
{
    public class SyrorelRadioButton : Image
    {

        /// <summary>
        /// Change callbacks do not run for a default value, so this default never reaches
        /// imgUnCheck; the field initializer below supplies the same image instead.
        /// </summary>
        public static readonly BindableProperty UnCheckedImageSourceProperty =
        BindableProperty.Create(nameof(UnCheckedImageSource),
            typeof(ImageSource),
            typeof(SyrorelRadioButton),
            ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"),
            BindingMode.TwoWay,
            null,
            OnUnCheckedImageSourceChanged);

        public static readonly BindableProperty CheckedImageSourceProperty =
        BindableProperty.Create(nameof(CheckedImageSource),
            typeof(ImageSource),
            typeof(SyrorelRadioButton),
            ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png"),
            BindingMode.TwoWay,
            null,
            OnCheckedImageSourceChanged);

        /// <summary>
        /// Any write that changes this value, whether from a tap, code or a binding, runs
        /// OnCheckedChanged, the only place Source is switched after construction.
        /// </summary>
        public static readonly BindableProperty CheckedProperty =
        BindableProperty.Create(
            nameof(Checked),
            typeof(bool),
            typeof(SyrorelRadioButton),
            false,
            BindingMode.TwoWay,
            null,
            OnCheckedChanged);

        public static readonly BindableProperty ValueProperty =
        BindableProperty.Create(
            nameof(Value),
            typeof(object),
            typeof(SyrorelRadioButton),
            false,
            BindingMode.TwoWay,
            null,
            null);

        public static readonly BindableProperty RadioSkinProperty =
        BindableProperty.Create(
        nameof(RadioSkin),
        typeof(RadioStyle),
        typeof(SyrorelRadioButton),
        RadioStyle.Style1,
        BindingMode.TwoWay,
        null,
        OnRadioSkinChanged);


        public event EventHandler CheckChanged;

        /// <summary>
        /// This working pair is what OnCheckedChanged reads; callbacks replace these references,
        /// while the _style1 and _style2 pairs stay fixed as the presets RadioSkin copies from.
        /// </summary>
        Xamarin.Forms.ImageSource imgCheck =
            ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");
        Xamarin.Forms.ImageSource imgUnCheck =
            ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

        Xamarin.Forms.ImageSource imgCheck_style1 =
            ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");
        Xamarin.Forms.ImageSource imgUnCheck_style1 =
            ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

        Xamarin.Forms.ImageSource imgCheck_style2 =
            ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
        Xamarin.Forms.ImageSource imgUnCheck_style2 =
            ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

        /// <summary>
        /// When false, a tap can only turn the button on, so a checked button stays checked and
        /// raises no CheckChanged.
        /// </summary>
        public bool EnableUncheck { set; get; } = true;
        public ImageSource UnCheckedImageSource
        {
            get { return (ImageSource)GetValue(UnCheckedImageSourceProperty); }
            set { SetValue(UnCheckedImageSourceProperty, value); }
        }

        public ImageSource CheckedImageSource
        {
            get { return (ImageSource)GetValue(CheckedImageSourceProperty); }
            set { SetValue(CheckedImageSourceProperty, value); }
        }

        public bool Checked
        {
            get { return (bool)GetValue(CheckedProperty); }
            set { SetValue(CheckedProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public RadioStyle RadioSkin
        {
            get { return (RadioStyle)GetValue(RadioSkinProperty); }
            set { SetValue(RadioSkinProperty, value); }
        }

        /// <summary>
        /// The new unchecked image is stored for later; what is on screen changes only when Checked
        /// next changes, because Source is not set here.
        /// </summary>
        private static void OnUnCheckedImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioButton = (SyrorelRadioButton)bindable;
            var imgsource = (ImageSource)newValue;
            radioButton.UnCheckedImageSource = imgsource;
            radioButton.imgUnCheck = imgsource;
        }

        private static void OnCheckedImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var radioButton = (SyrorelRadioButton)bindable;
            var imgsource = (ImageSource)newValue;
            radioButton.CheckedImageSource = imgsource;
            radioButton.imgCheck = imgsource;
        }

        /// <summary>
        /// Style2 copies its own preset pair and every other value falls back to Style1, replacing
        /// any custom images set earlier; Source again waits for the next Checked change.
        /// </summary>
        private static void OnRadioSkinChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var radioButton = (SyrorelRadioButton)bindable;
            if (newValue != null)
            {
                RadioStyle newValueConvert = (RadioStyle)newValue;
                switch (newValueConvert)
                {

                    case RadioStyle.Style2:
                        radioButton.imgCheck = radioButton.imgCheck_style2;
                        radioButton.imgUnCheck = radioButton.imgUnCheck_style2;
                        break;
                    default:
                        radioButton.imgCheck = radioButton.imgCheck_style1;
                        radioButton.imgUnCheck = radioButton.imgUnCheck_style1;
                        break;
                }
            }


        }

        /// <summary>
        /// Source starts as the unchecked image because Checked defaults to false and its callback
        /// does not run for the default.
        /// </summary>
        public SyrorelRadioButton()
        {
            WidthRequest = 19;
            HeightRequest = 19;
            Source = imgUnCheck;
            TapGestureRecognizer tap = new TapGestureRecognizer();
            tap.Tapped += TapEvent_Tapped;
            GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Example: with Checked true and EnableUncheck false, newval is false, the guard fails and
        /// nothing happens; with EnableUncheck true, Checked becomes false.
        /// </summary>
        void TapEvent_Tapped(object sender, EventArgs e)
        {
            bool oldval = Checked;
            bool newval = !Checked;
            if (EnableUncheck || newval)
            {
                Checked = newval;


            }
            // Comparing with the value from before the tap raises the event only on a real change,
            // passing on the tap's sender and arguments.
            if (Checked != oldval)
            {
                CheckChanged?.Invoke(sender, e);

            }
        }

        /// <summary>
        /// The image is taken from the working fields, so it reflects whichever skin or custom
        /// image was set last.
        /// </summary>
        private static void OnCheckedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            {
                var radioButton = (SyrorelRadioButton)bindable;
                var val = (bool)newValue;
                radioButton.Checked = val;
                if (val)
                {
                    radioButton.Source = radioButton.imgCheck;
                }
                else
                {

                    radioButton.Source = radioButton.imgUnCheck;
                }

            }
        }
    }
}
