/*
 * Supplies the CefGlue build's index-file additions: no extra header content, and a script tag
 * that loads ramphastos-cefglue.js from a relative path.
 */
using ObriLin.Core;

namespace ObriLin.CefGlue.Core
{
    internal class RamphastosCefGlueRequestHandler : IRamphastosIndexFileExtender
    {
        #region IRamphastosIndexFileExtenter
    
        public string AdditionalHeaderContent => "";
        
        public string RamphastosEntryScriptTag => 
          "<script src=\"ramphastos/File/ObriLin.CefGlue.Core/ObriLin.CefGlue.Core/dist/ramphastos-cefglue.js\"></script>";
        
        #endregion
    }
}
