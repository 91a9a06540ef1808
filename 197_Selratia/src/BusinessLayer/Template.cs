/*
 * Gives access to template folders and template results through one FolderDO for the Template
 * folder type and one ResultDO. Both are created in the constructor and kept until Dispose, so an
 * instance must be disposed and not used afterwards. Templates are read through ResultDO overloads
 * by id, by code or by folder, while saving templates goes to the shared Results helper.
 */
using System;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Constants;

namespace Selratia.BusinessLayer
{
    public class Template : IDisposable
    {
        private FolderDO _folderDO;
        private ResultDO _resultDO;

        public Template()
        {
            _folderDO = new FolderDO(FolderType.Template);
            _resultDO = new ResultDO();
        }

        public void Dispose()
        {
            // A second Dispose call finds both fields null and does nothing.
            if (_folderDO != null)
            {
                _folderDO.Dispose();
                _folderDO = null;
            }

            if (_resultDO != null)
            {
                _resultDO.Dispose();
                _resultDO = null;
            }
        }

        public FolderDS GetTemplatesFolder()
        {
            FolderDS FolderDS = new FolderDS();
            return _folderDO.GetFolders(FolderDS);
        }

        public ResultDS GetTemplate(Guid template_OID)
        {
            ResultDS resultDS = new ResultDS();
            return _resultDO.GetResult(resultDS, template_OID);
        }

        public ResultDS GetTemplateByTemplateID(string resultCode)
        {
            ResultDS resultDS = new ResultDS();
            return _resultDO.GetResult(resultDS, resultCode);
        }

        public ResultDS GetTemplates(Guid folder_OID)
        {
            ResultDS resultDS = new ResultDS();
            return _resultDO.GetResult(folder_OID, resultDS);
        }

        /// <summary>
        /// Loads every template in the folder and returns the first row whose Name equals
        /// templateName exactly, compared ordinally and case-sensitively. It returns null when the
        /// folder is empty or no row matches.
        /// </summary>
        public ResultDS.ResultRow GetTemplate(Guid folder_OID, string templateName)
        {
            ResultDS resultDS = GetTemplates(folder_OID);
            if (resultDS.Result.Count == 0)
            {
                // can not find template in this group
                return null;
            }

            for (int i = 0; i < resultDS.Result.Count; i++)
            {
                if (resultDS.Result[i].Name == templateName)
                {
                    return resultDS.Result[i];
                }
            }

            return null;
        }

        public void SaveTemplatesFolder(FolderDS templatesFolderDS)
        {
            _folderDO.SaveFolders(templatesFolderDS);
        }

        public void SaveTemplates(ResultDS resultDS)
        {
            Results.SaveResults(resultDS);
        }
    }
}
