/*
 * Writes the last sequence of an export recipe as fixed-width, '#'-separated CRLF lines, one per
 * ingredient, each repeating the sequence name and the total amount. In correction mode each
 * amount is predicted minus physical for that ingredient, and lines at or below Epsilon are
 * dropped; without a predicted sample it falls back to plain physical amounts. The caller's stream
 * stays open and is rewound after writing.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ImportExportTools.Abstractions.Interfaces.FluidDosingSystem;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using Microsoft.Extensions.Logging;

namespace Selratia.ImportExportTools.Infrastructure.FluidDosingSystem;

public class FluidDosingSystemExporter : IFluidDosingSystemExporter
{
    private readonly ILogger<FluidDosingSystemExporter> logger;

    private const string Separator = "#";
    private const string NewLine = "\r\n";
    private const int ProductCodeWidth = 16;
    private const int InfoWidth = 20;
    private const int IndexWidth = 2;
    private const int NumberWidth = 10;
    private const string NumberFormat = "F5";
    /// <summary>
    /// Used only in correction mode: differences of 1e-07 or less, including negative ones, produce
    /// no line.
    /// </summary>
    private const double Epsilon = 1e-07;

    public FluidDosingSystemExporter(ILogger<FluidDosingSystemExporter> logger)
    {
        this.logger = logger;
    }

    // -------------------------------------------------------------------------------------------------------
    //                                           Public Methods
    // -------------------------------------------------------------------------------------------------------
    public async Task WriteToStreamAsync(Stream outputStream, ExportRecipe recipe, CancellationToken cancellationToken)
    {
        // leaveOpen keeps the caller's stream usable after the writer is disposed;
        // UTF8Encoding(false) writes no byte-order mark.
        using var streamWriter = new StreamWriter(outputStream, new UTF8Encoding(false), bufferSize: 4096, leaveOpen: true);
        try
        {
            cancellationToken.ThrowIfCancellationRequested();
            var result = recipe.Sequences.LastOrDefault();
            // An empty sequence list writes nothing and returns without error.
            if (result == null)
            {
                logger.LogError("There is no data to export.");
                return;
            }

            var forCorrection = recipe.ForCorrection;
            var predicted = result.Predicted;
            var physical = result.Physical;

            if (forCorrection && predicted is null)
            {
                logger.LogInformation("No predicted recipe available but 'forCorrection' is required - will fall back to take the physical");
                forCorrection = false;
            }
            
            // Outside correction mode the physical sample is used, or the predicted one if
            // physical is null; in correction mode it is always the predicted one.
            var sample = physical != null && !forCorrection ? physical : predicted;
            if (sample?.OrderedIngredients == null)
            {
                logger.LogError("There is no data to export. RecipeID '{ResultSequenceId}'", result.Id);
                return;
            }

            var items = sample.OrderedIngredients
                .Select(ingredient => (ingredient, amount: GetAmount(ingredient, forCorrection, physical)))
                .Where(x => !forCorrection || x.amount > Epsilon)
                .ToList();

            var totalAmount = items.Sum(x => x.amount);
            // The first field marks the mode: K for correction, O otherwise.
            var systemNr = forCorrection ? "K" : "O";
            var formattedTotalAmount = Format(totalAmount);
            var emptyInfo = new string(' ', InfoWidth);
            var index = 1;

            var payload = new StringBuilder();
            foreach (var (ingredient, amount) in items)
            {
                // Blank product codes fall back to the ingredient name; PadRight pads to 16
                // characters but never truncates a longer value.
                var productCode = string.IsNullOrWhiteSpace(ingredient.ProductCode) ? ingredient.IngredientName : ingredient.ProductCode;
                var productCodeField = productCode.PadRight(ProductCodeWidth);
                // Example line for index 1, total 12.5 and amount 2.5: 'O# 1#name#' plus 20
                // spaces, the product code padded to 16, then '#  12.50000#   2.50000' and CRLF.
                payload.Append(systemNr).Append(Separator)
                    .Append(index.ToString(CultureInfo.InvariantCulture).PadLeft(IndexWidth)).Append(Separator)
                    .Append(result.Name).Append(Separator)
                    .Append(emptyInfo).Append(Separator)
                    .Append(productCodeField).Append(Separator)
                    .Append(formattedTotalAmount).Append(Separator)
                    .Append(Format(amount)).Append(NewLine);
                index++;
            }

            await streamWriter.WriteAsync(payload, cancellationToken);
            await streamWriter.FlushAsync(cancellationToken);
            // Setting Position requires a seekable stream; it lets the caller read the output from
            // the start.
            outputStream.Position = 0;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, "WriteToStream");
            throw;
        }
    }

    /// <summary>
    /// The correction amount is predicted minus the physical amount with the same IngredientOid, or
    /// the full predicted amount if none matches: 5.0 and 3.2 give 1.8.
    /// </summary>
    private static double GetAmount(ExportIngredient ingredient, bool forCorrection, ExportSample? physical)
    {
        if (!forCorrection) return ingredient.Amount;
        var physicalAmount = physical?.OrderedIngredients?.FirstOrDefault(i => i.IngredientOid == ingredient.IngredientOid)?.Amount ?? 0;
        return ingredient.Amount - physicalAmount;
    }

    private static string Format(double value) => value.ToString(NumberFormat, CultureInfo.InvariantCulture).PadLeft(NumberWidth);
}
