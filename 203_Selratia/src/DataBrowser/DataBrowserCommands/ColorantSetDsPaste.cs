/*
 * Adapts ColorantSetPaste to the IColorantSetDsPaste interface: the result is true when
 * PasteColorantSet returns an object and false when it returns null.
 */
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class ColorantSetDsPaste : IColorantSetDsPaste
{
    private readonly ColorantSetPaste colorantSetPaste;

    public ColorantSetDsPaste(ColorantSetPaste colorantSetPaste)
    {
        this.colorantSetPaste = colorantSetPaste;
    }

    public bool Paste(string colorantSetXmlString, Guid targetFolderOid, OverrideYesAllYesNoQuestion duplicatePasteHandler,
        OverrideFatalError errorHandler)
    {
        return colorantSetPaste.PasteColorantSet(colorantSetXmlString, targetFolderOid, duplicatePasteHandler, errorHandler) != null;
    }
}
