/*
 * Declares a comparable pair of Observer and Illuminant settings, with an IlluminantDS behind
 * them.
 */
using System;
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface IIlluminantObserver : IComparable
    {
        Int32 Observer { get; set; }
        String Illuminant { get; set; }
        IlluminantDS IlluminantDS { get; }
    }
}
