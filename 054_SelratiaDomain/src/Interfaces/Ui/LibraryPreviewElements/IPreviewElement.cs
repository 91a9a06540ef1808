using System;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// An element shown in the library or data browser, identified by its Oid; the full entity is
/// loaded from it when it is opened.
/// </summary>
public interface IPreviewElement
{
    Guid Oid { get; }
}
