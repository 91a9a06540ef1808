namespace Selratia.Domain.Interfaces.Persistence;

/// <summary>
/// Proxy for communication with Web-API vnd.Backup.Restore Endpoint to:
/// Backup, Restore, Create, and Delete data.
/// </summary>
public interface IMaintenanceProxy
{
   /// <summary>
   /// Restores data from <see cref="Stream"/>.
   /// </summary>
   /// <param name="stream"><see cref="Stream"/> with restore data./></param>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <returns><see cref="HttpResponseMessage"/>, i.e status code..</returns>
   Task<HttpResponseMessage> RestoreAsync( Stream stream, CancellationToken cancellationToken );

   /// <summary>
   /// Backups data to <see cref="Stream"/>.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <returns><see cref="Task"/> which returns a <see cref="Stream"/> with backup data.</returns>
   Task<Stream> BackupAsync( CancellationToken cancellationToken );

   /// <summary>
   /// Creates empty data.
   /// </summary>
   /// <param name="fillInitialData">Should inital data should by filled?</param>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <returns><see cref="HttpResponseMessage"/>, i.e status code..</returns>
   Task<HttpResponseMessage> CreateAsync( bool fillInitialData, CancellationToken cancellationToken );

   /// <summary>
   /// Deletes data.
   /// </summary>
   /// <param name="cancellationToken">A <see cref="CancellationToken"/> to cancel this operation.</param>
   /// <returns><see cref="HttpResponseMessage"/>, i.e status code..</returns>
   Task<HttpResponseMessage> DeleteAsync( CancellationToken cancellationToken );

}
