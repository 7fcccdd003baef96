namespace Oblalix.Net.Core;

// Bound from the Database section.
public class DatabaseOptions
{
    public DatabaseProvider Type { get; set; }
    public string SqliteDataDirectory { get; set; }
}
