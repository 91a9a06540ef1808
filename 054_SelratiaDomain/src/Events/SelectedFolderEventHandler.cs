/*
 * Async handler with folder arguments and a CancellationToken for cancellation.
 */
namespace Selratia.Domain.Events;

public delegate Task SelectedFolderEventHandler(object sender, SelectedFolderEventArgs e, CancellationToken cancellationToken);
