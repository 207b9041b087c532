// Stand-in for Xamarin.Forms.Platform.Android's Forms class: Forms.Init makes Xamarin.Forms run on the
// Android host as the real Init does on a phone: it sets Device.PlatformServices and Device.Info,
// the idiom, registers the renderers and dependencies that the app's assemblies export, and the
// system resources provider.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
	public static class Forms
	{
		[Obsolete ("Context is obsolete as of version 2.5. Please use a local context instead.")]
		public static Context Context { get; private set; }

		public static bool IsInitialized { get; private set; }

		static bool flagsSet;

		/// <summary>Once only: an activity made again (OnCreate runs again) keeps the flags of the first.</summary>
		public static void SetFlags (params string [] flags)
		{
			if (flagsSet)
				return;
			if (IsInitialized)
				throw new InvalidOperationException ("Forms.SetFlags must be called before Forms.Init");
			Device.SetFlags (flags);
			flagsSet = true;
		}

		public static void Init (Context activity, Bundle bundle)
		{
#pragma warning disable CS0618
			Context = activity ?? throw new ArgumentNullException (nameof (activity));
#pragma warning restore CS0618
			Device.PlatformServices = new AndroidPlatformServices (activity);
			Device.Info = new HeadlessDeviceInfo (activity);
			Device.SetIdiom (TargetIdiom.Phone);
			Device.SetFlowDirection (FlowDirection.LeftToRight);
			if (!IsInitialized) {
				Registrar.RegisterAll (new [] { typeof (ExportRendererAttribute), typeof (ExportFontAttribute) });
				DependencyService.Register<ISystemResourcesProvider, ResourcesProvider> ();
			}
			IsInitialized = true;
		}
	}

	[AttributeUsage (AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute (Type handler, Type target)
			: base (handler, target)
		{
		}
	}
}
