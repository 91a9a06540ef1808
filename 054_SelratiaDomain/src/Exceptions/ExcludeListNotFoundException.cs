/*
 * Recipe calculation error naming an exclude list that could not be found for a template and
 * colorant set.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class ExcludeListNotFoundException(Guid excludeListOid, string templateName, string colorantSetName)
    : RecipeCalculationErrorException
{
    public Guid ExcludeListOid { get; } = excludeListOid;
    private string TemplateName { get; } = templateName;
    private string ColorantSetName { get; } = colorantSetName;

    /// <summary>
    /// Null template or colorant set names show as "?" so each of the three placeholders gets a
    /// value.
    /// </summary>
    public override string Message => string.Format(LiteralsResx.CouldNotFindExcludeList0OnTemplate1ForColorantSet2, ExcludeListOid, (TemplateName ?? "?"), (ColorantSetName ?? "?"));
}
