/*
 * Copies cans to clipboard text. The grid overload gathers the OIDs of the selected can rows,
 * loads their data into one TintingDS, and passes it with this command's key and the database info
 * XML to the static ExecuteString. That method clones the data together with its custom properties
 * and joins the parts with '|'.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Client.MenuCommands;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Services.Compressors;
using Selratia.Ui.Message.Windows;

using DevExpress.XtraGrid.Views.Grid;

using Microsoft.ApplicationBlocks.UIProcess;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandCanClone : CommandBase
    {
        public CommandCanClone(string name)
            : base(name)
        {
        }

        public string ExecuteString(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
        {
            var viewSelectedRows = gridView.GetSelectedRows();
            // A set, so a can reached through several selected rows is loaded only once.
            ISet<Guid> canDataOids = new HashSet<Guid>();
            foreach (var i in viewSelectedRows)
            {
                // The cast assumes that every selected row is a can data row; a row of any other
                // type throws InvalidCastException.
                var canDataRow = (TintingDS.CanDataRow)gridView.GetDataRow(i);
                canDataOids.Add(canDataRow.CanData_OID);
            }

            var tintingDs = new TintingDS();
            using (var tintingDo = new TintingDO())
            {
                foreach (var oid in canDataOids)
                {
                    tintingDo.GetCanDataByOid(tintingDs, oid);
                }
            }

            return ExecuteString(stringKeyForDataCheckClipBoard, ((DataSet)DbInfo).GetXml(), tintingDs,
                (Exception exception) => { MessageBoxHelper.Instance.FatalError(exception); });
        }

        public static string ExecuteString(string key, string dbInfo, TintingDS tintingDs, OverrideFatalError errorHandler)
        {
            var propertiesDs = new PropertiesDS();
            using (var propertiesDo = new CustomPropertiesDO())
            {
                CommandCanCloneCommon.CloneAndFillTintingDsAndPropertiesDs(tintingDs, propertiesDs, Guid.Empty,
                    ServiceLocator.ObjectFactory.Create<ICanDataRepository>(), propertiesDo);
            }

            // The result is key|tinting|properties|dbInfo, with the two data sets compressed.
            // Unlike CommandBase.GetClipboardString, no newline follows the compressed parts.
            return key + "|" + StreamCompressor.Compress(tintingDs) + "|" +
                   StreamCompressor.Compress(propertiesDs) + "|" + dbInfo;
        }
    }
}
