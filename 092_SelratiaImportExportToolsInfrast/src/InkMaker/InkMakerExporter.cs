/*
 * Writes the last sequence of an export recipe as one text block between '$s_for' and '$e_for':
 * name, memo, '01', an empty line, the total amount, then one 'name amount' line per ingredient.
 * Amounts are rounded to five decimals in invariant culture; in correction mode each is predicted
 * minus the matching physical amount. An empty sequence list makes Last() throw, which is logged
 * and rethrown.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;
using Selratia.ImportExportTools.Abstractions.Interfaces.InkMaker;
using Microsoft.Extensions.Logging;

namespace Selratia.ImportExportTools.Infrastructure.InkMaker;

public class InkMakerExporter : IInkMakerExporter
{
    private readonly ILogger<InkMakerExporter> logger;

    public InkMakerExporter(ILogger<InkMakerExporter> logger)
    {
        this.logger = logger;
    }

    public void WriteToStream(Stream outputStream, ExportRecipe recipe)
    {
        using var writer = new StreamWriter(outputStream, Encoding.UTF8, 4096, leaveOpen: true);
        
        try
        {
	        var result = recipe.Sequences.Last();
	        // The physical sample takes precedence; the predicted one is used only when no
	        // physical sample exists. In correction mode the predicted sample takes precedence.
	        var sample = recipe.ForCorrection
		        ? result.Predicted ?? result.Physical
		        : result.Physical ?? result.Predicted;

	        // With no usable sample nothing is written and the stream position is left unchanged.
	        if (sample?.OrderedIngredients == null) return;
	        
	        // Ingredient lines are buffered because the total they add up to must be written above
	        // them.
	        var ingredients = "";
	        var wholeRecipeAmount = 0D;
	        foreach (var solidRecipe in sample.OrderedIngredients)
	        {
		        var amount = solidRecipe.Amount;
		        if (recipe.ForCorrection)
		        {
			        // When no predicted sample exists, sample is the physical one, so this
			        // subtracts an amount from itself and yields 0 in that case.
			        amount -= result.Physical?.OrderedIngredients?.FirstOrDefault(i =>
				        i?.IngredientOid == solidRecipe.IngredientOid)?.Amount ?? 0;
		        }

		        wholeRecipeAmount += amount;
		        
		        // Math.Round output keeps no trailing zeros, so 2.5 prints as '2.5' and 1.234567
		        // as '1.23457'.
		        var str = Math.Round(amount, 5).ToString(CultureInfo.InvariantCulture);

		        var line = $"{solidRecipe.IngredientName} {str}";

		        ingredients += line + Environment.NewLine;
	        }
	        
	        writer.WriteLine("$s_for");
	        writer.WriteLine(result.Name);
	        writer.WriteLine(result.Memo);
	        writer.WriteLine("01");
	        writer.WriteLine("");
	        
	        // The total sums unrounded amounts and is rounded once, so it can differ slightly from
	        // the sum of the printed lines.
	        var str2 = Math.Round(wholeRecipeAmount,5).ToString(CultureInfo.InvariantCulture);
	        writer.WriteLine(str2);
	        writer.Write(ingredients);
	        
	        writer.WriteLine("$e_for");
	        
	        writer.Flush();
	        outputStream.Position = 0;
        }
        catch (Exception ex)
        {
            logger.LogError(ex, nameof(WriteToStream));
            throw;
        }
    }
}
