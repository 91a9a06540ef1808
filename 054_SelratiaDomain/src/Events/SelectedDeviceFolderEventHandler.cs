/*
 * Async handler passing a bare Guid plus a CancellationToken for cancellation.
 */
namespace Selratia.Domain.Events;

public delegate Task SelectedDeviceFolderEventHandler(object sender, Guid oid, CancellationToken cancellationToken);
