/*
 * Accepts restore requests and does nothing with them; the streams are never read.
 */
using System.IO;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.AspNet {
  public class DummyCbakRestorer : ICbakRestorer {

    public void Restore(Stream backupDataStream, int cbakSchemaVersion) { }

    public void Restore(Stream backupDataStream, int cbakSchemaVersion, IReadonlyColibriDbConnection colibriDbConnection) { }

    /// <summary>
    /// Returns -1 for any stream, including null, without reading from it.
    /// </summary>
    public int GetBackupSchemaVersion(Stream backupDataStream) {
      return -1;
    }
  }
}
