/*
 * Writes the ##1 formula table of a PrismaPro SDF file by draining recipes from the shared recipe
 * buffer. It stops when the buffer is empty and marked complete, or when cancellation is
 * requested. Each recipe becomes a PrismaProFormula: the base code comes from its ingredients, the
 * product code from the PrismaPro cache, the can size and unit from the first can-list entry, and
 * the colorant quantities are converted to the requested unit. WriteRecipeAsync then renders each
 * formula as one comma-separated line that matches the header built from
 * maxNoOfColorantsPerFormula.
 */
using System.Collections.ObjectModel;
using System.Text;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.SelratiaReader;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.WritersV401;

public static class Hash1RecipeWriter
{
    /// <summary>
    /// Returns the number of formula lines written, paired with rejectedCounter.
    /// </summary>
    public static async Task<Tuple<int, int>> Write(StreamWriter prismaProStreamWriter, SelratiaDataCache selratiaDataCache, PrismaProDataCache prismaProDataCache,
        double ratio, UnitSpecificationName unitSpecificationName, IProgress<Domain.ProgressInformation> progress, CancellationToken cT, int maxNoOfColorantsPerFormula = 5)
    {

        var hash1HeaderStringBuilder = new StringBuilder();
        hash1HeaderStringBuilder.AppendLine("##1 - Formula Table");

        // With the default of 5, the header has 6 leading columns, 10 colourant/quantity columns
        // and 3 trailing ones, 19 in all.
        hash1HeaderStringBuilder.Append("Collection,Product Code,Colour Name,Based on can size,Based on Unit,Base,");
        for (int i = 1; i <= maxNoOfColorantsPerFormula; i++)
        {
            hash1HeaderStringBuilder.AppendFormat("Colourant {0},Quantity {0},",i);
        }

        hash1HeaderStringBuilder.AppendLine("Formula_date,Surcharge,Rgb");
        await prismaProStreamWriter.WriteAsync(hash1HeaderStringBuilder.ToString()).ConfigureAwait(false);

        var recipeCounter = 0;
        var rejectedCounter = 0;


        // TryTake returns at once, so while the buffer is empty but not yet complete the loop
        // keeps polling without waiting. The loop ends only when the buffer is empty and complete,
        // or on cancellation, which is checked after each pass.
        while (true)
        {
            if (selratiaDataCache.RecipeBuffer.TryTake(out ColorHubRecipe? posRecipe))
            {
                var unitConversion = Domain.Abstractions.Factory.ServiceLocator.ObjectFactory.Create<IUnitHelper>();

                var prismaProFormula = new PrismaProFormula
                {
                    ColorName = posRecipe.Name,
                    CollectionName = posRecipe.Collection
                };


                //Find base color...
                var prismaProIngredients =
                    posRecipe.Ingredients.Where(i => i.IngredientType == 1).OrderByDescending(i => i.Amount).ToList();
                prismaProIngredients.AddRange(posRecipe.Ingredients.Where(i => i.IngredientType != 1).OrderByDescending(i => i.Amount).ToList());
                // Ingredients of type 1 come first, then all others, and each group is sorted by
                // descending amount. The first Base-type entry in this order is therefore the Base
                // ingredient with the largest amount; if there is none, the base code is empty.
                var baseSolidRecipe = prismaProIngredients.FirstOrDefault(solidRecipe => solidRecipe.IngredientType == (int)Specify.Domain.Models.ColorantSetAggregate.IngredientType.Base);
                prismaProFormula.BaseCode = baseSolidRecipe == null ? "" : baseSolidRecipe.ProductCode;
                
                prismaProFormula.ProductCode = prismaProDataCache.GetPrismaProProductCode(posRecipe.Product);

                //Assuming that selratiaDataCache.CanList only contains 1 row for color systems.
                var colorCan = selratiaDataCache.CanList.ElementAt(0).CanData;
                // Only the first can is read. An empty CanList makes ElementAt throw, and a null
                // TotalAmount throws when Value is read.
                prismaProFormula.BasedOnCanSize = colorCan.TotalAmount!.Value;
                // The DosageUnit number is cast directly to CanSizeUnit, so both enums must share
                // numeric values.
                prismaProFormula.BasedOnUnit = (CanSizeUnit)colorCan.DosageUnit;

                prismaProFormula.FormulaDate = posRecipe.CreationDate;
                prismaProFormula.Surcharge = 0;
                prismaProFormula.FormulaKind = FormulaKind.COLLECTION;


                prismaProFormula.Colorants = new Collection<PrismaProIngredient>();
                // Colorants are taken in the recipe's original ingredient order, not in the sorted
                // list above, and every other ingredient type is skipped.
                foreach (var selratiaColorant in posRecipe.Ingredients)
                {
                    if (selratiaColorant.IngredientType != (int)Specify.Domain.Models.ColorantSetAggregate.IngredientType.Colorant)
                        continue;

                    var dosageUnit = ConvertUnitSpecificationNameToDosageUnit(unitSpecificationName);
                    // The factor depends only on the can's unit and the requested unit, so it is
                    // the same for every colorant of every recipe.
                    var factor = unitConversion.UnitConversionFactor((DOSAGE_UNIT)selratiaDataCache.CanList.ElementAt(0).CanData.DosageUnit, dosageUnit);

                    // SelveraFormulaMixingMachine falls to the default LITER target and then
                    // divides by ratio: a factor of 2, a ratio of 4 and an amount of 10 give 10 *
                    // 2 / 4 = 5.
                    if (unitSpecificationName == UnitSpecificationName.SelveraFormulaMixingMachine)
                        factor /= ratio;

                    prismaProFormula.Colorants.Add(new PrismaProIngredient
                    {
                        Quantity = selratiaColorant.Amount * factor,
                        ColorantCode = selratiaColorant.ProductCode ?? ""
                    });
                }

                //Best effort to pad all formulas with maxNoOfColorantsPerFormula, but in worst case PrismaPro fails and crashes...
                for (var j = prismaProFormula.Colorants.Count; j < maxNoOfColorantsPerFormula; j++)
                {
                    // Padding never removes entries, so a recipe with more colorants than
                    // maxNoOfColorantsPerFormula keeps them all, and its line has more columns
                    // than the header.
                    prismaProFormula.Colorants.Add(new PrismaProIngredient
                    {
                        Quantity = 0,
                        ColorantCode = ""
                    });
                }


                await WriteRecipeAsync(prismaProStreamWriter, prismaProFormula, maxNoOfColorantsPerFormula).ConfigureAwait(false);

                // The counter is reported before it is incremented, so the first recipe shows as
                // 0.
                progress?.Report(new Domain.ProgressInformation($"Writing ##1 - Formula Table... {recipeCounter:N6.0}: {posRecipe.Name}", null, 0, recipeCounter, -1));
                recipeCounter++;
            }
            else
            {
                //Queue is empty...
                if (selratiaDataCache.RecipeBuffer.IsCompleted)
                    break;
            }

            // On cancellation the loop stops, but the end-of-table line below is still written.
            if (cT.IsCancellationRequested)
                break;
        }

        prismaProStreamWriter.WriteLine("##1 - END TABLE");
        return new Tuple<int, int>(recipeCounter, rejectedCounter);
    }

    /// <summary>
    /// Values are written without quoting or escaping, so a comma inside a collection, product or
    /// color name shifts every later column.
    /// </summary>
    private static async Task WriteRecipeAsync(StreamWriter prismaProStreamWriter, PrismaProFormula prismaProFormula, int maxNoOfColorantsPerFormula)
    {
        var stringBuilder = new StringBuilder();

        stringBuilder.Append($"{prismaProFormula.CollectionName},");
        stringBuilder.Append($"{prismaProFormula.ProductCode},");
        stringBuilder.Append($"{prismaProFormula.ColorName},");
        // This uses the invariant culture, so the decimal separator is always a point.
        stringBuilder.Append(FormattableString.Invariant($"{prismaProFormula.BasedOnCanSize},"));
        stringBuilder.Append($"{prismaProFormula.BasedOnUnit},");
        stringBuilder.Append($"{prismaProFormula.BaseCode},");

        foreach (var coliantcode in prismaProFormula.Colorants)
        {
            stringBuilder.Append($"{coliantcode.ColorantCode},");
            // Shows at most three decimals in the invariant culture, so 1.23456 gives "1.235". A
            // padding entry gives an empty code followed by "0".
            stringBuilder.Append(FormattableString.Invariant($"{coliantcode.Quantity:#######0.###},"));
        }

        stringBuilder.Append($"{prismaProFormula.FormulaDate:yyyy-MM-dd},");
        // Surcharge is formatted with the current culture; Write always sets it to 0, so this
        // prints "0".
        stringBuilder.Append($"{prismaProFormula.Surcharge},");
        stringBuilder.Append($"{prismaProFormula.Rgb}");


        await prismaProStreamWriter.WriteLineAsync(stringBuilder.ToString()).ConfigureAwait(false);
    }

    /// <summary>
    /// Maps the requested unit specification to the target dosage unit. Any name not listed,
    /// including SelveraFormulaMixingMachine, maps to LITER.
    /// </summary>
    private static DOSAGE_UNIT ConvertUnitSpecificationNameToDosageUnit(UnitSpecificationName unitSpecificationName) =>
        unitSpecificationName switch
        {
            UnitSpecificationName.PrismaPro => DOSAGE_UNIT.QUART,
            UnitSpecificationName.PrismaPro1Gallon => DOSAGE_UNIT.GALLON,
            UnitSpecificationName.PrismaPro2_5Liter => DOSAGE_UNIT.LITER,
            UnitSpecificationName.Selvera => DOSAGE_UNIT.FL_OZ,
            _ => DOSAGE_UNIT.LITER
        };
}
