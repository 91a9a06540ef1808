using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// The leftover template chosen for a calculation, by Oid and name, and whether the current
/// settings are used instead of the template's.
/// </summary>
public class LeftoverTemplate : ModelBase, IReadOnlyLeftoverTemplate
{
    [ModelProperty(PropertyAlias = "TeOi")]
    public Guid TemplateOid { get => templateOid; set => SetValuePersistent(ref templateOid, value); }

    [ModelProperty(PropertyAlias = "TeNa")]
    public string TemplateName { get => templateName; set => SetValuePersistent(ref templateName, value); }

    [ModelProperty(PropertyAlias = "UsCuSe")]
    public bool UseCurrentSettings { get => useCurrentSettings; set => SetValuePersistent(ref useCurrentSettings, value); }

    private Guid templateOid;
    private string templateName;
    private bool useCurrentSettings;

    public Guid GetTemplateOid() => TemplateOid;
    public string GetTemplateName() => TemplateName;
    public bool GetUseCurrentSettings() => UseCurrentSettings;
}
