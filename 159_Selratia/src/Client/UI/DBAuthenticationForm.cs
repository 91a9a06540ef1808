/*
 * Asks for a SQL login and password for a database. The caller sets the server, catalog,
 * encryption and certificate flags through write-only properties before showing the form. OK
 * checks the credentials with the connection service. If they pass, it stores them as the
 * privileged SQL credentials in the user state and closes with DialogResult.OK. If they fail, it
 * shows a logon-failed warning and leaves the form open for another try.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Client.UI;

public class DBAuthenticationForm : RootForm2
{
	/// <summary>
	/// These connection fields are filled only through the write-only properties below; any that
	/// the caller never sets reach the check as null or false.
	/// </summary>
	private string server;

	private string catalog;

	private bool encrypt;

	private bool trustServerCertificate;

	private readonly IDatabaseConnectionService databaseConnectionService;

	private IContainer components;

	private SimpleButton simpleButtonCancel;

	private SimpleButton simpleButtonOK;

	private LabelControl labelControlLoginName;

	private TextEdit textEditLoginName;

	private TextEdit textEditPassword;

	private LabelControl labelControlPassword;

	private LabelControl labelControlInfo;

	private LabelControl labelControlDatabase;


	public DBAuthenticationForm()
	{
		InitializeComponent();
		databaseConnectionService = ObjectFactory?.Create<IDatabaseConnectionService>();
	}

	private void simpleButtonOK_Click(object sender, EventArgs e)
	{
		// The check always uses the current text of both boxes together with the values the caller
		// set beforehand.
		if (databaseConnectionService.CheckOrdinaryConnection(server, catalog, textEditLoginName.Text, textEditPassword.Text, encrypt, trustServerCertificate))
		{
			// The privileged credentials are written to the user state only after the check
			// succeeds, so a failed attempt leaves the stored values unchanged.
			IUserState userState = ObjectFactory.Create<IUserState>();
			userState.SqlUserIdPrivileged = textEditLoginName.Text;
			userState.SqlPasswordPrivileged = textEditPassword.Text;
			DialogResult = DialogResult.OK;
			Close();
		}
		else
		{
			MessageBoxHelper.Instance.Warning(Literals.Instance.GetLiteral("LOGON_FAILED"));
		}
	}

	private void simpleButtonCancel_Click(object sender, EventArgs e)
	{
		// The Cancel button's DialogResult is Cancel, so the form closes with Cancel and the user
		// state is left as it was.
		Close();
	}

	/// <summary>
	/// Sets only the label the user sees; the connection check uses Catalog, which must be set
	/// separately.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string Database
	{
		set
		{
			labelControlDatabase.Text = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string Server
	{
		set
		{
			server = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string Catalog
	{
		set
		{
			catalog = value;
		}
	}

	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool Encrypt
	{
		set
		{
			encrypt = value;
		}
	}


	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public bool TrustServerCertificate
	{
		set
		{
			trustServerCertificate = value;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Client.UI.DBAuthenticationForm));
		this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
		this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
		this.labelControlLoginName = new DevExpress.XtraEditors.LabelControl();
		this.textEditLoginName = new DevExpress.XtraEditors.TextEdit();
		this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
		this.labelControlPassword = new DevExpress.XtraEditors.LabelControl();
		this.labelControlInfo = new DevExpress.XtraEditors.LabelControl();
		this.labelControlDatabase = new DevExpress.XtraEditors.LabelControl();
		((System.ComponentModel.ISupportInitialize)(this.textEditLoginName.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
		this.SuspendLayout();
		// 
		// simpleButtonCancel
		// 
		resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
		this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.simpleButtonCancel.Name = "simpleButtonCancel";
		this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
		// 
		// simpleButtonOK
		// 
		resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
		this.simpleButtonOK.Name = "simpleButtonOK";
		this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
		// 
		// labelControlLoginName
		// 
		resources.ApplyResources(this.labelControlLoginName, "labelControlLoginName");
		this.labelControlLoginName.Name = "labelControlLoginName";
		// 
		// textEditLoginName
		// 
		resources.ApplyResources(this.textEditLoginName, "textEditLoginName");
		this.textEditLoginName.Name = "textEditLoginName";
		// 
		// textEditPassword
		// 
		resources.ApplyResources(this.textEditPassword, "textEditPassword");
		this.textEditPassword.Name = "textEditPassword";
		this.textEditPassword.Properties.UseSystemPasswordChar = true;
		// 
		// labelControlPassword
		// 
		resources.ApplyResources(this.labelControlPassword, "labelControlPassword");
		this.labelControlPassword.Name = "labelControlPassword";
		// 
		// labelControlInfo
		// 
		resources.ApplyResources(this.labelControlInfo, "labelControlInfo");
		this.labelControlInfo.Name = "labelControlInfo";
		// 
		// labelControlDatabase
		// 
		resources.ApplyResources(this.labelControlDatabase, "labelControlDatabase");
		this.labelControlDatabase.Name = "labelControlDatabase";
		this.labelControlDatabase.Tag = "";
		// 
		// DBAuthenticationForm
		// 
		this.AcceptButton = this.simpleButtonOK;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.simpleButtonCancel;
		this.ControlBox = false;
		this.Controls.Add(this.labelControlDatabase);
		this.Controls.Add(this.labelControlInfo);
		this.Controls.Add(this.labelControlPassword);
		this.Controls.Add(this.textEditPassword);
		this.Controls.Add(this.textEditLoginName);
		this.Controls.Add(this.labelControlLoginName);
		this.Controls.Add(this.simpleButtonOK);
		this.Controls.Add(this.simpleButtonCancel);
		this.Name = "DBAuthenticationForm";
		((System.ComponentModel.ISupportInitialize)(this.textEditLoginName.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}
