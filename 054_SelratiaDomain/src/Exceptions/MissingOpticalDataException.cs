/*
 * Recipe calculation error reporting the colorant set, engine model and measuring basis for which
 * optical data is missing.
 */
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MissingOpticalDataException(string colorantSetName, ScientificEngineModel scientificEngineModel, bool volumetric)
    : RecipeCalculationErrorException
{
    public string ColorantSetName { get; } = colorantSetName;
    public ScientificEngineModel ScientificEngineModel { get; } = scientificEngineModel;
    public bool Volumetric { get; } = volumetric;

    /// <summary>
    /// False selects the gravimetric text, true the volumetric one.
    /// </summary>
    public string VolumetricGravimetricDisplayString => !Volumetric ? LiteralsResx.Gravimetric : LiteralsResx.Volumetric;

    /// <summary>
    /// The template is filled in this order: set name, model, then the basis text.
    /// </summary>
    public override string Message => string.Format(LiteralsResx.MissingOpticalDataForGravimetricVolumetricModel, ColorantSetName, ScientificEngineModel, VolumetricGravimetricDisplayString);
}
