/*
 * Thickness steps on a single sample, driven by amount type, coating type and thickness
 * definition; the adjust and revert methods take identical inputs. ScaleNewAmounts scales the
 * amounts of the given type in solid recipes by a factor.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Computation;

public interface IInkFilmThicknessSubroutine
{
    void AdjustInkFilmThickness(ISamplePoco sample, AmountTypeEnum amountTypeEnum, CoatingTypeEnum coatingTypeEnum, ThicknessDefinition thicknessDefinition);
    void RevertInkFilmThicknessAdjustment(ISamplePoco sample, AmountTypeEnum amountTypeEnum, CoatingTypeEnum coatingTypeEnum, ThicknessDefinition thicknessDefinition);
    void ScaleNewAmounts(IReadOnlyCollection<ISolidRecipe> solidRecipes, double factor, AmountTypeEnum amountType);
}
