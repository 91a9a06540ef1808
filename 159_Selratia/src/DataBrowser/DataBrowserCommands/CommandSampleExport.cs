/*
 * Exports the samples selected in the grid to XML through ImporterExporter.SampleToXml. Each
 * selected row's OID is used to reload the full sample, and every result is merged into a fresh
 * SampleDS held in the sampleDs field. The current node's folder dataset is added when it has one,
 * and so are the stored standard search settings when they apply. The method returns true after
 * the export; on an exception it shows a fatal error and returns false.
 */
using System;
using System.ComponentModel;
using System.IO;

using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.WinForms.Constants;
using Selratia.ImportExportUI;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  public class CommandSampleExport : CommandBase
  {
    private SampleDS sampleDs;

    public CommandSampleExport(string name) : base(name)
    {
    }

    public override bool Execute(DevExpress.XtraGrid.Views.Grid.GridView gridView, DataBrowser.SelratiaNode actualNode, BackgroundWorker worker)
    {
      try
      {
        sampleDs = new SampleDS();
        int[] rowHandles = gridView.GetSelectedRows();
        foreach (int index in rowHandles)
        {
          SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)gridView.GetDataRow(index);
          sampleDs.Merge(Samples.GetSample(sampleRow.Sample_OID));
        }

        FolderDS.FolderRow folderRow = actualNode.FolderRow;
        FolderDS folderDS = null;
        // A node with no folder row, or a row not attached to a dataset, leaves folderDS null and
        // the export goes ahead without folders.
        if (folderRow?.Table.DataSet != null)
        {
          folderDS = (FolderDS)folderRow.Table.DataSet;
        }

        ImporterExporter importerExporter = new();

        SampleSearchDS searchDs = null;
        // Search settings are loaded only for the standard root folder and only if the settings
        // file exists; otherwise null is passed on.
        if (actualNode.OID == FolderType.Standard.RootFolderOid && File.Exists(FILES.StandardSearchSettingsFile))
        {
          searchDs = new SampleSearchDS();
          searchDs.ReadXml(FILES.StandardSearchSettingsFile);
        }
        importerExporter.SampleToXml(sampleDs, folderDS, worker, searchDs, false);
        return true;
      }
      catch (System.Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }

      return false;
    }
  }
}
