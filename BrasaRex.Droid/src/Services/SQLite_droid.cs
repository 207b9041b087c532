using System;
using System.IO;

using SQLite;
using BrasaRex.Services;

using BrasaRex.Droid.Services;

[assembly: Xamarin.Forms.Dependency(typeof(SQLite_droid))]
namespace BrasaRex.Droid.Services
{
    /// <summary>
    /// Opens the app's local SQLite database file.
    /// </summary>
    public class SQLite_droid : ISQLite
    {
        public SQLite_droid()
        {

        }

        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = "LocateUs.db3";
            // The app's private files directory (what Personal maps to under Xamarin.Android, but not under .NET).
            string documentsPath = Android.App.Application.Context.FilesDir.AbsolutePath;
            var path = System.IO.Path.Combine(documentsPath, sqliteFilename);
            // Create the connection
            var conn = new SQLiteConnection(path, true);
            // Return the database connection 
            return conn;
        }
    }
}
