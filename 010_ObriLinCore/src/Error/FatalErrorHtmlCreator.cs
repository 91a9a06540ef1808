/*
 * Returns the embedded Error.FatalErrorPage.html template from ObriLin.Core as the fatal-error
 * screen; the passed exception is not used.
 */
using System;
using ObriLin.Core.Files;

namespace ObriLin.Core.Error
{
    class FatalErrorHtmlCreator : IFatalErrorScreenHtmlGenerator
    {
        public string CreateHtml(Exception e)
        {
            return
                RamphastosResourceGetter.GetResourceString(new HtmlTemplate("ObriLin.Core", "Error.FatalErrorPage.html"));
        }
    }
}
