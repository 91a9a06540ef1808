/*
 * A dialog form that hosts the database backup control and reports whether the backup succeeded.
 * The control's success and failure events set BackupSuccessful and close the form, so the
 * property should be read after the form has closed. Closing the form any other way leaves it
 * false.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO.Compression;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraWaitForm;
using DevExpress.XtraEditors;

using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Controls.UI;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Infrastructure;
using Selratia.Spectrometer.Legacy.Biz;
using Selratia.Ui;

namespace Selratia.Database
{
    public class BackupDatabase : RootForm2
    {
        private bool backupSuccessful;
        private IContainer components;
        private ctrlDatabaseBackup ctrlDatabaseBackup;

        /// <summary>
        /// When no schema version is given, a version info built with -1 for both values is used.
        /// </summary>
        public BackupDatabase()
            : this(new DboSchemaVersionInfo(-1, -1))
        {
        }

        public BackupDatabase(DboSchemaVersionInfo dboSchemaVersionInfo)
        {
            InitializeComponent();

            // Init must come after InitializeComponent, because that is where the control is
            // created.
            this.ctrlDatabaseBackup.Init(dboSchemaVersionInfo);
        }

        public bool BackupSuccessful
        {
            get
            {
                return this.backupSuccessful;
            }
        }

        private void ctrlDatabaseBackup_OnEndFailed(object sender, EventArgs e)
        {
            this.backupSuccessful = false;
            this.Close();
        }

        private void ctrlDatabaseBackup_OnEndSuccess(object sender, EventArgs e)
        {
            this.backupSuccessful = true;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BackupDatabase));
            this.ctrlDatabaseBackup = new ctrlDatabaseBackup();
            base.SuspendLayout();
            this.ctrlDatabaseBackup.BackupFileName = null;
            resources.ApplyResources(this.ctrlDatabaseBackup, "ctrlDatabaseBackup");
            this.ctrlDatabaseBackup.Name = "ctrlDatabaseBackup";
            this.ctrlDatabaseBackup.OnEndSuccess += ctrlDatabaseBackup_OnEndSuccess;
            this.ctrlDatabaseBackup.OnEndFailed += ctrlDatabaseBackup_OnEndFailed;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.ctrlDatabaseBackup);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "BackupDatabase";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.ResumeLayout(false);
        }
    }
}
