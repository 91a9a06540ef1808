/*
 * Checks single WinForms parts and helpers on their own: log level names, the disclaimer form's
 * layout, licensing questions with dialogs turned off, the N:M role-permission grid's save, the
 * connection settings OK click, and how sample labels follow and leave an artwork. Small private
 * classes supply what the parts need: KeptConnectionSettings loads fixed proxy settings and counts
 * saves, NoWebProxyChange approves any settings and changes nothing, and PointOnArtwork is a
 * measurement point that is also its own artwork sample. The one static switch touched,
 * OmitDialog, is reset in a finally block.
 */
using Microsoft.Extensions.Logging.Abstractions;
using Selratia.Biz.Diagnostics.Windows;
using Selratia.Emeas.Ui.Forms;
using Selratia.Framework.Abstractions.Logging;
using Selratia.Licensing.Ui.MessageBox.MessageBoxEx;
using Xunit;
using LicensingMessageBoxHelper = Selratia.Licensing.Ui.MessageBox.MessageBoxHelper;
using System.Data;
using System.Linq;
using Selratia.Controls.UI;
using System.Reflection;
using System.Windows.Forms;
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Framework.Abstractions.ConnectionSettings;

namespace Enterprise.Tests
{
    public class UiPartsTests
    {
        [Fact]
        public void LogLevelIsSetByLog4NetNameAndAnUnknownNameTurnsLoggingOff()
        {
            var loggerHelper = new LoggerHelper();
            // An upper-case log4net level name maps to the matching level; a name it does not know
            // switches logging off rather than keeping the previous level.
            loggerHelper.SetLogLevel("DEBUG");
            Assert.Equal(ColibriLogLevel.Debug, loggerHelper.GetLogLevel());
            loggerHelper.SetLogLevel("Verbose please");
            Assert.Equal(ColibriLogLevel.Off, loggerHelper.GetLogLevel());
            loggerHelper.SetLogLevel("ALL");
        }

        [Fact]
        public void DisclaimerFormLaysOutFromItsResourcesAndIsNotAcceptedUntilAccepted()
        {
            using var form = new DisclaimerForm(NullLogger<DisclaimerForm>.Instance);
            // 584 by 464 is the client size the form gets from its resources; a changed layout
            // fails here.
            Assert.Equal(new System.Drawing.Size(584, 464), form.ClientSize);
            // A new form starts out not accepted.
            Assert.False(form.IsAccepted());
        }

        [Fact]
        public void LicensingQuestionsAnswerWithoutADialogWhenDialogsAreOmitted()
        {
            // OmitDialog is static, so it is reset in finally; while set, the yes/no question
            // answers Ok and the cancel/rename question answers Cancel without showing anything.
            LicensingMessageBoxHelper.OmitDialog = true;
            try
            {
                Assert.Equal(MessageBoxExResult.ButtonEnum.Ok, LicensingMessageBoxHelper.Instance.YesAllYesNoQuestion("Q").Button);
                Assert.Equal(MessageBoxExResult.ButtonEnum.Cancel, LicensingMessageBoxHelper.Instance.CancelAllCancelRenameQuestion("Q", "name").Button);
            }
            finally
            {
                LicensingMessageBoxHelper.OmitDialog = false;
            }
        }

        [Fact]
        public void TheRolePermissionGridKeepsALinkAddedToItsTableWhenSaving()
        {
            var ds = new DataSet();
            // Three tables as the grid reads them: permissions (N), roles (M) and the link table
            // holding one pair of keys per row.
            ds.Tables.Add("Permission").Columns.AddRange(new[] { new DataColumn("Permission_OID"), new DataColumn("Description") });
            ds.Tables.Add("Role").Columns.AddRange(new[] { new DataColumn("Role_OID"), new DataColumn("Name") });
            ds.Tables.Add("Role_Permission").Columns.AddRange(new[] { new DataColumn("Permission_OID"), new DataColumn("Role_OID") });
            ds.Tables["Permission"].Rows.Add("p1", "Print");
            ds.Tables["Role"].Rows.Add("r2", "B role");
            // As ctrlRoleAdministration sets it up.
            using var grid = new GenericNMGrid
            {
                NDataMember = "Permission", NDisplayMember = "Description", NKeyMember = "Permission_OID", NSort = "Description Asc",
                MDataMember = "Role", MDisplayMember = "Name", MKeyMember = "Role_OID", MSort = "Name Asc",
                NMDataMember = "Role_Permission", NMNKeyMember = "Permission_OID", NMMKeyMember = "Role_OID", NMValueMember = "",
            };
            // All three data sources are the same DataSet; the grid finds each table by its member
            // name.
            grid.NDataSource = ds;
            grid.MDataSource = ds;
            grid.NMDataSource = ds;

            // The link is added straight to the table after binding, and the grid's write-back
            // must not delete it.
            ds.Tables["Role_Permission"].Rows.Add("p1", "r2");
            grid.UpdateDataSource();

            // Exactly one link row must remain in a state other than Deleted; a row marked Deleted
            // still sits in the collection, hence the filter.
            Assert.Single(ds.Tables["Role_Permission"].Rows.Cast<DataRow>(), r => r.RowState != DataRowState.Deleted);
        }

        /// <summary>
        /// OK with the port box emptied keeps the connection settings dialog open and saves nothing,
        /// instead of letting the parse error escape the click.
        /// </summary>
        [Fact]
        public void ConnectionSettingsOkWithAnEmptyPortSavesNothingAndKeepsTheDialogOpen()
        {
            var persistence = new KeptConnectionSettings();
            // Persistence loads manual proxy settings on port 8080; the port box is then found by
            // name anywhere in the control tree and emptied.
            using var form = new ConnectionSettingsForm(NullLogger<ConnectionSettingsForm>.Instance, persistence, new NoWebProxyChange());
            ((TextBox)form.Controls.Find("portTextBox", true).Single()).Text = "";

            // The private OK handler is called by reflection with a null sender; an exception
            // thrown inside would reach the test wrapped in TargetInvocationException and fail it.
            typeof(ConnectionSettingsForm).GetMethod("OnOkClick", BindingFlags.Instance | BindingFlags.NonPublic)!
                .Invoke(form, new object[] { null, EventArgs.Empty });

            // No SaveSettings call and the form not disposed: the empty port stopped the OK path
            // before saving or closing.
            Assert.Equal(0, persistence.Saves);
            Assert.False(form.IsDisposed);
        }

        private sealed class KeptConnectionSettings : IConnectionSettingsPersistenceForUi
        {
            public int Saves;
            /// <summary>
            /// Each load returns a new settings object.
            /// </summary>
            public IConnectionSettings LoadSettings() => new Selratia.Framework.ConnectionSettings.ConnectionSettings
            {
                ProxySettingsEnum = ProxySettingsEnum.ManualProxy, Proxy = "proxy.example", Port = 8080,
            };
            /// <summary>
            /// Counts calls only; the settings passed in are not kept.
            /// </summary>
            public void SaveSettings(IConnectionSettings connectionSettings) => Saves++;
        }

        private sealed class NoWebProxyChange : IConnectionSettingsService
        {
            public Task<bool> CheckConnectionSettingsAsync(IConnectionSettings connectionSettings) => Task.FromResult(true);
            /// <summary>
            /// Leaves the process's default proxy unchanged.
            /// </summary>
            public void SetDefaultWebProxy(IConnectionSettings connectionSettings) { }
        }

        /// <summary>One measurement point on its own artwork sample, as a sample label reads it.</summary>
        private sealed class PointOnArtwork : Selratia.Biz.Interfaces.IMeasurementPoint, Selratia.Biz.Interfaces.IArtworkSample
        {
            public double X_Coord { get; set; }
            public double Y_Coord { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public Selratia.Domain.Constants.MEASUREMENT_POINT_SHAPE Shape { get; set; }
            public Selratia.Domain.Constants.MEASUREMENT_POINT_TYPE Type { get; set; }
            /// <summary>
            /// The point is its own artwork sample, so the sample's point list holds just this
            /// point, rebuilt on each read.
            /// </summary>
            public Selratia.Biz.Interfaces.IArtworkSample ArtworkSample => this;
            public int Number => 1;
            public string Name => "Patch";
            public System.Guid MeasurementPointOID { get; set; }
            public System.Guid ArtworkSampleOID { get; set; }
            public System.Guid ArtworkOID { get; set; }
            public System.Guid SampleOID { get; set; }
            public string Label { get; set; }
            public string FullName { get; set; }
            public int SortOrder { get; set; }
            public int ModificationVersion => 0;
            public DataSet DataSet => null;
            public DataRow DataRow => null;
            public Selratia.Biz.Interfaces.ISample Sample { get; set; }
            public string ColorPreview => null;
            public System.Collections.Generic.IList<Selratia.Biz.Interfaces.IMeasurementPoint> MeasurementPoints => new System.Collections.Generic.List<Selratia.Biz.Interfaces.IMeasurementPoint> { this };
            /// <summary>
            /// Creating or deleting points throws, so any path reaching them fails the test.
            /// </summary>
            public Selratia.Biz.Interfaces.IMeasurementPoint CreateMeasurementPoint() => throw new System.NotSupportedException();
            public void DeleteMeasurementPoint(Selratia.Biz.Interfaces.IMeasurementPoint measurementPoint) => throw new System.NotSupportedException();
            public void Delete() { }
            public System.Guid OID => MeasurementPointOID;
            public bool Save() => true;
            public void Reload() { }
            public bool IsNew { get; set; }
            /// <summary>
            /// Every comparison reports equal.
            /// </summary>
            public int CompareTo(Selratia.Biz.Interfaces.IBO other) => 0;
        }

        [Fact]
        public void ASampleLabelDraggedOnTheArtworkStaysWhereItWasWhenTheArtworkResizes()
        {
            // The label's point sits at 50, 50 with size 10 by 10 on a 400 by 400 panel.
            var point = new PointOnArtwork { X_Coord = 50, Y_Coord = 50, Width = 10, Height = 10 };
            using var artwork = new System.Windows.Forms.Panel { Size = new System.Drawing.Size(400, 400) };
            using var label = new SampleLabel { MeasurementPoint = point };
            artwork.Controls.Add(label);

            label.Left += 4; // the user drags the label 4 pixels to the right
            int left = label.Left;
            // Only the height changes; the label's left edge must stay where the drag put it.
            artwork.Height = 500;

            Assert.Equal(left, label.Left);
            // The expected 51 matches the drag as a share of the 400-pixel width: 4 / 400 × 100 =
            // 1, added to 50; the check allows 6 decimal places.
            Assert.Equal(51, point.X_Coord, 6);
        }

        [Fact]
        public void ClearingTheArtworkOfAMeasurementPointViewRemovesItsLabels()
        {
            using var form = new System.Windows.Forms.Form();
            // The view is hosted in a form before a label is added.
            using var view = new MeasurementPointImageView();
            form.Controls.Add(view);
            view.AddSampleLabel(new PointOnArtwork { X_Coord = 50, Y_Coord = 50, Width = 10, Height = 10 });

            // Clearing the artwork must also drop every sample label.
            view.Artwork = null;

            Assert.Empty(view.AllSampleLabels);
        }
    }
}
