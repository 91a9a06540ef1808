using System.ComponentModel;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

/// <summary>
/// Holds the on/off flag and the element states of the expert system panel, saved with the recipe
/// template blob. The short aliases are the stored keys.
/// </summary>
public class ExpertSystemControlState : ModelBase
{
    private bool isExpertSystemControlEnabled;

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "IsExSyCoEn")]
    public bool IsExpertSystemControlEnabled
    {
        get => isExpertSystemControlEnabled;
        set => SetValuePersistent(ref isExpertSystemControlEnabled, value);
    }
}
