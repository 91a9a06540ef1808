/*
 * Gives each caller a new SimpleConsoleLogger for the requested type.
 */
using System;

namespace ObriLin.Core.Logging
{
    class SimpleConsoleLoggerProvider : IRamphastosLoggerProvider
    {
        public IRamphastosLogger GetLogger(Type type)
        {
            return new SimpleConsoleLogger(type);
        }
    }
}
