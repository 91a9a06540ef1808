/*
 * Turns a stored status value or a string into a Guid, falling back to a fresh sequential Guid
 * whenever the input cannot be parsed.
 */
using System;
using Selratia.Biz.Datasets;
using Selratia.Framework.SequentialGuids;

namespace Selratia.DataLayer
{
    public abstract class CacheBase
    {
        protected static Guid GuidFromStatusValue(StatusDS statusDs)
        {
            // A missing row, a null value or a value under 19 characters skips parsing, and the
            // fresh Guid returned will not match any cached one.
            if (statusDs.Status.Count == 0 || statusDs.Status[0].IsStatusValueNull() || statusDs.Status[0].StatusValue.Length < 19)
                return SequentialGuidCreator.NewGuid();

            if (!Guid.TryParse(statusDs.Status[0].StatusValue, out var guid))
                return SequentialGuidCreator.NewGuid();

            return guid;
        }

        protected static Guid StringToGuid(string value)
        {
            if (!Guid.TryParse(value, out var guid))
                return SequentialGuidCreator.NewGuid();
            return guid;
        }
    }
}
