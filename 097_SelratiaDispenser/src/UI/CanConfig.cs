/*
 * Edits a table of can definitions and two site-wide can folders through one DispenserConfigCan
 * object, whose Cans table is bound to the grid. Adding or cloning first appends a row, then opens
 * ProductConfigurationForm on it, and removes the row again unless that dialog returns OK. Text
 * typed into the filter box becomes a "like" expression over every visible bound column. OK calls
 * SaveCanConfig, and the focused-row event enables Remove and Clone only while a data row is
 * focused.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Images;
using Selratia.Localization.Abstractions;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

// ReSharper disable once CheckNamespace
namespace Selratia.Dispenser.UI;

/// <summary>
/// Configuration of Can/Bucket definitions
/// </summary>
public partial class CanConfig : DispenserConfigBase
{
    /// <summary>
    /// Holds the Cans table and the site parameters; the grid, the folder editors and the save all
    /// work on this one instance.
    /// </summary>
    readonly DispenserConfigCan configCan;

    public CanConfig(IDataBrowser dataBrowser)
        : base(dataBrowser)
    {
        // Created first because CanFolderInitialization reads its site parameters and the grid is
        // bound to its table.
        configCan = new DispenserConfigCan();

        // Must run before GridInitialization, which fills the combo repository items created here.
        InitializeComponent();
        
        GridInitialization();
        CanFolderInitialization();

        // Replaces the designer's binding to dispenserDS, so the grid shows and edits
        // configCan.Cans.
        gridCanData.DataSource = configCan.Cans;
        Icon = ImageLoader.Instance.GetTintingIcon();
    }

    /// <summary>
    /// Adds one item per DISPENSING_MODE value; the item's value is the enum's int, so that int is
    /// what the bound column stores, while the localized literal is only the displayed text.
    /// </summary>
    private void AddDispensingModeItems(RepositoryItemImageComboBox comboBox)
    {
        foreach (DISPENSING_MODE dispensingMode in Enum.GetValues(typeof(DISPENSING_MODE))) {
            comboBox.Items.Add(new ImageComboBoxItem(literals.GetEnumLiteral(dispensingMode), (int)dispensingMode, 0));
        }
    }

    private void GridInitialization()
    {
        //Dosage unit
        foreach (DOSAGE_UNIT du in Enum.GetValues(typeof(DOSAGE_UNIT))) {
            repositoryItemImageComboBoxDosageUnit.Items.Add(new ImageComboBoxItem(literals.GetEnumLiteral(du), (int)du, 0));
        }

        //Dispensing modes
        AddDispensingModeItems(repositoryItemImageComboBoxTotalPercentage);
        AddDispensingModeItems(repositoryItemImageComboBoxPrefilledPercentage);
        AddDispensingModeItems(repositoryItemImageComboBoxDispensePercentage);
        AddDispensingModeItems(repositoryItemImageComboBoxTotalAmount);
        AddDispensingModeItems(repositoryItemImageComboBoxPrefilledAmount);
        AddDispensingModeItems(repositoryItemImageComboBoxDispenseAmount);
    }

    /// <summary>
    /// Also called after a folder is chosen, to refresh both editors from the updated parameters.
    /// </summary>
    private void CanFolderInitialization()
    {
        buttonEditCanFolder1.Text = configCan.DispenserSiteParameters.CanFolder1Name;
        buttonEditCanFolder2.Text = configCan.DispenserSiteParameters.CanFolder2Name;
    }

    private void buttonOk_Click(object sender, EventArgs e)
    {
        configCan.SaveCanConfig();
    }

    private void buttonAddCan_Click(object sender, EventArgs e)
    {
        AddNewEntry(null);
    }

    /// <summary>
    /// With a template, every column is copied, then the OID is replaced with a new sequential GUID
    /// and the name is prefixed; without one, a row with fixed defaults is added and its Result,
    /// DefaultFolder and Binder OIDs are set to null.
    /// </summary>
    private void AddNewEntry(TintingDS.CanDataRow templateCanDataRow)
    {
        // Kept so focus can return here if the edit dialog is not confirmed.
        int currentRow = gridViewCans.FocusedRowHandle;

        var newGuid = SequentialGuidCreator.NewGuid();

        TintingDS.CanDataRow newCanDataRow;
        if (templateCanDataRow != null)
        {
            newCanDataRow = configCan.Cans.NewCanDataRow();
            DataSetHelper.CopyTo(templateCanDataRow, newCanDataRow);
            newCanDataRow.CanData_OID = newGuid;
            newCanDataRow.Name = Literals.Instance["COPY_OF"] + " " + newCanDataRow.Name;
            configCan.Cans.AddCanDataRow(newCanDataRow);
        }
        else
        {
            //standard empty can
            newCanDataRow = configCan.Cans.AddCanDataRow(newGuid, 1, string.Empty, 0, 10, 10, Guid.Empty, "", Guid.Empty, Guid.Empty, "", string.Empty, 0.0, 0.0,
                                                         0, true, 3, 2, 1, 0, true, true, true, 3, 0, 0, 2, 3, 0,
                                                         Guid.Empty, "", true, true, false, Guid.Empty);
            newCanDataRow.SetResult_OIDNull();
            newCanDataRow.SetDefaultFolder_OIDNull();
            newCanDataRow.SetBinder_OIDNull();
        }

        // The new row was appended as the table's last row; GetRowHandle maps that list index to a
        // view handle, so focus lands on it even though the view sorts by name.
        int insertRow = gridViewCans.GetRowHandle(configCan.Cans.Count - 1);

        gridViewCans.FocusedRowHandle = insertRow; //Defines new "current cell"

        if (!EditCan(newCanDataRow))
        {
            //User cancelled - go back to old row
            gridViewCans.FocusedRowHandle = currentRow;
            // The row is removed only if it is still attached and not deleted, so a row already
            // gone is not removed a second time.
            if (newCanDataRow.RowState != DataRowState.Deleted &&
                newCanDataRow.RowState != DataRowState.Detached)
            {
                configCan.Cans.RemoveCanDataRow(newCanDataRow);
            }
        }
    }

    private void buttonRemoveCan_Click(object sender, EventArgs e)
    {
        int selectedRow = gridViewCans.FocusedRowHandle;
        // Negative handles are not data rows, so nothing is removed then.
        if (selectedRow >= 0)
        {
            bool remove;
            var canName = gridViewCans.GetRowCellValue(selectedRow, grid4CanName).ToString();
            // Cans without a name are removed without a confirmation prompt.
            if (canName == string.Empty)
            {
                remove = true;
            }
            else
            {
                // The prompt is the first literal, the can name and a closing quote character,
                // followed by the second literal.
                var question = literals.GetLiteral("REMOVE_CAN_1") + canName + "\"";
                question += literals.GetLiteral("REMOVE_CAN_2");
                remove = (MessageBox.Show(question, literals.GetLiteral("DELETING_CAN"), MessageBoxButtons.YesNo) == DialogResult.Yes);
            }

            if (remove)
            {
                // Deletes from the bound table only; nothing is persisted until OK runs
                // SaveCanConfig.
                gridViewCans.DeleteRow(selectedRow);
            }
        }
    }

    /// <summary>
    /// Shared by both folder editors; the sender decides which OID and name pair is read into the
    /// dialog and written back.
    /// </summary>
    private void buttonEditCanFolder_Click(object sender, EventArgs e)
    {
        var frm = new ConfigurationGetCanFolder(dataBrowser);
        if (sender == buttonEditCanFolder1)
        {
            frm.FolderGuid = configCan.DispenserSiteParameters.CanFolder1OID;
        }
        else
        {
            frm.FolderGuid = configCan.DispenserSiteParameters.CanFolder2OID;
        }

        // Any result other than Cancel is accepted, and an empty folder name is shown as the NONE
        // literal.
        if (frm.ShowDialog() != DialogResult.Cancel)
        {
            var newFolderOID = frm.FolderGuid;
            var newFolderName = frm.FolderName;
            if (string.IsNullOrEmpty(newFolderName))
            {
                newFolderName = literals.GetLiteral("NONE");
            }

            if (sender == buttonEditCanFolder1)
            {
                configCan.DispenserSiteParameters.CanFolder1OID = newFolderOID;
                configCan.DispenserSiteParameters.CanFolder1Name = newFolderName;
            }
            else
            {
                configCan.DispenserSiteParameters.CanFolder2OID = newFolderOID;
                configCan.DispenserSiteParameters.CanFolder2Name = newFolderName;
            }

            CanFolderInitialization();
        }
    }

    /// <summary>
    /// The button column has no bound field; it always edits the focused can.
    /// </summary>
    private void repositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        EditCurrentCan();
    }

    // ReSharper disable once InconsistentNaming
    bool EditCan(TintingDS.CanDataRow canData)
    {
        // The dialog receives the row itself, and only an OK result is reported as true; the form
        // is disposed before returning.
        ProductConfigurationForm frm = new ProductConfigurationForm()
        {
            CanDataRow = canData,
            DataBrowser = dataBrowser,

        };

        var result = frm.ShowDialog();
        frm.Dispose();

        return result == DialogResult.OK;
    }

    private void buttonEditFilter_Properties_ButtonClick(object sender, ButtonPressedEventArgs e)
    {
        ClearFilter();
    }

    private void buttonEditFilter_EditValueChanged(object sender, EventArgs e)
    {
        // An empty box removes the filter instead of building an expression with no text.
        if (string.IsNullOrEmpty(buttonEditFilter.Text))
        {
            ClearFilter(); ;
            return;
        }

        // The typed text goes through PrepareParameterValues before being placed inside the quoted
        // pattern.
        var txt = DataLayerBase.PrepareParameterValues(buttonEditFilter.Text);
        var filter = new System.Text.StringBuilder(100);
        foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridViewCans.Columns)
        {
            if (column.Visible && !string.IsNullOrEmpty(column.FieldName))
            {
                // Example: visible columns Name and TotalAmount with the prepared text ab give
                // "[Name] like 'ab' OR [TotalAmount] like 'ab' OR "; columns without a FieldName,
                // such as the edit button column, are skipped.
                filter.Append("[").Append(column.FieldName).Append("] like '").Append(txt).Append("' OR ");
            }
        }
        // Cuts "OR " off the end, leaving a trailing space, which the filter accepts.
        filter.Length -= 3;
        gridViewCans.ActiveFilterString = filter.ToString();
    }

    void ClearFilter()
    {
        gridViewCans.ActiveFilterString = "";
        buttonEditFilter.Text = "";
    }

    private void simpleButtonClone_Click(object sender, EventArgs e)
    {
        // The focused can is the template of the new one.
        var focusedCan = gridViewCans.GetFocusedDataRow() as TintingDS.CanDataRow;
        // Cloning does nothing unless a can row is focused.
        if (focusedCan != null)
        {
            AddNewEntry(focusedCan);
        }
    }

    private void EditCurrentCan()
    {
        var focusedCan = gridViewCans.GetFocusedDataRow() as TintingDS.CanDataRow;
        if (focusedCan != null)
        {
            EditCan(focusedCan);
        }
    }

    /// <summary>
    /// Removing and cloning need a focused can.
    /// </summary>
    private void UpdateButtonStatus(int focusedRowHandle)
    {
        // IsDataRow is false for an invalid or non-data handle, so both buttons are disabled when
        // no can is focused.
        bool canFocused = gridViewCans.IsDataRow(focusedRowHandle);
        buttonRemoveCan.Enabled = canFocused;
        simpleButtonClone.Enabled = canFocused;
    }

    private void gridViewCans_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs eventArgs)
    {
        int focusedRowHandle = eventArgs.FocusedRowHandle;
        UpdateButtonStatus(focusedRowHandle);
    }
}
