/*
 * Provides an abstract base for SkiaSharp charts: Draw clears the canvas to transparent and then
 * hands it to the subclass's DrawContent. DrawRightText is a helper for subclasses that lays out a
 * legend in rows, each with a coloured dot, its value text and its title text. DrawLabels renders
 * one string of that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaRex.SAL;
using SkiaSharp;

namespace BrasaRex.Views.Custom
{
	public abstract class Chart
	{
		public int Margin { get; set; } = 2;

		public float LabelTextSize { get; set; } = 12 * DeviceInfo.Current.ScreenScale;

		public abstract void DrawContent (SKCanvas canvas, int width, int height);

		public IEnumerable<ChartItem> Items { get; set; }

		public void Draw (SKCanvas canvas, int width, int height)
		{
			canvas.Clear (SKColors.Transparent);
			DrawContent (canvas, width, height);
		}

		protected void DrawRightText (SKCanvas canvas, int width, int height, 
		                            List<ChartItem> entries)
		{
			// Half the larger side, minus 30, gives the legend's x position; for 400×300 that is
			// 170, with rows 60 tall.
			var minOutSide = Math.Max (width, height) / 2;
			var margin = 2 * Margin;
			// Each row is a fifth of the height, so only five rows fit inside the canvas.
			var sectorHeight = height / 5;
			var rightMargin = minOutSide - 30;
			var entryHeight = (float)sectorHeight;

			for (int i = 0; i < entries.Count; i++) {
				var entry = entries [i];
				// This puts the row's centre at y; with Margin 2, row 0 lands at 4 + 30 = 34 for a
				// 60-pixel row.
				var y = (margin + (i * entryHeight) + (entryHeight / 2));
				// A single entry is moved down by half the gap between the row height and the text
				// size.
				if (entries.Count <= 1) {
					y += ((sectorHeight - LabelTextSize) / 2);
				}
				var hasLabel = !string.IsNullOrEmpty (entry.DisplayTitleLabel);
				var hasValue = !string.IsNullOrEmpty (entry.DisplayValueLabel);
				// Entries with neither a title nor a value are skipped entirely.
				if (hasLabel || hasValue) {
					bool hasBoth = hasLabel && hasValue;
					var smallerTextSize = LabelTextSize * 0.6f;
					var offset = DeviceInfo.Current.ScreenScale * 5;

					using (var paint = new SKPaint {
						Style = SKPaintStyle.Fill,
						Color = entry.Color,
					}) {
						var area = new SKRect (rightMargin + offset/2 - 20, y, 0, y);

						// The dot's radius is five device-scaled units, and its centre sits 20
						// units left of the text.
						canvas.DrawCircle (area.Left, area.MidY, offset, paint);
					}

					DrawLabels (canvas, entry.DisplayValueLabel, SKColors.White, entry.DisplayValueLabel, entry.Color, LabelTextSize, new SKPoint (rightMargin, y + LabelTextSize / 2), SKTextAlign.Left);
					// Title text starts 80 units right of the value text, and both share the same
					// baseline.
					DrawLabels (canvas, entry.DisplayTitleLabel, SKColors.White, entry.DisplayValueLabel, entry.Color, LabelTextSize, new SKPoint (rightMargin + 80, y + LabelTextSize / 2), SKTextAlign.Left);
				}
			}
		}

		void DrawLabels (SKCanvas canvas, string label, SKColor labelColor,
	                        string value, SKColor valueColor, float textSize,
	                        SKPoint point, SKTextAlign horizontalAlignment)
{
	var hasLabel = !string.IsNullOrEmpty(label);
	var hasValue = !string.IsNullOrEmpty(value);

	if (hasLabel || hasValue)
	{
		var hasBoth = hasLabel && hasValue;
		var smallerTextSize = textSize * 0.6f;
		// When both strings are present, the text is raised by 0.6 × textSize.
		var padding = hasBoth ? smallerTextSize : 0;

		// draw the label
		if (hasLabel)
		{
			using (var paint = new SKPaint
			{
				TextSize = textSize,
				IsAntialias = true,
				Color = labelColor,
				IsStroke = false,
				TextAlign = horizontalAlignment
			})
			{
								var bounds = new SKRect ();
								var text = label;
								using (var typeface = SKTypeface.FromFile ("Fonts/DalviroCondensed.ttf")) {
									paint.Color = SKColors.White;
									paint.TextSize = LabelTextSize;
									paint.Typeface = typeface;
								}

				// Because bounds stays empty, y is just point.Y minus padding, and the text is
				// drawn 10 units below that.
				var y = point.Y - (bounds.Top + bounds.Bottom) / 2 - padding;

				canvas.DrawText(text, point.X, y + 10, paint);
			}
		}
	}
}
	}
}
