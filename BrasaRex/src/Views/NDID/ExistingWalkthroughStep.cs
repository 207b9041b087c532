/*
 * Holds the display values for one step as settable properties: title and description texts,
 * account texts, image sources, alignment, background color, four bullet texts and two flags, with
 * no logic of its own.
 */
using Xamarin.Forms;

namespace BrasaRex.Views.NDID
{
	public class ExistingWalkthroughStep
	{
		public string TitleText { get; set; }
		public string DescriptionText { get; set; }

		public string AccountIDText { get; set; }
		public string MyAccountIDText { get; set; }

        public ImageSource Source { get; set; }
		public TextAlignment Alignment { get; set; }

		public Color BgColor { get; set; }

		public string BulletText1 { get; set; }
		public string BulletText2 { get; set; }
		public string BulletText3 { get; set; }

		public string BulletText4 { get; set; }

        public ImageSource Bullet { get; set; }
        /// <summary>
        /// Both flags are false until a caller sets them.
        /// </summary>
        public bool  StackEnable { get; set; }
        public bool LabelEnable { get; set; }
	}
}
