/*
 * Code-built modal dialog for a new SQL Server connection. On OK it checks that server and
 * database were entered and builds a connection string, using Windows authentication or the typed
 * login. For a SQL login it also hands the credentials to the config reader. It then creates a
 * connection through the service locator and offers it to the application. Any failure leaves the
 * dialog open with a red message; success closes it with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Client.UI
{
    /// <summary>
    /// Adds a database connection for the login window: server, database and either Windows
    /// authentication or a SQL Server login (kept for the server through the config reader). Closes
    /// with OK once the application took the connection; the login window then reloads its list.
    /// </summary>
    public class NewDbConnectionForm : Form
    {
        /// <summary>
        /// May be null; the login is then simply not stored.
        /// </summary>
        private readonly IConfigReader configReader;

        private readonly TextBox textBoxServer = new TextBox();
        private readonly TextBox textBoxDatabase = new TextBox();
        private readonly CheckBox checkBoxTrusted = new CheckBox();
        private readonly TextBox textBoxUser = new TextBox();
        private readonly TextBox textBoxPassword = new TextBox();
        private readonly Label labelError = new Label();

        public NewDbConnectionForm(IConfigReader configReader)
        {
            this.configReader = configReader;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Text = "New database connection";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(380, 230);

            AddRow("Server", textBoxServer, 12);
            AddRow("Database", textBoxDatabase, 42);
            checkBoxTrusted.Text = "Windows authentication";
            checkBoxTrusted.Location = new Point(120, 72);
            checkBoxTrusted.AutoSize = true;
            checkBoxTrusted.CheckedChanged += (s, e) => textBoxUser.Enabled = textBoxPassword.Enabled = !checkBoxTrusted.Checked;
            Controls.Add(checkBoxTrusted);
            AddRow("User", textBoxUser, 102);
            AddRow("Password", textBoxPassword, 132);
            textBoxPassword.UseSystemPasswordChar = true;

            labelError.Location = new Point(12, 162);
            labelError.Size = new Size(356, 20);
            labelError.ForeColor = Color.Red;
            Controls.Add(labelError);

            var buttonOk = new Button { Text = "OK", Location = new Point(212, 192), Size = new Size(75, 25) };
            buttonOk.Click += ButtonOk_Click;
            var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(293, 192), Size = new Size(75, 25) };
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Places a caption at x 12, 3 pixels lower than its text box so the texts line up, and the
        /// box at x 120.
        /// </summary>
        private void AddRow(string caption, TextBox textBox, int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), Size = new Size(100, 20) });
            textBox.Location = new Point(120, top);
            textBox.Size = new Size(248, 20);
            Controls.Add(textBox);
        }

        private void ButtonOk_Click(object sender, EventArgs e)
        {
            // Server and database are trimmed, but user and password are used exactly as typed.
            var server = textBoxServer.Text.Trim();
            var database = textBoxDatabase.Text.Trim();
            if (server.Length == 0 || database.Length == 0)
            {
                labelError.Text = "Server and database are required.";
                return;
            }

            // The builder produces a correctly quoted connection string even when names contain
            // semicolons or quotes.
            var builder = new SqlConnectionStringBuilder { DataSource = server, InitialCatalog = database };
            if (checkBoxTrusted.Checked)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = textBoxUser.Text;
                builder.Password = textBoxPassword.Text;
                // The login is stored before the connection is offered, so it stays stored even
                // when TryAddDbConnection returns false.
                configReader?.AddDatabaseUserPw(server, textBoxUser.Text, textBoxPassword.Text);
            }

            var connection = ServiceLocator.ObjectFactory.Create<IColibriDbConnectionFactory>()
                .CreateFromConnectionString(builder.ConnectionString);
            // A refusal only shows the message; the user can correct the fields and press OK
            // again.
            if (!ServiceLocator.ObjectFactory.Create<IApplication>().TryAddDbConnection(connection))
            {
                labelError.Text = "The connection could not be added.";
                return;
            }

            // DialogResult is set before Close so the caller sees OK and reloads its list.
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
