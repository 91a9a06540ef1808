/*
 * Database login methods, Windows (0) or SQL Server (1) authentication.
 */
namespace Selratia.Domain.Constants
{
    public enum DATABASE_CONNECTION_TYPE
    {
		WINDOWS_AUTHENTICATION = 0,
		SQL_SERVER_AUTHENTICATION = 1
    }
}
