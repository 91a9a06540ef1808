/*
 * Declares a class with no members in the mappings namespace.
 */
using Selratia.SettingsServer.Abstractions.Entities;
using Selratia.SettingsServer.Infrastructure.Db.Models;

namespace Selratia.SettingsServer.Mappings
{
	public class PbiSettingsMap
	{
	}
}
