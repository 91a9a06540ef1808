using ObriLin.Core.Logging;
using System.Collections.Generic;

namespace ObriLin.Core.CustomStyling
{
    /// <summary>
    /// Receives the URLs of the changed files.
    /// </summary>
    public delegate void ResourceChangedHandler(IList<string> fileUrls);

    /// <summary>
    /// Defines that a call to 'GetTemplate' on this instance will return the template content
    /// </summary>
    public interface IRamphastosViewFactory
    {
        /// <summary>
        /// Returns the template content.
        /// </summary>
        string GetTemplate();
    }
}
