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
}
