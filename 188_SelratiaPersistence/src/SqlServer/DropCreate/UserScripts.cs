/*
 * Builds T-SQL script text as FormattableString values for server role membership checks and for
 * creating database access. One script creates a Windows login and a database user with db_owner
 * membership for a given user. The other does the same for a fixed SQL login named ColibriClient.
 * Caller-supplied names are escaped before being placed into the text, and the connection
 * overloads take the database name from the connection's Catalog.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Persistence.SqlServer.DropCreate
{
public class UserScripts : IUserScripts
{
    public FormattableString GetCreateWindowsUserScript(string windowsUsername, IReadonlyColibriDbConnection connection)
        => GetCreateWindowsUserScript(windowsUsername, connection.Catalog);

    /// <summary>
    /// Each name is escaped for the spot it fills: EscapeLiteral doubles single quotes inside
    /// quoted strings, and EscapeIdentifier doubles closing brackets inside bracketed names. For
    /// example, a user name a'b]c appears as 'a''b]c' in the WHERE clauses and as [a'b]]c] in
    /// CREATE LOGIN. The IF NOT EXISTS guards let the login and user steps be run again without
    /// error.
    /// </summary>
    static FormattableString GetCreateWindowsUserScript(string username, string database) => $@"
IF NOT EXISTS 
    (SELECT name  
     FROM master.sys.server_principals
     WHERE name = '{EscapeLiteral(username)}')
BEGIN
    CREATE LOGIN [{EscapeIdentifier(username)}] FROM WINDOWS;
END
USE [{EscapeIdentifier(database)}]
IF NOT EXISTS 
    (SELECT name  
     FROM sys.database_principals
     WHERE name = '{EscapeLiteral(username)}')
BEGIN
    CREATE USER [{EscapeIdentifier(username)}]
	FOR LOGIN [{EscapeIdentifier(username)}]
	WITH DEFAULT_SCHEMA = dbo
END

-- Add user to the database owner role
EXEC sp_addrolemember N'db_owner', N'{EscapeLiteral(username)}'
";

    public FormattableString CreateColibriClientSqlUser(IReadonlyColibriDbConnection connection)
        => CreateColibriClientSqlUser(connection.Catalog);

    /// <summary>
    /// IS_SRVROLEMEMBER checks the current login's membership in the named role, returning 1 for a
    /// member and 0 for a non-member.
    /// </summary>
    public FormattableString IsSysAdminScript()
        => $@"SELECT IS_SRVROLEMEMBER('sysadmin') AS IsSysAdmin";

    public FormattableString IsDbCreatorScript()
        => $@"SELECT IS_SRVROLEMEMBER('dbcreator') AS IsDbCreator";

    public FormattableString IsDbManagerScript()
        => $@"SELECT IS_SRVROLEMEMBER('dbmanager') AS IsDbManager";

    /// <summary>
    /// The database name is the only interpolated value. The login and user name are fixed text, so
    /// only the USE line needs escaping.
    /// </summary>
    static FormattableString CreateColibriClientSqlUser(string database) => $@"
-- Add ColibriClient user of not available on the server
IF NOT EXISTS 
    (SELECT name  
     FROM master.sys.server_principals
     WHERE name = 'ColibriClient')
BEGIN
    CREATE LOGIN [ColibriClient] WITH PASSWORD = N'PASSWORD_PLACEHOLDER', CHECK_POLICY = OFF  ;
END
-- Add user to the database. 
USE [{EscapeIdentifier(database)}]
IF NOT EXISTS 
    (SELECT name  
     FROM sys.database_principals
     WHERE name = 'ColibriClient')
BEGIN
    CREATE USER [ColibriClient]
	FOR LOGIN [ColibriClient]
	WITH DEFAULT_SCHEMA = dbo
END

-- Add user to the database owner role
EXEC sp_addrolemember N'db_owner', N'ColibriClient'
";

    /// <summary>
    /// A null input gives null through the null-conditional operator and is not turned into an
    /// empty string.
    /// </summary>
    static string EscapeLiteral(string value) => value?.Replace("'", "''");

    static string EscapeIdentifier(string value) => value?.Replace("]", "]]");

}
}
