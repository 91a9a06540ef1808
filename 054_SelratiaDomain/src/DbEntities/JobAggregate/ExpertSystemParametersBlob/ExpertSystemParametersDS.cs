namespace Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;

/// <summary>
/// Hand-kept members of the typed DataSet (the generated part is ExpertSystemParametersDS.Designer.cs):
/// optional columns read back as domain values, a missing one as its default.
/// </summary>
public partial class ExpertSystemParametersDS
{
    public partial class ExpertApplicationRow
    {
        /// <summary>
        /// False when the blob has no value, as the domain property's default.
        /// </summary>
        public bool KeepBadIngredientsOrDefault => !IsKeepBadIngredientsNull() && KeepBadIngredients;
    }

    public partial class ExposedRow
    {
        public Guid GetColorantSetOid1() => IsColorantSetOid1Null() ? Guid.Empty : ColorantSetOid1;

        public Guid GetColorantSetOid2() => IsColorantSetOid2Null() ? Guid.Empty : ColorantSetOid2;

        public string GetColorantSetAlias1() => IsColorantSetAlias1Null() ? null : ColorantSetAlias1;

        public string GetColorantSetAlias2() => IsColorantSetAlias2Null() ? null : ColorantSetAlias2;
    }

    // used by 188_SelratiaPersistence
    /// <summary>
    /// Brings a blob written by an older schema up to the current one: each column the loaders
    /// read that the blob left empty gets the domain class's default (Exposed and
    /// KeepBadIngredients already read back their defaults, and a missing Flags row is added by
    /// ExpertSystemParameters itself).
    /// </summary>
    public void UpgradeDataset()
    {
        foreach (ExpertSystemParameterRow row in ExpertSystemParameter)
        {
            if (row.IsLimitKindNull()) row.LimitKind = 0;
            if (row.IsDefaultValueNull()) row.DefaultValue = 0.0;
            if (row.IsMemoNull()) row.Memo = string.Empty;
            if (row.IsExpertOption_OIDNull()) row.ExpertOption_OID = Guid.Empty;
            if (row.IsExpertGroup_OIDNull()) row.ExpertGroup_OID = Guid.Empty;
        }

        foreach (ExpertApplicationRow row in ExpertApplication)
        {
            if (row.IsNameNull()) row.Name = string.Empty;
            if (row.IsTreatAsNull()) row.TreatAs = 0;
            if (row.IsDefaultApplicationNull()) row.DefaultApplication = false;
        }

        foreach (FlagsRow row in Flags)
        {
            if (row.IsSwitchedOnNull()) row.SwitchedOn = true;
        }
    }
}
