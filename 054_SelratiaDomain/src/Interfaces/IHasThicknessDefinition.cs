/*
 * Adds setting and clearing of a ThicknessDefinition to the read side inherited from
 * IHasGetThicknessDefinition.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces;

public interface IHasThicknessDefinition :
    IHasGetThicknessDefinition
{
    void SetThicknessDefinition(ThicknessDefinition thicknessDefinition);

    void ClearThicknessDefinition();
}
