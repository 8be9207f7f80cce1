using System.Data;
using Microsoft.Data.Sqlite;

/// <summary>
/// The connection to the save's database file, open between OpenDB and CloseDB; DataMgr opens it
/// again for the next command after a CloseDB.
/// </summary>
public class DBAccess
{
    private SqliteConnection _connection;

    public DBAccess(string path)
    {
        SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
        builder.DataSource = path;
        builder.Pooling = false;
        _connection = new SqliteConnection(builder.ToString());
    }

    public bool m_opening
    {
        get { return _connection.State == ConnectionState.Open; }
    }

    public void OpenDB()
    {
        if (!m_opening)
        {
            _connection.Open();
        }
    }

    public void CloseDB()
    {
        _connection.Close();
    }

    internal SqliteCommand CreateCommand(string sql)
    {
        OpenDB();
        SqliteCommand cmd = _connection.CreateCommand();
        cmd.CommandText = sql;
        return cmd;
    }
}
