using Microsoft.Data.Sqlite;

namespace Oblalix.Net.Core;

public static class SqliteConnectionStringHelper
{
    // A relative Data Source goes under the data directory, created here so SQLite can open it.
    public static string Resolve(string connectionString, string dataDirectory)
    {
        var builder = new SqliteConnectionStringBuilder(connectionString);
        if (string.IsNullOrWhiteSpace(dataDirectory) || Path.IsPathRooted(builder.DataSource))
            return connectionString;
        Directory.CreateDirectory(dataDirectory);
        builder.DataSource = Path.Combine(dataDirectory, builder.DataSource);
        return builder.ToString();
    }
}
