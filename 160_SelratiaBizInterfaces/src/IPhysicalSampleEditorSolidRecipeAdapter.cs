/*
 * Builds a physical sample dataset from a working sample, result, formulation parameters and
 * colorant set, and builds formulation parameters from working ones and a result row. The
 * recipe-correction entry points accept it optionally.
 */
using Selratia.Biz.Datasets;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Biz.Interfaces
{
    public interface IPhysicalSampleEditorSolidRecipeAdapter
    {
        SampleDS GetPhysicalSample(SampleDS workingPhysicalSample, ResultDS result, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet);
        FormulationParametersDS GetFormulationParameters(FormulationParametersDS workingFormulationParameters, ResultDS.ResultRow resultRow);
    }
}
