/*
 * Declares one Calculate call that takes a CalcMode, a sample row, formulation parameters and a
 * volumetric flag. It returns nothing.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISeFormulationWrapper
{
   void Calculate(
        CalcMode mode,
        ISamplePoco sampleRow,
        IFormulationParameters formulationParams,
        bool volumetric);
}
