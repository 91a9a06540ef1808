/*
 * Thickness lookup whose result depends on the given sub-industry value.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public interface IHasThickness
{
    double GetThicknessOrDefault(SubIndustryTypeSafe subIndustry);
}
