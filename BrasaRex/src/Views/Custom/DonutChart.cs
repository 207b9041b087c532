/*
 * Draws a ring chart on a Skia canvas. Each item gets a filled sector whose sweep is its absolute
 * value's share of the total, and the sectors are laid end to end around the centre. DrawContent
 * works in fractions of a full turn and hands each start/end pair to CreateSectorPath.
 * CreateSectorPath turns those fractions into angles and builds each ring segment from outer and
 * inner arcs whose endpoints come from GetCirclePoint. When the total is zero, a single gray full
 * ring is drawn instead.
 */
using System.Linq;
using Xamarin.Forms;
using SkiaSharp;
using System;
using SkiaSharp.Views.Forms;

namespace BrasaRex.Views.Custom
{
    public class DonutChart : Chart
    {
        public const float PI = 3.14159265f;
        /// <summary>
        /// Subtracted from every sector angle, so it decides where fraction 0 sits on the circle;
        /// with Skia's downward y axis, growing fractions then move clockwise.
        /// </summary>
        private const float UprightAngle = 4.71f;
        private const float TotalAngle = PI*2;
        public override void DrawContent(SKCanvas canvas, int width, int height)
        {
            canvas.Clear(SKColors.Transparent);
            using (new SKAutoCanvasRestore(canvas))
            {
                var total = Items.Sum(x => Math.Abs(x.Value));
                // Integer division: a 200 by 100 canvas gives radius 50, and radius / 1.6f below
                // makes the hole 31.25, leaving a band 18.75 wide.
                var radius = (Math.Min(width, height) / 2);
                var centre = new SKPoint(width / 2, height / 2);

                // After this translate the origin is the canvas centre, which is why every sector
                // path is built around (0, 0); the auto-restore undoes it.
                canvas.Translate(centre);

                var start = 0f;

				// An empty Items or all-zero values give a total of 0, and dividing by it would
				// yield NaN fractions, so the else branch draws a placeholder ring.
				if (total > 0)
				{
					for (int i = 0; i < Items.Count(); i++)
					{
						var entry = Items.ElementAt(i);
						// Fractions accumulate: values 30 and -10 give a total of 40, so the first
						// sector spans 0 to 0.75 and the second spans 0.75 to 1.
						var end = start + (Math.Abs(entry.Value) / total);

						var path = CreateSectorPath(start, end, radius, radius / 1.6f);
                        var paint = new SKPaint()
						{
							Style = SKPaintStyle.Fill,
							Color = entry.Color,
							IsAntialias = true
						};
						using (paint)
						{
							canvas.DrawPath(path, paint);
						}

						start = end;
					}
				}
				else
				{
					// A span of exactly 0 to 1 takes the full-ring branch of CreateSectorPath.
					var end = (float)1;
					var path = CreateSectorPath(start, end, radius, radius / 1.6f);
					var paint = new SKPaint()
					{
						Style = SKPaintStyle.Fill,
						Color = SKColors.Gray,
						IsAntialias = true
					};
					using (paint)
					{
						canvas.DrawPath(path, paint);
					}
				}

            }
            canvas.Save();
            canvas.Restore();
        }

        public static SKPoint GetCirclePoint(float r, float angle)
        {
            // Polar to Cartesian around the origin, with angle in radians.
            return new SKPoint(r * (float)Math.Cos((Double)angle), r * (float)Math.Sin((Double)angle));
        }

        /// <summary>
        /// start and end are fractions of a full turn. margin is a length, and it trims each end of
        /// the sector by margin / radius radians, so the gap has the same arc length on both
        /// circles. A zero inner radius yields a pie wedge instead of a ring segment.
        /// </summary>
        private SKPath CreateSectorPath(float start, float end, float outerRadius, float innerRadius = 0, float margin = 0)
        {
            var path = new SKPath();
            // Zero-value items produce equal fractions and an empty path, so nothing is drawn for
            // them.
            if (start == end)
            {
                return path;
            }
            // A full turn cannot be drawn as one arc because its start and end points coincide.
            // Two circles filled even-odd leave the hole unpainted.
            if (end - start == 1)
            {
                path.AddCircle(0, 0, outerRadius);
                path.AddCircle(0, 0, innerRadius);
                path.FillType = SKPathFillType.EvenOdd;
                return path;
            }

            var startAngle = TotalAngle * start - UprightAngle;
            var endAngle = TotalAngle * end - UprightAngle;

            // The endpoint form of ArcTo has two candidate arcs between the same points; any sweep
            // over half a turn needs the large one.
            var largeArc = endAngle - startAngle > PI
                ? SKPathArcSize.Large
                : SKPathArcSize.Small;

            var marginOuterAngle = outerRadius == 0 ? 0 : (margin / (TotalAngle * outerRadius)) * TotalAngle;
            var marginInnerAngle = innerRadius == 0 ? 0 : (margin / (TotalAngle * innerRadius)) * TotalAngle;

            var p1 = GetCirclePoint(outerRadius, startAngle + marginOuterAngle);
            var p2 = GetCirclePoint(outerRadius, endAngle - marginOuterAngle);
            var p3 = GetCirclePoint(innerRadius, endAngle - marginInnerAngle);//inner end
            var p4 = GetCirclePoint(innerRadius, startAngle + marginInnerAngle); // inner start

            // The path runs along the outer arc clockwise, straight in to the inner circle, then
            // back counterclockwise along the inner arc; Close joins p4 to p1.
            path.MoveTo(p1);
            path.ArcTo(outerRadius, outerRadius, 0, largeArc, SKPathDirection.Clockwise, p2.X, p2.Y);
            path.LineTo(p3);

            if (innerRadius == 0)
            {
                path.LineTo(p4);
            }
            else
            {
                path.ArcTo(innerRadius, innerRadius, 0, largeArc, SKPathDirection.CounterClockwise, p4.X, p4.Y);
            }
            path.Close();
            return path;
        }
    }
}
