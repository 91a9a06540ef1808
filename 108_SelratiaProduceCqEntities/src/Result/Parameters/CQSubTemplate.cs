namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
/// CQSubTemplate
/// </summary>
/// <seealso cref="IEquatable{T}" />
public record CQSubTemplate(Guid TemplateOid,
    string TemplateName,
    Guid ColorantSetOid);
