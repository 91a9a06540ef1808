/*
 * Renames the first selected sample in the grid. A NameEditForm is shown modally at the mouse
 * position, and a non-null NewName is checked with a SampleImpl that carries the new name. If that
 * name is unique in the parent folders, it is written to the grid row and to a single-sample
 * dataset built from the grid's SampleDS, which is saved before the grid is refreshed. Otherwise a
 * NAME_EXISTS warning is shown and nothing changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Ui.Message.Windows;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  public class CommandSampleRename : CommandBase
  {
    public CommandSampleRename(string name)
      : base(name)
    {
    }

    public void Execute(DevExpress.XtraGrid.Views.Grid.GridView gv, Point mouseLocation, BackgroundWorker worker)
    {
      try
      {
        // With no selection, indexing [0] throws, and the catch below reports it as a fatal error.
        int rowHandle = gv.GetSelectedRows()[0];
        // The grid's DataSource must be a DataView over a table of a SampleDS; any other source
        // makes this cast throw.
        SampleDS SampleDs = (SampleDS)((DataView)gv.DataSource).Table.DataSet;
        SampleDS.SampleRow row = (SampleDS.SampleRow)gv.GetDataRow(rowHandle);
        NameEditForm form = new NameEditForm(SampleDs, row.Name, row.Sample_OID);
        form.Location = mouseLocation;
        form.ShowDialog();

        // A null NewName skips the rename entirely.
        if (form.NewName != null)
        {
          SampleImpl sampleBO = new SampleImpl(row.Sample_OID);
          sampleBO.Name = form.NewName;

          if (sampleBO.IsNameUniqueInParentFolders)
          {
            row.Name = form.NewName;

            // The save goes through a separate single-sample dataset, and it happens only if that
            // dataset contains the row for this OID.
            SampleDS sdSingle = new SampleBO(SampleDs).GetSingleSampleDS(row.Sample_OID);
            SampleDS.SampleRow singleRow = sdSingle.Sample.FindBySample_OID(row.Sample_OID);

            if (singleRow != null)
            {
              singleRow.Name = form.NewName;
              Samples.SaveSamples(sdSingle);
            }
            gv.GridControl.RefreshDataSource();
          }
          else
          {
            MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("NAME_EXISTS"));
          }
        }

        form.Dispose();
      }
      catch (System.Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }
    }
  }
}
