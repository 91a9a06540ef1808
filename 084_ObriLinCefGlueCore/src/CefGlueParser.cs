/*
 * Converts an object to the target type by deserializing its ToString() text as JSON with
 * Json.NET.
 */
using System;
using Newtonsoft.Json;
using ObriLin.Core;

namespace ObriLin.CefGlue.Core
{
    public class CefGlueParser : IRamphastosParser
    {
        public object Parse(object obj, Type target)
        {
            obj = JsonConvert.DeserializeObject(obj.ToString(), target);
            return obj;
        }
    }
}
