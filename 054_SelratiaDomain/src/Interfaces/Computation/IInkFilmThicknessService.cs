/*
 * Adjusts and reverts ink film thickness for a formulation and a sample. Both methods take the
 * same inputs: the formulation, the sample, the formulation parameters and an amount type.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.Interfaces.Computation;

public interface IInkFilmThicknessService
{
    void AdjustThickness(IPartialFormulation formulation, ISamplePoco sample, IFormulationParameters formulationParameters, AmountTypeEnum amountTypeEnum);
    void RevertThicknessAdjustment(IPartialFormulation formulation, ISamplePoco sample, IFormulationParameters formulationParameters, AmountTypeEnum amountTypeEnum);
}
