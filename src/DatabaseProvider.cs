namespace Oblalix.Net.Core;

// Unknown first: a missing Database:Type binds to it and is rejected.
public enum DatabaseProvider
{
    Unknown,
    PGSQL,
    MYSQL,
    SQLITE
}
