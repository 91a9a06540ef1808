/*
 * Builds the grid's columns and binds its data whenever the browser's backing data changes.
 * ShowHideCustomProperties adds one column per custom property type and copies each record's
 * stored or default value into the entity table, gated by read and write permissions. Writable
 * columns host a popup editor whose Popup handler loads the focused record's properties and whose
 * QueryResultValue handler saves them and returns the new cell value. The change handlers refresh
 * display settings, toggle fixed columns by whether the dataset carries them, wrap a table in a
 * DataView and hand it to SetDataSource. SetDataSource rebinds the grid inside a data-update
 * bracket and an onInit count.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.BusinessObject;
using Selratia.Controls.UI;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Permissions;
using Selratia.Specify.Domain;
using Selratia.Ui.Message;
using Selratia.Utils;
using Selratia.XtraGrid;
using DevExpress.Utils;
using DevExpress.Utils.Extensions;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security.Claims;
using System.Windows.Forms;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using static System.Windows.Forms.CheckedListBox;
using Constants = Selratia.Domain.Constants;

namespace Selratia.DataBrowser
{
    /// <summary>
    /// A data browser.
    /// </summary>
    public partial class CtrlDataBrowser 
    {
        /// <summary>
        /// Show hide all custom properties.
        /// </summary>
        /// <param name="dataSet"></param>
        private void ShowHideCustomProperties(DataSet dataSet)
        {
            // withinShowHide blocks re-entry while a pass is running, for example when grid or
            // table events raised by the column changes below call back in. It is cleared again at
            // the early return and at the end.
            if (withinShowHide)
            {
                return;
            }

            withinShowHide = true;
            // In job and template folders, columns come from the job custom property types alone.
            // The dataSet argument is not read, and no values are filled into any table.
            if ((currentTreeNode.FolderType == Constants.FolderType.QcJobFolder
                 || currentTreeNode.FolderType == Constants.FolderType.QcTemplateFolder))
            {
                if (customPropertiesColumns == null)
                {
                    customPropertiesColumns = new List<ColibriGridColumn>();
                }

                IEnumerator<ICustomPropertyType> qcEnumerator = ColibriBusinessObjectFactory
                    .GetCustomPropertyTypeEnumForTable(Constants.CustomPropertiesType.JOB);

                while (qcEnumerator.MoveNext())
                {
                    ICustomPropertyType currentProperty = qcEnumerator.Current;

                    var customPropertyColumn = new ColibriGridColumn();

                    bool addView = true;
                    // The new column is added to the grid only if the grid has no column with the
                    // custom property tag and this property's ID as its name. This keeps repeated
                    // passes from stacking duplicate columns.
                    foreach (GridColumn colDb in gridObjectsList.Columns)
                    {
                        if (((string)colDb.Tag) == CustomPropertyColumnTag && colDb.Name == currentProperty.ID)
                        {
                            addView = false;
                            break;
                        }
                    }

                    if (addView)
                    {
                        gridObjectsList.Columns.Add(customPropertyColumn);
                    }

                    addView = true;
                    // A matching column that is already tracked is moved to the right end instead.
                    // The new column is then added to the tracked list only when no tracked column
                    // matched.
                    foreach (var customPropertyColum in customPropertiesColumns)
                    {
                        if ((string)customPropertyColum.Tag == CustomPropertyColumnTag &&
                            customPropertyColum.Name == currentProperty.ID)
                        {
                            customPropertyColum.VisibleIndex = int.MaxValue;
                            addView = false;
                            break;
                        }
                    }

                    if (addView)
                    {
                        customPropertiesColumns.Add(customPropertyColumn);
                    }

                    // The fresh column is configured in every case, including when neither check
                    // above added it anywhere. Name is set to the property ID so that later passes
                    // can match it. These columns are read-only and get no FieldName in this
                    // branch.
                    customPropertyColumn.Caption = currentProperty.Label;
                    customPropertyColumn.Name = currentProperty.ID;
                    customPropertyColumn.Tag = CustomPropertyColumnTag;
                    customPropertyColumn.OptionsColumn.AllowFocus = false;
                    customPropertyColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
                    customPropertyColumn.OptionsColumn.AllowMove = true;
                    customPropertyColumn.OptionsColumn.ReadOnly = true;
                    customPropertyColumn.OptionsColumn.ShowInCustomizationForm = true;
                    customPropertyColumn.OptionsColumn.AllowEdit = false;
                    customPropertyColumn.MinWidth = 40;
                    customPropertyColumn.VisibleIndex = int.MaxValue;
                }
            }
            else
                if (dataSet != null)
                {
                    // The list of tracked custom property columns is created lazily and kept
                    // across calls. Later passes reuse its columns by position.
                    if (customPropertiesColumns == null)
                    {
                        customPropertiesColumns = new List<ColibriGridColumn>();
                    }

                    // Which DataTable?

                    string customPropertiesEntityName = null;
                    CustomPropertiesType customPropertiesType = null;
                    // Folders that hold samples all map to the "Sample" table and to the property
                    // type of their sample type. Other folders go through the switch, so a
                    // ResultId or TemplateId folder reads the "Result" table with the RESULT type.
                    // A folder type not listed leaves both values null, which the check below
                    // turns into an early return.
                    SAMPLE_TYPE sampleType = FolderImpl.ContainingSampleType(currentTreeNode.FolderType);
                    if (sampleType != SAMPLE_TYPE.UNKNOWN)
                    {
                        customPropertiesEntityName = "Sample";
                        customPropertiesType = CustomPropertiesType.GetCustomPropertiesType(sampleType);
                    }
                    else
                    {
                        switch (currentTreeNode.FolderType)
                        {
                            case Constants.FolderType.ResultId:
                            case Constants.FolderType.TemplateId:
                                customPropertiesEntityName = "Result";
                                customPropertiesType = CustomPropertiesType.RESULT;
                                break;
                            case Constants.FolderType.ProductionDataId:
                                customPropertiesEntityName = "ProductionData";
                                customPropertiesType = CustomPropertiesType.PRODUCTIONDATA;
                                break;
                            case Constants.FolderType.QcJobFolderId:
                            case Constants.FolderType.QcTemplateFolderId:
                                customPropertiesEntityName = "Folder";
                                customPropertiesType = CustomPropertiesType.JOB;
                                break;
                            case Constants.FolderType.CanId:
                                customPropertiesEntityName = "CanData";
                                customPropertiesType = CustomPropertiesType.CANDATA;
                                break;
                        }
                    }

                    // does the user have permission to see/edit?

                    IPermissionService permissionService = ServiceLocator.ObjectFactory.Create<IPermissionService>();
                    // The method leaves without touching the grid when the entity table is
                    // missing, no property type applies, or the user lacks permission for this
                    // property type. The re-entry flag is cleared first.
                    if (!dataSet.Tables.Contains(customPropertiesEntityName) || customPropertiesType == null ||
                        !permissionService.HasCustomPropertyTypePermission(customPropertiesType))
                    {
                        withinShowHide = false;
                        return;
                    }

                    DataTable dataTable = dataSet.Tables[customPropertiesEntityName];
                    // The first primary key column is taken as the record OID. The table must have
                    // a primary key whose values are Guids, because of the casts below.
                    DataColumn pkColumn = dataTable.PrimaryKey[0];

                    // Get All CustomPropertyType

                    PropertiesDS retrievePropertiesDs = new PropertiesDS();
                    // At the root node, values are requested record by record. Each table row adds
                    // one criteria row with positions 0, 1, 2… plus the property type name and the
                    // row's OID. Below the root, one query by the folder's OID fetches them
                    // instead.
                    if (currentTreeNode.IsRoot)
                    {
                        int pos = 0;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            Guid oid = (Guid)row[pkColumn.ColumnName];
                            retrievePropertiesDs.RetrieveCriteria.AddRetrieveCriteriaRow(pos++,
                                customPropertiesType.Name, oid);
                        }

                        using (CustomPropertiesDO customPropertiesDo = new CustomPropertiesDO())
                        {
                            customPropertiesDo.GetProperty(retrievePropertiesDs);
                        }
                    }
                    else
                    {
                        using (CustomPropertiesDO customPropertiesDo = new CustomPropertiesDO())
                        {
                            customPropertiesDo.GetPropertiesByFolder(retrievePropertiesDs,
                                currentTreeNode.OID,
                                customPropertiesType.Name, null);
                        }
                    }

                    //Replace enum id by label
                    PropertiesBO propertiesBo = new PropertiesBO(retrievePropertiesDs);
                    // Stored enumeration IDs become their labels so that the grid shows readable
                    // text. The popup save path repeats this conversion for the same reason.
                    propertiesBo.ReplaceEnumValuesWithLabels();

                    // Load all properties types

                    Dictionary<string, IDictionary<Guid, PropertiesDS.PropertyRow>> dictionaryPropertyValues =
                        new Dictionary<string, IDictionary<Guid, PropertiesDS.PropertyRow>>();
                    
                    

                    // This first pass indexes the results per property type ID, mapping record OID
                    // to its property row and keeping a default value ("" when null).
                    // Dictionary.Add throws on a duplicate type ID. For one record, a later
                    // property row overwrites an earlier one.
                    Dictionary<string, string> propertyDefaultValues = new Dictionary<string, string>();
                    foreach (PropertiesDS.PropertyTypeRow propertyType in retrievePropertiesDs.PropertyType)
                    {
                        Dictionary<Guid, PropertiesDS.PropertyRow> dictionarPropertyValue =
                            new Dictionary<Guid, PropertiesDS.PropertyRow>();

                        string propertyTypeId = propertyType.PropertyType_ID;

                        propertyDefaultValues.Add(propertyTypeId,
                            propertyType.IsDefaultValueNull() ? "" : propertyType.DefaultValue);

                        dictionaryPropertyValues[propertyTypeId] = dictionarPropertyValue;
                        foreach (PropertiesDS.PropertyRow property in propertyType.GetPropertyRows())
                        {
                            dictionarPropertyValue[property.Record_OID] = property;
                        }
                    }

                    // Get the columns names
                    int columnPosition = 0;
                    // This second pass creates or reuses one grid column per visible type.
                    // columnPosition counts only the types actually shown, so hidden types take no
                    // slot.
                    foreach (PropertiesDS.PropertyTypeRow propertyType in retrievePropertiesDs.PropertyType)
                    {
                        // Types whose Private flag is null are skipped entirely. Otherwise a type
                        // is shown when it is private and the user may read private ones, or
                        // public and the user may read public ones.
                        if (!propertyType.IsPrivateNull())
                        {
                            if (!propertyType.Private || permissionService.HasCustomPropertyTypePrivateReadPermission(customPropertiesType))
                            {
                                if (propertyType.Private || permissionService.HasCustomPropertyTypePublicReadPermission(customPropertiesType))
                                {
                                    // Tracked columns are reused by position and created only when
                                    // the list is too short. For example, with 3 columns left from
                                    // an earlier folder and 5 visible types now, positions 0–2 are
                                    // reused and positions 3–4 are added to both the grid and the
                                    // list.
                                    if (customPropertiesColumns.Count <= columnPosition)
                                    {
                                        var myCustomPropertyColumn = new ColibriGridColumn();
                                        gridObjectsList.Columns.Add(myCustomPropertyColumn);
                                        customPropertiesColumns.Add(myCustomPropertyColumn);
                                    }

                                    var customPropertyColumn = customPropertiesColumns[columnPosition];

                                    string propertyTypeId = propertyType.PropertyType_ID;

                                    // Write access depends on whether the type is private or
                                    // public. It also needs the user's principal to hold the
                                    // permission to edit custom properties from the browser.
                                    bool hasTypeWritePermission =
                                        (propertyType.Private && permissionService.HasCustomPropertyTypePrivateWritePermission(customPropertiesType))
                                        || (!propertyType.Private && permissionService.HasCustomPropertyTypePublicWritePermission(customPropertiesType));

                                    
                                    hasTypeWritePermission = hasTypeWritePermission && ServiceLocator.ObjectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.EditCustomPropertiesFromDataBrowserAllowed);

                                    customPropertyColumn.Name = propertyTypeId;
                                    customPropertyColumn.Tag = CustomPropertyColumnTag;
                                    // FieldName equals the property type ID. This binds the column
                                    // to the table column added below, and the popup handler
                                    // relies on it to tell which type was edited.
                                    customPropertyColumn.FieldName = propertyTypeId;
                                    customPropertyColumn.Caption = propertyType.DefaultLabel;
                                    customPropertyColumn.OptionsColumn.AllowFocus = hasTypeWritePermission;
                                    customPropertyColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
                                    customPropertyColumn.OptionsColumn.AllowMove = true;
                                    customPropertyColumn.OptionsColumn.ReadOnly = !hasTypeWritePermission;
                                    customPropertyColumn.OptionsColumn.ShowInCustomizationForm = true;
                                    customPropertyColumn.OptionsColumn.AllowEdit = hasTypeWritePermission;
                                    customPropertyColumn.MinWidth = 40;
                                    // Indexes 110, 111, … keep the columns in the order of the
                                    // property types.
                                    customPropertyColumn.VisibleIndex = 110 + columnPosition;

                                    // config to open form to edit custom property while the user
                                    // is pressing key enter on the column of a given custom property

                                    if (hasTypeWritePermission)
                                    {
                                        // Writable columns get a popup editor that hosts a
                                        // CustomPropertiesControl. Opening it loads the focused
                                        // record's properties, and closing it saves them. A
                                        // read-only column keeps whatever ColumnEdit it had, but
                                        // focus and edit are switched off above.
                                        RepositoryItemPopupContainerEdit repositoryItemCustomPropertyEdit = new RepositoryItemPopupContainerEdit();
                                        repositoryItemCustomPropertyEdit.PopupControl = new PopupContainerControl();
                                        CustomPropertiesControl customPropertiesControl = new CustomPropertiesControl();
                                        repositoryItemCustomPropertyEdit.PopupControl.Controls.Add(customPropertiesControl);

                                        repositoryItemCustomPropertyEdit.Popup += RepositoryItemCustomPropertyEditOnPopup;
                                        repositoryItemCustomPropertyEdit.QueryResultValue += RepositoryItemCustomPropertyEditOnQueryResultValue;

                                        customPropertyColumn.ColumnEdit = repositoryItemCustomPropertyEdit;
                                    }
                                    // adjust columns
                                    if (!dataTable.Columns.Contains(propertyTypeId))
                                    {
                                        // A missing value column is added by name only, which
                                        // makes it a string column. Values are written into it as
                                        // strings or DBNull.
                                        dataTable.Columns.Add(propertyTypeId);
                                    }

                                    DataColumn columnCustomProperty = dataTable.Columns[propertyTypeId];
                                    IDictionary<Guid, PropertiesDS.PropertyRow> dictionarPropertyValue = dictionaryPropertyValues[propertyTypeId];

                                    // Each row gets its stored value, or DBNull when the stored
                                    // value is null. A row with no stored property gets the type's
                                    // default value when that is non-empty, and otherwise DBNull
                                    // with a debug note.
                                    foreach (DataRow row in dataTable.Rows)
                                    {
                                        Guid oid = (Guid)row[pkColumn];
                                        PropertiesDS.PropertyRow propertyRow;
                                        if (dictionarPropertyValue.TryGetValue(oid, out propertyRow))
                                        {
                                            if (propertyRow.IsValueNull())
                                            {
                                                row[columnCustomProperty] = DBNull.Value;
                                            }
                                            else
                                            {
                                                row[columnCustomProperty] = propertyRow.Value;
                                            }
                                        }
                                        else if (propertyDefaultValues.ContainsKey(propertyTypeId))
                                        {
                                            if (!string.IsNullOrEmpty(propertyDefaultValues[propertyTypeId]))
                                            {
                                                row[columnCustomProperty] = propertyDefaultValues[propertyTypeId];
                                            }
                                            else
                                            {
                                                row[columnCustomProperty] = DBNull.Value;
                                                Log?.DebugFormat("No entry for PropertyType ID '{0}.", propertyTypeId);
                                            }
                                        }
                                    }

                                    columnPosition++;
                                }
                            }
                        }
                    }

                    // Tracked columns beyond those used in this pass are hidden. With 5 tracked
                    // columns and 3 shown, the columns at positions 3 and 4 are hidden.
                    while (columnPosition < customPropertiesColumns.Count)
                    {
                        customPropertiesColumns[columnPosition++].Visible = false;
                    }

                    // AcceptChanges marks every row Unchanged, so the values just filled in do not
                    // count as pending edits. It also commits any other pending change in the
                    // whole DataSet.
                    dataSet.AcceptChanges();
                }

            withinShowHide = false;
        }

        /// <summary>
        /// Handle event that custom property editor is going to open.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">arguments</param>
        private void RepositoryItemCustomPropertyEditOnPopup(object sender, EventArgs e)
        {
            // The editor is only filled when the popup's form has a CustomPropertiesControl as its
            // active control. Any other sender or layout returns without changes.
            IPopupControl popupControl = sender as IPopupControl;
            if (popupControl == null)
            {
                return;
            }

            Form parentForm = popupControl.PopupWindow.FindForm();
            if (parentForm == null)
            {
                return;
            }

            CustomPropertiesControl customPropertiesControl = parentForm.ActiveControl as CustomPropertiesControl;
            if (customPropertiesControl == null)
            {
                return;
            }

            DataRow row = gridObjectsList.GetFocusedDataRow();

            DataTable table = row.Table;
            if (null == table)
            {
                return;
            }

            if (table.Rows.Count == 0)
            {
                return;
            }

            // The focused row's first primary key value identifies the record whose properties are
            // loaded.
            DataColumn specificPropertyColumn = table.PrimaryKey[0];
            Guid oid = (Guid)row[specificPropertyColumn];

            string tableName = gridObjectsList.GetFocusedDataRow().Table.TableName;

            // For sample folders, the lookup uses the sample type's custom property type name
            // instead of the table name.
            SAMPLE_TYPE sampleType = FolderImpl.ContainingSampleType(currentTreeNode.FolderType);
            if (sampleType != SAMPLE_TYPE.UNKNOWN)
            {
                tableName = CustomPropertiesType.GetCustomPropertiesType(sampleType).Name;
            }

            PropertiesBO propertiesBo = PropertiesBO.LoadPropertiesFromDatabase(tableName, oid);

            // The focused column's FieldName is the property type ID being edited, as set when the
            // column was built.
            string gridColumnFieldName = gridObjectsList.FocusedColumn.FieldName;

            // pass data to user control
            // remove unrelated

            foreach (PropertiesDS.PropertyTypeRow propertyTypeRow in propertiesBo.DataSet.PropertyType.ToList())
            {
                if (propertyTypeRow.PropertyType_ID != gridColumnFieldName)
                {
                    foreach (PropertiesDS.PropertyRow propertyRow in propertyTypeRow.GetPropertyRows().ToList())
                    {
                        propertiesBo.DataSet.Property.RemovePropertyRow(propertyRow);
                    }

                    foreach (PropertiesDS.PropertyEnumerationRow propertyEnumerationRow in propertyTypeRow.GetPropertyEnumerationRows().ToList())
                    {
                        propertiesBo.DataSet.PropertyEnumeration.RemovePropertyEnumerationRow(propertyEnumerationRow);
                    }
                    propertiesBo.DataSet.PropertyType.RemovePropertyTypeRow(propertyTypeRow);
                }
            }

            // The trimmed dataset is wrapped again for this record. Missing properties are then
            // created so that a record with no stored value still gets a row to edit.
            propertiesBo = new PropertiesBO(propertiesBo.DataSet, oid);

            propertiesBo.CreateMissingProperties(oid);

            customPropertiesControl.PropertiesBO = propertiesBo;
            customPropertiesControl.PropagateData();

            // The control is sized to the popup form and docked to fill it.
            customPropertiesControl.Size = parentForm.Size;

            customPropertiesControl.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Handle event that custom property editor is going to close.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="queryResultValueEventArgs">arguments</param>
        private void RepositoryItemCustomPropertyEditOnQueryResultValue(object sender, QueryResultValueEventArgs queryResultValueEventArgs)
        {
            // The same popup, form and active control checks as in the Popup handler apply here.
            // If any of them fails, nothing is saved and the cell value is left as it is.
            IPopupControl popupControl = sender as IPopupControl;
            if (popupControl == null)
            {
                return;
            }

            Form parentForm = popupControl.PopupWindow.FindForm();
            if (parentForm == null)
            {
                return;
            }

            CustomPropertiesControl customPropertiesControl = parentForm.ActiveControl as CustomPropertiesControl;
            if (customPropertiesControl == null)
            {
                return;
            }

            // Without property rows there is nothing to save, so the cell keeps its value.
            if (customPropertiesControl.PropertiesBO.DataSet.Property.Count <= 0)
            {
                return;
            }

            // Values are collected from the control before saving, so the database receives what
            // the user entered.
            customPropertiesControl.CollectData();
            using (CustomPropertiesDO customPropertiesDo = new CustomPropertiesDO())
            {
                customPropertiesDo.SaveProperty(customPropertiesControl.PropertiesBO.DataSet);
            }

            //Replace enum id by label
            customPropertiesControl.PropertiesBO.ReplaceEnumValuesWithLabels();

            // update value on grid view

            queryResultValueEventArgs.Value = customPropertiesControl.PropertiesBO.DataSet.Property[0].Value;
        }

        /// <summary>
        /// Show hide path column.
        /// </summary>
        private void ShowHidePathColumn()
        {
            // The path column is shown, movable and offered in the customization form only at the
            // rootQcJob node. At every other node it is hidden and locked.
            if (currentTreeNode == rootQcJob)
            {
                gridColumnPath.Visible = true;
                gridColumnPath.OptionsColumn.AllowMove = true;
                gridColumnPath.OptionsColumn.ShowInCustomizationForm = true;
            }
            else
            {
                gridColumnPath.Visible = false;
                gridColumnPath.OptionsColumn.AllowMove = false;
                gridColumnPath.OptionsColumn.ShowInCustomizationForm = false;
            }
        }

        /// <summary>
        /// Show or hide folder name column
        /// </summary>
        /// <param name="sampleDs">sampleDs</param>
        private void ShowHideFolderNameColumn(SampleDS sampleDs)
        {
            // The folder name column is shown only when the sample table has a "FolderName"
            // column, and it then moves to the right end.
            ShowHideColumn(sampleDs, gridColumnFolderName, "FolderName", true);
        }

        /// <summary>
        /// Show or hide delta color differences columns: DE,DL,Da,Db,DC,DH
        /// </summary>
        /// <param name="sampleDs">sampleDs</param>
        private void ShowHideDeltaColumns(SampleDS sampleDs)
        {
            // Each delta column is shown, and appended to the right, only when the sample table
            // has the matching column. The seven calls run in order, so the visible ones end up in
            // this order.
            ShowHideColumn(sampleDs, gridColumnDE, Constants.DeltaColumns.DeltaE, true);
            ShowHideColumn(sampleDs, gridColumnDL, Constants.DeltaColumns.DeltaL, true);
            ShowHideColumn(sampleDs, gridColumnDa, Constants.DeltaColumns.Deltaa, true);
            ShowHideColumn(sampleDs, gridColumnDb, Constants.DeltaColumns.Deltab, true);
            ShowHideColumn(sampleDs, gridColumnDC, Constants.DeltaColumns.DeltaC, true);
            ShowHideColumn(sampleDs, gridColumnDH, Constants.DeltaColumns.DeltaH, true);
            ShowHideColumn(sampleDs, gridColumnDeltaContrast, Constants.DeltaColumns.DeltaContrast, true);
        }

        /// <summary>
        /// Show or hide a sample status column
        /// </summary>
        /// <param name="sampleDs">sampleDs</param>
        private void ShowHideSampleStatusColumn(SampleDS sampleDs)
        {
            // The status column passes false, so it keeps its position when shown.
            ShowHideColumn(sampleDs, gridColumnStatus, "Status", false);
        }

        /// <summary>
        /// Show or hide gridColumn
        /// </summary>
        /// <param name="sampleDs">sampleDs</param>
        /// <param name="column">column</param>
        /// <param name="columnName">columnName</param>
        /// <param name="appendToRight">appendToRight</param>
        private void ShowHideColumn(SampleDS sampleDs, ColibriGridColumn column, string columnName, bool appendToRight)
        {
            // A column is shown when the dataset exists and its sample table has the named column.
            // Shown columns become movable and are offered in the customization form.
            // appendToRight sends them to the last position. Otherwise the column is hidden,
            // locked in place and removed from the customization form.
            if (sampleDs != null && sampleDs.Sample.Columns.Contains(columnName))
            {
                column.Visible = true;
                column.OptionsColumn.AllowMove = true;
                column.OptionsColumn.ShowInCustomizationForm = true;
                if (appendToRight)
                {
                    column.VisibleIndex = int.MaxValue;
                }
            }
            else
            {
                column.Visible = false;
                column.OptionsColumn.AllowMove = false;
                column.OptionsColumn.ShowInCustomizationForm = false;
            }
        }

        /// <summary>
        /// Show or hide report type column
        /// </summary>
        /// <param name="reportSettingsDs">reportSettingsDs</param>
        private void ShowHideReportTypeColumn(ReportSettingsDS reportSettingsDs)
        {
            // The report type column follows the same rule, based on the report settings table
            // having a "ReportType" column.
            if (reportSettingsDs != null && reportSettingsDs.ReportSettings.Columns.Contains("ReportType"))
            {
                gridColumnReportType.Visible = true;
                gridColumnReportType.OptionsColumn.AllowMove = true;
                gridColumnReportType.OptionsColumn.ShowInCustomizationForm = true;
            }
            else
            {
                gridColumnReportType.Visible = false;
                gridColumnReportType.OptionsColumn.AllowMove = false;
                gridColumnReportType.OptionsColumn.ShowInCustomizationForm = false;
            }
        }

        /// <summary>
        /// Set sample data sold for gridView
        /// </summary>
        /// <param name="sampleBo">sampleBo</param>
        private void SetSampleDataSouce(SampleBO sampleBo)
        {
            // A disposed control is left alone, since it may still receive change events.
            if (IsDisposed)
            {
                return;
            }

            // Custom properties run first. They add value columns to the table and call
            // AcceptChanges before the grid is rebound below. With a null sampleBo they only act
            // in job or template folders.
            ShowHideCustomProperties(sampleBo);

            LoadDisplaySettings();

            if (sampleBo != null)
            {
                ShowHideFolderNameColumn(sampleBo);
                ShowHideDeltaColumns(sampleBo);
                ShowHideSampleStatusColumn(sampleBo);
            }

            if (sampleBo != null)
            {
                // Rows with an empty modification date get their creation date, so that column is
                // never blank in the grid.
                sampleBo.CopyCreationDateToModificationDateIfEmpty();
                // The grid binds to a new DataView over the sample table. When sampleBo is null,
                // the previous data source stays bound.
                var dataView = new DataView(sampleBo.Sample);
                SetDataSource(dataView);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// SetDataSource
        /// </summary>
        /// <param name="dataSource">dataSource</param>
        private void SetDataSource(object dataSource)
        {
            // Detectors are removed from the previous table so that they are not left attached
            // when the source is replaced.
            if (null != gridDb.DataSource)
            {
                if (gridDb.DataSource is DataView dataView && null != dataView.Table)
                {
                    dataView.Table.RowChanging -= RowChangeDetector;
                    dataView.Table.ColumnChanging -= ColumnChangeDetector;
                }
            }

            // onInit stays raised for the whole swap. Because it is a counter, nested calls remain
            // balanced.
            onInit++;

            // The filter is cleared and the source swapped inside BeginDataUpdate/EndDataUpdate.
            // Column widths are then best-fitted to the new data.
            gridObjectsList.BeginDataUpdate();
            ClearFilter();
            gridDb.DataSource = dataSource;
            // Change detectors are attached only when debug logging is on and the source is a
            // DataView over a table.
            if (Log?.IsDebugEnabled == true && dataSource != null)
            {
                if (dataSource is DataView dataView && null != dataView.Table)
                {
                    Log?.Info("SetDataSource table: " + dataView.Table.TableName);
                    dataView.Table.RowChanging += RowChangeDetector;
                    dataView.Table.ColumnChanging += ColumnChangeDetector;
                }
            }

            gridObjectsList.EndDataUpdate();
            gridObjectsList.BestFitColumns();

            onInit--;
        }

        /// <summary>
        /// Row change detector
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private static void RowChangeDetector(object sender, DataRowChangeEventArgs e)
        {
            // Logs the first column's value and the change action for every row change, plus a
            // stack trace when debug logging is on.
            Log?.Info($"RowChangeDetector Event: FirstCol={e.Row[0]}; action={e.Action}");
            if (Log?.IsDebugEnabled == true)
            {
                StackTrace st = new StackTrace();
                Log?.Info("RowChangeDetector Stack:" + st?.ToString());
            }
        }

        /// <summary>
        /// Column change detector
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private static void ColumnChangeDetector(object sender, DataColumnChangeEventArgs e)
        {
            // Any change proposed to a column named "ColorantSet" is logged and then raises an
            // exception. ColumnChanging fires before the value is stored, so the assignment does
            // not complete and the exception reaches the code that made it.
            if ("ColorantSet".Equals(e.Column.ColumnName))
            {
                Log?.Warn("!!!!");
                Log?.Warn("COL-5367 browser changing ColorantSet !!!!");
                Log?.Warn($"COL-5367 browser changing ColorantSet !!!! ColumnChangeDetector Event: Table={sender.GetType()}; FirstCol={e.Row[0]}; Column={e.Column.ColumnName}; ProposedValue={e.ProposedValue}");
                throw new Exception($"COL-5367 ColumnChangeDetector Event: Table={sender.GetType()}; FirstCol={e.Row[0]}; Column={e.Column.ColumnName}; ProposedValue={e.ProposedValue}");
            }

            // Every other column change is logged with its proposed value, plus a stack trace when
            // debug logging is on.
            Log?.Info($"ColumnChangeDetector Event: Table={sender.GetType()}; FirstCol={e.Row[0]}; Column={e.Column.ColumnName}; ProposedValue={e.ProposedValue}");
            if (Log?.IsDebugEnabled == true)
            {
                StackTrace st = new StackTrace();
                Log?.Info("ColumnChangeDetector Stack:" + st?.ToString());
            }
        }

        /// <summary>
        /// Handle event that sample data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnBackingObjectsChanged(object sender, EventArgs e)
        {
            // Sample changes go through the shared sample binding path, which also handles custom
            // properties and column visibility.
            SetSampleDataSouce(actualBackingObjectsList);
        }

        /// <summary>
        /// Handle event that color info data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnBrandObjectsChanged(object sender, EventArgs e)
        {
            // Brand data skips custom properties and column toggles. It only reloads display
            // settings and binds a DataView over the Brand table.
            if (IsDisposed)
            {
                return;
            }

            LoadDisplaySettings();

            if (actualBrandObjectsList != null)
            {
                var dataView = new DataView(actualBrandObjectsList.Brand);
                SetDataSource(dataView);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Handle event that standard templates data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnStandardTemplateObjectsChanged(object sender, EventArgs e)
        {
            SetSampleDataSouce(actualStandardTemplateObjectsList);
        }

        /// <summary>
        /// Handle event that product templates data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnProductTemplateObjectsChanged(object sender, EventArgs e)
        {
            // Product templates are bound as they are, without a DataView wrapper. Change
            // detectors are therefore attached only when that object is itself a DataView.
            if (IsDisposed)
            {
                return;
            }

            LoadDisplaySettings();

            if (actualProductTemplates != null)
            {
                SetDataSource(actualProductTemplates);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Handle event that report ts data changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnReportTemplateObjectsChanged(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }

            // The report type column is toggled before binding, and it is hidden when the list is
            // null.
            LoadDisplaySettings();
            ShowHideReportTypeColumn(actualReportTemplateObjectsList);

            if (actualReportTemplateObjectsList != null)
            {
                var dataView = new DataView(actualReportTemplateObjectsList.ReportSettings);
                SetDataSource(dataView);
                SelectLastSelectedItem();
            }
        }

        /// <summary>
        /// Handle event that detail changed
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void OnDetailChanged(object sender, EventArgs e)
        {
            // A disposed control ignores detail changes.
            if (IsDisposed)
            {
                return;
            }

            // An initialized detail control replaces the current details, fills the panel and
            // shows both split panels. The split container is named after the detail control's
            // type, and its splitter position is restored only once it sits on a form.
            if (detailViewControl != null && detailViewControl.IsInitialized)
            {
                ClearDetails();
                scrollableControlDetailsView.Controls.Add(detailViewControl);
                detailViewControl.Dock = DockStyle.Fill;
                detachableControlDetails.Visible = true;
                splitContainerControlDetails.PanelVisibility = SplitPanelVisibility.Both;
                splitContainerControlDetails.Name = detailViewControl.GetType().ToString();
                if (splitContainerControlDetails.FindForm() != null)
                {
                    UIFormsBO.DefaultInstance.SplitterKeeperSet.GetOrAdd(splitContainerControlDetails).Restore(splitContainerControlDetails, RESTORE_PHASE.SHOWN);
                }
            }
            else
            {
                // Hide the detail control and expand to overview control
                HideDetails();
            }
        }

        /// <summary>
        /// Calibration data changes take the same sample binding path as the other sample lists.
        /// </summary>
        private void OnCalibrationBackingObjectsChanged(object sender, EventArgs e)
        {
            SetSampleDataSouce(actualCalibrationBackingObjectsList);
        }
    }
}
