/*
 * Single call that returns a synchronous SQLiteConnection from the sqlite-net library.
 */
using SQLite;

namespace BrasaRex.Services
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
