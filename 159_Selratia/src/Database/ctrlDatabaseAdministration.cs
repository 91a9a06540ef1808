/*
 * A DevExpress tab control for administering the program's SQL Server databases. Backup and
 * restore are handed to two child controls. A third tab connects to a server through the sa
 * connector and drops a chosen database on a BackgroundWorker. Two further tabs hold buttons that
 * run repairs and tools against the current user database. Load must run before any handler,
 * because it fills the shared logger, the helper services and the timeout. Init must be called
 * with the current connection so the tabs match its kind. The backup, restore and delete busy
 * flags stop the user leaving a tab while its work is running.
 */
namespace Selratia.Database
{
  using Selratia.Auth.Abstractions.InternalApiV1.Interfaces;
  using Selratia.Biz.Datasets;
  using Selratia.Client.UI;
  using Selratia.Computation.SpectrumCalc;
  using Selratia.DataLayer;
  using Selratia.Dialogs;
  using Selratia.Domain;
  using Selratia.Domain.Abstractions.Factory;
  using Selratia.Domain.Constants;
  using Selratia.Domain.Extensions;
  using Selratia.Domain.Interfaces.Biz;
  using Selratia.Domain.Interfaces.Persistence;
  using Selratia.Domain.Interfaces.Services;
  using Selratia.Framework;
  using static Selratia.Framework.Architecture.SelratiaThreading;
  using Selratia.Framework.Interfaces;
  using Selratia.Framework.SequentialGuids;
  using Selratia.Localization.Abstractions;
  using Selratia.Persistence.SqlServer.Legacy;
  using Selratia.Services.Database;
  using Selratia.Spectrometer.Abstractions.Constants;
  using Selratia.Spectrometer.Abstractions.Interfaces;
  using Selratia.Ui.Message;
  using Selratia.Ui.Message.DevExpressTranslation;
  using Selratia.Ui.Message.Windows;
  using DevExpress.XtraEditors;
  using DevExpress.XtraTab;
  using Microsoft.Data.SqlClient;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Data;
  using System.Globalization;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows.Forms;
  using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

  public partial class ctrlDatabaseAdministration : XtraUserControl
  {
    #region Public Events

    /// <summary>The on connected database is deleted event.</summary>
    public event ConnectedDatabaseDeletedEventHandler OnConnectedDatabaseIsDeleted;

    #endregion

    #region Fields

    /// <summary>
    /// Read from the "SqlTimeout" setting in Load, with SqlHelper.DefaultTimeout as the fallback.
    /// Server commands here use ten times this value. It stays 0 until Load has run.
    /// </summary>
    private int sqlTimeout;

    /// <summary>
    /// Created in Load. The delete worker uses it to end sessions on a database before dropping it.
    /// </summary>
    private IColibriDatabaseHelper colibriDatabaseHelper;
    /// <summary>
    /// Static, so the static ShowConstraintsViolationsMessage can use it. That method creates it
    /// itself when it is still null.
    /// </summary>
    private static IColibriLogger log;
    /// <summary>
    /// Created on the first click of the orphan button, then reused for later clicks.
    /// </summary>
    private IOrphanCollector orphanCollector;
    private IInstrumentTypeService instrumentTypeService;

    /// <summary>
    /// Set when a drop is started and cleared when the worker completes. It is exposed as
    /// IsDeleteWorking and keeps the delete tab selected while a drop runs.
    /// </summary>
    private bool deletIsWorking = false;

    /// <summary>
    /// Runs the DROP DATABASE away from the UI thread. Its argument is the database name taken from
    /// the lookup.
    /// </summary>
    private readonly BackgroundWorker deleteWorker;

    /// <summary>
    /// The server connection returned by the sa connector on the delete tab. It is null when no
    /// connect has succeeded, and btnDelete_Click refuses to start a drop in that case.
    /// </summary>
    private SqlConnection conn;

    #endregion

    #region Constructors and Destructors

    /// <summary>Initializes a new instance of the <see cref="ctrlDatabaseAdministration"/> class.</summary>
    public ctrlDatabaseAdministration()
    {
      // Creates the designer controls. Everything below changes controls that only exist after
      // this call.
      this.InitializeComponent();

      LiteralsService.UntranslateLookUpEdits(this, this.lookUpColibriDatabaseList);

      // The warning labels combine the localized WARNING prefix with the backup or restore warning
      // text, separated by a colon.
      this.lblBackupWarning.Text = $"{LiteralsResx.WARNING}: {LiteralsResx.BACKUP_WARNING}";
      this.lblRestoreWarning.Text = $"{LiteralsResx.WARNING}: {LiteralsResx.RESTORE_WARNING}";

      // init possible disabled controls
      this.btnDelete.Enabled = false;
      // The lookup and the delete button stay disabled until btnConnect_Click gets a server
      // connection. This means a drop can't be requested against nothing.
      this.lookUpColibriDatabaseList.Enabled = false;

      // Only DoWork and RunWorkerCompleted are wired up. The progress and cancellation flags are
      // set, but this control never reports progress or cancels.
      this.deleteWorker = new BackgroundWorker();
      this.deleteWorker.WorkerReportsProgress = true;
      this.deleteWorker.WorkerSupportsCancellation = true;
      this.deleteWorker.DoWork += this.deleteWorker_DoWork;
      this.deleteWorker.RunWorkerCompleted += this.deleteWorker_RunWorkerCompleted;
    }

    #endregion
    #region Properties

    /// <summary>Gets a value indicating whether is backup working.</summary>
    public bool IsBackupWorking => this.ctrlDatabaseBackup1.IsBackupWorking;

    /// <summary>Gets a value indicating whether is delete working.</summary>
    public bool IsDeleteWorking => this.deletIsWorking;

    /// <summary>Gets a value indicating whether is restore working.</summary>
    public bool IsRestoreWorking => this.ctrlDatabaseRestore1.IsRestoreWorking;

    #endregion

    #region Public Methods and Operators

    /// <summary>The init.</summary>
    /// <param name="colibriDbConnection">The connection of the current database.</param>
    public void Init(IReadonlyColibriDbConnection colibriDbConnection)
    {
      // The lower-cased connection string is tested for a leading "http". Any other string is
      // treated as a direct database connection and gets the backup, restore and delete features.
      if (!colibriDbConnection.ConnectionString.ToLower().StartsWith("http"))
      {
        this.lblConnectedDatabaseName.Text = colibriDbConnection.DisplayName;
        this.ctrlDatabaseBackup1.Init(DatabaseVersionConstants.CurrentAppVersionInfo);
        this.ctrlDatabaseRestore1.Init(true, DatabaseVersionConstants.CurrentAppVersionInfo, colibriDbConnection);
      }
      else
      {
        // For an http connection, the three server-side tabs are disabled and the Tools tab is
        // selected, so the user lands on a usable page.
        this.tabBackup.PageEnabled = false;
        this.tabRestore.PageEnabled = false;
        this.tabDeleteDb.PageEnabled = false;
        this.tabDatabaseAdministration.SelectedTabPage = this.tabTools;
      }
    }

    #endregion

    #region Methods

    /// <summary>The btn connect click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void btnConnect_Click(object sender, EventArgs e)
    {
      // The wait cursor and the "please wait" panel are shown. DoEvents then lets the panel paint
      // before the blocking connect starts.
      this.SetWaitCursor();
      this.panelPleaseWait.Visible = true;
      Application.DoEvents();
      // The old database list is cleared first, so a failed connect leaves no stale names to
      // choose from.
      this.lookUpColibriDatabaseList.Properties.DataSource = null; // reset datasource
      this.conn = this.ctrlSaConnector.Connect();

      if (this.conn != null)
      {
        // Loads the database names from the server, using the connector's sa credentials.
        this.lookUpColibriDatabaseList.Init(this.conn.DataSource, this.ctrlSaConnector.SaUserId, this.ctrlSaConnector.SaPassword, false, false);

        // wait till database list is loaded
        int loopCounter = 0;
        // Polls until the lookup is no longer busy, or until 300 rounds of 100 ms (about 30
        // seconds) have passed. DoEvents keeps the UI responsive during the wait. After the
        // timeout the controls are enabled anyway.
        do
        {
          System.Threading.Thread.Sleep(100);
          Application.DoEvents();
          loopCounter++;
        }
        while (loopCounter < 300 && this.lookUpColibriDatabaseList.IsBusy);

        this.lookUpColibriDatabaseList.Enabled = true;
        this.btnDelete.Enabled = true;
      }
      else
      {
        // A failed connect disables the lookup and the delete button again, even if an earlier
        // connect had enabled them.
        this.lookUpColibriDatabaseList.Enabled = false;
        this.btnDelete.Enabled = false;
      }

      this.panelPleaseWait.Visible = false;
      this.SetDefaultCursor();
    }

    /// <summary>The btn delete click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      // A null EditValue makes the lifted comparison false, so a missing selection, an empty name
      // and a whitespace-only name all lead to the warning branch. That branch is also taken when
      // there is no connection.
      if (this.lookUpColibriDatabaseList.EditValue?.ToString().Trim().Length > 0 && this.conn != null)
      {
        if (MessageBoxHelper.Instance.YesNoQuestion("YOU_WANT_TO_DELETE_THE_DATABASE") == DialogResult.Yes)
        {
          this.Cursor = Cursors.WaitCursor;
          // The busy flag is set and connect, lookup and delete are disabled before the worker
          // starts. Together these stop a second drop, or a tab change, while this one runs.
          this.deletIsWorking = true;
          this.btnConnect.Enabled = false;
          this.lookUpColibriDatabaseList.Enabled = false;
          this.btnDelete.Enabled = false;
          // The selected name is passed as the worker argument, so the drop uses the value chosen
          // at click time.
          this.deleteWorker.RunWorkerAsync(this.lookUpColibriDatabaseList.EditValue.ToString());
        }
      }
      else
      {
        this.deletIsWorking = false;
        MessageBoxHelper.Instance.Warning("NO_DATABASE_SELECTED");
        this.lookUpColibriDatabaseList.Focus();
      }
    }

    /// <summary>The delete worker do work.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void deleteWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // Runs on the background worker thread. The name is passed in as the argument and used both
      // for killing processes and for the drop.
      var databaseName = (string)e.Argument;
      // Open sessions on the target database are ended first, because SQL Server rejects DROP
      // DATABASE while other connections use it.
      this.colibriDatabaseHelper.KillSqlProcesses(this.conn, databaseName);

      // The name is placed in brackets with each "]" doubled, so "a]b" becomes "[a]]b]" and can't
      // close the identifier early. The timeout is ten times the configured SQL timeout.
      var dropCommand = new SqlCommand($"DROP DATABASE [{databaseName.Replace("]", "]]")}]") { CommandTimeout = 10 * this.sqlTimeout };
      // The connection may have been closed by the helper call or by an earlier drop, so it is
      // reopened when needed.
      if (this.conn.State != ConnectionState.Open)
      {
        this.conn.Open();
      }

      dropCommand.Connection = this.conn;
      // An exception here reaches RunWorkerCompleted through e.Error, and the close below is then
      // skipped.
      dropCommand.ExecuteNonQuery();
      this.conn.Close();
    }

    /// <summary>The delete worker run worker completed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void deleteWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Runs after the worker finishes. The controls are re-enabled before the error check, so
      // both the failure and the success paths leave the tab usable.
      this.Cursor = Cursors.Arrow;
      this.deletIsWorking = false;
      this.btnConnect.Enabled = true;
      this.lookUpColibriDatabaseList.Enabled = true;
      this.btnDelete.Enabled = true;

      // On failure the error is logged and a warning is shown. The list item is kept, and the
      // deleted event is not raised.
      if (e.Error != null)
      {
        log.Error("Database Drop failed.", e.Error);
        MessageBoxHelper.Instance.Warning("DELETE_DATABASE_FAILED");
        return;
      }

      // A SqlConnection is built only to parse the Initial Catalog out of the current user
      // connection string. That catalog is compared with the dropped name to see whether the
      // program's own database was removed.
      var connectedDatabase = new SqlConnection(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString).Database;
      if (connectedDatabase == this.lookUpColibriDatabaseList.EditValue.ToString())
      {
        this.OnConnectedDatabaseIsDeleted?.Invoke();
      }

      // The dropped database is removed from the lookup's items, so it can't be selected again.
      this.lookUpColibriDatabaseList.DeleteCurrentItem();

      MessageBoxHelper.Instance.Information("DELETE_DATABASE_SUCCESSFUL");
    }

    /// <summary>The convert 20 to 10.</summary>
    private void Convert20To10()
    {
      // Converts 16-value spectrum conditions and the spectra and optical data that use them to 31
      // values at step 10. FixSpectrumConditions runs both before and after the conversion.
      ColibriDatabase.FixSpectrumConditions();

      // All three tables are read and written through this one connection to the current user
      // database.
      var connTo = new SqlConnection(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
      connTo.Open();

      // Maps each converted condition's old OID to its new row's OID. The spectrum and optical
      // data passes use it to repoint their rows.
      var spectrumConditionsMap = new Dictionary<Guid, Guid>();

      var dsSpecCond = new DataSet("SpectrumConditions");
      var dtSpecCond = dsSpecCond.Tables.Add("SpectrumConditions");
      ColibriDatabase.FillDataSet(connTo, dsSpecCond, "SpectrumConditions", "usp_Select_SpectrumConditions", CommandType.StoredProcedure);

      // The row count is taken before the loop, so rows appended inside the loop are not visited
      // again.
      int rowCount = dtSpecCond.Rows.Count;
      for (int i = 0; i < rowCount; i++)
      {
        var row = dtSpecCond.Rows[i];

        // 1st: reformat all InstrumentType
        if (!row.IsNull("InstrumentType"))
        {
          var itypeStr = (string)row["InstrumentType"];
          if (!string.IsNullOrEmpty(itypeStr))
          {
            // The stored instrument type is matched against the known types with the limit 4. When
            // no match is found, the supplier column is used as a fallback.
            var type = this.instrumentTypeService.GetClosestInstrumentType(itypeStr, 4);
            // The supplier is compared in lower case. When it is empty, the lower-cased instrument
            // text is used in its place. A match on one of the two tested substrings picks a fixed
            // InstrumentType and writes a fixed name into the row.
            if (type == null && !row.IsNull("InstrumentSupplier"))
            {
              var supplierStr = ((string)row["InstrumentSupplier"]).ToLower();
              if (string.IsNullOrEmpty(supplierStr))
              {
                supplierStr = itypeStr.ToLower();
              }

              // Ordinal substring tests on the lower-cased text, so a supplier or type name that
              // contains the fragment anywhere will match.
              if (supplierStr.IndexOf("rite", StringComparison.Ordinal) != -1)
              {
                type = InstrumentType.X_RITE_SP_62_64;
                row["InstrumentType"] = "AlraLio";
              }
              else if (supplierStr.IndexOf("konica", StringComparison.Ordinal) != -1 || supplierStr.IndexOf("minolta", StringComparison.Ordinal) != -1)
              {
                type = InstrumentType.KONICA_MINOLTA_CM_3600D_3610D_3300D;
                row["InstrumentType"] = "Konica Minolta";
              }
            }

            // Whenever a type was found, its InstrumentId replaces the stored text if the two
            // differ. This also overwrites the fixed names set just above with that type's
            // InstrumentId.
            if (type != null)
            {
              var itypeStrFormatted = type.InstrumentId;
              if (itypeStrFormatted != itypeStr)
              {
                row["InstrumentType"] = itypeStrFormatted;
              }
            }
          }
        }

        // 2nd: bypass two-step 20/nm SpectrumConditions (sc row) and intemediate MeasCond (mc row)
        if (!row.IsNull("ValuesCount") && (int)row["ValuesCount"] == 16)
        {
          // this is a 20nm spectrum
          var scRow = dtSpecCond.NewRow();
          // The new row copies every non-null cell of the original, including the instrument type
          // reformatted above. Null cells are left at the new row's defaults.
          for (var j = 0; j < row.ItemArray.Length; j++)
          {
            if (!row.IsNull(j))
            {
              scRow[j] = row[j];
            }
          }

          // The original 16-value row stays in the table. The copy gets a new sequential OID, and
          // the pair is recorded in the map.
          var scOldOid = (Guid)row["SpectrumConditions_OID"];
          var scNewOid = SequentialGuidCreator.NewGuid();
          spectrumConditionsMap[scOldOid] = scNewOid;
          scRow["SpectrumConditions_OID"] = scNewOid;

          // 31 values starting at 400 with step 10 end at 400 + 30 × 10 = 700.
          scRow["ValuesCount"] = 31;
          scRow["FirstValue"] = 400;
          scRow["Step"] = 10;
          dtSpecCond.Rows.Add(scRow);
        }
      }

      // All column names become stored-procedure parameter names for the insert and update
      // commands.
      var columns = new string[dtSpecCond.Columns.Count];
      for (var c = 0; c < dtSpecCond.Columns.Count; c++)
      {
        columns[c] = dtSpecCond.Columns[c].ColumnName;
      }

      // Only changed rows are written. The first column is the only parameter given to the delete
      // procedure.
      if (dsSpecCond.HasChanges())
      {
        var insertCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Insert_SpectrumConditions", SqlHelper.DefaultTimeout, columns);
        var updateCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Update_SpectrumConditions", SqlHelper.DefaultTimeout, columns);
        var deleteCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Delete_SpectrumConditions", SqlHelper.DefaultTimeout, new[] { columns[0] });

        SqlHelper.UpdateDataset(insertCommand, updateCommand, deleteCommand, dsSpecCond, "SpectrumConditions");
      }

      var dsSpec = new DataSet("Spectrum");
      var dtSpec = dsSpec.Tables.Add("Spectrum");
      ColibriDatabase.FillDataSet(connTo, dsSpec, "Spectrum", "usp_Select_Spectrum", CommandType.StoredProcedure);

      // Convert Spectrums
      foreach (DataRow dataRow in dsSpec.Tables[0].Rows)
      {
        // The X and Y columns are checked separately, so a row with only one of them filled still
        // gets that one converted.
        var xDataIsValid = !dataRow.IsNull("XData");
        var yDataIsValid = !dataRow.IsNull("YData");
        if (xDataIsValid)
        {
          var xDataStr = (string)dataRow["XData"];
          if (xDataStr.Length > 0)
          {
            var xData = SpectrumHelper.SpectrumStringToArray(xDataStr);
            // An X axis of 16 values is replaced by the constant string literal below, not by a
            // computed conversion.
            if (xData.Length == 16)
            {
              xDataStr = "# eRx6fgq5QXzzkypNyoR7fg==";
              dataRow["XData"] = xDataStr;
            }
          }
        }

        if (yDataIsValid)
        {
          var yDataStr = (string)dataRow["YData"];
          if (yDataStr.Length > 0)
          {
            var yData = SpectrumHelper.SpectrumStringToArray(yDataStr);
            // A Y array of 16 values is resampled from the 16-value format to the 31-value format
            // and then stored back as a string.
            if (yData.Length == 16)
            {
              yData = SpectrumHelper.ConvertSpectrumFormat(yData, SpectrumFormat.R4002016, SpectrumFormat.R4001031);
              yDataStr = SpectrumHelper.SpectrumArrayToString(yData);
              dataRow["YData"] = yDataStr;
            }
          }
        }

        // reset to the 31 spectrumconditions_OID
        var oldOid = (Guid)dataRow["SpectrumConditions_OID"];
        // Spectra whose condition was converted point to the new 31-value row. All other spectra
        // keep their OID.
        if (spectrumConditionsMap.TryGetValue(oldOid, out var scNewOid))
        {
          dataRow["SpectrumConditions_OID"] = scNewOid;
        }
      }

      columns = new string[dtSpec.Columns.Count];
      for (var c = 0; c < dtSpec.Columns.Count; c++)
      {
        columns[c] = dtSpec.Columns[c].ColumnName;
      }

      if (dsSpec.HasChanges())
      {
        var insertCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Insert_Spectrum", SqlHelper.DefaultTimeout, columns);
        var updateCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Update_Spectrum", SqlHelper.DefaultTimeout, columns);
        var deleteCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Delete_Spectrum", SqlHelper.DefaultTimeout, new[] { columns[0] });

        SqlHelper.UpdateDataset(insertCommand, updateCommand, deleteCommand, dsSpec, "Spectrum");
      }

      var dsOd = new DataSet("OpticalData");
      var dtOd = dsOd.Tables.Add("OpticalData");
      // A text query joins each optical data row to its condition's InstrumentType, read after the
      // conditions were saved above. The joined value is used for the duplicate key below.
      ColibriDatabase.FillDataSet(
        connTo,
        dsOd,
        "OpticalData",
        "select od.*, sc.InstrumentType from OpticalData od join SpectrumConditions sc on od.SpectrumConditions_OID = sc.SpectrumConditions_OID",
        CommandType.Text);

      // The key is ingredient, model and instrument type. The first row seen for each key is kept.
      var opticalDataRows = new Dictionary<(object, object, object), DataRow>();

      foreach (DataRow dataRow in dsOd.Tables[0].Rows)
      {
        // Each of these spectral columns is converted on its own when it holds 16 values. Empty
        // and null cells are left as they are.
        var dataRowArray = new string[] { "Omega", "Tau", "Br", "Param0", "Param1", "Param2", "Param3", "Param4" };
        foreach (var dataRowSpec in dataRowArray)
        {
          if (!dataRow.IsNull(dataRowSpec))
          {
            var strData = (string)dataRow[dataRowSpec];
            if (strData.Length > 0)
            {
              var arrayData = SpectrumHelper.SpectrumStringToArray(strData);
              if (arrayData.Length == 16)
              {
                arrayData = SpectrumHelper.ConvertSpectrumFormat(arrayData, SpectrumFormat.R4002016, SpectrumFormat.R4001031);
                strData = SpectrumHelper.SpectrumArrayToString(arrayData);
                dataRow[dataRowSpec] = strData;
              }
            }
          }
        }

        // reset to the 31 spectrumconditions_OID
        var oldSpectrumConditionsOid = (Guid)dataRow["SpectrumConditions_OID"];
        // Repointing happens before the duplicate check. The check uses the joined InstrumentType,
        // not the condition OID.
        if (spectrumConditionsMap.TryGetValue(oldSpectrumConditionsOid, out var newSpectrumConditionsOid))
        {
          dataRow["SpectrumConditions_OID"] = newSpectrumConditionsOid;
        }

        // remove duplicated entries
        var rowHash = (dataRow["Ingredient_OID"], dataRow["Model"], dataRow["InstrumentType"]);
        // A later row with the same key is marked deleted, and the update below then sends it to
        // usp_Delete_OpticalData.
        if (opticalDataRows.ContainsKey(rowHash))
        {
          // duplicate optical data. remove it.
          dataRow.Delete();
        }
        else
        {
          opticalDataRows[rowHash] = dataRow;
        }
      }

      columns = new string[dtOd.Columns.Count];
      for (var c = 0; c < dtOd.Columns.Count; c++)
      {
        columns[c] = dtOd.Columns[c].ColumnName;
      }

      if (dsOd.HasChanges())
      {
        var insertCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Insert_OpticalData", SqlHelper.DefaultTimeout, columns);
        var updateCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Update_OpticalData", SqlHelper.DefaultTimeout, columns);
        var deleteCommand = SqlHelper.CreateStoredProcedureCommand(connTo, "usp_Delete_OpticalData", SqlHelper.DefaultTimeout, new[] { columns[0] });

        SqlHelper.UpdateDataset(insertCommand, updateCommand, deleteCommand, dsOd, "OpticalData");
      }

      connTo.Close();

      // Runs again after the conversion, so the new 31-value conditions pass through the same step
      // as the old ones.
      ColibriDatabase.FixSpectrumConditions();
    }

    /// <summary>The execute stored procedure.</summary>
    /// <param name="uspName">The usp name.</param>
    private void ExecuteStoredProcedure(string uspName)
    {
      this.SetWaitCursor();

      ColibriDatabase.ExecuteStoredProcedure(uspName);

      this.SetDefaultCursor();
    }

    /// <summary>Fixes the group accesses of all folders.</summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument data.</param>
    private void simpleButtonFixGroupAccess_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();
      // The stored procedure runs first. After that, each folder type is loaded, fixed and saved
      // on its own, in the order listed.
      this.ExecuteStoredProcedure("usp_Colibri_FixUserGroup_Folder");

      // fix folders
      this.FixFolders(FolderType.Backing, true);
      this.FixFolders(FolderType.Catalog, true);
      this.FixFolders(FolderType.Standard, true);
      this.FixFolders(FolderType.Result, true);
      this.FixFolders(FolderType.Template, true);
      this.FixFolders(FolderType.Calibration, true);
      this.FixFolders(FolderType.CalibrationBacking, true);
      this.FixFolders(FolderType.Can, true);
      this.FixFolders(FolderType.ProductionData, true);
      this.FixFolders(FolderType.QcTemplateFolder, true);
      this.FixFolders(FolderType.ColorantSet, true);
      this.FixFolders(FolderType.QcJobFolder, true);

      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.COMPLETED);
    }

    /// <summary>The fix folders.</summary>
    /// <param name="folderType">The folder type.</param>
    /// <param name="propagateUp">The propagate up.</param>
    private void FixFolders(FolderType folderType, bool propagateUp)
    {
      // Loads one folder type, plus the QC type paired with it, into a single typed dataset. It
      // removes duplicate group links, aligns groups between parents and children, gives every
      // folder at least one group, and saves only if anything changed.
      log.Info($"FixFolders({folderType})");

      var dsFolders = new FolderDS();
      using (var fdo = new FolderDO(folderType))
      {
        fdo.GetFolders(dsFolders);
      }

      // find QC folders connected to this type
      var folderTypeQc = FolderType.Unknown;
      // Only the integer values 13 and 16 have a paired type. For those, the folders of that
      // paired type are loaded into the same dataset.
      switch ((int)folderType)
      {
        case 13:
          folderTypeQc = FolderType.QcTemplate;
          break;
        case 16:
          folderTypeQc = FolderType.QcJob;
          break;
      }

      // read info from those folders as well
      if (folderTypeQc != FolderType.Unknown)
      {
        using var fdo = new FolderDO(folderTypeQc);
        fdo.GetFolders(dsFolders);
      }

      // The first dictionary maps each folder OID to the set of group OIDs linked to it, and the
      // sets start empty. The second maps a parent OID to its child folder OIDs. A child whose
      // parent OID is null is filed under Guid.Empty.
      var childrenPerFolderOid = new Dictionary<Guid, ISet<Guid>>(dsFolders.Folder.Count);
      var groupPerParentOid = new Dictionary<Guid, ISet<Guid>>(dsFolders.Folder.Count);
      var groupNames = new Dictionary<Guid, string>();
      foreach (var f in dsFolders.Folder)
      {
        var oid = f.Folder_OID;
        childrenPerFolderOid[oid] = new HashSet<Guid>();
        if (!f.IsTopLevelFolder())
        {
          // collect parent data
          var parentOid = f.GetParentFolderOid() ?? Guid.Empty;
          if (!groupPerParentOid.ContainsKey(parentOid))
          {
            groupPerParentOid[parentOid] = new HashSet<Guid>();
          }

          groupPerParentOid[parentOid].Add(oid);
        }
      }

      var numOfGroups = dsFolders.UserGroup_Folder.Count;
      // The loop runs backwards, so indices stay valid when Delete removes an added row. For each
      // folder and group pair, the row with the highest index is kept and earlier copies are
      // deleted.
      for (var i = numOfGroups - 1; i >= 0; i--)
      {
        var usf = dsFolders.UserGroup_Folder[i];
        var groupOid = usf.ColibriUserGroup_OID;
        if (!groupNames.ContainsKey(groupOid))
        {
          groupNames[groupOid] = usf.GroupName;
        }

        var folderOid = usf.Folder_OID;
        // The indexer expects every linked folder to be in the loaded dataset.
        if (childrenPerFolderOid[folderOid].Contains(groupOid))
        {
          // delete duplicated groups per folder
          log.Info($"Group {usf.GroupName} in folder {usf.FolderRow.Name} is duplicate! ==> Deleted");
          usf.Delete();
        }
        else
        {
          childrenPerFolderOid[folderOid].Add(groupOid);
        }
      }

      // fix group accesses
      foreach (var oid in childrenPerFolderOid.Keys)
      {
        // Every folder is visited, top-level ones included. FixOneFolder returns at once for
        // those.
        this.FixOneFolder(dsFolders, childrenPerFolderOid, groupPerParentOid, oid, groupNames, propagateUp);
      }

      // after all we have to be sure that all folders have at least one group
      foreach (var f in dsFolders.Folder)
      {
        if (f.GetUserGroup_FolderRows().Length == 0)
        {
          // no group with this folder ==> add default
          dsFolders.UserGroup_Folder.AddUserGroup_FolderRow(
            SequentialGuidCreator.NewGuid(),
            USER_GROUP.Default,
            f,
            0,
            false,
            string.Empty);
        }
      }

      // save (only if there are real changes)
      if (dsFolders.HasChanges())
      {
        // A fresh FolderDO of the main type saves the whole dataset, including rows of the paired
        // QC type.
        using (var fdo = new FolderDO(folderType))
        {
          fdo.SaveFolders(dsFolders);
        }
      }
    }

    /// <summary>The fix one folder.</summary>
    /// <param name="folderDs">The folder ds.</param>
    /// <param name="groupsPerFolder">The groups per folder.</param>
    /// <param name="childrenPerFolder">The children per folder.</param>
    /// <param name="folderOid">The folder oid.</param>
    /// <param name="groupNames">The group names.</param>
    /// <param name="propagateUp">The propagate up.</param>
    private void FixOneFolder(FolderDS folderDs, IDictionary<Guid, ISet<Guid>> groupsPerFolder, IDictionary<Guid, ISet<Guid>> childrenPerFolder, Guid folderOid, IDictionary<Guid, string> groupNames, bool propagateUp)
    {
      // The first dictionary gives the groups for each folder OID, and the second gives the
      // children for each parent OID. Both the group sets and the dataset are changed in place, so
      // later calls see earlier fixes.
      var folder = folderDs.Folder.FindByFolder_OID(folderOid);
      if (!folder.IsTopLevelFolder())
      {
        // fix one folder
        var parentOid = folder.GetParentFolderOid() ?? Guid.Empty;
        if (!groupsPerFolder.ContainsKey(parentOid))
        {
          // invalid pointer (foreign key violation detected)
          // this should not happen!!
          folder.SetParent_Folder_OIDNull();
        }
        else
        {
          // Example for the upward case: child groups {g1, g2} and parent groups {g1}. g2 is added
          // to the parent's rows and to its set, and the parent is then fixed the same way toward
          // the top.
          var folderGroups = groupsPerFolder[folderOid];
          var parentGroups = groupsPerFolder[parentOid];
          // The upward case recurses only when something was added, so the walk stops at the first
          // ancestor that already has every group.
          if (propagateUp)
          {
            // nevertheless, all groups of this folder have to be propagated to the parent folder
            var missingParentGroups = new HashSet<Guid>(folderGroups);
            missingParentGroups.ExceptWith(parentGroups);
            if (missingParentGroups.Count > 0)
            {
              foreach (var missingGroupOid in missingParentGroups)
              {
                var parentFolder = folderDs.Folder.FindByFolder_OID(parentOid);
                log.Info($"Group {groupNames[missingGroupOid]} in folder {parentFolder.Name} (parent of {folder.Name}) is missing! ==> Added");
                folderDs.UserGroup_Folder.AddUserGroup_FolderRow(
                  SequentialGuidCreator.NewGuid(),
                  missingGroupOid,
                  parentFolder,
                  0,
                  false,
                  string.Empty);
                parentGroups.Add(missingGroupOid); // result is needed in the next step 4.
              }

              // fix all the way up (folder and its parent must have the same groups)
              this.FixOneFolder(folderDs, groupsPerFolder, childrenPerFolder, parentOid, groupNames, true);
            }
          }
          else
          {
            // make sure that the children have no more groups than the parents
            var unnecessaryChildGroups = new HashSet<Guid>(folderGroups);
            // The downward case removes groups the parent lacks. Example: child {g1, g2} and
            // parent {g1}. g2's row for this folder is deleted, and then each child is checked
            // against the reduced set.
            unnecessaryChildGroups.ExceptWith(parentGroups);
            if (unnecessaryChildGroups.Count > 0)
            {
              // The scan runs backwards and skips rows already deleted. It stops as soon as every
              // surplus group has been removed.
              for (var i = folderDs.UserGroup_Folder.Count - 1; i >= 0; i--)
              {
                var ugf = folderDs.UserGroup_Folder[i];
                if (ugf.RowState != DataRowState.Deleted && ugf.Folder_OID == folderOid && unnecessaryChildGroups.Contains(ugf.ColibriUserGroup_OID))
                {
                  var groupOid = ugf.ColibriUserGroup_OID;
                  log.Info($"Group {groupNames[groupOid]} in folder {folder.Name}) is not necessary! ==> Removed");
                  unnecessaryChildGroups.Remove(groupOid);
                  folderGroups.Remove(groupOid);
                  ugf.Delete();
                  if (unnecessaryChildGroups.Count == 0)
                  {
                    break;
                  }
                }
              }

              // fix also all children (recursively)
              if (childrenPerFolder.TryGetValue(folderOid, out var newChildren))
              {
                // Recursing into children only after a removal limits the walk to the branches
                // that changed.
                foreach (var childOid in newChildren)
                {
                  this.FixOneFolder(folderDs, groupsPerFolder, childrenPerFolder, childOid, groupNames, false);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>Simple button database benchmark click.</summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument data.</param>
    private void simpleButtonDBBenchmark_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      log.Debug("Start DBBenchmark");

      var benchmark = new DatabaseBenchmark();
      // Holding Ctrl at the click caps the benchmark at 20 seconds. Otherwise it uses its own
      // default.
      var isHoldingDown = (Control.ModifierKeys & Keys.Control) == Keys.Control;
      if (isHoldingDown)
      {
        benchmark.MaxRuntimeSecs = 20;
      }

      var ping = benchmark.PingDatabase();
      benchmark.Throughput();
      var selectPercentage = benchmark.SelectThroughputRating;
      // Ratings below 20 keep one decimal, so 7.25 becomes "7.3", while 45.6 becomes "46".
      var selectFormatter = selectPercentage < 20 ? "f1" : "f0";
      var insertPercentage = benchmark.InsertThroughputRating;
      var insertFormatter = insertPercentage < 20 ? "f1" : "f0";
      var updatePercentage = benchmark.UpdateThroughputRating;
      var updateFormatter = updatePercentage < 20 ? "f1" : "f0";
      var deletePercentage = benchmark.DeleteThroughputRating;
      var deleteFormatter = deletePercentage < 20 ? "f1" : "f0";
      // The bit rates are divided by 1024 and shown as kbps with one decimal. The same text goes
      // to the log and to the message box.
      var message = $"Ping: {ping} ms\nRead Throughput: {selectPercentage.ToString(selectFormatter)}% ({benchmark.SelectBitsPerSecond / 1024.0:f1} kbps)\nInsert Throughput: {insertPercentage.ToString(insertFormatter)}% ({benchmark.InsertBitsPerSecond / 1024.0:f1} kbps)\nUpdate Throughput: {updatePercentage.ToString(updateFormatter)}%\nDelete Throughput: {deletePercentage.ToString(deleteFormatter)}%\nNumber of loops: {benchmark.Loops}\nTotal working time: {benchmark.TotalTimeMillis}ms\n";

      log.Info(message);
      MessageBoxHelper.Instance.Information(message);

      log.Debug("End DBBenchmark");

      this.SetDefaultCursor();
    }

    /// <summary>The button merge folders_ click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void buttonMergeFolders_Click(object sender, EventArgs e)
    {
      // Repeatedly merges sibling folders of the same name and type into the one with the earlier
      // creation date. It then removes duplicate group links and, if anything was merged, stamps
      // the matching Status rows.
      if (MessageBoxHelper.Instance.YesNoQuestion("REALLY_MERGE_FOLDERS") == DialogResult.Yes)
      {
        this.SetWaitCursor();

        log.Debug("Start MergeFolders");

        System.Threading.Thread.Sleep(50);

        try
        {
          var connFrom = new SqlConnection(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
          connFrom.Open();

          // merge folders step-by-step till nothing changes anymore
          int countMergetFoldersTotal = 0;
          // A pass may find nothing new only after an earlier merge. Moving one folder's children
          // under the other can create new same-named siblings, so the loop runs until a pass
          // merges none.
          int countMergetFolders;
          do
          {
            // Pairs share a parent (null compared as Guid.Empty), a name and a folder type. The
            // condition f1 < f2 lists each pair once. The types 9, 10 and 14 are left out.
            var cmdSel = new SqlCommand(
              "SELECT f1.Name, f1.Parent_Folder_OID, f1.Folder_OID, f1.CreationDate, f2.Folder_OID, f2.CreationDate, f1.FolderType " +
              $"FROM Folder f1 JOIN Folder f2 ON ISNULL(f1.Parent_Folder_OID, '{Guid.Empty}') = ISNULL(f2.Parent_Folder_OID, '{Guid.Empty}') AND f1.Name = f2.Name AND f1.FolderType = f2.FolderType AND f1.Folder_OID < f2.Folder_OID " +
              "AND f1.FolderType <> 9 AND f1.FolderType <> 10 AND f1.FolderType <> 14 ",
              connFrom) { CommandTimeout = 10 * this.sqlTimeout };
            var readerSel = cmdSel.ExecuteReader();
            var foldersMerged = new HashSet<Guid>();
            countMergetFolders = 0;

            while (readerSel.Read())
            {
              // get folders
              var name = readerSel.GetString(0);
              var f1Oid = readerSel.GetGuid(2);
              var cf1 = readerSel.GetDateTime(3);
              var f2Oid = readerSel.GetGuid(4);
              var cf2 = readerSel.GetDateTime(5);
              var folderType = FolderType.GetFolderType(readerSel.GetInt32(6));
              // Each folder takes part in at most one merge per pass. With three same-named
              // folders A, B and C, only the first pair found is merged now, and the remaining
              // pair is found by the next pass.
              if (!foldersMerged.Contains(f1Oid) && !foldersMerged.Contains(f2Oid))
              {
                // The folder with the earlier CreationDate is kept as the first argument, and the
                // other one is removed into it.
                if (cf1.CompareTo(cf2) < 0)
                {
                  log.Info($"Merging Folder '{name}' ({folderType}) with f1={f1Oid} and f2={f2Oid}");
                  this.MergeFolders(f1Oid, f2Oid);
                }
                else
                {
                  log.Info($"Merging Folder '{name}' ({folderType}) with f1={f2Oid} and f2={f1Oid}");
                  this.MergeFolders(f2Oid, f1Oid);
                }

                foldersMerged.Add(f1Oid);
                foldersMerged.Add(f2Oid);
                countMergetFolders++;
                countMergetFoldersTotal++;
              }
            }

            readerSel.Close();

            // merge corresponding groups, too
            var connTo = new SqlConnection(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
            connTo.Open();
            // The deletes of duplicate group links run on a second connection inside one
            // transaction. The reader stays open on connFrom at the same time.
            var transaction = connTo.BeginTransaction();

            // Finds links with the same folder and group, which merging can produce. The condition
            // ugf1 < ugf2 lists each pair once, and the higher OID of each pair is deleted.
            cmdSel = new SqlCommand(
              "SELECT ugf1.ColibriUserGroup_Folder_OID, ugf2.ColibriUserGroup_Folder_OID FROM UserGroup_Folder ugf1 JOIN UserGroup_Folder ugf2 " +
              "ON ugf1.Folder_OID = ugf2.Folder_OID AND ugf1.ColibriUserGroup_OID = ugf2.ColibriUserGroup_OID AND ugf1.ColibriUserGroup_Folder_OID < ugf2.ColibriUserGroup_Folder_OID",
              connFrom) { CommandTimeout = 10 * this.sqlTimeout };
            readerSel = cmdSel.ExecuteReader();

            var groupsDeleted = new HashSet<Guid>();
            while (readerSel.Read())
            {
              var ugf1Oid = readerSel.GetGuid(0);
              var ugf2Oid = readerSel.GetGuid(1);
              // Each link joins at most one deleted pair per pass.
              if (!groupsDeleted.Contains(ugf1Oid) && !groupsDeleted.Contains(ugf2Oid))
              {
                groupsDeleted.Add(ugf1Oid);
                groupsDeleted.Add(ugf2Oid);

                var comDel = new SqlCommand("DELETE UserGroup_Folder WHERE ColibriUserGroup_Folder_OID = @ugfOid", connTo, transaction) { CommandTimeout = 10 * this.sqlTimeout };
                comDel.Parameters.AddWithValue("@ugfOid", ugf2Oid);
                var count = comDel.ExecuteNonQuery();
                if (count > 0)
                {
                  log.Info($"Deleted {count} entries from the table ColibriUserGroup_Folder_OID");
                }
              }
            }

            transaction.Commit();
            connTo.Close();
            readerSel.Close();
          }
          while (countMergetFolders > 0);

          // The Status rows whose key matches the LIKE pattern get the server time in CONVERT
          // style 120 text, but only when at least one folder was merged over all passes.
          if (countMergetFoldersTotal > 0)
          {
            // update StatusChanged
            var comDel = new SqlCommand("UPDATE Status SET StatusValue = CONVERT(varchar(20), GETDATE(), 120) WHERE StatusKey LIKE '224c4deb-85ba-4db8-a0b3-03f1fc8c93__'", connFrom) { CommandTimeout = 10 * this.sqlTimeout };
            comDel.ExecuteNonQuery();
          }

          connFrom.Close();

          MessageBoxHelper.Instance.Information("DONE");
        }
        catch (Exception ex)
        {
          // Any failure is shown as a fatal error. The cursor reset and the end log below still
          // run.
          MessageBoxHelper.Instance.FatalError(ex);
        }

        log.Debug("End MergeFolders");

        this.SetDefaultCursor();
      }
    }

    /// <summary>The merge folders.</summary>
    /// <param name="f1Oid">The f 1 oid.</param>
    /// <param name="f2Oid">The f 2 oid.</param>
    private void MergeFolders(Guid f1Oid, Guid f2Oid)
    {
      // Each entry gives a table, its key column and the column that refers to a folder. Every
      // such reference to f2 is moved to f1, and the Folder entry moves f2's child folders under
      // f1.
      string[][] parentFoldersToBeApplied = new string[][]
      {
        new string[] { "ColorantSet", "ColorantSet_OID", "Folder_OID" },
        new string[] { "Folder_CanData", "Folder_CanData_OID", "Folder_OID" },
        new string[] { "Folder_Sample", "Folder_Sample_OID", "Folder_OID" },
        new string[] { "ProductionData", "ProductionData_OID", "Folder_OID" },
        new string[] { "Result", "Result_OID", "Folder_OID" },
        new string[] { "UserGroup_Folder", "ColibriUserGroup_Folder_OID", "Folder_OID" },
        new string[] { "Folder", "Folder_OID", "Parent_Folder_OID" }
      };

      var connTo = new SqlConnection(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString);
      connTo.Open();
      // All moves and the final delete share one transaction, so the commit applies them together.
      var transaction = connTo.BeginTransaction();

      foreach (var parentFolder in parentFoldersToBeApplied)
      {
        // The table and column names come only from the fixed array above. Both OIDs are passed as
        // parameters.
        var com = new SqlCommand($"UPDATE {parentFolder[0]} SET {parentFolder[2]} = @f1Oid  WHERE {parentFolder[2]} = @f2Oid", connTo, transaction)
        {
          CommandTimeout = 10 * this.sqlTimeout,
        };
        com.Parameters.AddWithValue("@f1Oid", f1Oid);
        com.Parameters.AddWithValue("@f2Oid", f2Oid);
        var count = com.ExecuteNonQuery();

        if (count > 0)
        {
          log.Info($"Moved {count} entries from the table {parentFolder[0]} to the other folder!");
        }
      }

      // delete folder
      log.Info($"Deleting Folder {f2Oid}");
      // The folder is deleted only after all references to it have been moved. Deleting it first
      // would leave rows pointing at a folder that no longer exists.
      var comDel = new SqlCommand("DELETE Folder WHERE Folder_OID = @f2Oid", connTo, transaction)
      {
        CommandTimeout = 10 * this.sqlTimeout,
      };
      comDel.Parameters.AddWithValue("@f2Oid", f2Oid);
      comDel.ExecuteNonQuery();

      transaction.Commit();

      connTo.Close();
    }

    /// <summary>The simple button optimize_ click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void simpleButtonOptimize_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      ColibriDatabase.OptimizeDatabase(ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection);

      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.DatabaseOptimized);
    }

    /// <summary>The tab database administration_ selected page changed.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void tabDatabaseAdministration_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
    {
      // Indices 0, 1 and 2 are the backup, restore and delete pages, in the order AddRange adds
      // them in the designer. While one of those jobs runs, any page change snaps back to its
      // page.
      if (this.ctrlDatabaseBackup1.IsBackupWorking)
      {
        this.tabDatabaseAdministration.SelectedTabPageIndex = 0;
      }
      else if (this.ctrlDatabaseRestore1.IsRestoreWorking)
      {
        this.tabDatabaseAdministration.SelectedTabPageIndex = 1;
      }
      else if (this.deletIsWorking)
      {
        this.tabDatabaseAdministration.SelectedTabPageIndex = 2;
      }
    }

    /// <summary>The button usage analyzer_ click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void buttonUsageAnalyzer_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();
      // The analyzer is shown as a modal dialog, so the cursor is reset only after it closes.
      using (var form = new ColibriUsageAnalyzerForm())
      {
        form.ShowDialog();
      }

      this.SetDefaultCursor();
    }

    /// <summary>Converts the 20nm spectra to 10nm spectra.</summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument data.</param>
    private void simpleButtonFixSpectrums_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      // The conversion runs only on Yes. The completion message follows either answer.
      if (MessageBoxHelper.Instance.YesNoQuestion("REALLY_CONVERT_20_TO_10") == DialogResult.Yes)
      {
        this.Convert20To10();
      }

      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.COMPLETED);
    }

    private void simpleButtonFixSpectrumConditions_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      // Runs the same condition fix that Convert20To10 calls before and after converting.
      ColibriDatabase.FixSpectrumConditions();
      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.COMPLETED);
    }

    /// <summary>The ctrl database administration_ load.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void ctrlDatabaseAdministration_Load(object sender, EventArgs e)
    {
      // In the designer, no services are created, so the fields stay unset.
      if (this.DesignMode)
      {
        return;
      }

      this.colibriDatabaseHelper = ObjectFactory.Create<IColibriDatabaseHelper>();
      this.instrumentTypeService = ObjectFactory.Create<IInstrumentTypeService>();

      var configurationManager = ObjectFactory.Create<IConfigurationManager>();
      log = ObjectFactory.CreateLogger(typeof(ctrlDatabaseAdministration));
      // Must run before the delete or merge commands are built, because their timeouts multiply
      // this value.
      this.sqlTimeout = configurationManager.GetSettingAsInt("SqlTimeout", SqlHelper.DefaultTimeout);
    }

    /// <summary>The simple calc LAB_ click.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The e.</param>
    private void simpleCalcLAB_Click(object sender, EventArgs e)
    {
      // The work runs on a thread-pool thread, so the UI keeps pumping while the LAB values are
      // recalculated.
      Task.Run(() => this.RecalculateLabAsync(null, CancellationToken.None));
    }

    private async Task RecalculateLabAsync(IProgress<ProgressInformation> progress, CancellationToken ct = default)
    {
      // Cursor changes are sent to the UI thread through CorrectDispatcher. The progress argument
      // is null from the only caller here, so the report does nothing.
      CorrectDispatcher.Invoke(this.SetWaitCursor);
      progress?.Report(new ProgressInformation(LiteralsResx.IN_PROGRESS));

      log.Debug("Start ColorQuality Refresher");
      // The quality refresher is started first and runs while CalculateLABsInSample works
      // synchronously. It is awaited afterwards, so both finish before the message.
      var task = ObjectFactory.Create<IColorQualityLabRefresher>().RefreshLabValuesAsync(null, ct);

      log.Debug("Start CalculateLABsInSample");
      new CalculateLABsInSample().DoIt();
      log.Debug("End CalculateLABsInSample");

      await task.ConfigureAwait(false);
      log.Debug("End ColorQuality Refresher");

      CorrectDispatcher.Invoke(this.SetDefaultCursor);

      MessageBoxHelper.Instance.Information(LiteralsResx.CalculationDone);
    }

    /// <summary>Updates the color previews.</summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="e">Event argument data.</param>
    private void simpleButtonUpdateColorPreview_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      log.Debug("Start UpdateColorPreviewInResult");
      new UpdateColorPreviewInResult().DoIt();
      log.Debug("End UpdateColorPreviewInResult");

      log.Debug("Start UpdateColorPreviewInFolder");
      new UpdateColorPreviewInFolder().DoIt();
      log.Debug("Start UpdateColorPreviewInColorantSet");
      new UpdateColorPreviewInColorantSet().DoIt();
      log.Debug("End UpdateColorPreviewInFolder");

      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.ColorPreviewUpdated);
    }

    private void buttonDeleteOrphanObjects_Click(object sender, EventArgs e)
    {
      log.Info($"{nameof(this.buttonDeleteOrphanObjects_Click)} -> {nameof(IOrphanCollector.DeleteOrphanSamples)}");

      // The collector is created once and kept for later clicks.
      if (this.orphanCollector == null)
      {
        this.orphanCollector = ObjectFactory.Create<IOrphanCollector>();
      }

      this.SetWaitCursor();
      // Samples are deleted first, then properties, then unused shared blobs. Each step's count is
      // logged and shown in one message.
      var deletedSamples = this.orphanCollector.DeleteOrphanSamples();
      log.Info($"{nameof(this.buttonDeleteOrphanObjects_Click)} -> {nameof(IOrphanCollector.DeleteOrphanProperties)}");
      var deletedProperties = this.orphanCollector.DeleteOrphanProperties();
      log.Info($"{nameof(this.buttonDeleteOrphanObjects_Click)} -> {nameof(IOrphanCollector.DeleteUnusedSharedBlobs)}");
      var deletedBlobs = this.orphanCollector.DeleteUnusedSharedBlobs();

      log.Info($"{nameof(this.buttonDeleteOrphanObjects_Click)} -> deleted: samp:{deletedSamples} prop:{deletedProperties} blobs:{deletedBlobs}");
      MessageBoxHelper.Instance.Information("DELETED_N_SAMPLES_AND_N_PROPERTIES_AND_N_SHAREDBLOBS", new object[] { deletedSamples.ToString(CultureInfo.CurrentCulture), deletedProperties.ToString(CultureInfo.CurrentCulture), deletedBlobs.ToString(CultureInfo.CurrentCulture) });

      this.SetDefaultCursor();
    }

    private void buttonCheckConstraints_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      DataSet ds;
      int orphanCount;

      // The orphan spectrum count and the constraint check use the same DatabaseDO. The count is
      // logged as a warning when it is above zero.
      using (var ddo = new DatabaseDO())
      {
        orphanCount = ddo.CheckOrphanSpectra();
        if (orphanCount > 0)
        {
          log.Warn($"{nameof(ddo.CheckOrphanSpectra)} orphanCount: {orphanCount}!");
        }
        else
        {
          log.Debug($"{nameof(ddo.CheckOrphanSpectra)} orphanCount: {orphanCount}");
        }

        ds = ddo.CheckConstraints();
      }

      ShowConstraintsViolationsMessage(ds, orphanCount);

      this.SetDefaultCursor();
    }

    /// <summary>
    /// Builds one text line per row of the first table, with cell values separated by spaces and
    /// nulls written as "&lt;Null&gt;". The total reported is that row count plus the orphan
    /// spectra.
    /// </summary>
    public static void ShowConstraintsViolationsMessage(
      DataSet dataSet,
      int orphanSpectra = 0)
    {
      var messageBuilder = new System.Text.StringBuilder(200);
      var table = dataSet.Tables[0];
      foreach (DataRow dataRow in table.Rows)
      {
        foreach (DataColumn dataCol in table.Columns)
        {
          // The cell text is appended as it is.
          messageBuilder.Append(dataRow.IsNull(dataCol) ? "<Null>" : dataRow[dataCol].ToString());
          messageBuilder.AppendFormat(" ");
        }

        messageBuilder.Append('\n');
      }

      // Two violation rows and three orphan spectra give 5.
      var violationsCount = table.Rows.Count + orphanSpectra;

      // The count message is shown even when the total is 0. The log entry and the support hint
      // follow only for a positive total.
      MessageBoxHelper.Instance.Warning("FOUND_N_VIOLATIONS", violationsCount.ToString(CultureInfo.CurrentCulture));

      if (violationsCount > 0)
      {
        // The method is public and static, so it may run before any instance has loaded and set
        // the logger.
        if (log == null)
        {
          log = ObjectFactory.CreateLogger(typeof(ctrlDatabaseAdministration));
        }

        messageBuilder.Insert(0, $"ConstraintsViolations {violationsCount}\n");
        log.Warn(messageBuilder.ToString());
        MessageBoxHelper.Instance.Information("CONTACT_SUPPORT");
      }
    }

    private void buttonChangeDefaults_Click(object sender, EventArgs e)
    {
      // The editor opens without blocking, under the same MDI parent as the host form if this
      // control sits on one.
      var lightEditorForm = new LightEditorForm();
      var parentForm = this.FindForm();

      if (parentForm != null)
      {
        lightEditorForm.MdiParent = parentForm.MdiParent;
      }

      lightEditorForm.Show();
    }

    /// <summary>
    /// The cursor is set on the host form, so it covers the whole window. Without a host form
    /// nothing happens, and the same holds for SetDefaultCursor below.
    /// </summary>
    private void SetWaitCursor()
    {
      var parent = this.FindForm();
      if (parent != null)
      {
        parent.Cursor = Cursors.WaitCursor;
      }
    }

    private void SetDefaultCursor()
    {
      var parent = this.FindForm();
      if (parent != null)
      {
        parent.Cursor = Cursors.Default;
      }
    }

    private async void simpleButtonContrast_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();
      log.Debug("Start UpdateContrast");
      // Being async void, the handler returns to the message loop while the contrast is
      // calculated. The cursor and the message follow when the calculation finishes.
      await ObjectFactory.Create<ContrastCalculator>().CalculateContrastAsync(CancellationToken.None);

      this.SetDefaultCursor();
      MessageBoxHelper.Instance.Information(LiteralsResx.ContrastUpdated);
    }

    private void simpleButtonConvertSciSce_Click(object sender, EventArgs e)
    {
      this.SetWaitCursor();

      if (MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.ReallyConvertSciSce) == DialogResult.Yes)
      {
        log.Debug("Start Convert Sci Sce");
        var measConditions = new HashSet<Guid>();
        // The call fills measConditions with the conditions of samples that have d8 measurements.
        // A negative count marks failure.
        var count = SciSceConverter.ConvertSciSceSpectra(measConditions);
        log.Debug($"{measConditions.Count} samples with d8 measurements.");

        // The second question is asked only when the first step did not fail and found such
        // conditions.
        if (count >= 0
            && measConditions.Count > 0
            && MessageBoxHelper.Instance.YesNoQuestion(string.Format(LiteralsResx.ConvertSciSceReplaceD8, measConditions.Count)) == DialogResult.Yes)
        {
          log.Debug("Convert samples with d8 measurements.");
          var countd8 = SciSceConverter.ConvertSciSceSamplesWithD8(measConditions);
          log.Debug($"{countd8} spectra of samples with d8 measurements converted.");

          // The combined result decides what the final message shows.
          count = SciSceConverter.GetReturnValue(countd8, count);
        }

        log.Debug($"{count} spectra converted.");
        // A negative count shows the failure text. Otherwise the count is formatted into the
        // success text.
        MessageBoxHelper.Instance.Information(count < 0
          ? LiteralsResx.ConvertSciSceFailed
          : string.Format(LiteralsResx.ConvertSciSceSuccessful, count));
        log.Debug("Sci Sce conversion finished.");
      }
      this.SetDefaultCursor();
    }

    private void simpleButtonFixJobPassedFailed_Click(object sender, EventArgs e)
    {
      try
      {
        this.SetWaitCursor();

        // Returning on No still runs the finally block, so the cursor is restored.
        if (MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.ReallyFixJobPassedFailed) != DialogResult.Yes)
        {
          return;
        }

        log.Debug("Starting QC job passed-failed re-calculation.");

        // Recalculates every job OID returned by GetAllJobOids. The log records the number of
        // entries in the result.
        var list = ClassicQcJobPassedFailedReCalculatorService
          .ReCalculate(ClassicQcJobPassedFailedReCalculatorService.GetAllJobOids(), null, CancellationToken.None);

        MessageBoxHelper.Instance.Information(LiteralsResx.COMPLETED);
        log.DebugFormat("QC job passed-failed re-calculation finished: '{0}'", list.Count);
      }
      catch (Exception exception)
      {
        log.Error("Passed failed button did not work.", exception);
      }
      finally
      {
        this.SetDefaultCursor();
      }
    }

    /// <summary>
    /// Exceptions are caught inside this async void handler, so a failure shows the failure text
    /// instead of escaping to the message loop.
    /// </summary>
    private async void simpleButtonSetPrintType_Click(object sender, EventArgs e)
    {
      try
      {
        this.SetWaitCursor();

        if (MessageBoxHelper.Instance.YesNoQuestion(LiteralsResx.ReallySetPrintType) != DialogResult.Yes)
        {
          return;
        }

        log.Debug("Starting SetPrintType.");
        var changes = await ObjectFactory.Create<PrintTypeService>().SetPrintTypeForUndefinedAsync(CancellationToken.None);

        // A result of -1 or lower is treated as failure. Any other value is the number of changes,
        // shown in the completion message.
        if (changes > -1)
        {
          MessageBoxHelper.Instance.Information(string.Format(LiteralsResx.SetPrintTypeCompleted, changes));
          log.Debug("SetPrintType finished");
        }
        else
        {
          MessageBoxHelper.Instance.Information(LiteralsResx.SetPrintTypeFailed);
          log.Error("SetPrintType did not work.");
        }
      }
      catch (Exception exception)
      {
        MessageBoxHelper.Instance.Information(LiteralsResx.SetPrintTypeFailed);
        log.Error("SetPrintType did not work.", exception);
      }
      finally
      {
        this.SetDefaultCursor();
      }
    }

    #endregion
  }
}
