/*
 * Edits a database connection string for one of four providers chosen by radio buttons, and keeps
 * the result in the connectionString, provider and isValid fields that the public properties
 * expose. On Load the caller's provider checks its radio button, and the caller's string is split
 * into the server, database, user and password fields plus a misc field for other changed keys;
 * inInit keeps the change events from rebuilding during this. After that, every radio or text
 * change calls BuildConnectionString, which fills a provider-specific builder from the fields,
 * appends the misc text and parses the result once more to check its syntax and update the status
 * display. The check button opens a real connection, and the help button shows a single help form
 * that is reused while it is still alive.
 */
#region using

using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Windows.Forms;
using Selratia.Ui.Message.Windows;
using Selratia.Controls.UI;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Factory;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Data.SqlClient;
using FbConnectionStringBuilder = FirebirdSql.Data.FirebirdClient.FbConnectionStringBuilder;

#endregion

namespace Selratia.Dialogs
{
    /// <summary>
    /// Diese Dialog dient zur Erstellung von Connection Strings für Datenbankzugriffe
    /// </summary>
    public partial class ConnectionStringBuilderForm : RootForm2
    {

        /// <summary>
        /// Maps a provider namespace to a query that CheckConnection runs before opening the
        /// connection; only Firebird and SQL Server have entries, so OLE DB and ODBC are tested by
        /// Open alone.
        /// </summary>
        private readonly static MDictionary<string, string> CheckQueries = new MDictionary<string, string>("")
        {
            [DbProvider.Firebird.Namespace] = "select * from rdb$database;",
            [DbProvider.MicrosoftSqlServer.Namespace] = "select 1;",
        };

        /// <summary>
        /// Holds the caller's input until Load has parsed it, and after that the last string built
        /// from the fields.
        /// </summary>
        private string connectionString;
        /// <summary>
        /// Read by Load to check the matching radio button; BuildConnectionString then overwrites
        /// it with the provider of the checked button.
        /// </summary>
        private DbProvider provider;
        private bool isValid;
        private bool isConnectionPossible;
        /// <summary>
        /// Both images are scaled to the traffic-light panel on the first ShowStatus call and
        /// cached, so a later panel resize does not rescale them.
        /// </summary>
        private Image redLight;
        private Image greenLight;

        public ConnectionStringBuilderForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Der Connection String, der ermittelt werden soll.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ConnectionString
        {
            get
            {
                return this.connectionString;
            }
            // The value only reaches the input fields through the Load handler; after closing, the
            // getter returns the last built string, even when that string failed to parse.
            set
            {
                this.connectionString = value;
            }
        }

        /// <summary>
        /// Der DbProvider, der für die Datenbasis zum Connection String verwendet wird.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DbProvider Provider
        {
            get
            {
                return this.provider;
            }
            // Only Load reads this value to preselect a provider; afterwards it follows the
            // checked radio button.
            set
            {
                this.provider = value;
            }
        }

        /// <summary>
        /// Gibt an, ob die Benutzereingaben gültig sind. Erst nach Beendigung des Dialogs ist der Wert gültig. 
        /// </summary>
        public bool IsValid
        {
            // Set by each rebuild according to whether the combined string parsed, and also set
            // true by a successful connection check.
            get
            {
                return this.isValid;
            }
        }

        public bool IsConnectionPossible
        {
            // Stays false until the check button succeeds, and goes back to false after a failed
            // check; editing the fields does not reset it.
            get
            {
                return this.isConnectionPossible;
            }
        }

        #region events

        /// <summary>
        /// Shared by all four provider radio buttons.
        /// </summary>
        private void checkEdit_CheckedChanged(object sender, EventArgs e)
        {
            this.BuildConnectionString();
        }

        private void textEdit_EditValueChanged(object sender, EventArgs e)
        {
            this.BuildConnectionString();
        }
        #endregion

        /// <summary>
        /// Load assigns several editors, and each assignment raises a change event; this flag makes
        /// BuildConnectionString return early until Load ends.
        /// </summary>
        private bool inInit;

        private void ConnectionStringBuilderForm_Load(object sender, EventArgs e)
        {
            this.inInit = true;
            // The fields are cleared before parsing, so keys missing from the given string leave
            // their fields empty.
            this.textEditServer.EditValue = "";
            this.textEditDatabase.EditValue = "";
            this.textEditUserId.EditValue = "";
            this.textEditPassword.EditValue = "";
            this.textEditMisc.EditValue = "";
            if (this.provider != null)
            {
                // At most one button matches; for any other provider none is checked, and the
                // rebuild then marks the input as not valid.
                this.checkEditSQLServer.Checked = this.provider == DbProvider.MicrosoftSqlServer;
                this.checkEditOLEDB.Checked = this.provider == DbProvider.OleDb;
                this.checkEditODBC.Checked = this.provider == DbProvider.Odbc;
                this.checkEditFirebird.Checked = this.provider == DbProvider.Firebird;

                if (!string.IsNullOrEmpty(this.connectionString))
                {
                    // Both builders come from the same factory: conStr parses the caller's string,
                    // and conStr2 stays empty so it can supply each key's untouched value for
                    // comparison.
                    var dbFactory = DbProviderFactories.GetFactory(this.provider.Namespace);
                    var conStr = dbFactory.CreateConnectionStringBuilder();
                    var conStr2 = dbFactory.CreateConnectionStringBuilder();
                    try
                    {
                        conStr.ConnectionString = this.connectionString;

                        // Keys are compared in lower case, and these four go to their own fields
                        // instead of the misc field.
                        var dict = new System.Collections.Generic.Dictionary<string, BaseEdit>();
                        dict.Add("data source", this.textEditServer);
                        dict.Add("initial catalog", this.textEditDatabase);
                        dict.Add("user id", this.textEditUserId);
                        dict.Add("password", this.textEditPassword);

                        var sb = new StringBuilder();
                        // Example: "Data Source=srv;Initial Catalog=db;Connect Timeout=60" puts
                        // "srv" and "db" into their fields and adds "connect timeout=60;" to misc,
                        // but only if 60 differs from conStr2's value for that key.
                        foreach (var key in conStr.Keys)
                        { 
                            var keyStr = key.ToString().ToLowerInvariant();
                            BaseEdit edit;
                            if (dict.TryGetValue(keyStr, out edit))
                            {
                                edit.EditValue = conStr[keyStr];
                            }
                            else if (!conStr[keyStr].Equals(conStr2[keyStr]))
                            {
                                sb.Append(keyStr).Append('=').Append(conStr[keyStr]).Append(';');
                            }
                        }
                        // Drops the trailing separator, so "a=1;b=2;" becomes "a=1;b=2".
                        if (sb.Length > 0)
                        {
                            sb.Length--;
                        }
                        this.textEditMisc.EditValue = sb.ToString();
                    }
                    catch
                    {
                        // Any parse or key-lookup failure puts the whole original string into misc
                        // and leaves the four fields empty.
                        this.textEditMisc.EditValue = this.connectionString;
                    }
                }
            }

            this.inInit = false;
            // A single rebuild once the flag is cleared produces the normalized string and the
            // status display.
            this.BuildConnectionString();
        }

        private void BuildConnectionString()
        {
            if (this.inInit)
            {
                return;
            }
            // If no provider radio button is checked, builder stays null and the input counts as
            // not valid. The Load handler only checks a button when a provider was set.
            DbConnectionStringBuilder builder = null;
            // Only the first checked button in this order takes effect.
            if (this.checkEditSQLServer.Checked)
            {
                var builder2 = new SqlConnectionStringBuilder();
                builder = builder2;
                this.textEditServer.Enabled = true;
                this.textEditDatabase.Enabled = true;
                this.textEditUserId.Enabled = true;
                this.textEditPassword.Enabled = true;
                // EditValue.ToString() expects every text field to hold a non-null value. The Load
                // handler sets them to "" first.
                builder2.DataSource = this.textEditServer.EditValue.ToString();
                builder2.InitialCatalog = this.textEditDatabase.EditValue.ToString();
                builder2.UserID = this.textEditUserId.EditValue.ToString();
                builder2.Password = this.textEditPassword.EditValue.ToString();
                // Setting both explicitly writes the two keys into the result.
                builder2.TrustServerCertificate = false;
                builder2.Encrypt = false;

                this.provider = DbProvider.MicrosoftSqlServer;
            }
            else if (this.checkEditOLEDB.Checked)
            {
                var builder2 = new OleDbConnectionStringBuilder();
                builder = builder2;
                this.textEditServer.Enabled = true;
                this.textEditDatabase.Enabled = true;
                // OLE DB uses only the server field and the database field, which becomes File
                // Name; the user and password fields are disabled and ignored.
                this.textEditUserId.Enabled = false;
                this.textEditPassword.Enabled = false;
                builder2.DataSource = this.textEditServer.EditValue.ToString();
                builder2.FileName = this.textEditDatabase.EditValue.ToString();

                this.provider = DbProvider.OleDb;
            }
            else if (this.checkEditODBC.Checked)
            {
                var builder2 = new OdbcConnectionStringBuilder();
                builder = builder2;
                this.textEditServer.Enabled = true;
                this.textEditDatabase.Enabled = true;
                // For ODBC the server field becomes Dsn and the database field becomes Driver.
                this.textEditUserId.Enabled = false;
                this.textEditPassword.Enabled = false;
                builder2.Dsn = this.textEditServer.EditValue.ToString();
                builder2.Driver = this.textEditDatabase.EditValue.ToString();

                this.provider = DbProvider.Odbc;
            }
            else if (this.checkEditFirebird.Checked)
            {
                var builder2 = new FbConnectionStringBuilder();
                builder = builder2;
                this.textEditServer.Enabled = true;
                this.textEditDatabase.Enabled = true;
                this.textEditUserId.Enabled = true;
                this.textEditPassword.Enabled = true;
                builder2.DataSource = this.textEditServer.EditValue.ToString();
                builder2.Database = this.textEditDatabase.EditValue.ToString();
                builder2.UserID = this.textEditUserId.EditValue.ToString();
                builder2.Password = this.textEditPassword.EditValue.ToString();
                // Firebird strings always get Dialect 3.
                builder2.Dialect = 3;

                this.provider = DbProvider.Firebird;
            }

            if (builder == null)
            {
                this.isValid = false;
                return;
            }
            this.connectionString = builder.ConnectionString;
            // Misc text is appended after a ';' separator unless it is blank.
            var misc = this.textEditMisc.EditValue.ToString();

            if (!string.IsNullOrWhiteSpace(misc))
            {
                this.connectionString = this.connectionString + ";" + misc;
            }

            // Validierung der ConnectionString-Syntax mit Bordmitteln
            try
            {
                // Parsing the combined string validates it, and reading it back gives the
                // builder's normalized form; on failure the unnormalized text stays in
                // connectionString, and the parser's message goes to the error label.
                builder.ConnectionString = this.connectionString;
                this.connectionString = builder.ConnectionString;
                this.ShowStatus(true, null);
                this.isValid = true;
            }
            catch (Exception ex)
            {
                this.ShowStatus(false, ex.Message);
                this.isValid = false;
            }
            // The label shows the string even when it failed to parse.
            this.labelConnectionString.Text = this.connectionString;
        }

        /// <summary>
        /// On success this sets both isValid and isConnectionPossible and returns the server
        /// version as the message; on failure it returns the exception text and leaves isValid
        /// unchanged.
        /// </summary>
        private bool CheckConnection(out string message)
        {
            if (this.provider == null)
            {
                message = "No provider given";
                return false;
            }
            try
            {
                var dbFactory = this.provider.GetFactory();
                var dbCon = dbFactory.CreateConnection();
                dbCon.ConnectionString = this.connectionString;
                // When an entry exists, the query runs through a data adapter, which opens and
                // closes the connection itself; the explicit Open below is still needed to read
                // ServerVersion.
                var sql = CheckQueries.Get(this.provider.Namespace);
                if (!string.IsNullOrEmpty(sql))
                {
                    var dbCmd = dbFactory.CreateCommand();
                    dbCmd.CommandText = sql;
                    dbCmd.Connection = dbCon;
                    var adapter = dbFactory.CreateDataAdapter();
                    adapter.SelectCommand = dbCmd;
                    var tab = new DataTable();
                    adapter.Fill(tab);
                }
                dbCon.Open();
                message = dbCon.ServerVersion;
                dbCon.Close();
                dbCon.Dispose();
                this.isValid = true;
                this.isConnectionPossible = true;
                return true;
            }
            catch (Exception ex)
            {
                this.isConnectionPossible = false;
                message = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Image 0 of the collection is the red light and image 1 the green light.
        /// </summary>
        private void ShowStatus(bool isOk, string text)
        {
            if (this.redLight == null)
            {
                this.redLight = ResizeImage(this.imageCollection.Images[0], this.panelTrafficLight.Width, this.panelTrafficLight.Height);
                this.greenLight = ResizeImage(this.imageCollection.Images[1], this.panelTrafficLight.Width, this.panelTrafficLight.Height);
            }
            this.panelTrafficLight.ContentImage = isOk ? this.greenLight : this.redLight;
            // A null text clears the error label.
            this.labelErrorText.Text = text ?? "";
        }

        /// <summary>
        /// Stretches the whole source to the target size without keeping its aspect ratio; for
        /// example, a 32x32 image drawn into 24x48 is squeezed and stretched.
        /// </summary>
        private static Image ResizeImage(Image image, int width, int height)
        {
            var result = new Bitmap(width, height);
            var g = Graphics.FromImage(result);
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.DrawImage(image, 0, 0, width, height);
            g.Dispose();
            return result;
        }

        /// <summary>
        /// Rebuilds first so that the check uses the current fields; the check's status then
        /// replaces the syntax status, and a message box reports the outcome.
        /// </summary>
        private void simpleButtonCheck_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            this.BuildConnectionString();
            string msg;
            var ok = this.CheckConnection(out msg);
            this.ShowStatus(ok, msg);
            if (ok)
            {
                MessageBoxHelper.Instance.Information(Literals.Instance["OK"]);
            }
            else
            {
                MessageBoxHelper.Instance.Warning(msg);
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// A static weak reference, shared by all instances of this form, lets the help form be
        /// garbage collected; the getter returns null when no form was created or it has been
        /// collected.
        /// </summary>
        private static WeakReference miscHelpForm;
        private static DatabaseMiscHelpForm GetDatabaseMiscHelpForm()
        {
            if ((miscHelpForm != null) && miscHelpForm.IsAlive)
            {
                return miscHelpForm.Target as DatabaseMiscHelpForm;
            }

            return null;
        }


        /// <summary>
        /// An existing help form is reused only if its provider matches and it is not disposed;
        /// otherwise a new form replaces the reference, and this code does not close the earlier
        /// form.
        /// </summary>
        private void simpleButtonHelp_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            var form = GetDatabaseMiscHelpForm();
            if ((form != null) && (form.ProviderName == this.provider?.Namespace) && !form.IsDisposed)
            {
                form.Visible = true;
                form.Activate();
            }
            else
            {
                form = new DatabaseMiscHelpForm();
                miscHelpForm = new WeakReference(form);
                form.ProviderName = this.provider?.Namespace;
                // The connection string is passed only when the form is created, so a reused form
                // keeps the string it was opened with.
                form.ConnectionString = this.connectionString;
                form.Show();
            }

            this.Cursor = Cursors.Default;
        }

    }
}
