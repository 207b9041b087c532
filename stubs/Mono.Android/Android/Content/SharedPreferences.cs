// Stand-in for the Android host (Mono.Android): android.content.SharedPreferences, kept as Android
// keeps them: one XML file per name in shared_prefs/ under the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Android.Content
{
	public interface ISharedPreferences
	{
		bool GetBoolean (string key, bool defValue);
		long GetLong (string key, long defValue);
		string GetString (string key, string defValue);
		bool Contains (string key);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		ISharedPreferencesEditor PutLong (string key, long value);
		ISharedPreferencesEditor PutString (string key, string value);
		ISharedPreferencesEditor Remove (string key);
		bool Commit ();
		void Apply ();
	}

	sealed class SharedPreferences : ISharedPreferences
	{
		static readonly Dictionary<string, SharedPreferences> open = new Dictionary<string, SharedPreferences> ();
		readonly string path;
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		SharedPreferences (string path)
		{
			this.path = path;
			if (File.Exists (path))
				foreach (var e in XElement.Load (path).Elements ()) {
					string key = (string) e.Attribute ("name");
					// Only string, boolean and long entries are read; others that Android stores,
					// such as int or float, are dropped.
					switch (e.Name.LocalName) {
					case "string": values [key] = e.Value; break;
					case "boolean": values [key] = (bool) e.Attribute ("value"); break;
					case "long": values [key] = (long) e.Attribute ("value"); break;
					}
				}
		}

		/// <summary>The preferences of that name in the data folder (one object per file, a later data folder's its own).</summary>
		internal static ISharedPreferences Open (string name)
		{
			string path = Path.Combine (Context.DataDirectory ("shared_prefs"), name + ".xml");
			lock (open) {
				if (!open.TryGetValue (path, out var prefs))
					open [path] = prefs = new SharedPreferences (path);
				return prefs;
			}
		}

		/// <summary>
		/// A stored value of another type gives the default here; Android throws
		/// ClassCastException.
		/// </summary>
		T Get<T> (string key, T defValue)
		{
			lock (values)
				return values.TryGetValue (key, out var value) && value is T typed ? typed : defValue;
		}

		public bool GetBoolean (string key, bool defValue) => Get (key, defValue);

		public long GetLong (string key, long defValue) => Get (key, defValue);

		public string GetString (string key, string defValue) => Get (key, defValue);

		public bool Contains (string key) { lock (values) return values.ContainsKey (key); }

		public ISharedPreferencesEditor Edit () => new Editor (this);

		void Write ()
		{
			XElement map;
			lock (values)
				map = new XElement ("map", values.Select (kv => kv.Value is string s
					? new XElement ("string", new XAttribute ("name", kv.Key), s)
					: new XElement (kv.Value is bool ? "boolean" : "long", new XAttribute ("name", kv.Key), new XAttribute ("value", kv.Value is bool b ? (b ? "true" : "false") : kv.Value.ToString ()))));
			lock (path)
				map.Save (path);
		}

		sealed class Editor : ISharedPreferencesEditor
		{
			readonly SharedPreferences prefs;
			readonly Dictionary<string, object> changes = new Dictionary<string, object> ();
			readonly HashSet<string> removals = new HashSet<string> ();

			internal Editor (SharedPreferences prefs)
			{
				this.prefs = prefs;
			}

			ISharedPreferencesEditor Put (string key, object value) { changes [key] = value; return this; }

			public ISharedPreferencesEditor PutBoolean (string key, bool value) => Put (key, value);

			public ISharedPreferencesEditor PutLong (string key, long value) => Put (key, value);

			public ISharedPreferencesEditor PutString (string key, string value) => Put (key, value);

			public ISharedPreferencesEditor Remove (string key) { removals.Add (key); return this; }

			public bool Commit ()
			{
				lock (prefs.values) {
					// Removals are applied before puts, so a put wins even when Remove came after
					// it; Android keeps the later call.
					foreach (var key in removals)
						prefs.values.Remove (key);
					foreach (var kv in changes)
						if (kv.Value == null)
							prefs.values.Remove (kv.Key);
						else
							prefs.values [kv.Key] = kv.Value;
				}
				prefs.Write ();
				return true;
			}

			/// <summary>
			/// Writes to disk before returning; Android's apply writes in the background.
			/// </summary>
			public void Apply () => Commit ();
		}
	}
}
