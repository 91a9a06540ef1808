/*
 * A DevExpress lookup editor that lists database names from a server, loaded in the background.
 * Init stores the connection settings, clears the data source, shows a wait cursor and starts a
 * new BackgroundWorker. The worker disables the control and fetches the list through
 * IDatabaseConnectionService. Its completion handler binds the Name column, selects the first row,
 * re-enables the control and discards the worker. A name typed into the editor is added as a new
 * row by the ProcessNewValue handler, and DeleteCurrentItem removes the row that matches the
 * current value.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Legacy;

namespace Selratia.Database
{
  public class SelratiaDatabaseList : DevExpress.XtraEditors.LookUpEdit
  {
    #region Fields
    /// <summary>
    /// Created anew by each Init call and set to null when its load completes, which is what IsBusy
    /// relies on.
    /// </summary>
    private BackgroundWorker myWorker;
    /// <summary>
    /// Filled on the worker thread in DoWork and then read by the completion handler, the new-value
    /// handler and DeleteCurrentItem, so those expect a finished load.
    /// </summary>
    private ColibriDatabaseListDS databaseList;
    /// <summary>
    /// Connection settings kept by Init and passed unchanged to GetColibriDatabaseList on the
    /// worker thread.
    /// </summary>
    private string server;
    private string userId;
    private string password;
    private bool encrypt;
    private bool trustServerCertificate;
    private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit fProperties;
    #endregion
    #region Constructor
    public SelratiaDatabaseList()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      // The control starts disabled; InvokeRequired decides between marshalling EnableMe through
      // Invoke and calling it directly.
      if (this.InvokeRequired)
      {
        SetEnabled d = new SetEnabled(this.EnableMe);
        this.Invoke(d, new object[] { false });
      }
      else
      {
        this.EnableMe(false);
      }
    }
    #endregion
    #region Init
    public void Init(string myServer, string myUserId, string myPassword, bool myEncrypt, bool myTrustServerCertificate)
    {
      this.server = myServer;
      this.userId = myUserId;
      this.password = myPassword;
      this.encrypt = myEncrypt;
      this.trustServerCertificate = myTrustServerCertificate;

      this.myWorker = new BackgroundWorker();
      this.myWorker.WorkerReportsProgress = false;
      this.myWorker.WorkerSupportsCancellation = false;
      this.myWorker.DoWork += new DoWorkEventHandler(this.myWorker_DoWork);
      this.myWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.myWorker_RunWorkerCompleted);
      // The old list is unbound first so it is not offered while the new one loads.
      this.Properties.DataSource = null;
      this.Cursor = Cursors.WaitCursor;
      if (!this.myWorker.IsBusy)
      {
        this.myWorker.RunWorkerAsync();
      }
    }
    #endregion
    #region IsBusy
    public bool IsBusy
    {
      get
      {
        // False before Init and again after a load finishes, because the completion handler nulls
        // the worker.
        return (this.myWorker != null && this.myWorker.IsBusy);
      }
    }
    #endregion
    #region myWorket_DoWork
    private void myWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // The name is set only when the thread has none, since a thread's name can be assigned just
      // once.
      if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "GetSelratiaDatabaseList";

      // DoWork runs off the UI thread, so the disabling is normally routed through Invoke.
      if (this.InvokeRequired)
      {
        SetEnabled d = new SetEnabled(this.EnableMe);
        this.Invoke(d, new object[] { false });
      }
      else
      {
        this.EnableMe(false);
      }

      this.databaseList = ServiceLocator.ObjectFactory.Create<IDatabaseConnectionService>().GetColibriDatabaseList(this.server, this.userId, this.password, this.encrypt, this.trustServerCertificate);
    }
    #endregion
    #region myWorker_RunWorkerCompleted
    private void myWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Both the stored value and the shown text are the Name column, so EditValue is a database
      // name.
      System.Data.DataView groups = new System.Data.DataView(this.databaseList.ColibriDatabase);
      this.Properties.Columns.Clear();
      this.Properties.DataSource = groups;
      this.Properties.ValueMember = "Name";
      this.Properties.DisplayMember = "Name";
      this.Properties.PopupFormWidth = 300;
      this.Properties.PopulateColumns();
      // On an empty list EditValue is left as it was.
      if(this.databaseList.ColibriDatabase.Count > 0)
      {
        this.EditValue = this.databaseList.ColibriDatabase[0].Name;
      }
      if (this.InvokeRequired)
      {
        SetEnabled d = new SetEnabled(this.EnableMe);
        this.Invoke(d, new object[] { true });
      }
      else
      {
        this.EnableMe(true);
      }
      // Dropping the worker makes IsBusy false and lets the next Init build a fresh one.
      this.myWorker = null;
      this.Cursor = Cursors.Arrow;
    }
    #endregion
    #region DeleteCurrentItem
    internal void DeleteCurrentItem()
    {
      // Names are compared exactly, and only the first matching row is deleted.
      string key = this.EditValue.ToString();

      foreach (ColibriDatabaseListDS.ColibriDatabaseRow row in this.databaseList.ColibriDatabase)
      {
        if (key == row.Name)
        {
          row.Delete();
          break;
        }
      }
      // AcceptChanges commits the deletion so the row leaves the table instead of staying marked
      // as deleted.
      this.databaseList.ColibriDatabase.AcceptChanges();
    }
    #endregion
    #region LookUpEdit events
    #region SelratiaDatabaseList_ProcessNewValue
    private void SelratiaDatabaseList_ProcessNewValue(object sender, DevExpress.XtraEditors.Controls.ProcessNewValueEventArgs e)
    {
      try
      {
        // The trimmed text becomes a new row stamped with the current UTC time. If adding it
        // throws, Handled stays false and the editor does not accept the value.
        this.databaseList.ColibriDatabase.AddColibriDatabaseRow(e.DisplayValue.ToString().Trim(), "", DateTime.UtcNow, "");
        this.EditValue = e.DisplayValue;
        e.Handled = true;
      }
      catch
      {
      }
    }
    #endregion
    #endregion
    #region EnableMe
    private void EnableMe(bool enabled)
    {
      this.Enabled = enabled;
    }
    #endregion EnableMe
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelratiaDatabaseList));
      this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
      ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
      this.SuspendLayout();
      // 
      // fProperties
      // 
      this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.fProperties.Name = "fProperties";
      this.fProperties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
      // 
      // SelratiaDatabaseList
      // 
      resources.ApplyResources(this, "$this");
      this.ProcessNewValue += new DevExpress.XtraEditors.Controls.ProcessNewValueEventHandler(this.SelratiaDatabaseList_ProcessNewValue);
      ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion Component Designer generated code
    #region Private Methods
    /// <summary>
    /// Matches EnableMe so the call can be passed to Invoke.
    /// </summary>
    private delegate void SetEnabled(bool enabled);
    #endregion
  }
}
