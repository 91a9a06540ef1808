/*
 * Holds one application lifetime Guid in memory: SetAppLifeTimeId stores it and GetAppLifetimeId
 * returns it, which is Guid.Empty until first set.
 */
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.CalcWorker {
  public class CalcWorkerApplicationLifetimeIdProvider : IApplicationLifetimeIdProvider {
    private Guid lifeTimeId;
    public void SetAppLifeTimeId(Guid currentLifeTimeId) {
      this.lifeTimeId = currentLifeTimeId;
    }

    public Guid GetAppLifetimeId() {
      return this.lifeTimeId;
    }

    public CalcWorkerApplicationLifetimeIdProvider() { }
  }
}
