using System;
using System.ComponentModel;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

/// <summary>
/// An element shown in the library or data browser, identified by its Oid; the full entity is
/// loaded from it when it is opened.
/// </summary>
public interface IPreviewElement : INotifyPropertyChanged, IEntity<Guid> // bases used by the web UI (grids of preview elements)
{
}
