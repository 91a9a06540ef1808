// Database administration, light editor
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.BusinessLayer;
using Selratia.Utils;
using log4net;

namespace Selratia.Database
{
    /// <summary>
    /// Recalculates the colour preview (and L*a*b*/C*h) of every result from its sample, as after
    /// a change of the default light or observer, and saves the results.
    /// </summary>
    public class UpdateColorPreviewInResult : SimpleBackgroundWorker
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(UpdateColorPreviewInResult));

        public override void DoIt()
        {
            var connectionString = SelratiaPersistenceManager.Instance.ConnectionString;
            using (var resultDo = new ResultDO())
            {
                var resultBo = new ResultBO(connectionString);
                resultDo.GetResult(resultBo);
                Logger.InfoFormat("UpdateColorPreviewInResult: {0} results", resultBo.Result.Count);
                resultBo.InitColorPreview(false, true);
                resultDo.SaveResult(resultBo);
            }
        }
    }
}
