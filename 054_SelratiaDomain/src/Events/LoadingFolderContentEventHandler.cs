/*
 * Void handler receiving the sender and folder-loading event arguments.
 */
namespace Selratia.Domain.Events;

public delegate void LoadingFolderContentEventHandler(object sender, LoadingFolderContentEventArgs e);
