/*
 * Converts an object to the given target Type and returns it as object.
 */
using System;

namespace ObriLin.Core
{
    public interface IRamphastosParser
    {
        object Parse(object obj, Type target);
    }
}
