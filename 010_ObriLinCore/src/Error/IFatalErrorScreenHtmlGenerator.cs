/*
 * Declares turning an exception into HTML for a fatal error screen.
 */
using System;

namespace ObriLin.Core.Error {
    public interface IFatalErrorScreenHtmlGenerator {

        string CreateHtml(Exception e);

    }
}
