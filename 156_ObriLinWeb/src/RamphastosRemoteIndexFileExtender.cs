using ObriLin.Core;

namespace ObriLin.Web
{
    /// <summary>
    /// Adds the ramphastos.js file to the index.html
    /// </summary>
    public class RamphastosRemoteIndexFileExtender : IRamphastosIndexFileExtender
    {

        /// <inheritdoc />
        public string AdditionalHeaderContent => "";

        /// <inheritdoc />
        public string RamphastosEntryScriptTag => $"<script src=\"ramphastos/File/ObriLin.Web/ObriLin.Web/dist/ramphastos-remote.js\"></script>";
    }
}
