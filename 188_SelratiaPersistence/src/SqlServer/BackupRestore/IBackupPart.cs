/*
 * A named piece of a backup whose content stream is produced by calling the returned delegate.
 */
namespace Selratia.Persistence.SqlServer.BackupRestore
{
    public interface IBackupPart
    {
        string Name { get; }
        Func<Task<Stream>> GetStreamDelegate();
    }
}
