/*
 * Passes Guid creation to MsSqlServerSequentialGuidCreator, which embeds UTC time bytes.
 */
using System;

namespace Selratia.Framework.SequentialGuids
{
	public static class SequentialGuidCreator
	{
		public static Guid NewGuid()
		{
			return MsSqlServerSequentialGuidCreator.NewGuid();
		}
	}
}
