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

namespace Enterprise.Tests
{
    public class UiPartsTests
    {
        [Fact]
        public void LogLevelIsSetByLog4NetNameAndAnUnknownNameTurnsLoggingOff()
        {
            var loggerHelper = new LoggerHelper();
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
            Assert.Equal(new System.Drawing.Size(584, 464), form.ClientSize);
            Assert.False(form.IsAccepted());
        }

        [Fact]
        public void LicensingQuestionsAnswerWithoutADialogWhenDialogsAreOmitted()
        {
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
            grid.NDataSource = ds;
            grid.MDataSource = ds;
            grid.NMDataSource = ds;

            ds.Tables["Role_Permission"].Rows.Add("p1", "r2");
            grid.UpdateDataSource();

            Assert.Single(ds.Tables["Role_Permission"].Rows.Cast<DataRow>(), r => r.RowState != DataRowState.Deleted);
        }
    }
}
