// Stand-in for Xamarin.Forms.Platform.Android's renderer base classes. A renderer is an Android view
// that stands for a Forms element: SetElement gives it its element, then OnElementChanged (where a
// view renderer makes its native control with SetNativeControl), then OnElementPropertyChanged for
// each change. On this headless host nothing makes renderers for the pages; Platform keeps the
// renderer of an element when one is made, and gives an element without one a plain renderer when
// asked for it (its pages laid out to the screen first, as their renderers would have done).
using System;
using System.ComponentModel;
using Android.Content;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
	public interface IVisualElementRenderer : IDisposable
	{
		VisualElement Element { get; }

		AView View { get; }

		void SetElement (VisualElement element);
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs (TElement oldElement, TElement newElement)
		{
			OldElement = oldElement;
			NewElement = newElement;
		}

		public TElement OldElement { get; }

		public TElement NewElement { get; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs (VisualElement oldElement, VisualElement newElement)
			: base (oldElement, newElement)
		{
		}
	}

	public static class Platform
	{
		public static readonly BindableProperty RendererProperty = BindableProperty.CreateAttached ("Renderer", typeof (IVisualElementRenderer), typeof (Platform), null);

		/// <summary>The element's renderer. On a phone an element on the screen has one, made when its page was laid
		/// out; the headless screen makes none, so an element without one gets a DefaultRenderer here. An element not
		/// laid out yet is laid out first, as renderers do: the elements of its pages are enabled, and its top page is
		/// laid out to the screen's size (or, top down, each of its pages and layouts again at its size).</summary>
		public static IVisualElementRenderer GetRenderer (VisualElement bindable)
		{
			if (bindable.GetValue (RendererProperty) is IVisualElementRenderer renderer)
				return renderer;
			Element root = bindable;
			while (root.Parent is VisualElement parent)
				root = parent;
			if (root is Page page && bindable.Width <= 0) {
				void Enable (Element e)
				{
					if (e is VisualElement v)
						v.IsPlatformEnabled = true;
					foreach (var child in ((IElementController) e).LogicalChildren)
						Enable (child);
				}
				// Top down, each page and layout again at its size (a page or layout whose size is unchanged
				// does not lay out its children, which the views enabled here need).
				void LayOut (Element e)
				{
					if (e is Page p)
						p.ForceLayout ();
					else if (e is Layout l)
						l.ForceLayout ();
					foreach (var child in ((IElementController) e).LogicalChildren)
						LayOut (child);
				}
				void LayOutPage ()
				{
					Enable (page);
					if (page.Width <= 0)
						page.Layout (new Rectangle (Point.Zero, Device.Info.ScaledScreenSize));
					else
						LayOut (page);
				}
				// Layout is the UI thread's work (a capture asked for on a worker thread waits for it there).
				if (!Device.IsInvokeRequired)
					LayOutPage ();
				else {
					using var done = new System.Threading.ManualResetEventSlim ();
					Device.BeginInvokeOnMainThread (() => { try { LayOutPage (); } finally { done.Set (); } });
					done.Wait ();
				}
			}
#pragma warning disable CS0618
			renderer = new DefaultRenderer (Forms.Context);
#pragma warning restore CS0618
			renderer.SetElement (bindable);
			return renderer;
		}

		/// <summary>The plain renderer of an element that has no renderer of its own: an Android view with the element's
		/// background color (drawn as View.Draw draws it), laid out by its caller.</summary>
		internal class DefaultRenderer : VisualElementRenderer<VisualElement>
		{
			public DefaultRenderer (Context context)
				: base (context)
			{
			}

			protected override void OnElementChanged (ElementChangedEventArgs<VisualElement> e)
			{
				base.OnElementChanged (e);
				if (e.NewElement != null && e.NewElement.BackgroundColor != Color.Default)
					SetBackgroundColor (e.NewElement.BackgroundColor.ToAndroid ());
			}
		}

		public static void SetRenderer (VisualElement bindable, IVisualElementRenderer value) => bindable.SetValue (RendererProperty, value);
	}

	public static class ColorExtensions
	{
		public static global::Android.Graphics.Color ToAndroid (this Color self)
			=> global::Android.Graphics.Color.Argb ((int) (self.A * 255), (int) (self.R * 255), (int) (self.G * 255), (int) (self.B * 255));
	}

	public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer where TElement : VisualElement
	{
		protected VisualElementRenderer (Context context)
			: base (context)
		{
		}

#pragma warning disable CS0618
		[Obsolete ("This constructor is obsolete as of version 2.5. Please use VisualElementRenderer(Context) instead.")]
		protected VisualElementRenderer ()
			: this (Forms.Context)
		{
		}
#pragma warning restore CS0618

		public TElement Element { get; private set; }

		VisualElement IVisualElementRenderer.Element => Element;

		public AView View => this;

		protected bool AutoPackage { get; set; } = true;

		void IVisualElementRenderer.SetElement (VisualElement element) => SetElement ((TElement) element);

		public void SetElement (TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null) {
				element.PropertyChanged += OnElementPropertyChanged;
				Platform.SetRenderer (element, this);
			}
			OnElementChanged (new ElementChangedEventArgs<TElement> (old, element));
		}

		protected virtual void OnElementChanged (ElementChangedEventArgs<TElement> e) { }

		protected virtual void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e) { }

		protected override void Dispose (bool disposing)
		{
			if (disposing && Element != null) {
				Element.PropertyChanged -= OnElementPropertyChanged;
				Platform.SetRenderer (Element, null);
			}
			base.Dispose (disposing);
		}
	}

	public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		protected ViewRenderer (Context context)
			: base (context)
		{
		}

		public TNativeView Control { get; private set; }

		/// <summary>The native view this renderer shows its element with; null where it makes none itself.</summary>
		protected virtual TNativeView CreateNativeControl () => null;

		protected void SetNativeControl (TNativeView control) => Control = control;

		protected override void OnElementChanged (ElementChangedEventArgs<TView> e)
		{
			base.OnElementChanged (e);
			if (Control == null && e.NewElement != null) {
				var control = CreateNativeControl ();
				if (control != null)
					SetNativeControl (control);
			}
		}
	}

	public class ViewRenderer : ViewRenderer<View, AView>
	{
		public ViewRenderer (Context context)
			: base (context)
		{
		}
	}
}
