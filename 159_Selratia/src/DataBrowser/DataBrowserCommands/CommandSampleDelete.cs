/*
 * Asks a yes/no question and, only on Yes, deletes every selected grid row through a single bulk
 * call. The selected rows are copied into a fresh SampleDS, each copy is marked deleted, and that
 * dataset goes to Samples.DeleteSampleBulk. Any exception is shown as a fatal error, and the
 * method returns false on every path.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Selratia.Biz.Datasets;
using Selratia.Localization.Abstractions;
using Selratia.BusinessLayer;
using Selratia.Ui.Message.Windows;

namespace Selratia.DataBrowser.DataBrowserCommands
{
  public class CommandSampleDelete : CommandBase
  {
    private static readonly Literals LiteralsInstance = Literals.Instance;

    public CommandSampleDelete(string name)
      : base(name)
    {
    }

    public override bool Execute(DevExpress.XtraGrid.Views.Grid.GridView gv, DataBrowser.SelratiaNode actualNode, BackgroundWorker worker)
    {
      try
      {
        bool canDelete = false;
        if (Message.YesNoQuestionInvoked(Manager.Form, LiteralsInstance.GetLiteral("YOU_WANT_TO_DELETE")) == DialogResult.Yes)
        {
          canDelete = true;
        }

        if (canDelete)
        {
          SampleDS sampleDS = new();
          int[] rowHandles = gv.GetSelectedRows();
          for (int i = 0; i < rowHandles.Length; i++)
          {
            // ImportRow copies the row's values and row state into the new table, so the grid's
            // own dataset is not marked deleted here.
            sampleDS.Sample.ImportRow(gv.GetDataRow(rowHandles[i]));
          }

          // Walking backwards keeps the indices valid when Delete removes a row outright, which
          // DataRow.Delete does for rows in the Added state.
          for (int i = sampleDS.Sample.Count - 1; i >= 0; i--)
          {
            sampleDS.Sample[i].Delete();
          }

          Samples.DeleteSampleBulk(sampleDS);
        }
      }
      catch (System.Exception ex)
      {
        MessageBoxHelper.Instance.FatalError(ex);
      }

      return false;
    }
  }
}
