/*
 * Asynchronous element-opening handler whose type argument is constrained to IPreviewElement
 * implementations.
 */
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;

namespace Selratia.Domain.Events;

public delegate Task OpenElementEventHandlerGenericAsync<T>(object sender, ElementSelectedEventArgsGeneric<T> elementSelectedEventArgsGeneric)
    where T : IPreviewElement;
