// Stand-in for the Android host (Mono.Android): android.content.Intent and ComponentName as plain data:
// what an intent asks for (action, data, type, flags, extras, the component it names) travels between
// the app and the host as it does on a phone.
using System;
using System.Collections.Generic;
using System.Text;
using Android.OS;

namespace Android.Content
{
	[Flags]
	public enum ActivityFlags
	{
		SingleTop = 0x20000000,
		NewTask = 0x10000000,
		ClearTop = 0x04000000,
		GrantReadUriPermission = 0x00000001,
	}

	public partial class Intent : IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionDial = "android.intent.action.DIAL";
		public const string ActionPick = "android.intent.action.PICK";
		public const string ActionGetContent = "android.intent.action.GET_CONTENT";
		public const string ActionSend = "android.intent.action.SEND";
		public const string ActionChooser = "android.intent.action.CHOOSER";
		public const string ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraIntent = "android.intent.extra.INTENT";
		public const string ExtraStream = "android.intent.extra.STREAM";
		public const string ExtraTitle = "android.intent.extra.TITLE";

		public Intent (string action)
		{
			Action = action;
		}

		public Intent (string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent (Context packageContext, Type type)
		{
			SetComponent (new ComponentName (packageContext.PackageName, type.FullName));
			ComponentType = type;
		}

		public string Action { get; private set; }

		public Android.Net.Uri Data { get; private set; }

		public string Type { get; private set; }

		public ActivityFlags Flags { get; private set; }

		public ComponentName Component { get; private set; }

		/// <summary>The app's class that <see cref="Component"/> names, when the intent was made for one.</summary>
		public Type ComponentType { get; private set; }

		/// <summary>
		/// The intent's own bundle, not a copy as Android's getExtras returns, so changing it
		/// changes the intent's extras.
		/// </summary>
		public Bundle Extras { get; private set; }

		public Intent SetAction (string action) { Action = action; return this; }

		public Intent SetData (Android.Net.Uri data) { Data = data; Type = null; return this; }

		public Intent SetType (string type) { Type = type; Data = null; return this; }

		public Intent SetDataAndType (Android.Net.Uri data, string type) { Data = data; Type = type; return this; }

		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }

		public Intent AddFlags (ActivityFlags flags) { Flags |= flags; return this; }

		public Intent SetComponent (ComponentName component) { Component = component; ComponentType = null; return this; }

		internal Intent SetComponentType (Type type) { SetComponent (new ComponentName (HostPackageName, type.FullName)); ComponentType = type; return this; }

		static string HostPackageName => Android.App.Application.Context.PackageName;

		Intent Put (string name, object value)
		{
			(Extras ?? (Extras = new Bundle ())).Put (name, value);
			return this;
		}

		public Intent PutExtra (string name, string value) => Put (name, value);

		public Intent PutExtra (string name, int value) => Put (name, value);

		public Intent PutExtra (string name, bool value) => Put (name, value);

		public Intent PutExtra (string name, IParcelable value) => Put (name, value);

		public string GetStringExtra (string name) => Extras?.GetString (name);

		public static Intent CreateChooser (Intent target, string title) => new Intent (ActionChooser).PutExtra (ExtraIntent, target).PutExtra (ExtraTitle, title);

		public override string ToString ()
		{
			var text = new StringBuilder ("Intent {");
			if (Action != null) text.Append (" act=").Append (Action);
			if (Data != null) text.Append (" dat=").Append (Data);
			if (Type != null) text.Append (" typ=").Append (Type);
			if (Flags != 0) text.Append (" flg=0x").Append (((int) Flags).ToString ("x"));
			if (Component != null) text.Append (" cmp=").Append (Component.PackageName).Append ('/').Append (Component.ClassName);
			if (Extras != null) text.Append (" (has extras)");
			return text.Append (" }").ToString ();
		}
	}

	public sealed partial class ComponentName : Java.Lang.Object
	{
		public ComponentName (string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public string PackageName { get; }

		public string ClassName { get; }
	}
}
