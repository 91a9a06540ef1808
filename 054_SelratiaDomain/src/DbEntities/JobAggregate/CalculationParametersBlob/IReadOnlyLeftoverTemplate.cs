/*
 * Names a template by Guid and name, with a use-current-settings flag.
 */
namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlyLeftoverTemplate
{
    Guid GetTemplateOid();
    string GetTemplateName();
    bool GetUseCurrentSettings();
}
