/*
 * Dialog that picks an ODBC data source name and credentials. The constructor fills the combo box
 * with DSN names from the machine-wide and per-user registry lists. OK builds a connection string
 * and test-opens it. On failure it shows the error and clears both DatabaseName and
 * ConnectionString.
 */
using System;
using System.Data.Odbc;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Selratia.Domain.Abstractions.Factory;

namespace Selratia.DataImport
{
	public class OdbcConnectionForm : Selratia.Controls.UI.RootForm2
	{
		#region variables
		private string databaseName;
		private string connectionString;
		private DevExpress.XtraEditors.LabelControl labelDatabase;
		private DevExpress.XtraEditors.LabelControl labelUserId;
		private DevExpress.XtraEditors.LabelControl labelPassword;
		private DevExpress.XtraEditors.TextEdit textBoxPassword;
		private DevExpress.XtraEditors.TextEdit textBoxUserId;
		private DevExpress.XtraEditors.ComboBoxEdit comboBoxDatabase;
		private DevExpress.XtraEditors.SimpleButton buttonCancel;
		private DevExpress.XtraEditors.SimpleButton buttonOK;
		private System.ComponentModel.Container components = null;
		#endregion
		#region properties
		public string DatabaseName
		{
			get
			{
				return databaseName;
			}
		}

		public string ConnectionString
		{
			get
			{
				return connectionString;
			}
		}

		#endregion
		public OdbcConnectionForm()
		{
			InitializeComponent();

			string[] dbStrings;
			RegistryKey key;
			// Value names under this key are the DSN names; both lists are appended, so a name
			// present in both appears twice.
			key = Registry.LocalMachine.OpenSubKey(
				"SOFTWARE\\ODBC\\ODBC.INI\\ODBC Data Sources");

			if (key != null)
			{
				dbStrings = key.GetValueNames();
                comboBoxDatabase.Properties.Items.AddRange(dbStrings);
			}

			key = Registry.CurrentUser.OpenSubKey(
				"SOFTWARE\\ODBC\\ODBC.INI\\ODBC Data Sources");
			if (key != null)
			{
				dbStrings = key.GetValueNames();
                comboBoxDatabase.Properties.Items.AddRange(dbStrings);
			}
		}

		/// <summary>
		/// The OK button's DialogResult closes the dialog with OK even if the test fails, so
		/// callers must check for empty strings.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			databaseName = comboBoxDatabase.Text;
			// The builder quotes values that contain separators such as ';'.
			var builder = new OdbcConnectionStringBuilder();
			builder.Dsn = databaseName;
			builder["UID"] = textBoxUserId.Text;
			builder["PWD"] = textBoxPassword.Text;
			connectionString = builder.ConnectionString;
			try
			{
				// Opened and closed only to prove the settings work.
				OdbcConnection conn = new OdbcConnection(connectionString);
				conn.Open();
				conn.Close();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				databaseName = "";
				connectionString = "";
			}
		}

		#region dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            buttonCancel = new DevExpress.XtraEditors.SimpleButton();
            buttonOK = new DevExpress.XtraEditors.SimpleButton();
            labelDatabase = new DevExpress.XtraEditors.LabelControl();
            labelUserId = new DevExpress.XtraEditors.LabelControl();
            labelPassword = new DevExpress.XtraEditors.LabelControl();
            textBoxPassword = new DevExpress.XtraEditors.TextEdit();
            textBoxUserId = new DevExpress.XtraEditors.TextEdit();
            comboBoxDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new System.Drawing.Point(200, 112);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(88, 24);
            buttonCancel.TabIndex = 101;
            buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new System.Drawing.Point(104, 112);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new System.Drawing.Size(88, 24);
            buttonOK.TabIndex = 100;
            buttonOK.Text = "OK";
            buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelDatabase
            // 
            labelDatabase.Location = new System.Drawing.Point(8, 16);
            labelDatabase.Name = "labelDatabase";
            labelDatabase.Size = new System.Drawing.Size(88, 21);
            labelDatabase.TabIndex = 1;
            labelDatabase.Text = "Database :";
            // 
            // labelUserId
            // 
            labelUserId.Location = new System.Drawing.Point(8, 48);
            labelUserId.Name = "labelUserId";
            labelUserId.Size = new System.Drawing.Size(88, 20);
            labelUserId.TabIndex = 3;
            labelUserId.Text = "User :";
            // 
            // labelPassword
            // 
            labelPassword.Location = new System.Drawing.Point(8, 80);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new System.Drawing.Size(88, 20);
            labelPassword.TabIndex = 5;
            labelPassword.Text = "Password :";
            // 
            // textBoxPassword
            // 
            textBoxPassword.Location = new System.Drawing.Point(104, 80);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.Properties.PasswordChar = '*';
            textBoxPassword.Size = new System.Drawing.Size(184, 20);
            textBoxPassword.TabIndex = 6;
            textBoxPassword.Text = "";
            // 
            // textBoxUserId
            // 
            textBoxUserId.Location = new System.Drawing.Point(104, 48);
            textBoxUserId.Name = "textBoxUserId";
            textBoxUserId.Size = new System.Drawing.Size(184, 20);
            textBoxUserId.TabIndex = 4;
            textBoxUserId.Text = "";
            // 
            // comboBoxDatabase
            // 
            comboBoxDatabase.Location = new System.Drawing.Point(104, 16);
            comboBoxDatabase.Name = "comboBoxDatabase";
            comboBoxDatabase.Size = new System.Drawing.Size(184, 21);
            comboBoxDatabase.TabIndex = 2;
            // 
            // OdbcConnectionForm
            // 
            AcceptButton = buttonOK;
            AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            CancelButton = buttonCancel;
            CausesValidation = false;
            ClientSize = new System.Drawing.Size(304, 150);
            ControlBox = false;
            Controls.Add(comboBoxDatabase);
            Controls.Add(textBoxUserId);
            Controls.Add(textBoxPassword);
            Controls.Add(labelPassword);
            Controls.Add(labelUserId);
            Controls.Add(labelDatabase);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OdbcConnectionForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ODBC Database Selector";
            TopMost = true;
            ResumeLayout(false);
        }
        #endregion
    }
}
