/*
 * Wraps one CanData row of a TintingDS as a business object. The row either comes from an existing
 * TintingBo or is loaded by OID into a new TintingBo. Typed properties read the row and turn a
 * database null into a default (empty string, 0, false, Guid.Empty or a fixed enum value), and
 * setters write straight into the row. Custom properties go through a container created on first
 * use and keyed by this object's OID. Save hands the owning dataset to TintingDO.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.Biz.Tinting
{
    public class CanDataImpl : BOImpl
    {
        /// <summary>
        /// Owns the dataset that holds canDataRow; Save persists that dataset, so the row has to
        /// stay in it.
        /// </summary>
        private readonly TintingBo tintingBo;
        private readonly TintingDS.CanDataRow canDataRow;
        /// <summary>
        /// Kept apart from the row, so OID still returns the requested id when the id constructor
        /// finds no row.
        /// </summary>
        private readonly Guid canDataOid;
        /// <summary>
        /// Left null until Properties first creates it.
        /// </summary>
        private ICustomPropertyContainer properties;

        /// <summary>
        /// Takes a row that already exists; nothing is loaded, and edits go into the dataset of the
        /// given TintingBo.
        /// </summary>
        public CanDataImpl(TintingBo tinting, TintingDS.CanDataRow cdRow)
        {
            tintingBo = tinting;
            canDataRow = cdRow;
            canDataOid = cdRow.CanData_OID;
        }

        public CanDataImpl(Guid canDataId)
        {
            canDataOid = canDataId;
            tintingBo = new TintingBo();
            using (TintingDO tintingDo = new TintingDO())
            {
                // The query fills the CanData table of the new TintingBo's dataset, and the data
                // object is disposed at once.
                tintingDo.GetCanDataByOid(tintingBo.DataSet, canDataId);
            }
            // With no matching row canDataRow is null; the first row is taken when the table has
            // any.
            canDataRow = (tintingBo.DataSet.CanData.Count > 0) ? tintingBo.DataSet.CanData[0] : null;
        }

        /// <summary>
        /// Every getter checks the row's null flag first, because a typed DataRow accessor throws
        /// on DBNull; a null Name, for example, reads as "".
        /// </summary>
        public string Name { get { return canDataRow.IsNameNull() ? "" : canDataRow.Name; } set { canDataRow.Name = value; } }
        /// <summary>
        /// A stored int is cast to the enum; a null column reads as SOLVENT_BORNE.
        /// </summary>
        public FORMULATION_TYPE FormulationType { get { return canDataRow.IsFormulationTypeNull() ? FORMULATION_TYPE.SOLVENT_BORNE : (FORMULATION_TYPE)canDataRow.FormulationType; } set { canDataRow.FormulationType = (int)value; } }
        public double PrefilledAmount { get { return canDataRow.IsPrefilledAmountNull() ? 0d : canDataRow.PrefilledAmount; } set { canDataRow.PrefilledAmount = value; } }
        public double TotalAmount { get { return canDataRow.IsTotalAmountNull() ? 0d : canDataRow.TotalAmount; } set { canDataRow.TotalAmount = value; } }
        public double MinimumAmount { get { return canDataRow.IsMinimumAmountNull() ? 0d : canDataRow.MinimumAmount; } set { canDataRow.MinimumAmount = value; } }
        public Guid ColorantSetOid { get { return canDataRow.IsColorantSet_OIDNull() ? Guid.Empty : canDataRow.ColorantSet_OID; } set { canDataRow.ColorantSet_OID = value; } }
        public Guid ResultOid { get { return canDataRow.IsResult_OIDNull() ? Guid.Empty : canDataRow.Result_OID; } set { canDataRow.Result_OID = value; } }
        public double PrefilledTolerance { get { return canDataRow.IsPrefilledToleranceNull() ? 0d : canDataRow.PrefilledTolerance; } set { canDataRow.PrefilledTolerance = value; } }
        public double BucketTara { get { return canDataRow.IsBucketTaraNull() ? 0d : canDataRow.BucketTara; } set { canDataRow.BucketTara = value; } }
        public DOSAGE_UNIT DosageUnit { get { return canDataRow.IsDosageUnitNull() ? DOSAGE_UNIT.WEIGHT : (DOSAGE_UNIT)canDataRow.DosageUnit; } set { canDataRow.DosageUnit = (int)value; } }
        /// <summary>
        /// Boolean columns read as false when null, so true is returned only for a stored true.
        /// </summary>
        public bool ManualOnTooSmall { get { return (!canDataRow.IsManualOnTooSmallNull() && canDataRow.ManualOnTooSmall); } set { canDataRow.ManualOnTooSmall = value; } }
        public int NumberOfDecimals { get { return canDataRow.IsNumberOfDecimalsNull() ? 0 : canDataRow.NumberOfDecimals; } set { canDataRow.NumberOfDecimals = value; } }
        public int NumberOfLabelsPerCan { get { return canDataRow.IsNumberOfLabelsPerCanNull() ? 0 : canDataRow.NumberOfLabelsPerCan; } set { canDataRow.NumberOfLabelsPerCan = value; } }
        public int NumberOfAdditionalLabels { get { return canDataRow.IsNumberOfAdditionalLabelsNull() ? 0 : canDataRow.NumberOfAdditionalLabels; } set { canDataRow.NumberOfAdditionalLabels = value; } }
        public bool LabelAutoPrint { get { return (!canDataRow.IsLabelAutoPrintNull() && canDataRow.LabelAutoPrint); } set { canDataRow.LabelAutoPrint = value; } }
        public bool PrefilledEditable { get { return (!canDataRow.IsPrefilledEditableNull() && canDataRow.PrefilledEditable); } set { canDataRow.PrefilledEditable = value; } }
        public bool PrefilledFromBalance { get { return (!canDataRow.IsPrefilledFromBalanceNull() && canDataRow.PrefilledFromBalance); } set { canDataRow.PrefilledFromBalance = value; } }
        public int ShowTotalPercentage { get { return canDataRow.IsShowTotalPercentageNull() ? 0 : canDataRow.ShowTotalPercentage; } set { canDataRow.ShowTotalPercentage = value; } }
        public int ShowPrefilledPercentage { get { return canDataRow.IsShowPrefilledPercentageNull() ? 0 : canDataRow.ShowPrefilledPercentage; } set { canDataRow.ShowPrefilledPercentage = value; } }
        public int ShowTotalAmount { get { return canDataRow.IsShowTotalAmountNull() ? 0 : canDataRow.ShowTotalAmount; } set { canDataRow.ShowTotalAmount = value; } }
        /// <summary>
        /// Goes through the row's enum accessor rather than an int cast; a null column reads as
        /// INITIAL_AND_BATCH_CORRECTION.
        /// </summary>
        public DISPENSING_MODE ShowDispensePercentage { get { return canDataRow.IsShowDispensePercentageNull() ? DISPENSING_MODE.INITIAL_AND_BATCH_CORRECTION : canDataRow.ShowDispensePercentageEnum; } set { canDataRow.ShowDispensePercentageEnum = value; } }
        public Guid GroupingOid { get { return canDataRow.IsGrouping_OIDNull() ? Guid.Empty : canDataRow.Grouping_OID; } set { canDataRow.Grouping_OID = value; } }
        public string ProductName { get { return canDataRow.IsProductNameNull() ? "" : canDataRow.ProductName; } set { canDataRow.ProductName = value; } }
        public int NumberOfDecimalsPercent { get { return canDataRow.IsNumberOfDecimalsPercentNull() ? 0 : canDataRow.NumberOfDecimalsPercent; } set { canDataRow.NumberOfDecimalsPercent = value; } }
        public bool ShowProductionCost { get { return (!canDataRow.IsShowProductionCostNull() && canDataRow.ShowProductionCost); } set { canDataRow.ShowProductionCost = value; } }
        public bool ShowRecipeCost { get { return (!canDataRow.IsShowRecipeCostNull() && canDataRow.ShowRecipeCost); } set { canDataRow.ShowRecipeCost = value; } }
        public bool ShowDispensedCost { get { return (!canDataRow.IsShowDispensedCostNull() && canDataRow.ShowDispensedCost); } set { canDataRow.ShowDispensedCost = value; } }
        public Guid BinderOid { get { return canDataRow.IsBinder_OIDNull() ? Guid.Empty : canDataRow.Binder_OID; } set { canDataRow.Binder_OID = value; } }

        /// <summary>
        /// This and the members below forward to Properties, so the first of them to be used
        /// creates the container.
        /// </summary>
        public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum { get { return Properties.CustomPropertyTypeEnum; } }
        public IList<ICustomPropertyType> CustomPropertyTypes { get { return Properties.CustomPropertyTypes; } }

        public void CopyProperties(Guid newGuid)
        {
            Properties.CopyProperties(newGuid);
        }

        public ICustomPropertyContainer CloneProperties(Guid newGuid)
        {
            return Properties.CloneProperties(newGuid);
        }

        public void SaveProperties()
        {
            Properties.SaveProperties();
        }

        public PropertiesDS PropertiesDs
        {
            get { return Properties.PropertiesDS; }
        }

        public ICustomPropertyContainer Properties
        {
            // Created once and cached, so every later call works on the same container and sees
            // its unsaved changes; it is keyed by CANDATA and OID.
            get { return properties ?? (properties = new CustomPropertyContainerImpl(CustomPropertiesType.CANDATA, OID)); }
        }

        public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
        {
            return Properties.GetCustomProperty(type);
        }

        public ICustomPropertyValue GetCustomProperty(string type)
        {
            return Properties.GetCustomProperty(type);
        }

        public bool HasPropertyChanges()
        {
            return Properties.HasPropertyChanges();
        }

        /// <summary>
        /// True only while the row is in the Added state, that is, before its changes are accepted.
        /// </summary>
        public override bool IsNew { get { return RowState == DataRowState.Added; } }

        public override Guid OID { get { return canDataOid; } }

        /// <summary>
        /// Passes the whole owning dataset, not only this row, to SaveCanData; custom properties
        /// are not included and need SaveProperties.
        /// </summary>
        public override bool Save()
        {
            using (TintingDO tintingDo = new TintingDO())
            {
                tintingDo.SaveCanData(tintingBo.DataSet);
            }
            // Returns true whenever SaveCanData returns without throwing.
            return true;
        }

        /// <summary>
        /// Read from the row each time, so it follows every change made through the setters.
        /// </summary>
        public override DataRowState RowState { get { return canDataRow.RowState; } }
    }
}
