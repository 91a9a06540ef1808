/*
 * Declares a factory that builds a CustomNamingMap from a two-level string dictionary.
 */
using Selratia.Framework.CustomNaming;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz;

public interface ICustomNamingMapService
{
    CustomNamingMap Create(Dictionary<string, Dictionary<string, string>> multiDictionary);
}
