/*
 * Hosts a Chart in a Xamarin.Forms SkiaSharp canvas. Assigning the bindable Chart property
 * invalidates the surface, and each paint pass passes the canvas and its pixel size to Chart.Draw.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace BrasaRex.Views.Custom
{
	public class ChartView : SKCanvasView
	{
		public static readonly BindableProperty ChartProperty =
			BindableProperty.Create (
				nameof (Chart),
				typeof (Chart),
				typeof (ChartView),
				null,
				BindingMode.OneWay,
				propertyChanged: OnChartChanged);

		public ChartView ()
		{
			BackgroundColor = Color.Transparent;

			PaintSurface += OnPaintCanvas;
		}

		public Chart Chart {
			get { return (Chart)GetValue (ChartProperty); }
			set { SetValue (ChartProperty, value); }
		}

		private static void OnChartChanged (BindableObject bindable, object oldValue, object newValue)
		{
			((ChartView)bindable).InvalidateSurface ();
		}

		void OnPaintCanvas (object sender, SKPaintSurfaceEventArgs e)
		{
			// While no chart is set, the surface is left unpainted.
			if (Chart != null) {
				Chart.Draw (e.Surface.Canvas, e.Info.Width, e.Info.Height);
			}
		}
	}
}
