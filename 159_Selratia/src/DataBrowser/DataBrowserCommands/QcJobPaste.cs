/*
 * Stores QC job data, passed in as text, into a folder. A missing OID, a folder that does not
 * exist, or a folder that is not a QC job folder all leave folder null, and the job is then stored
 * without a folder; each of these cases is logged. The data is split like the clipboard paste: the
 * text after the first '|' is compressed XML, and the marker before it is not compared. Exceptions
 * are logged and rethrown; otherwise the method returns true.
 */
using System;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.BusinessObject.Export;
using Selratia.Domain.Constants;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class QcJobPaste : IQcJobPaste
    {
        private readonly IColibriLogger log = ServiceLocator.ObjectFactory.CreateLogger(typeof(QcJobPaste));


        public bool PasteQcJob(string jobData, Guid? folderOidNullable)
        {
            try
            {
                IFolder folder = null;
                if (folderOidNullable.HasValue)
                {
                    folder = ColibriBusinessObjectFactory.GetFolderIfExists(folderOidNullable.Value);
                    if (folder == null)
                    {
                        log.Warn($"PasteQcJob Folder does not exist! {folderOidNullable}");
                    }
                }
                else
                {
                    // Can be saved without folder
                    log.Info($"PasteQcJob no folder");
                }

                if (folder != null)
                {
                    // Folder Ok, but is it a QC folder?
                    if (folder.FolderType != FolderType.QcJobFolder)
                    {
                        log.Error($"PasteQcJob Wrong folder type! {folderOidNullable} {folder.FolderType}");
                        // A wrong folder type is turned into no folder rather than stopping the
                        // paste.
                        folder = null;
                    }
                }

                if (!String.IsNullOrEmpty(jobData))
                {
                    string[] parts = jobData.Split('|');
                    // Empty data or data without a '|' stores nothing but still returns true.
                    if (parts.Length >= 2)
                    {
                        string data = jobData.Substring(jobData.IndexOf('|') + 1);
                        ExportQCJob export = new ExportQCJob();
                        export.SetCompressedXml(data, null);
                        // Passes true for cloning, while CommandPasteQC passes false.
                        export.Store(folder, true); // Always clone
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error($"PasteQcJob exception QcJob of folder: {folderOidNullable}", ex);
                // The exception is rethrown to the caller after logging; no message box is shown
                // here.
                throw;
            }

            return true;
        }
    }
}
