using SkiaSharp;

namespace BrasaRex.Views.Custom
{
	/// <summary>
	/// One chart entry, holding a value fixed at construction plus the labels and colour used by
	/// the legend.
	/// </summary>
	public class ChartItem
	{
		public string DisplayTitleLabel { get; set; }

		public string DisplayValueLabel { get; set; }

		public float Value { get; }

		public SKColor Color { get; set; }

		public ChartItem (float value)
		{
			Value = value;
		}
	}
}
