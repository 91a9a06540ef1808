/*
 * Runs a database schema upgrade as a form with three steps in order: backup, then create or
 * update, then, for legacy schemas, restore. The constructor writes the warning text from the old
 * and current versions, enables only the backup group and sets up one change-log for the session.
 * Each embedded control raises OnStart and OnEndSuccess, and the handlers here enable the next
 * group. Entries go to the change-log with a prefix naming the Windows user, the SQL user, the
 * machine and an IP address. The last success handler sets WasLastUpgradeSuccessful and closes the
 * form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Biz.ChangeLog;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Localization.Abstractions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Properties;
using DevExpress.XtraEditors;

namespace Selratia.Database {
	public class UpgradeDatabase : RootForm2
	{
		readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
		static readonly IVersionHelper VersionHelper = ServiceLocator.ObjectFactory?.Create<IVersionHelper>();
		static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
		readonly SystemChangeLogImpl systemChangeLog;

		string commonLogMessage;
		public bool WasLastUpgradeSuccessful { get; private set; }
		readonly DboSchemaVersionInfo oldDbVersionInfo;
		readonly IReadonlyColibriDbConnection dbConnection;
		private ctrlDatabaseBackup ctrlDatabaseBackup;
		private ctrlDatabaseRestore ctrlDatabaseRestore;
		private ctrlDatabaseCreatorStarter ctrlDatabaseCreatorStarter;
		private DevExpress.XtraEditors.GroupControl groupBoxBackup;
		private DevExpress.XtraEditors.GroupControl groupBoxCreate;
		private DevExpress.XtraEditors.GroupControl groupBoxRestore;
		private Label warningLabel;
		private PictureBox pictureBox;

		/// <summary>
		/// Passes nulls for all three arguments, so it relies on the early return below when no
		/// object factory exists.
		/// </summary>
		UpgradeDatabase() : this(null, null, null) { }

		public UpgradeDatabase(DboSchemaVersionInfo dboSchemaOldDbVersionInfo, AllConcernUpgradeInfo concern,
			IReadonlyColibriDbConnection connection)
		{
			InitializeComponent();

			colibriClaimsPrincipalProvider ??= ServiceLocator.ObjectFactory?.Create<IColibriClaimsPrincipalProvider>();

			// Without an object factory only the controls are built, and the version info,
			// connection and change-log stay unset.
			if (ServiceLocator.ObjectFactory is null) { return; }

			oldDbVersionInfo = dboSchemaOldDbVersionInfo;
			dbConnection = connection;

			string updateInfo = Upgrade.GetUpdateInfo(VersionHelper, oldDbVersionInfo, concern);
			string colibriVersion = Upgrade.GetColibriVersionString(VersionHelper);

			warningLabel.Text = string.Format(LiteralsResx.DB_UPGRADE_WARNING_MESSAGE, updateInfo, colibriVersion);
			pictureBox.Image =SystemIcons.Warning.ToBitmap();

			ctrlDatabaseBackup.Init(oldDbVersionInfo);
			ctrlDatabaseRestore.Init(true, oldDbVersionInfo, dbConnection);

			// The restore group is shown only for schemas that need the legacy update. Otherwise
			// the flow ends after the create step.
			bool needsLegacySchemaUpdate = oldDbVersionInfo.NeedsLegacySchemaUpdate;
			ctrlDatabaseRestore.Visible = needsLegacySchemaUpdate;
			groupBoxRestore.Visible = needsLegacySchemaUpdate;

			// enable/disable controls
			groupBoxBackup.Enabled = true;
			groupBoxBackup.ForeColor = System.Drawing.Color.Green;

			groupBoxCreate.Enabled = false;
			groupBoxCreate.ForeColor = System.Drawing.Color.Red;

			groupBoxRestore.Enabled = false;
			groupBoxRestore.ForeColor = System.Drawing.Color.Red;

			// One change-log with a single new sequential id gathers every step entry of this
			// session. Each entry is saved at once.
			systemChangeLog = new SystemChangeLogImpl(SequentialGuidCreator.NewGuid(), EntityType.DbSchemaUpgrade, new ChangeLogDs());
			InitializeCommonLogMessage();

			// These override the designer's FixedSingle border and hidden taskbar entry.
			FormBorderStyle = FormBorderStyle.Sizable;
			ShowInTaskbar = true;
			TopMost = true;
		}
		void InitializeCommonLogMessage()
		{
			commonLogMessage = "Upgrade Database " + Environment.UserName + " (" +
			                   dbConnection?.SqlUserId + ") on " + Environment.MachineName;

			// Appends the last resolved address. For example, with two addresses the second is
			// shown in the parentheses.
			IPHostEntry ipHostEntry = Dns.GetHostEntry(Dns.GetHostName());

			if (ipHostEntry.AddressList.Length <= 0) { return; }

			commonLogMessage = commonLogMessage + "(" + ipHostEntry.AddressList[^1] + ")";
		}
		/// <summary>
		/// Failures are written to the logger and not rethrown, so an unreachable database log does
		/// not stop the upgrade.
		/// </summary>
		void LogUpgradeInChangeLog(string stepSpecificMessage)
		{
			try
			{
				systemChangeLog.AddChangeLog(EventType.DbSchemaUpgrade, commonLogMessage + " " + stepSpecificMessage);
				systemChangeLog.Save();
			}
			catch (Exception exc)
			{
				Log?.Error($"Can't log to current database. Date: {DateTime.UtcNow}, User: {colibriClaimsPrincipalProvider?.ClaimsPrincipal?.UserId() ?? ""}, Event: {EventType.DbSchemaUpgrade}", exc);
			}
		}
		#region Ctrl Event Handling
		private void ctrlDatabaseCreatorStarter1_OnStart(object sender, EventArgs e)
		{
			WasLastUpgradeSuccessful = false;
			// Clears the success flag on every attempt and starts the creator in Update mode
			// against the old version and connection.
			ctrlDatabaseCreatorStarter.Init(true, false, true, null, null, null, oldDbVersionInfo, dbConnection, DatabaseCreatorStarterMode.Update);
		}

		private void ctrlDatabaseCreatorStarter1_OnEndSuccess(object sender, EventArgs e)
		{
			// A non-legacy schema skips restore and reuses the restore success handler, which
			// logs, marks success and closes.
			if (!oldDbVersionInfo.IsLegacy)
			{
				ctrlDatabaseRestore_OnEndSuccess(sender, e);
				return;
			}

			groupBoxCreate.Enabled = false;

			// enable restore controls
			groupBoxRestore.Enabled = true;
			groupBoxRestore.ForeColor = System.Drawing.Color.Red;
			// The restore step reuses the file produced by the backup step.
			ctrlDatabaseRestore.BackupFileName = ctrlDatabaseBackup.BackupFileName;
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			TopMost = true;
			Focus();
		}

		#endregion

		#region DatabaseBackup Event Handling
		private void ctrlDatabaseBackup_OnStart(object sender, EventArgs e)
		{
			LogUpgradeInChangeLog($"Database Backup started - Schema Version: {oldDbVersionInfo?.SchemaVersion} | Procedures Version: {oldDbVersionInfo?.ProceduresVersion}.");
		}
		private void ctrlDatabaseBackup_OnEndSuccess(object sender, EventArgs e)
		{
			groupBoxBackup.Enabled = false;
			groupBoxCreate.Enabled = true;
			groupBoxCreate.ForeColor = System.Drawing.Color.Red;
		}
		#endregion

		#region DatabaseRestore Event Handling

		/// <summary>
		/// This is the final step for both paths, including the non-legacy shortcut from the
		/// creator handler.
		/// </summary>
		private void ctrlDatabaseRestore_OnEndSuccess(object sender, EventArgs e)
		{
			LogUpgradeInChangeLog($"Database Restore done - New Schema Version: {DatabaseVersionConstants.CurrentAppVersionInfo}");
			WasLastUpgradeSuccessful = true;
			groupBoxRestore.ForeColor = System.Drawing.Color.Green;
			Close();
		}
		#endregion

		#region Windows Form Designer generated code

		void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(UpgradeDatabase));
			this.groupBoxBackup = new DevExpress.XtraEditors.GroupControl();
			this.ctrlDatabaseBackup = new ctrlDatabaseBackup();
			this.warningLabel = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.groupBoxCreate = new DevExpress.XtraEditors.GroupControl();
			this.ctrlDatabaseCreatorStarter = new ctrlDatabaseCreatorStarter();
			this.groupBoxRestore = new DevExpress.XtraEditors.GroupControl();
			this.ctrlDatabaseRestore = new ctrlDatabaseRestore();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxBackup)).BeginInit();
			this.groupBoxBackup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCreate)).BeginInit();
			this.groupBoxCreate.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxRestore)).BeginInit();
			this.groupBoxRestore.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxBackup
			// 
			resources.ApplyResources(this.groupBoxBackup, "groupBoxBackup");
			this.groupBoxBackup.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxBackup.Appearance.Options.UseBackColor = true;
			this.groupBoxBackup.Controls.Add(this.ctrlDatabaseBackup);
			this.groupBoxBackup.Name = "groupBoxBackup";
			// 
			// ctrlDatabaseBackup
			// 
			resources.ApplyResources(this.ctrlDatabaseBackup, "ctrlDatabaseBackup");
			this.ctrlDatabaseBackup.BackupFileName = null;
			this.ctrlDatabaseBackup.Name = "ctrlDatabaseBackup";
			this.ctrlDatabaseBackup.OnStart += ctrlDatabaseBackup_OnStart;
			this.ctrlDatabaseBackup.OnEndSuccess += ctrlDatabaseBackup_OnEndSuccess;
			// 
			// warningLabel
			// 
			resources.ApplyResources(this.warningLabel, "warningLabel");
			this.warningLabel.Name = "warningLabel";
			// 
			// pictureBox
			// 
			this.pictureBox.ErrorImage = global::Selratia.Properties.Resources.warning_16;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.InitialImage = global::Selratia.Properties.Resources.warning_16;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// groupBoxCreate
			// 
			resources.ApplyResources(this.groupBoxCreate, "groupBoxCreate");
			this.groupBoxCreate.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxCreate.Appearance.Options.UseBackColor = true;
			this.groupBoxCreate.Controls.Add(this.ctrlDatabaseCreatorStarter);
			this.groupBoxCreate.Name = "groupBoxCreate";
			// 
			// ctrlDatabaseCreatorStarter
			// 
			resources.ApplyResources(this.ctrlDatabaseCreatorStarter, "ctrlDatabaseCreatorStarter");
			this.ctrlDatabaseCreatorStarter.Name = "ctrlDatabaseCreatorStarter";
			this.ctrlDatabaseCreatorStarter.OnStart += ctrlDatabaseCreatorStarter1_OnStart;
			this.ctrlDatabaseCreatorStarter.OnEndSuccess += ctrlDatabaseCreatorStarter1_OnEndSuccess;
			// 
			// groupBoxRestore
			// 
			resources.ApplyResources(this.groupBoxRestore, "groupBoxRestore");
			this.groupBoxRestore.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxRestore.Appearance.Options.UseBackColor = true;
			this.groupBoxRestore.Controls.Add(this.ctrlDatabaseRestore);
			this.groupBoxRestore.Name = "groupBoxRestore";
			// 
			// ctrlDatabaseRestore
			// 
			resources.ApplyResources(this.ctrlDatabaseRestore, "ctrlDatabaseRestore");
			this.ctrlDatabaseRestore.BackupFileName = null;
			this.ctrlDatabaseRestore.ClearDatabase = true;
			this.ctrlDatabaseRestore.Name = "ctrlDatabaseRestore";
			this.ctrlDatabaseRestore.OnEndSuccess += ctrlDatabaseRestore_OnEndSuccess;
			// 
			// $this
			// 
			Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this, "$this");
			Controls.Add(pictureBox);
			Controls.Add(warningLabel);
			Controls.Add(groupBoxRestore);
			Controls.Add(groupBoxCreate);
			Controls.Add(groupBoxBackup);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "UpgradeDatabase";
			ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.groupBoxBackup)).EndInit();
			this.groupBoxBackup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBoxCreate)).EndInit();
			this.groupBoxCreate.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupBoxRestore)).EndInit();
			this.groupBoxRestore.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
