/*
 * Turns a Colibri answer into a CxF3 document and writes it to the given stream. The last sequence
 * result of each recipe is wrapped as an export recipe. These go through the exporter's
 * batch-correction export, together with the answer's key-value pairs. The export settings come
 * from the factory, with every listed exclusion switched off. The stream writer then serializes
 * the resulting document into the output stream.
 */
using Selratia.DORRORO.Colibri.Domain.Interfaces;
using Selratia.DORRORO.Colibri.Domain.Objects;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.ImportExport.Dispensing;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using Selratia.ImportExportTools.Infrastructure.Cxf;
using System.Linq;

namespace Selratia.DORRORO.Colibri.Services.ImportExport.CxF3;

public class EvmeriaControlCxF3AnswerCreator : IEvmeriaControlCxF3AnswerCreator
{
    private readonly ICxF3ExportSettingsFactory cxF3ExportSettingsFactory;
    private readonly ICxF3StreamWriter cxF3StreamWriter;
    private readonly ICxF3Exporter cxF3Exporter;

    public EvmeriaControlCxF3AnswerCreator(ICxF3Exporter cxF3Exporter,
                                          ICxF3StreamWriter cxF3StreamWriter,
                                          ICxF3ExportSettingsFactory cxF3ExportSettingsFactory)
    {
        this.cxF3Exporter = cxF3Exporter;
        this.cxF3StreamWriter = cxF3StreamWriter;
        this.cxF3ExportSettingsFactory = cxF3ExportSettingsFactory;
    }

    public void WriteStream(System.IO.Stream outputStream, ColibriAnswer colibriAnswer)
    {
        // Only the last sequence result of each recipe is exported, and the results keep the order
        // of the Recipes collection.
        var results = colibriAnswer.Recipes.Select(r => r.Recipe.LastSequenceResult).ToArray();

        var cxf3ExportSettings = cxF3ExportSettingsFactory.CreateCxF3ExportSettings();

        // Whatever defaults the factory sets, these five flags are cleared. The solid recipe,
        // color differences, spectral values, over-black spectra and Lab of standards are
        // therefore all requested in the export.
        cxf3ExportSettings.ExcludeSolidRecipeInRecipeExport = false;
        cxf3ExportSettings.ExcludeColorDifferencesInRecipeExport = false;
        cxf3ExportSettings.ExcludeSpectralValuesInRecipeExport = false;
        cxf3ExportSettings.ExcludeOverBlackSpectra = false;
        cxf3ExportSettings.ExcludeLabOfStandards = false;


        // An empty Recipes collection still reaches the exporter, as an empty recipe array.
        var cxf3 = cxF3Exporter.BatchCorrection(cxf3ExportSettings, results.Select(i => new ExportRecipe(i)).ToArray(), colibriAnswer.GetKeyValuePairs());

        cxF3StreamWriter.WriteToStream(outputStream, cxf3);
    }
}
