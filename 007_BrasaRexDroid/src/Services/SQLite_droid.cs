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
            // On Android, Personal maps to the app's private files directory.
            string documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Documents folder
            var path = System.IO.Path.Combine(documentsPath, sqliteFilename);
            // Create the connection
            var conn = new SQLiteConnection(path, true);
            // Return the database connection 
            return conn;
        }
    }
}
