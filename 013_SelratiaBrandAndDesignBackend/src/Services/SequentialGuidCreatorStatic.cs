/*
 * Gives static access to GUIDs produced by MsSqlServerSequentialGuidCreator.NewGuid.
 */
using Selratia.Framework.SequentialGuids;

namespace Selratia.BrandAndDesign.Backend.Services;

public static class SequentialGuidCreatorStatic
{
	public static Guid NewGuid()
	{
		return MsSqlServerSequentialGuidCreator.NewGuid();
	}
}
