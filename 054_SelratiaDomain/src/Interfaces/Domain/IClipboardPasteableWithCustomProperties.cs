/*
 * Clipboard-pasteable entity that returns all its custom properties and sets them to null on
 * itself.
 */
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Interfaces.Domain;

public interface IClipboardPasteableWithCustomProperties : IClipboardPasteable
{
    IList<Property> GetAndSetAllCustomPropertiesToNull();
}
