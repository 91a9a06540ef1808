/*
 * Renames the first selected report template. A NameEditForm opens at the mouse position. A new
 * name is checked for uniqueness in the parent folders through a ReportSettingsImpl over the same
 * dataset and row, and only then is the row changed and saved. A name that is not unique gives a
 * warning and leaves the row unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandReportTemplateRename : CommandBase
    {
        public CommandReportTemplateRename(string name) : base(name)
        {
        }

        public void Execute(GridView gv, Point mouseLocation, BackgroundWorker worker)
        {
            try
            {
                int selectedRow = gv.GetSelectedRows()[0];
                // The grid's data source must be a DataView over a ReportSettingsDS table; any
                // other source makes the cast throw.
                var ds = (Selratia.Biz.Datasets.ReportSettingsDS)((System.Data.DataView)gv.DataSource).Table.DataSet;
                var row = (Selratia.Biz.Datasets.ReportSettingsDS.ReportSettingsRow)gv.GetDataRow(selectedRow);

                NameEditForm nameEditForm = new NameEditForm(ds, row.Name, row.ReportSettings_OID);

                nameEditForm.Location = mouseLocation;
                nameEditForm.ShowDialog();
                if (nameEditForm.NewName is not null)
                {
					// The name is set on the wrapper first so that IsNameUniqueInParentFolders
					// checks the proposed name.
					ReportSettingsImpl reportSettings = new ReportSettingsImpl(ds, row);
					reportSettings.Name = nameEditForm.NewName;
					if (reportSettings.IsNameUniqueInParentFolders())
					{
                        // The row itself is changed only after the check passes, then saved and
                        // redrawn.
                        row.Name = nameEditForm.NewName;
						reportSettings.Save();
						gv.GridControl.RefreshDataSource();
					}                    
                    else
					{
                        MessageBoxHelper.Instance.Warning(Selratia.Localization.Abstractions.Literals.Instance.GetLiteral("NAME_EXISTS"));
					}
                }

                nameEditForm.Dispose();
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
        }
    }
}
