/*
 * Delegate shapes that take a sample and an OverrideErrorOrWarning value and return a string; the
 * second adds a spot-ink flag defaulting to false.
 */
using Selratia.BusinessObject;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands.FolderDsExport
{
    public delegate string ExportCxf(SampleBO standards, OverrideErrorOrWarning overrideErrorOrWarning);
    public delegate string ExportCxf3(SampleBO standards, OverrideErrorOrWarning overrideErrorOrWarning, bool useSpotInkCharacterization =false);
}
