/*
 * Clipboard-pasteable entity that uncouples related items before it is exported to the clipboard.
 */
namespace Selratia.Domain.Interfaces.Domain;

public interface IClipboardPasteableWithPropertiesToDetach : IClipboardPasteable
{
    void UncoupleItemsForClipboardExport();
}
