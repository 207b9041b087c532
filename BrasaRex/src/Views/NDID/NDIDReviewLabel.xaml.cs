/*
 * Grid control that shows a header and a value, exposing both texts as string properties.
 */
using Xamarin.Forms;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.NDID
{
	public partial class NDIDReviewLabel : Grid
	{
		public NDIDReviewLabel()
		{
			InitializeComponent();
		}
		
		public string Label
		{
			get
			{
				return this.Header.Text;
			}
			set
			{
				this.Header.Text = value;
			}
		}

		public string Text
		{
			get
			{
				return this.TextValue.Text;
			}
			set
			{
				// Null or empty input is ignored, so the previous value stays visible.
				if (!string.IsNullOrEmpty(value))
				{
					this.TextValue.Text = value;
				}
			}
		}
	}
}
