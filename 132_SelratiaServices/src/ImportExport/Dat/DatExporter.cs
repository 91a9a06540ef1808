/*
 * Writes one comma-separated line for each solid ingredient of a job result's sample into a stream
 * the caller owns, then rewinds that stream so the caller can read it from the start. Each line
 * holds a 1-based index, the quoted result name and memo, the quoted ingredient name, and the
 * concentration rounded to two decimals in invariant culture.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Services.ImportExport.Dat;

/// <summary>
/// DAT Exporter
/// </summary>
[ExcludeFromCodeCoverage]
public class DatExporter : IDatExporter
{
    /// <summary>
    /// The logger
    /// </summary>
    protected readonly IColibriLoggerSingleton Logger;


    /// <summary>
    /// Initializes a new instance of the <see cref="DatExporter" /> class.
    /// </summary>
    /// <param name="logger">The logger.</param>
    public DatExporter(IColibriLoggerSingleton logger)
    {
        Logger = logger;
    }

    /// <summary>
    /// Writes to stream.
    /// </summary>
    /// <param name="outputStream">The output stream.</param>
    /// <param name="recipe">The recipe.</param>
    public void WriteToStream(Stream outputStream, Result recipe)
    {
        using StreamWriter streamWriter = new(outputStream, System.Text.Encoding.UTF8, 4096, true);
        // The writer was created with leaveOpen set to true, so disposing it at the end of the
        // method leaves the caller's stream open and readable.
        try
        {
            // The physical sample is used when present; otherwise the predicted sample is used.
            var sample = recipe.PhysicalSample ?? recipe.PredictedSample;

            // With no solid recipes, nothing is written and the stream position is not reset.
            if (sample.SolidRecipes == null)
            {
                return;
            }

            int index = 1;
            foreach (var solidRecipe in sample.SolidRecipes)
            {
                var amount = solidRecipe.GetAmount(AmountType.Concentration.Enum);

                // Example: index 1, name R1, memo M, ingredient Red and amount 3.14159 give
                // 1,"R1","M","Red",3.14.
                var line = $"{index},\"{recipe.Name}\",\"{recipe.Memo}\",\"{solidRecipe.IngredientName}\",{Math.Round(amount, 2).ToString(System.Globalization.CultureInfo.InvariantCulture)}";
                streamWriter.WriteLine(line);
                index++;
            }

            // Flushing before rewinding is required: otherwise the buffered text would be written
            // by the later dispose at position 0, over the start of the stream.
            streamWriter.Flush();
            outputStream.Position = 0;
        }
        catch (Exception e)
        {
            // The error is logged and rethrown unchanged, so the caller still sees the original
            // exception.
            Logger.Error(nameof(WriteToStream), e);
            throw;
        }

    }
}
