using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// Reference to a sub template of the calculation parameters: the template by Oid and name and
/// the colorant set it is tied to.
/// </summary>
public class SubTemplate : ModelBase, IReadOnlySubTemplate
{
    [ModelProperty(PropertyAlias = "TeOi")]
    public Guid TemplateOid { get => templateOid; set => SetValuePersistent(ref templateOid, value); }

    [ModelProperty(PropertyAlias = "TeNa")]
    public string TemplateName { get => templateName; set => SetValuePersistent(ref templateName, value); }

    [ModelProperty(PropertyAlias = "CoSeOi")]
    public Guid ColorantSetOid { get => colorantSetOid; set => SetValuePersistent(ref colorantSetOid, value); }

    private Guid templateOid;
    private string templateName;
    private Guid colorantSetOid;

    public Guid GetTemplateOid() => TemplateOid;
    public string GetTemplateName() => TemplateName;
    public Guid GetColorantSetOid() => ColorantSetOid;
}
