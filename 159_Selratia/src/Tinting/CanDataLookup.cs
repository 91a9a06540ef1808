/*
 * A DevExpress lookup editor that lists cans from a CanData table, filtered to the current
 * colorant set together with rows whose colorant set is Guid.Empty, and lets callers select a can
 * by its OID. The column layout and data source are applied once, on the first filter update. A
 * can OID requested while its row is not in the filtered view is remembered and applied again when
 * the table or the formulation type changes. Setting ColorantSetOID refilters and raises
 * EditValueChanged, but it does not reapply the remembered OID.
 */
using System;
using System.ComponentModel;
using System.Data;
using Selratia.Localization.Abstractions;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace Selratia.Tinting
{
    public class CanDataLookup : DevExpress.XtraEditors.LookUpEdit
    {
        /// <summary>
        /// The editor's data source; its RowFilter decides which cans are listed, and CanDataOID
        /// searches this filtered view.
        /// </summary>
        private readonly DataView canDataView = new DataView();       
        private Guid colorantSetOID;
        private FORMULATION_TYPE dispenserFormulationType;
        /// <summary>
        /// Guards SetLookAndFeel so the layout is built only on the first call.
        /// </summary>
        private int callCount = 0;
        /// <summary>
        /// A can OID waiting for its row to appear in the view; Guid.Empty means nothing is
        /// pending.
        /// </summary>
        private Guid rememberedOID;

        public CanDataLookup() 
        {
        }

        private void SetLookAndFeel() 
        {
            if (callCount == 0)
            {
                callCount++;
                this.SuspendLayout();
                Literals literals = Literals.Instance;
                // The data source is assigned only here, so until the first filter update
                // Properties.DataSource is not this view and CanDataOID only remembers the
                // requested OID.
                this.Properties.DataSource = this.canDataView;
                this.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Tahoma", 8.25F);
                this.Properties.AppearanceDropDown.Options.UseFont = true;
                this.Properties.Buttons.Clear();
                this.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
                this.Properties.Columns.Clear();
                this.Properties.Columns.AddRange(new LookUpColumnInfo[]{
                    new LookUpColumnInfo("Name", literals.GetLiteral("CAN_NAME"), 150, FormatType.None, "", true, HorzAlignment.Default, ColumnSortOrder.Ascending),
                    new LookUpColumnInfo("TotalAmount", literals.GetLiteral("CAN_MAX_CAPACITY"), 60, FormatType.Numeric, "####0.##", true, HorzAlignment.Default, ColumnSortOrder.None),
                    new LookUpColumnInfo("MinimumAmount", literals.GetLiteral("CAN_MIN_AMOUNT"), 60, FormatType.Numeric, "####0.##", true, HorzAlignment.Default), 
                    new LookUpColumnInfo("PrefilledAmount", literals.GetLiteral("CAN_PREFILLED_AMOUNT"), 60, FormatType.Numeric, "####0.##", true, HorzAlignment.Default),
                    new LookUpColumnInfo("ColorantSetName", literals.GetLiteral("COLORANTSET"), 100, FormatType.None, "", true, HorzAlignment.Default)});
                this.Properties.DisplayMember = "Name";
                this.Properties.Name = "Properties";
                this.Properties.NullText = "<Please select>";
                this.Properties.BestFitMode = BestFitMode.BestFitResizePopup;                
                // BestFit sizes the popup to the columns defined just above, so it must follow the
                // column setup.
                this.Properties.BestFit();
                this.Properties.SortColumnIndex = 0;
                this.ResumeLayout();
            }
        }

        private void UpdateCanDataContainerList()
        {
            SetLookAndFeel();
            // The switch has only a default case, so every formulation type currently produces the
            // same filter.
            switch (dispenserFormulationType)
            {
                default:
                    // For a colorant set OID g, the filter reads ColorantSet_OID = 'g'OR
                    // ColorantSet_OID = '00000000-0000-0000-0000-000000000000', so cans of that
                    // set and cans with an empty colorant set are both listed.
                    this.canDataView.RowFilter = "ColorantSet_OID = '" + this.colorantSetOID.ToString() + "'OR ColorantSet_OID = '" + Guid.Empty.ToString() + "'";
                        break;
            }           
        }

        /// <summary>
        /// A can requested before it was in the filtered list is applied again once the list
        /// changes. The field is cleared before CanDataOID is set, which remembers it again when the
        /// can is still missing.
        /// </summary>
        private void ApplyRememberedCanDataOID()
        {
            if (this.rememberedOID != Guid.Empty)
            {
                Guid temp = this.rememberedOID;
                this.rememberedOID = Guid.Empty;
                this.CanDataOID = temp;
            }
        }

        [DefaultValue(null)]
        public TintingDS.CanDataDataTable CanDataTable
        {
            // Write-only property. The order matters: the table is bound and filtered, the
            // selection is cleared, and only then is a remembered OID looked up in the new rows.
            set
            {
                this.canDataView.Table = value;
                this.UpdateCanDataContainerList();
                this.ItemIndex = -1;
                this.ApplyRememberedCanDataOID();
            }
        }

        [DefaultValue("00000000-0000-0000-0000-000000000000")]
        public Guid ColorantSetOID
        {
            get
            {
                return this.colorantSetOID;
            }
            set
            {
                // Assigning the same value does nothing, so no refilter and no EditValueChanged
                // event occur.
                if(value != this.colorantSetOID)
                {
                    this.colorantSetOID = value;
                    this.UpdateCanDataContainerList();
                    this.RaiseEditValueChanged();
                }
            }
        }

        [DefaultValue(0)]
        public FORMULATION_TYPE DispenserFormulationType
        {
            get
            {
                return this.dispenserFormulationType;
            }
            set
            {
                if(value != this.dispenserFormulationType)
                {
                    this.dispenserFormulationType = value;
                    this.UpdateCanDataContainerList();
                    // Unlike ColorantSetOID, a formulation type change also retries the remembered
                    // can.
                    this.ApplyRememberedCanDataOID();
                }
            }
        }

        [DefaultValue("00000000-0000-0000-0000-000000000000")]
        public Guid CanDataOID
        {
            get
            {
                // When EditValue was set directly to a DataRowView while no item index is
                // selected, the OID is read from that row, which must be a CanDataRow.
                if (this.ItemIndex == -1 && this.EditValue != null)                    
                    return ((TintingDS.CanDataRow)((System.Data.DataRowView)this.EditValue).Row).CanData_OID;

                // Otherwise the OID is read from the data source at the selected index, and
                // Guid.Empty is returned when no value comes back.
                object val = this.Properties.GetDataSourceValue("CanData_OID", this.ItemIndex);
                if (val != null)
                    return (Guid)val;
                else
                    return Guid.Empty;
            }
            set
            {
                DataView dv = this.Properties.DataSource as DataView;
                if (dv != null)
                {
                    // find index             
                    int foundIndex = -1;
                    // Linear search through the filtered view that stops at the first row with the
                    // requested OID.
                    for (int i = 0; i < dv.Count && foundIndex == -1; i++)
                    {
                        if (((TintingDS.CanDataRow)dv[i].Row).CanData_OID == value)
                        {
                            foundIndex = i;
                        }
                    }
                    // An OID that is not found sets ItemIndex to -1, which clears the visible
                    // selection.
                    this.ItemIndex = foundIndex;
                    if (foundIndex >= 0)
                    {
                        // set the editvalue, be sure to set a DataRowView in order to have something selected
                        this.EditValue = dv[foundIndex];
                        this.rememberedOID = Guid.Empty;
                    }
                    // An OID that is not in the filtered view is kept, so a later table or
                    // formulation-type change can select it; Guid.Empty is never remembered.
                    if (foundIndex == -1 && value != Guid.Empty)
                        this.rememberedOID = value;
                }
                // This also covers a control whose data source has not been set yet, before the
                // first filter update.
                if (dv == null || dv.Count == 0)
                {
                    // datasource is not filled in yet, remember this OID until then
                    if (value != Guid.Empty)
                        this.rememberedOID = value;
                }
            }
        }        
    }
}
