/*
 * Static entry point that delegates id creation to MsSqlServerSequentialGuidCreator, used by
 * constructors that generate their own id.
 */
using System;
using Selratia.Framework.SequentialGuids;

namespace Selratia.ColorHub.Domain
{
    public static class SequentialGuidCreatorStatic
    {
        public static Guid NewGuid()
        {
            return MsSqlServerSequentialGuidCreator.NewGuid();
        }
    }
}
