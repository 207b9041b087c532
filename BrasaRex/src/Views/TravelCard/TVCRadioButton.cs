/*
 * Image-based radio button that shows one of two images depending on Checked. The image-source and
 * skin change handlers copy images into private fields, and a Checked change picks between those
 * fields to set Source. A tap runs the bound Command and raises CheckChanged but never flips
 * Checked, so a handler has to set it.
 */
using System; using System.Collections.Generic; using System.Linq; using System.Text; using System.Threading.Tasks;
using Xamarin.Forms;

namespace BrasaRex.Views.TravelCard
{
	public class TVCRadioButton : Image
	{		
		/// <summary>
		/// Raised on every tap after Command runs, with the tap's sender and args; it carries no
		/// checked state.
		/// </summary>
		public event EventHandler CheckChanged;

		/// <summary>
		/// The default value does not run the change handler, so imgUnCheck starts from its own
		/// field initializer.
		/// </summary>
		public static readonly BindableProperty UnCheckedImageSourceProperty =
			BindableProperty.Create(nameof(UnCheckedImageSource), typeof(ImageSource), typeof(TVCRadioButton),
			ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png"), BindingMode.TwoWay,
			propertyChanged: OnUnCheckedImageSourceChanged);

		public static readonly BindableProperty CheckedImageSourceProperty =
            BindableProperty.Create(nameof(CheckedImageSource), typeof(ImageSource), typeof(TVCRadioButton),
                ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png"), BindingMode.TwoWay,
                propertyChanged: OnCheckedImageSourceChanged);

		/// <summary>
		/// The default false matches the unchecked image that the constructor sets as Source.
		/// </summary>
		public static readonly BindableProperty CheckedProperty =
			BindableProperty.Create(nameof(Checked), typeof(bool), typeof(TVCRadioButton), false,
				BindingMode.TwoWay, null, OnCheckedChanged);

		public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(object), typeof(TVCRadioButton), false, BindingMode.TwoWay);

        public static readonly BindableProperty RadioSkinProperty =
           BindableProperty.Create(nameof(RadioSkin), typeof(RadioStyle), typeof(TVCRadioButton),
               RadioStyle.Style1, BindingMode.TwoWay, propertyChanged: OnRadioSkinChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(Command), typeof(TVCRadioButton), default(Command),
                BindingMode.TwoWay, propertyChanged: OnCommandChanged);

        public static readonly BindableProperty CommandParameterProperty =
	         BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TVCRadioButton),
	             default(object), BindingMode.TwoWay, propertyChanged: OnCommandParameterChanged);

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
        
        public Command Command
        {
            get { return (Command)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

		public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

		/// <summary>
		/// Mirrors the new image into imgUnCheck, the field OnCheckedChanged reads. Setting the
		/// property back to the value it already holds raises no second change, because
		/// Xamarin.Forms fires propertyChanged only when the value differs.
		/// </summary>
		static void OnUnCheckedImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var uc = (TVCRadioButton)bindable;
			var source = (ImageSource)newValue;
			uc.UnCheckedImageSource = source;
			uc.imgUnCheck = source;
		}
			
		static void OnCheckedImageSourceChanged(BindableObject bindable, object oldValue, object newValue)
	    {
		    var uc = (TVCRadioButton)bindable;
		    var source = (ImageSource)newValue;
			uc.CheckedImageSource = source;
			uc.imgCheck = source;
		}

        // Color image skin dynamic changed
        static void OnRadioSkinChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = (TVCRadioButton)bindable;
            // Swaps both image fields to the chosen style's pair; the pairs differ only in the
            // checked image. Source stays as it is until Checked next changes, and whichever of
            // this handler or the image-source handlers ran last decides the images.
            if (newValue != null)
            {
                var style = (RadioStyle)newValue;
                switch (style)
                {
                    case RadioStyle.Style1:
                        uc.imgCheck = uc.imgCheck_style1;
                        uc.imgUnCheck = uc.imgUnCheck_style1;
                        break;                    
                    case RadioStyle.Style2:
                        uc.imgCheck = uc.imgCheck_style2;
                        uc.imgUnCheck = uc.imgUnCheck_style2;
                        break;
                    default: // default style1
						uc.imgCheck = uc.imgCheck_style1;
						uc.imgUnCheck = uc.imgUnCheck_style1;
						break;
                }
            }
        }

        static void OnCommandChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = (TVCRadioButton)bindable;
            var command = (Command)newValue;
            // Setting the same value raises no further change; Command is read at tap time, so
            // nothing else needs updating.
            uc.Command = command;
        }

        static void OnCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var uc = (TVCRadioButton)bindable;
            uc.CommandParameter = newValue;
        }

        /// <summary>
        /// Working images that OnCheckedChanged puts into Source. Field initializers run before the
        /// constructor body, so imgUnCheck is ready when Source is first set.
        /// </summary>
        ImageSource imgCheck = ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");
		ImageSource imgUnCheck = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
        /// <summary>
        /// Fixed image pairs for each RadioStyle; style1 matches the initial working images.
        /// </summary>
        ImageSource imgCheck_style1 = ImageSource.FromResource("BrasaRex.Images.Common.radio_Button.png");
        ImageSource imgUnCheck_style1 = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");
        ImageSource imgCheck_style2 = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircleTick.png");
        ImageSource imgUnCheck_style2 = ImageSource.FromResource("BrasaRex.Images.Common.multiSelectCircle.png");

		public TVCRadioButton()
		{
			this.WidthRequest = 19;
			this.HeightRequest = 19;
			this.Source = imgUnCheck;

			var tgr = new TapGestureRecognizer();
			tgr.Tapped += TapEvent_Tapped;
			this.GestureRecognizers.Add(tgr);
		}
		
		private void TapEvent_Tapped(object sender,EventArgs e){
			// Command runs with CommandParameter before CheckChanged fires; a null Command skips
			// straight to the event.
			if(Command != null)
				Command.Execute(CommandParameter);
            this.CheckChanged?.Invoke(sender, e);
		}		
		
		static void OnCheckedChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var uc = (TVCRadioButton)bindable;
			// Runs only when Checked actually changes: true shows imgCheck and false shows
			// imgUnCheck, whatever those fields hold at that moment.
			var check = (bool)newValue;
			uc.Checked = check;
			if (check)
				uc.Source = uc.imgCheck;
			else
				uc.Source = uc.imgUnCheck;
		}
	}
}
