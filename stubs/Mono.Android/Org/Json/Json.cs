// Stand-in for the Android host (Mono.Android): org.json's JSONObject and JSONArray.
// No Java object stands behind one made here; a call that would reach Java throws JavaNotPresentException.
using System;
using Android.Runtime;

namespace Org.Json
{
	public partial class JSONObject : Java.Lang.Object
	{
		protected JSONObject (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}

	public partial class JSONArray : Java.Lang.Object
	{
		protected JSONArray (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}
	}
}
