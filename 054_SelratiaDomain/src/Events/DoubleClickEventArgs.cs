/*
 * Identifies a double-clicked element by oid and runtime Type. Both properties have private
 * setters and are assigned only by the constructor.
 */
using System;

namespace Selratia.Domain.Events
{
    public class DoubleClickEventArgs:EventArgs
    {
        public Guid ElementOid { get; private set; }
        public Type ElementType { get; private set; }

        public DoubleClickEventArgs(Guid guid, Type elementType)
        {
            ElementOid = guid;
            ElementType = elementType;
        }
    }
}
