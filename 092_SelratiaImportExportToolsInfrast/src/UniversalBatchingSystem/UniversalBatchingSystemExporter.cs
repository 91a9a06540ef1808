/*
 * Writes the last sequence of an export recipe into the caller's stream as tab-separated,
 * section-based text: a [Recipe] header, an [Assortment] header with one [ComponentN] block per
 * ingredient, then [MeasValue] and [ActRecipe] remission lines. It exports the physical sample
 * unless correction output is asked for and a predicted sample exists. Component blocks are built
 * first in a StringBuilder, because the header's Quantity line needs their summed amounts. After
 * flushing, the stream is rewound to position 0, so it must be seekable.
 */
using System.Text;
using System.Text.Json;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using Selratia.ImportExportTools.Abstractions.Interfaces.UniversalBatchingSystem;
using Microsoft.Extensions.Logging;
using System.Globalization;
using System.Linq;

namespace Selratia.ImportExportTools.Infrastructure.UniversalBatchingSystem;

public class UniversalBatchingSystemExporter : IUniversalBatchingSystemExporter
{
    private readonly ILogger<UniversalBatchingSystemExporter> _logger;

    public UniversalBatchingSystemExporter(ILogger<UniversalBatchingSystemExporter> logger)
    {
        _logger = logger;
    }


    public async Task WriteToStreamAsync(Stream outputStream, ExportRecipe recipe, CancellationToken cancellationToken)
    {
        // The last argument, leaveOpen true, means disposing the writer in the finally block
        // flushes it but does not close the caller's stream.
        var streamWriter = new StreamWriter(outputStream, Encoding.UTF8, 4096, true);
        try
        {
            cancellationToken.ThrowIfCancellationRequested();


            // Only the last sequence is exported. With no sequences nothing is written, and the
            // stream position is left as it was.
            ExportResultSequence resultSequence = recipe.Sequences.LastOrDefault();
            if (resultSequence is null)
            {
                _logger.LogError("There is no data to export.");
                return;
            }

            var forCorrection = recipe.ForCorrection;
            var printForCorrection = false;

            var predicted = resultSequence.Predicted;
            var physical = resultSequence.Physical;
            // Correction output is computed against the predicted sample, so without one the
            // export falls back to a basic export.
            if (forCorrection && predicted is null)
            {
                _logger.LogInformation(
                    "No predicted recipe available for 'forCorrection' is required - will fall back to take the physical");
                forCorrection = false;
            }

            ExportSample exportRecipe = null;

            // If forCorrection is still true here, predicted is non-null. If both samples are
            // null, exportRecipe stays null and the next check returns. printForCorrection marks
            // that the physical sample was chosen and later gates the [MeasValue] spectrum.
            if(physical is not null && !forCorrection)
            {
                exportRecipe = physical;
                printForCorrection = true;
            }
            else
            {
                exportRecipe = predicted;
            }

            if (exportRecipe?.OrderedIngredients is null)
            {
                _logger.LogError("There is no data to export. RecipeID '{ResultSequenceId}'", resultSequence.Id);
                return;
            }


            var i = 1;
            var baseBuilder = new StringBuilder(1000);


            var quantity = 0d;
                
            var absorptionSume = 0d;
            // Both sums are taken whichever sample is exported: absorptionSume over the predicted
            // amounts, pigmentSume over the physical amounts.
            foreach (var solidRecipe in predicted?.OrderedIngredients ??Array.Empty<ExportIngredient>())
            {
                absorptionSume += solidRecipe.Amount;
            }
                
            var pigmentSume = 0d;
            foreach (var solidRecipe in physical?.OrderedIngredients ?? Array.Empty<ExportIngredient>())
            {
                pigmentSume += solidRecipe.Amount;
            }
            // Example: predicted sum 120 and physical sum 100 give pigmentFactor 0.2. inkScale is
            // then 20 in correction mode and 100 otherwise.
            var pigmentFactor = pigmentSume > 0 ? absorptionSume / pigmentSume - 1.0 : 1.0;
            var inkScale = forCorrection ? absorptionSume - pigmentSume : pigmentSume;
            // A zero, tiny or negative scale (for example, predicted summing below physical in
            // correction) becomes 100, which keeps the divisions below finite.
            if(inkScale < 0.0000001)
                inkScale = 100;

            foreach (var solidRecipe in exportRecipe.OrderedIngredients)
            {
                baseBuilder.Append($"[Component{i}]\r\n");
                var id = string.IsNullOrWhiteSpace(solidRecipe.ProductCode)
                    ? solidRecipe.IngredientName
                    : solidRecipe.ProductCode;

                baseBuilder.Append($"ID=\t{id}\r\n");
                baseBuilder.Append($"Info=\t{solidRecipe.Comment}\r\n");

                var amount = solidRecipe.Amount;
                // In correction mode each component gets only its added amount: predicted minus
                // the physical amount with the same IngredientOid, or minus 0 if there is none.
                // Example: 30 - 25 = 5, and with inkScale 20 the part is 0.25.
                if (forCorrection) // there is only for pigment ingredients a difference: there will be a printing on current paper print
                {
                    amount -= physical?.OrderedIngredients?
                        .FirstOrDefault(i => i.IngredientOid == solidRecipe.IngredientOid)?
                        .Amount ?? 0;
                }

                // Quantity sums the unscaled, possibly reduced amounts, not the parts.
                quantity += amount;
                var part = Math.Round(amount / inkScale, 5);
                    
                // Invariant culture keeps "." as the decimal separator whatever the machine
                // locale.
                var partStr = part.ToString(CultureInfo.InvariantCulture);
                baseBuilder.Append($"Part=\t{partStr}\r\n");
                baseBuilder.Append("\r\n");
                i++;
            }

            await streamWriter.WriteLineAsync("[Recipe]");
            await streamWriter.WriteLineAsync("ProtocolVersion=\t1");
            await streamWriter.WriteLineAsync($"Type=\t{(forCorrection ? "Correction" : "Basic")}");

            await streamWriter.WriteLineAsync($"ID=\t{resultSequence.Name}");
            await streamWriter.WriteLineAsync($"Info=\t{resultSequence.Memo}");
            
            // A missing creation date falls back to local current time, written as day-month-year
            // and 24-hour time.
            var creationDate = resultSequence.CreationDate ?? DateTime.Now;
            var date = creationDate.ToString("dd-MM-yyyy");
            var time = creationDate.ToString("HH:mm:ss");
            await streamWriter.WriteLineAsync($"Date=\t{date}\t{time}");
                
            var usedLeftovers = exportRecipe.HasLeftover ? "YES" : "NO";
            await streamWriter.WriteLineAsync($"UseLeftovers=\t{usedLeftovers}");
            var quantityStr = Math.Round(quantity,5).ToString(CultureInfo.InvariantCulture);
            await streamWriter.WriteLineAsync($"Quantity=\t{quantityStr}");
            // The factor is written only for correction exports. Otherwise the value after the tab
            // is empty.
            await streamWriter.WriteLineAsync($"AddInkQuantityFactor=\t{(forCorrection ? pigmentFactor.ToString(CultureInfo.InvariantCulture) : string.Empty)}");
                
            await streamWriter.WriteLineAsync($"IFT=\t{resultSequence.RelativeThickness.ToString("0.00000", CultureInfo.InvariantCulture)}");
            await streamWriter.WriteLineAsync($"WeightPerArea=\t1.00000"); 
            await streamWriter.WriteLineAsync();


            await streamWriter.WriteLineAsync("[Assortment]");
            await streamWriter.WriteLineAsync($"ID=\t{recipe.ColorantSetName}");
            await streamWriter.WriteLineAsync($"Info=\t{recipe.ColorantSetMemo}");
            await streamWriter.WriteLineAsync();
            // Writes the buffered component blocks, each already ending in a blank line.
            await streamWriter.WriteAsync(baseBuilder, cancellationToken);



            await streamWriter.WriteLineAsync("[MeasValue]");
            await streamWriter.WriteLineAsync("M_Cond=\tPolAbs");
            var physRemissionSpec = string.Empty;
            // A measured spectrum is written only when the physical sample was exported and its
            // first measurement has spectra. Values are rounded to 5 decimals, separated by two
            // tabs, and the trailing tabs are trimmed. Otherwise Remission stays empty.
            if (printForCorrection && exportRecipe.Measurements.Count > 0)
            {
                if (exportRecipe.Measurements.FirstOrDefault()?.Spectra.Count > 0)
                {
                    var convertSpec = Selratia.Compute.Abstractions.Common.LegacySpectrumConverter.ConvertSpectrum36(exportRecipe.GetDefaultSpectrum());
                    physRemissionSpec = convertSpec.Aggregate(physRemissionSpec,
                        (current, t) => current + (Math.Round(t, 5).ToString(CultureInfo.InvariantCulture) + "\t\t"));
                    physRemissionSpec = physRemissionSpec.TrimEnd("\t".ToCharArray());
                }
            }

            await streamWriter.WriteLineAsync($"Remission=\t{physRemissionSpec}");


            await streamWriter.WriteLineAsync();

            await streamWriter.WriteLineAsync("[ActRecipe]");
            await streamWriter.WriteLineAsync("M_Cond=\tPolAbs");
            var actRemissionSpec = string.Empty;
            // The predicted spectrum is written whenever available, independent of which sample
            // was exported.
            if (predicted?.Measurements.Count > 0)
            {
                if (predicted.Measurements.FirstOrDefault()?.Spectra.Count > 0)
                {
                    var converted = Selratia.Compute.Abstractions.Common.LegacySpectrumConverter.ConvertSpectrum36(predicted.GetDefaultSpectrum());
                    actRemissionSpec = converted.Aggregate(actRemissionSpec,
                        (current, t) => current + (Math.Round(t, 5).ToString(CultureInfo.InvariantCulture) + "\t\t"));
                    actRemissionSpec = actRemissionSpec.TrimEnd("\t".ToCharArray());
                }
            }

            await streamWriter.WriteLineAsync($"Remission=\t{actRemissionSpec}");

            await streamWriter.WriteLineAsync();
            await streamWriter.WriteLineAsync();
            // The flush must happen before rewinding, so the caller reads the complete text from
            // the start.
            await streamWriter.FlushAsync(cancellationToken);
            outputStream.Position = 0;
        }
        catch (Exception e)
        {
            // Cancellation and stream errors are logged and rethrown unchanged.
            _logger.LogError(e, "WriteToStream");
            throw;
        }
        finally
        {
            streamWriter.Dispose();
        }

    }
}
