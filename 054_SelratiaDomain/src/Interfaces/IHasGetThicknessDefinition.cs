/*
 * Thickness definition access; GetThicknessDefinition may return null, so callers must check.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces;

public interface IHasGetThicknessDefinition
{
    bool GetUseThicknessDefinitionOrDefault();
    ThicknessDefinition? GetThicknessDefinition();
}
