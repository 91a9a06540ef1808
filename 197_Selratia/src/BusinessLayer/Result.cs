/*
 * Serves result folders and results. Each call creates its own FolderDO for the Result folder
 * type, or its own ResultDO, uses it once inside a using block, and disposes it, so nothing is
 * held between calls. Saving results goes to the shared Results helper rather than to a data
 * object.
 */
using System;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Constants;

namespace Selratia.BusinessLayer
{
	public class Result
    {
        public Result()
        {
        }

        public FolderDS GetResultsFolder()
        {
            FolderDS FolderDS = new FolderDS();
            using (var resultsFolderDO = new FolderDO(FolderType.Result))
            {
                return resultsFolderDO.GetFolders(FolderDS);
            }
        }

        public ResultDS GetResults(Guid folderOid)
        {
            ResultDS resultDS = new ResultDS();
            using (var resultDO = new ResultDO())
            {
                return resultDO.GetResult(folderOid, resultDS);
            }
        }

        public void SaveResultsFolder(FolderDS resultsFolderDs)
        {
            using (var folderDO = new FolderDO(FolderType.Result))
            {
                folderDO.SaveFolders(resultsFolderDs);
            }
        }

        public void SaveResults(ResultDS resultDs)
        {
            Results.SaveResults(resultDs);
        }
    }
}
