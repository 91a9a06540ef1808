/*
 * Internal interface exposing a list of CSS files.
 */
using ObriLin.Core.Files;
using System.Collections.Generic;

namespace ObriLin.Core
{
    internal interface IRamphastosFilesReferencer
    {
        List<CssFile> CssFiles { get; }
    }
}
