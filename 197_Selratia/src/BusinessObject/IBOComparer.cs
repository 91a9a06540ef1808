/*
 * Orders business objects by OID and, when the OIDs are equal, by the hash codes of their runtime
 * types.
 */
using System;
using Selratia.Biz.Interfaces;

namespace Selratia.BusinessObject
{
    public static class IBOComparer
    {
        public static int CompareTo(this IBO thisIBO, IBO other)
        {
            int result = thisIBO.OID.CompareTo(other.OID);

            if (result == 0)
            {
                result = thisIBO.GetType().GetHashCode().CompareTo(other.GetType().GetHashCode());
            }

            return result;
        }
    }
}
