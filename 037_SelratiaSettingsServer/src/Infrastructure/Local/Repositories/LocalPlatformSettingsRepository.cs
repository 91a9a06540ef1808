/*
 * Declares a class with no members in the local repositories namespace.
 */
namespace Selratia.SettingsServer.Infrastructure.Local.Repositories
{
	public class LocalPlatformSettingsRepository
	{
	}
}
