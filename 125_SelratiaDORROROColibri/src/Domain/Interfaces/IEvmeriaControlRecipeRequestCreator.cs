/*
 * Contract for building CxF3 recipe requests. Both methods take the same arguments except one
 * Guid: an initial request names the colormatch template Oid, and a follow-up names the recipe
 * Oid. Each request pairs a target sample and a physical sample, each with its own relative ink
 * film thickness.
 */
using Selratia.DORRORO.Colibri.Domain.Constants;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.DORRORO.Colibri.Domain.Interfaces;

public interface IEvmeriaControlRecipeRequestCreator
{
    CxF CreateInitialRequest(
        string description,
        string jobId,
        string jobName,
        AmountTypeEnum amountTypeEnum,
        Enumerations.EvmeriaControlDeltaType evmeriaControlDeltaType,
        int numRecipes,
        Guid colormatchTemplateOid,
        Sample targetSample,
        double targetSampleRelativeInkFilmThickness,
        Sample physicalSample,
        double physicalSampleRelativeInkFilmThickness,
        Substrate substrate,
        CxF3ExportSettings cxF3ExportSettings);

    /// <summary>
    /// The recipe Oid sits where CreateInitialRequest takes the template Oid, so passing the wrong
    /// Guid still compiles.
    /// </summary>
    CxF CreateFollowUpRequest(
        string description,
        string jobId,
        string jobName,
        AmountTypeEnum amountTypeEnum,
        Enumerations.EvmeriaControlDeltaType evmeriaControlDeltaType,
        int numRecipes,
        Guid recipeOid,
        Sample targetSample,
        double targetSampleRelativeInkFilmThickness,
        Sample physicalSample,
        double physicalSampleRelativeInkFilmThickness,
        Substrate substrate,
        CxF3ExportSettings cxF3ExportSettings);
}
