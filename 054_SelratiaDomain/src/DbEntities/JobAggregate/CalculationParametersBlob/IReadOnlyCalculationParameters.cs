/*
 * Full calculation settings that inherit the flat sub-parameters and add nested groups for lights,
 * sub-templates, sort weights, the leftover template, substrate absorbency and the ink-calibrated
 * substrate. GetNoDigitsColorimetry is declared here beside the inherited GetNumDigitsColorimetry,
 * and the two are separate members.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlyCalculationParameters : IReadOnlySubCalculationParameters
{
    IReadOnlyCollection<IReadOnlyLight> GetLights();
    IReadOnlyCollection<IReadOnlySubTemplate> GetSubTemplates();
    IReadOnlySortWeight GetSortWeight();
    IReadOnlyLeftoverTemplate GetLeftoverTemplate();
    IReadOnlySubstrateAbsorbencyParameters GetSubstrateAbsorbencyParameters();
    IReadOnlyInkCalibratedSubstrateParameters GetInkCalibratedSubstrateParameters();
    int GetNoDigitsColorimetry();
}
