/*
 * Maps in both directions between CxF3 object type strings and the import/export sample type enum.
 * Each known type is a shared static instance holding its string Id. An implicit conversion lets
 * an instance stand in for that string. Both lookups fall back to Standard for anything they do
 * not match.
 */
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Dtos;

namespace Selratia.ImportExportTools.Infrastructure.Cxf;

public class CxF3ObjectType
{
    private const string StandardId = "Standard";
    private const string TrialId = "Trial";
    private const string TargetId = "Target";
    private const string SubstrateId = "Substrate";
    private const string ColorantId = "Colorant";
    private const string PredictedId = "Predicted";
    private const string RecipeId = "Recipe";
    private const string BatchCorrectionId = "BatchCorrection";

    public static readonly CxF3ObjectType Standard = new(StandardId);
    public static readonly CxF3ObjectType Trial = new(TrialId);
    public static readonly CxF3ObjectType Target = new(TargetId);
    public static readonly CxF3ObjectType Substrate = new(SubstrateId);
    public static readonly CxF3ObjectType Colorant = new(ColorantId);
    public static readonly CxF3ObjectType Predicted = new(PredictedId);
    public static readonly CxF3ObjectType Recipe = new(RecipeId);
    public static readonly CxF3ObjectType BatchCorrection = new(BatchCorrectionId);


    /// <summary>
    /// Private, so the static fields are the only instances of this type.
    /// </summary>
    CxF3ObjectType(string id)
    {
        Id = id;
    }

    public string Id { get; }

    /// <summary>
    /// Recipe and BatchCorrection are never returned here, and any sample type not tested below
    /// yields Standard.
    /// </summary>
    public static CxF3ObjectType GetCxFObjectType(ImportExportSampleType sampleType)
    {
        if (sampleType == ImportExportSampleType.Substrate)
            return Substrate;

        if (sampleType == ImportExportSampleType.Target)
            return Target;

        if (sampleType == ImportExportSampleType.Standard)
            return Standard;

        if (sampleType == ImportExportSampleType.Trial)
            return Trial;

        if (sampleType == ImportExportSampleType.Colorant)
            return Colorant;
			
        if (sampleType == ImportExportSampleType.Predicted)
            return Predicted;
        
        return Standard;
    }

    /// <summary>
    /// Matching is exact and case-sensitive, so "standard" or null gives Standard. "Recipe" maps to
    /// Predicted, so a Recipe string comes back as the Predicted object type on a round trip.
    /// "BatchCorrection" has no arm and also yields Standard.
    /// </summary>
    public static ImportExportSampleType GetSampleType(string objectType)
    {
        return objectType switch
        {
            StandardId => ImportExportSampleType.Standard,
            TrialId => ImportExportSampleType.Trial,
            TargetId => ImportExportSampleType.Target,
            SubstrateId => ImportExportSampleType.Substrate,
            PredictedId => ImportExportSampleType.Predicted,
            RecipeId => ImportExportSampleType.Predicted,
            ColorantId => ImportExportSampleType.Colorant,
            _ => ImportExportSampleType.Standard
        };
    }

    /// <summary>
    /// Passing Trial where a string is expected yields "Trial"; the argument must be non-null
    /// because its Id is read directly.
    /// </summary>
    public static implicit operator string(CxF3ObjectType cxF3ObjectType)
    {
        return cxF3ObjectType.Id;
    }
}
