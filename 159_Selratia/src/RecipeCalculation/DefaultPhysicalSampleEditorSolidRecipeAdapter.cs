/*
 * A default solid recipe adapter for the physical sample editor that changes nothing. Both methods
 * return the working sample or working formulation parameters they were given and ignore the other
 * arguments.
 */
using Selratia.Biz.Interfaces;
using Selratia.Biz.Datasets;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.RecipeCalculation;

public class DefaultPhysicalSampleEditorSolidRecipeAdapter:IPhysicalSampleEditorSolidRecipeAdapter
{
    public SampleDS GetPhysicalSample(SampleDS workingPhysicalSample, ResultDS result, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet)
    {
        return workingPhysicalSample;
    }

    public FormulationParametersDS GetFormulationParameters(FormulationParametersDS workingFormulationParameters, ResultDS.ResultRow resultRow)
    {
        return workingFormulationParameters;
    }
}
