// Stand-in for the Android host (Mono.Android): android.app.Service. The host makes one instance of a
// service the first time it is started (OnCreate) and tells it of each start (OnStartCommand).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
	public enum StartCommandResult
	{
		NotSticky = 2,
		Sticky = 1,
	}

	[Flags]
	public enum StartCommandFlags
	{
		Redelivery = 1,
		Retry = 2,
	}

	public abstract partial class Service : ContextWrapper
	{
		static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service> ();
		static int startId;

		protected Service ()
			: base (Application.Context)
		{
		}

		public virtual void OnCreate () { }

		public virtual StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

		public virtual IBinder OnBind (Intent intent) => null;

		internal static void Start (Type type, Intent intent)
		{
			Service service;
			bool created = false;
			lock (running) {
				if (!running.TryGetValue (type, out service)) {
					running [type] = service = (Service) Activator.CreateInstance (type);
					created = true;
				}
			}
			if (created)
				service.OnCreate ();
			service.OnStartCommand (intent, 0, ++startId);
		}
	}
}
