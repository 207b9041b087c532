// Stand-in for the Android host (Mono.Android): android.database.Cursor, the rows a content provider
// answers (there is no provider on this host; see ContentResolver).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Database
{
	public interface ICursor : IDisposable
	{
		bool MoveToFirst ();
		bool MoveToNext ();
		int GetColumnIndex (string columnName);
		string GetString (int columnIndex);
		long GetLong (int columnIndex);
		void Close ();
	}
}
