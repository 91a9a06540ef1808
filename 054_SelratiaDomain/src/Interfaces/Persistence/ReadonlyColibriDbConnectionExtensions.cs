/*
 * Gives a platform name for a connection: the host of its base URI for web access, otherwise its
 * catalog.
 */
namespace Selratia.Domain.Interfaces.Persistence;

public static class ReadonlyColibriDbConnectionExtensions
{
	public static string GetPlatform(this IReadonlyColibriDbConnection readonlyColibriDbConnection)
	{
		// A null catalog becomes an empty string, so the result is never null on the catalog path.
		return readonlyColibriDbConnection.IsWebAccessConnection
			? readonlyColibriDbConnection.BaseUri.Host
			: (readonlyColibriDbConnection.Catalog ?? "") is { Length: > 0 } result ? result : "";
	}
}
