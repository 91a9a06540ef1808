/*
 * Lookup editor that fetches SQL Server names on a BackgroundWorker while showing a wait cursor.
 * When the fetch completes, it binds the SqlServer table, preselects the first entry and restores
 * the arrow cursor. A name the user types in is added to that same table and selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Selratia.Database
{
	/// <summary>
	/// Lookup editor listing the available SQL Server instances.
	/// </summary>
	public class SqlServerList : LookUpEdit
	{
		readonly BackgroundWorker myWorker;
		RepositoryItemLookUpEdit fProperties;
		private SqlServerListDS serverList;

		/// <summary>
		/// Default constructor
		/// </summary>
		public SqlServerList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			myWorker = new BackgroundWorker();
			myWorker.WorkerReportsProgress = false;
			myWorker.WorkerSupportsCancellation = false;
			myWorker.DoWork += myWorker_DoWork;
			myWorker.RunWorkerCompleted += myWorker_RunWorkerCompleted;
			
			Cursor = Cursors.WaitCursor;
			
			if (!myWorker.IsBusy)
			{
				myWorker.RunWorkerAsync();
			}
		}

		private void myWorker_DoWork(object sender,
			DoWorkEventArgs e)
		{
			// Runs on the worker thread and only stores the result. The control itself is updated
			// later, in RunWorkerCompleted.
			serverList = WindowsColibriDatabase.GetSeverNameList();
		}

		private void myWorker_RunWorkerCompleted(object sender,
			RunWorkerCompletedEventArgs e)
		{
            LookUpEdit lookUpEdit = this;
            lookUpEdit.Properties.DataSource = serverList.SqlServer;
			lookUpEdit.Properties.ValueMember = "Name";
			lookUpEdit.Properties.DisplayMember = "Name";
			lookUpEdit.Properties.PopulateColumns();
            if (serverList.SqlServer.Count > 0)
            {
                // A null name shows as an empty string, and an empty list leaves EditValue unset.
                lookUpEdit.EditValue = serverList.SqlServer[0].IsNameNull() ? "" : serverList.SqlServer[0].Name;
            }
			lookUpEdit.Enabled = true;
			lookUpEdit.Cursor = Cursors.Arrow;
			
		}

		/// <summary>
		/// InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			((System.ComponentModel.ISupportInitialize) (fProperties)).BeginInit();
			SuspendLayout();
			// 
			// fProperties
			// 
			fProperties.Buttons.AddRange(new[] {new EditorButton(ButtonPredefines.Combo)});
			fProperties.Name = "fProperties";
			ProcessNewValue += SqlServerList_ProcessNewValue;
			((System.ComponentModel.ISupportInitialize) (fProperties)).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Method that handles the new value event
		/// </summary>
		private void SqlServerList_ProcessNewValue(object sender,
			ProcessNewValueEventArgs e)
		{
			// The trimmed text becomes a new row of the bound table, and setting Handled makes the
			// editor accept it as the value.
			serverList.SqlServer.AddSqlServerRow(((object) e.DisplayValue).ToString().Trim());
			EditValue = ((object) e.DisplayValue).ToString().Trim();
			e.Handled = true;
		}
	}
}
