/*
 * Declares obtaining an IRamphastosLogger for a given Type.
 */
using System;

namespace ObriLin.Core.Logging
{
    public interface IRamphastosLoggerProvider
    {
        IRamphastosLogger GetLogger(Type type);
    }
}
