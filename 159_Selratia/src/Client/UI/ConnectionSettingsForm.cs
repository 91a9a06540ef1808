/*
 * Edits the proxy credentials held in the connection settings. On load it reads the stored
 * settings through the repository from ObjectFactory, applies them as the default web proxy
 * through the service, and fills the username and password boxes. On OK it reloads the settings,
 * copies in the typed credentials, saves them and applies the proxy again. An empty username
 * switches the proxy to system credentials.
 */
using System;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selratia.Controls.UI;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Abstractions.ConnectionSettings;
using Selratia.Images;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Client.UI;

public class ConnectionSettingsForm : RootForm2
{
	private IContainer components;

	private SimpleButton simpleButtonOK;

	private SimpleButton simpleButtonCancel;

	private GroupControl groupControlProxyServer;

	private TextEdit textEditUsername;

	private LabelControl labelControlPassword;

	private LabelControl labelControlUsername;

	private TextEdit textEditPassword;
	
	public ConnectionSettingsForm()
	{
		InitializeComponent();
		Icon = ImageLoader.Instance.GetColibriMainWindowIcon();
		IconOptions.ShowIcon = false;
	}
	
	private void simpleButtonOK_Click(object sender, EventArgs e)
	{
		// The settings are loaded again here rather than kept from the Load handler, so every
		// field other than the three edited below comes from the store as it is at click time.
		var settingsRepo = ObjectFactory.Create<IConnectionSettingsRepository>();
		var service = ObjectFactory.Create<IConnectionSettingsService>();
		var settings = settingsRepo.LoadSettings();
		service.SetDefaultWebProxy(settings);
		settings.UserName = textEditUsername.Text;
		settings.Password = textEditPassword.Text;
		// An empty username turns system credentials on, but the typed password is still stored.
		settings.UseSystemCredentials = String.IsNullOrEmpty(textEditUsername.Text);
		settingsRepo.SaveSettings(settings);
        // Applying a second time, after saving, makes the proxy use the edited credentials rather
        // than the ones applied just after loading.
        service.SetDefaultWebProxy(settings);
		// Setting DialogResult on a form shown with ShowDialog ends the dialog, so no Close call
		// is needed here.
		DialogResult = DialogResult.OK;
	}

	private void simpleButtonCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}
	
	private void ConnectionSettingsForm_Load(object sender, EventArgs e)
	{
		IConnectionSettingsRepository iss = ObjectFactory.Create<IConnectionSettingsRepository>();
		IConnectionSettingsService service = ObjectFactory.Create<IConnectionSettingsService>();
		var settings = iss.LoadSettings();
		// The stored proxy settings are applied as soon as the dialog opens, even if the user then
		// cancels.
		service.SetDefaultWebProxy(settings);
		textEditUsername.Text = settings.UserName;
		textEditPassword.Text = settings.Password;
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selratia.Client.UI.ConnectionSettingsForm));
		this.simpleButtonOK = new DevExpress.XtraEditors.SimpleButton();
		this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
		this.groupControlProxyServer = new DevExpress.XtraEditors.GroupControl();
		this.labelControlUsername = new DevExpress.XtraEditors.LabelControl();
		this.labelControlPassword = new DevExpress.XtraEditors.LabelControl();
		this.textEditUsername = new DevExpress.XtraEditors.TextEdit();
		this.textEditPassword = new DevExpress.XtraEditors.TextEdit();
		((System.ComponentModel.ISupportInitialize)(this.groupControlProxyServer)).BeginInit();
		this.groupControlProxyServer.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.textEditUsername.Properties)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).BeginInit();
		this.SuspendLayout();
		// 
		// simpleButtonOK
		// 
		resources.ApplyResources(this.simpleButtonOK, "simpleButtonOK");
		this.simpleButtonOK.Name = "simpleButtonOK";
		this.simpleButtonOK.Click += new System.EventHandler(this.simpleButtonOK_Click);
		// 
		// simpleButtonCancel
		// 
		resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
		this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.simpleButtonCancel.Name = "simpleButtonCancel";
		this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
		// 
		// groupControlProxyServer
		// 
		resources.ApplyResources(this.groupControlProxyServer, "groupControlProxyServer");
		this.groupControlProxyServer.Controls.Add(this.textEditPassword);
		this.groupControlProxyServer.Controls.Add(this.textEditUsername);
		this.groupControlProxyServer.Controls.Add(this.labelControlPassword);
		this.groupControlProxyServer.Controls.Add(this.labelControlUsername);
		this.groupControlProxyServer.Name = "groupControlProxyServer";
		// 
		// labelControlUsername
		// 
		resources.ApplyResources(this.labelControlUsername, "labelControlUsername");
		this.labelControlUsername.Name = "labelControlUsername";
		// 
		// labelControlPassword
		// 
		resources.ApplyResources(this.labelControlPassword, "labelControlPassword");
		this.labelControlPassword.Name = "labelControlPassword";
		// 
		// textEditUsername
		// 
		resources.ApplyResources(this.textEditUsername, "textEditUsername");
		this.textEditUsername.Name = "textEditUsername";
		// 
		// textEditPassword
		// 
		resources.ApplyResources(this.textEditPassword, "textEditPassword");
		this.textEditPassword.Name = "textEditPassword";
		this.textEditPassword.Properties.PasswordChar = '*';
		// 
		// ConnectionSettingsForm
		// 
		this.AcceptButton = this.simpleButtonOK;
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.simpleButtonCancel;
		this.Controls.Add(this.groupControlProxyServer);
		this.Controls.Add(this.simpleButtonOK);
		this.Controls.Add(this.simpleButtonCancel);
		this.Name = "ConnectionSettingsForm";
		this.Load += new System.EventHandler(this.ConnectionSettingsForm_Load);
		((System.ComponentModel.ISupportInitialize)(this.groupControlProxyServer)).EndInit();
		this.groupControlProxyServer.ResumeLayout(false);
		this.groupControlProxyServer.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.textEditUsername.Properties)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.textEditPassword.Properties)).EndInit();
		this.ResumeLayout(false);
	}
}
