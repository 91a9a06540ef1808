/*
 * Converts Lanletix recipe records between '#'-separated text lines and LanletixRecipeDataObject
 * instances, and builds dosing requests from stored recipe results. The two Init methods split one
 * incoming line into exactly 17 columns and copy only the header-level columns, accepting only
 * lines tagged "C" or "A". GetDosingRequestFromRecipe fills a data object from a result row, its
 * predicted sample and its colorant set, and rescales finished recipes to a fixed dosing quantity.
 * GetLanletixFormatStringArray writes such an object out as one fixed-width line per ingredient,
 * in the column order the parsers read.
 */
using System;
using System.Globalization;

namespace ExternalRecipe.Lanletix.Adapter
{
    using Biz;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Data.ColorantSet;
    using Selratia.Localization.Abstractions;

    internal static class FileFormatHelper
    {
        internal const string CorrectionRequestStartTag = "C";
        internal const string InitialRequestStartTag = "A";
        /// <summary>
        /// Field delimiter for both parsing and writing. Every written field is followed by it, so
        /// an output line splits into 16 fields plus a trailing empty column, which gives the 17
        /// columns the parsers require.
        /// </summary>
        internal const char Separtor = '#';

       
        /// <summary>
        /// Returns null unless the line has 17 columns tagged "C"; otherwise copies the header
        /// columns and stamps the current local time. Columns 1, 4, 6, 7 and 16 (counter, raw
        /// material number, per-ingredient quantity, blank and trailing empty) are skipped, so any
        /// ingredient line yields the same header data.
        /// </summary>
        internal static LanletixRecipeDataObject InitCorrectionRequestFromLanletixFormatString(string lanletixFormatString, Guid recipeOid, bool isInitialRequest)
        {
            var columns = lanletixFormatString.Split(Separtor);

            // The tag check uses the untrimmed column, so " C" is rejected; the Trim below only
            // matters for char.Parse.
            if (columns.Length != 17 || columns[0] != CorrectionRequestStartTag)
            {
                return null;
            }

            // Column 3 holds the full recipe number, which is split at its dot, e.g. "R1.02"
            // becomes "R1" and "02".
            return new LanletixRecipeDataObject(recipeOid, isInitialRequest, DateTime.UtcNow.ToLocalTime())
            {
                Identifikation = char.Parse(columns[0].Trim()),
                Auftragsnummer = columns[2].Trim(),
                RezeptnummerWithoutExtension = RecipeNamingHelper.GetRecipeWithoutExtension(columns[3].Trim()),
                Extension = RecipeNamingHelper.GetExtension(columns[3].Trim()),
                DosierAndKorrekturMenge = columns[5].Trim(),
                SollGesamtMenge = columns[8].Trim(),
                IstGesamtMenge = columns[9].Trim(),
                Folientyp = columns[10].Trim(),
                Betriebsmittel = columns[11].Trim(),
                DruckDessin = columns[12].Trim(),
                Veredelung = columns[13].Trim(),
                Folienfarbe = columns[14].Trim(),
                Praegung = columns[15].Trim()
            };
        }
        /// <summary>
        /// Same layout as the correction parser, but it requires tag "A" and creates the object
        /// with an empty Guid and the initial-request flag set.
        /// </summary>
        public static LanletixRecipeDataObject InitInitialRequestFromLanletixFormatString(string lanletixFormatString)
        {
            var columns = lanletixFormatString.Split(Separtor);

            if (columns.Length != 17 || columns[0] != InitialRequestStartTag)
            {
                return null;
            }

            return new LanletixRecipeDataObject(Guid.Empty, true, DateTime.UtcNow.ToLocalTime())
            {
                Identifikation = char.Parse(columns[0].Trim()),
                Auftragsnummer = columns[2].Trim(),
                RezeptnummerWithoutExtension = RecipeNamingHelper.GetRecipeWithoutExtension(columns[3].Trim()),
                Extension = RecipeNamingHelper.GetExtension(columns[3].Trim()),
                DosierAndKorrekturMenge = columns[5].Trim(),
                SollGesamtMenge = columns[8].Trim(),
                IstGesamtMenge = columns[9].Trim(),
                Folientyp = columns[10].Trim(),
                Betriebsmittel = columns[11].Trim(),
                DruckDessin = columns[12].Trim(),
                Veredelung = columns[13].Trim(),
                Folienfarbe = columns[14].Trim(),
                Praegung = columns[15].Trim()
            };
        }

        /// <summary>
        /// Throws when the predicted sample is missing or has no solid-recipe rows, or when a
        /// product code is absent both on the row and on the colorant-set ingredient. Finished
        /// recipes get dosing quantity "100.000", rescaled quantities and tag 'D'; others keep
        /// their summed quantities and get tag 'B'.
        /// </summary>
        public static LanletixRecipeDataObject GetDosingRequestFromRecipe(ResultDS.ResultRow resultRow, bool isFinishedRecipe)
        {
            var lanletixFormat = new LanletixRecipeDataObject(resultRow.Result_OID, isFinishedRecipe, DateTime.UtcNow.ToLocalTime());

            string header, material, fien, color, wet, dry;
            // header, material and fien become order number, recipe number and extension; dry and
            // wet later become the target and actual totals.
            LanletixColibriFLogicAdapter.ReadGeneralRecipeCustomProperties(resultRow, out header, out material, out fien, out color, out wet, out dry);

            lanletixFormat.Auftragsnummer = header;
            lanletixFormat.RezeptnummerWithoutExtension = material;
            lanletixFormat.Extension = fien;
            
            var sample = Samples.GetSample(resultRow.Predicted_Sample_OID);

            if (sample == null || sample.SolidRecipe.Count < 1)
            {
                throw new Exception("NO_CORRECTED_RECIPE_FOUND");
            }

            var colorantSet = ColorantSets.GetColorantSetBo(resultRow.ColorantSet);
            var sum = 0d;

            for (var i = 0; i < sample.SolidRecipe.Count; i++)
            {
                var row = sample.SolidRecipe[i];
                var ingredient = LanletixIngredient.CreateNew();
                // A product code on the recipe row wins; the colorant-set ingredient is consulted
                // only when the row's code is null or empty.
                if (row.IsProductCodeNull() || string.IsNullOrEmpty(row.ProductCode))
                {
                    
                    var ingredientRow = colorantSet.Ingredient.FindByIngredient_OID(row.Ingredient_OID);

                    if (ingredientRow != null && !ingredientRow.IsProductCodeNull() && !string.IsNullOrEmpty(ingredientRow.ProductCode))
                    { 
                        ingredient.RohmaterialNummer = ingredientRow.ProductCode;
                    }
                    else
                    {
                        throw new Exception(string.Format(Literals.Instance.GetLiteral("NO_PRODUCT_CODE_DEFINED"), row.IngredientName));
                    }
                }
                else
                {
                    ingredient.RohmaterialNummer = row.ProductCode;
                }
                // The counter is 1-based and follows solid-recipe order.
                ingredient.RohmaterialZahler = i + 1;

                // handle correction case for non finished recipes
                if (resultRow.Sequence > 1 && !isFinishedRecipe)
                {
                    // Whichever concentration is chosen here is rounded to three decimals before
                    // it enters the sum.
                    ingredient.SollMenge = NumberFormatHelper.GetRoundedValue(row.FormulationConcentration_1);
                }
                else
                {
                    ingredient.SollMenge = NumberFormatHelper.GetRoundedValue(row.FormulationConcentration);
                }

                lanletixFormat.Ingredients.Add(ingredient);

                // The sum of rounded values becomes the dosing quantity for unfinished recipes and
                // the divisor when finished ones are rescaled.
                sum += ingredient.SollMenge;
            }

            // handle formulation case for finished recipe with given dosing weight
            if (isFinishedRecipe)
            {
                lanletixFormat.DosierAndKorrekturMenge = "100.000";
                var recalculatedSum = 0.0;
                LanletixIngredient maxConcentrationIngredient = null;

                foreach (var ingredient in lanletixFormat.Ingredients)
                {
                    // Each share is scaled by target/sum and rounded again, so the total can miss
                    // the target slightly.
                    ingredient.SollMenge = NumberFormatHelper.GetRoundedValue(ingredient.SollMenge / sum * lanletixFormat.DosierAndKorrekturMengeAsDouble);
                    recalculatedSum += ingredient.SollMenge;
                    // Strict less-than keeps the first of several equal maxima.
                    if (maxConcentrationIngredient == null || maxConcentrationIngredient.SollMenge < ingredient.SollMenge)
                    {
                        maxConcentrationIngredient = ingredient;
                    }
                }

                // Any residual rounding error goes entirely onto the largest ingredient. Example
                // with target 100 and three equal quantities: each becomes 33.333, the total is
                // 99.999, so the first becomes 33.334 and the total matches.
                if (Math.Abs(lanletixFormat.DosierAndKorrekturMengeAsDouble - recalculatedSum) > 0.0000001 && maxConcentrationIngredient != null)
                {
                    maxConcentrationIngredient.SollMenge = maxConcentrationIngredient.SollMenge - recalculatedSum + lanletixFormat.DosierAndKorrekturMengeAsDouble;
                }

                lanletixFormat.Identifikation = 'D';
            }
            else
            {
                // Invariant culture keeps '.' as decimal separator; default double formatting
                // drops trailing zeros, so 12.5 is written as "12.5".
                lanletixFormat.DosierAndKorrekturMenge = NumberFormatHelper.GetRoundedValue(sum).ToString(CultureInfo.InvariantCulture);
                lanletixFormat.Identifikation = 'B';
            }

            lanletixFormat.SollGesamtMenge = dry;
            lanletixFormat.IstGesamtMenge = wet;

            // read additional columns from correction request UDF
            string foliType;
            string equiType;
            string printDessin;
            string veredelung;
            string folienColor;
            string praegung;
            string unusedProperty;

            // The seventh output is read but not copied into the request.
            LanletixColibriFLogicAdapter.ReadAdditionalRecipeCustomProperties(resultRow, out foliType, out equiType, out printDessin, out veredelung, out folienColor, out praegung, out unusedProperty);
            lanletixFormat.Folientyp = foliType;
            lanletixFormat.Betriebsmittel = equiType;
            lanletixFormat.DruckDessin = printDessin;
            lanletixFormat.Veredelung = veredelung;
            lanletixFormat.Folienfarbe = folienColor;
            lanletixFormat.Praegung = praegung;

            return lanletixFormat;
        }

        /// <summary>
        /// Produces count+1 lines: index 0 is an empty string and ingredient i goes to index i+1,
        /// each line repeating all header fields. With no ingredients only the empty line is
        /// returned.
        /// </summary>
        internal static string[] GetLanletixFormatStringArray(LanletixRecipeDataObject recipe)
        {
            var lines = new string[recipe.Ingredients.Count + 1];
            lines[0] = string.Empty;

            for (int i = 0; i < recipe.Ingredients.Count; i++)
            {
                // Negative alignment widths left-align and pad on the right, positive ones pad on
                // the left. Padding never truncates, so a value longer than its commented width
                // lengthens the line and shifts the later fields.
                lines[i + 1] = recipe.Identifikation.ToString(CultureInfo.InvariantCulture) + Separtor
                    + string.Format(CultureInfo.InvariantCulture, "{0,2:0}", recipe.Ingredients[i].RohmaterialZahler) + Separtor // 2 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-18}", recipe.Auftragsnummer) + Separtor  // 18 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-18}", recipe.RezeptnummerWithExtension) + Separtor // 18 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-18}", recipe.Ingredients[i].RohmaterialNummer) + Separtor // 18 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,10:0.000}", recipe.DosierAndKorrekturMengeAsDouble) + Separtor // 10 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,10:0.000}", recipe.Ingredients[i].SollMenge) + Separtor // 10 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-10}", string.Empty) + Separtor // 10 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,10}", recipe.SollGesamtMenge) + Separtor // 10 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,10}", recipe.IstGesamtMenge) + Separtor // 10 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.Folientyp) + Separtor // 8 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.Betriebsmittel) + Separtor // 8 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.DruckDessin) + Separtor // 8 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.Veredelung) + Separtor // 8 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.Folienfarbe) + Separtor // 8 length
                    + string.Format(CultureInfo.InvariantCulture, "{0,-8}", recipe.Praegung) + Separtor; // 8 length
            }
            return lines;
        }
    }
}
