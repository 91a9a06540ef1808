using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the quality control panel, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class QualityControlState : ModelBase
{
    private bool isQualityControlEnabled;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsQuCoEn")]
    public bool IsQualityControlEnabled
    {
        get => isQualityControlEnabled;
        set => SetValuePersistent(ref isQualityControlEnabled, value);
    }
}
