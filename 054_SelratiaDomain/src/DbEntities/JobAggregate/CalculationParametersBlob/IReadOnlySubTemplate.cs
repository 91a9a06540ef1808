/*
 * Sub-template reference giving the template Guid and name plus its colorant set Guid.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlySubTemplate
{
    Guid GetTemplateOid();
    string GetTemplateName();
    Guid GetColorantSetOid();
}
