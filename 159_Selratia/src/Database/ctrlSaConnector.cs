/*
 * Collects a server name and an optional SQL login, and opens a connection with them to that
 * server's master database. Connect builds the connection string from the three text boxes on each
 * call and hands back an open connection, or null after logging and warning. On first load the
 * server box is filled from the application's current read-only connection, when a factory is
 * available and the box is still empty.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Microsoft.Data.SqlClient;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;

namespace Selratia.Database
{
    /// <summary>
    /// Server name and administrator login (sa by default) of the database administration's delete
    /// tab. Connect opens a connection to the server's master database with them; the server starts
    /// as the one of the current connection.
    /// </summary>
    public class ctrlSaConnector : XtraUserControl
    {
        /// <summary>
        /// Used at Error level when Connect fails and at Debug level when no current connection can
        /// supply the server.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ctrlSaConnector));

        private LabelControl labelServer;
        private LabelControl labelUserId;
        private LabelControl labelPassword;
        private TextEdit textEditServer;
        private TextEdit textEditUserId;
        private TextEdit textEditPassword;

        public ctrlSaConnector()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The administrator login entered; empty means Windows authentication.
        /// </summary>
        public string SaUserId => this.textEditUserId.Text.Trim();

        public string SaPassword => this.textEditPassword.Text;

        /// <summary>
        /// Opens a connection to the master database of the entered server (without encryption, as
        /// the database list of the same tab is read). A failure is logged and shown, and gives null.
        /// </summary>
        public SqlConnection Connect()
        {
            // The server text is trimmed here. Encrypt is false, and TrustServerCertificate is
            // also false.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = this.textEditServer.Text.Trim(),
                InitialCatalog = "master",
                Encrypt = false,
                TrustServerCertificate = false
            };
            // Tested after trimming, so a login of only blanks also selects Windows
            // authentication, and any password typed is then ignored.
            if (this.SaUserId.Length == 0)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = this.SaUserId;
                builder.Password = this.SaPassword;
            }

            // Only an opened connection is returned; the caller owns it and must dispose it.
            var connection = new SqlConnection(builder.ConnectionString);
            try
            {
                connection.Open();
                return connection;
            }
            catch (Exception ex)
            {
                log.Error("Connecting to server '" + builder.DataSource + "' failed.", ex);
                // Disposed before returning null so a connection that failed to open is not left
                // behind; callers must check for null.
                connection.Dispose();
                MessageBoxHelper.Instance.Warning(LiteralsResx.CANT_CONNECT_TO_DATABSE);
                return null;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped in the designer, when no object factory is set up, or when a server was
            // already entered, so a value set before loading is never overwritten.
            if (this.DesignMode || ServiceLocator.ObjectFactory == null || this.textEditServer.Text.Length > 0)
            {
                return;
            }

            // The server of the current connection, when there is one.
            try
            {
                // Any failure here, including a missing connection or an unparsable connection
                // string, only leaves the server box empty.
                var connectionString = ServiceLocator.ObjectFactory.Create<IUserDbConnection>().ReadonlyColibriDbConnection.ConnectionString;
                this.textEditServer.Text = new SqlConnectionStringBuilder(connectionString).DataSource;
            }
            catch (Exception ex)
            {
                log.Debug("No current connection to take the server from.", ex);
            }
        }

        /// <summary>
        /// The login box starts as "sa", and the password box masks its input with '*'.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelServer = new LabelControl();
            this.labelUserId = new LabelControl();
            this.labelPassword = new LabelControl();
            this.textEditServer = new TextEdit();
            this.textEditUserId = new TextEdit();
            this.textEditPassword = new TextEdit();
            this.SuspendLayout();
            // 
            // labelServer
            // 
            this.labelServer.Location = new System.Drawing.Point(3, 6);
            this.labelServer.Name = "labelServer";
            this.labelServer.Text = LiteralsResx.Server;
            // 
            // textEditServer
            // 
            this.textEditServer.Location = new System.Drawing.Point(110, 3);
            this.textEditServer.Name = "textEditServer";
            this.textEditServer.Size = new System.Drawing.Size(200, 20);
            // 
            // labelUserId
            // 
            this.labelUserId.Location = new System.Drawing.Point(3, 32);
            this.labelUserId.Name = "labelUserId";
            this.labelUserId.Text = LiteralsResx.USERID;
            // 
            // textEditUserId
            // 
            this.textEditUserId.Location = new System.Drawing.Point(110, 29);
            this.textEditUserId.Name = "textEditUserId";
            this.textEditUserId.Size = new System.Drawing.Size(200, 20);
            this.textEditUserId.Text = "sa";
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(3, 58);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Text = LiteralsResx.Password;
            // 
            // textEditPassword
            // 
            this.textEditPassword.Location = new System.Drawing.Point(110, 55);
            this.textEditPassword.Name = "textEditPassword";
            this.textEditPassword.Properties.PasswordChar = '*';
            this.textEditPassword.Size = new System.Drawing.Size(200, 20);
            // 
            // ctrlSaConnector
            // 
            this.Controls.Add(this.labelServer);
            this.Controls.Add(this.textEditServer);
            this.Controls.Add(this.labelUserId);
            this.Controls.Add(this.textEditUserId);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.textEditPassword);
            this.Name = "ctrlSaConnector";
            this.Size = new System.Drawing.Size(315, 80);
            this.ResumeLayout(false);
        }
    }
}
