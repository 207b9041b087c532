// Stand-in for the Android host (Mono.Android): android.os.Bundle as plain data: keys and values that
// travel with an Intent (extras) or a saved state.
using System;
using System.Collections.Generic;
using System.Text;
using Android.OS;

namespace Android.OS
{
	public sealed partial class Bundle
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		internal void Put (string key, object value) => values [key] = value;

		public ICollection<string> KeySet () => values.Keys;

		public bool ContainsKey (string key) => values.ContainsKey (key);

		public string GetString (string key) => values.TryGetValue (key, out var value) ? value as string : null;

		public Java.Lang.Object Get (string key) => values.TryGetValue (key, out var value) ? value as Java.Lang.Object : null;

		public void PutString (string key, string value) => values [key] = value;
	}
}
