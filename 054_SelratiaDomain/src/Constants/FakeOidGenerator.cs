/*
 * Makes sequential Guids marked as fake by overwriting their first eight hex digits with a fixed
 * prefix, and recognizes such Guids.
 */
using System;
using Selratia.Framework.SequentialGuids;

namespace Selratia.Domain.Constants
{
    public static class FakeOidGenerator
    {
        public const string FakeOidPrefix = "FACE01D0";

        public static Guid NewFakeOid()
        {
            var guid = SequentialGuidCreator.NewGuid();
            var guidStringTemp = guid.ToString();
            guidStringTemp = FakeOidPrefix + guidStringTemp.Substring(FakeOidPrefix.Length);
            guid = Guid.Parse(guidStringTemp);
            return guid;
        }

        public static bool IsFakeOid(Guid oid)
        {
            // ToString gives lowercase hex, so it is upper-cased before comparing with the
            // upper-case prefix.
            return oid.ToString().ToUpperInvariant().StartsWith(FakeOidPrefix);
        }
    }
}
