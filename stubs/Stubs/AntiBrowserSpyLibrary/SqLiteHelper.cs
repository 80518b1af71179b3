// Stand-in for the maker's engine (AntiBrowserSpyLibrary): opening a SQLite connection and reading from it.
using System.Data;
using System.Data.SQLite;

namespace AntiBrowserSpyLibrary.Utils
{
    public class SqLiteHelper
    {
        private readonly SQLiteConnection _connection;

        public SqLiteHelper(SQLiteConnection connection)
        {
            _connection = connection;
        }

        public void Open()
        {
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
        }

        public static SQLiteDataReader ExecuteReader(SQLiteCommand command)
        {
            return command.ExecuteReader();
        }
    }
}
