// NPlot stand-in: the exception the library and its extensions throw.
using System;

namespace NPlot
{
    public class NPlotException : Exception
    {
        public NPlotException(string message) : base(message)
        {
        }
    }
}
