using Selratia.Domain.Abstractions.Factory;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter
{
    /// <summary>
    /// Static collection to create, insert, update and delete records in the MELVATIA Master Table.
    /// </summary>
    public static class MelvatiaMasterReaderWriter
    {
        /// <summary>
        /// Load all Recipes from MELVATIA Master Table.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="existingSelveraRecipes"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task LoadAllAsync(DbConnection connection, ConcurrentDictionary<string, int> existingSelveraRecipes, CancellationToken cT)
        {
            var logger = ObjectFactory.Create<IColibriLoggerSingleton>();

            var recordList = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, "SELECT ColorName, ColorNumber, MfgProductName, FormulaDetailsKey FROM Master;", cT).ConfigureAwait(false);

            int sucess = 0, errors = 0;
            foreach (var record in recordList)
            {
                if (cT.IsCancellationRequested) break;

                // The key is the plain concatenation of ColorName, ColorNumber and MfgProductName,
                // matching UniqueKey. Because there is no separator, "AB"+"C" and "A"+"BC"
                // collide. For the lookup to hit, stored values must already be trimmed the way
                // UniqueKey trims them.
                var uniqueKeyRead = $"{record[0]}{record[1]}{record[2]}";

                try
                {
                    // Rows whose key is not an integer are logged and skipped. A skipped row will
                    // later be treated as new and inserted again.
                    var formulaDetailsKey = Convert.ToInt32(record[3].ToString());

                    // Indexer assignment means that for a duplicate key in the table the last row
                    // read wins.
                    existingSelveraRecipes[uniqueKeyRead] = formulaDetailsKey;
                    sucess++;
                }
                catch (Exception ex)
                {
                    logger.DebugFormat($"object causing error: key = {uniqueKeyRead}, formulaDetailsKey = {record[3]}");
                    logger.DebugFormat(ex.Message);
                    errors++;
                }
            }

            if (errors > 0)
            {
                logger.DebugFormat($"successfully read: {sucess}, errors: {errors}");
            }
        }

        /// <summary>
        /// Unique Key consisting of ColorName, ColorNumber, MfgProductName
        /// </summary>
        /// <param name="melvatiaRecipe"></param>
        /// <returns>unique key</returns>
        private static string UniqueKey(MelvatiaPaintMasterTable melvatiaRecipe)
        {
            // The same lengths as the INSERT columns are used, so a value longer than its column
            // still produces the key that was actually stored.
            return MelvatiaHelper.TrimValueToSize(melvatiaRecipe.ColorName, 50) +
                   MelvatiaHelper.TrimValueToSize(melvatiaRecipe.ColorNumber, 50) +
                   MelvatiaHelper.TrimValueToSize(melvatiaRecipe.MfgProductName, 250);
        }

        /// <summary>
        /// Escapes apostrophes for use inside a quoted SQL text literal.
        /// </summary>
        /// <param name="value"></param>
        /// <returns>escaped value</returns>
        private static string EscapeSql(string value)
        {
            // Doubling apostrophes keeps a value such as O'Neil inside its quoted literal. A null
            // value stays null and is written as an empty literal.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Inserts a recipe to the MELVATIA Master table, writing all fields.
        /// </summary>
        /// <param name="colibriDataCache"></param>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="colorHubRecipe">recipe to write - if null, FormulaDetailKey will already be present in melvatiaRecipe</param>
        /// <param name="cT">cancellation Token</param>
        public static async Task InsertOrUpdateAsync(SelratiaReader.SelratiaDataCache colibriDataCache, MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, ColorHubRecipe colorHubRecipe, CancellationToken cT)
        {
            await InsertOrUpdateAsync(melvatiaDataCache, connection, writeMode, TransformRecipe(melvatiaDataCache, colibriDataCache, colorHubRecipe, cT), cT).ConfigureAwait(false);
        }

        /// <summary>
        /// Inserts a recipe to the MELVATIA Master table, writing all fields.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="melvatiaRecipe">recipe to write</param>
        /// <param name="cT">cancellation Token</param>
        public static async Task InsertOrUpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintMasterTable melvatiaRecipe, CancellationToken cT)
        {
            if (writeMode == WriteMode.InsertOrUpdate)
            {
                // The existing FormulaDetailsKey is reused, so a replaced row keeps its key. New
                // rows draw the next key from the cache counter.
                if (melvatiaDataCache.ExistingSelveraRecipes.TryGetValue(UniqueKey(melvatiaRecipe), out var formulaDetailKey))
                {
                    melvatiaRecipe.FormulaDetailsKey = formulaDetailKey;
                    await UpdateAsync(melvatiaDataCache, connection, writeMode, melvatiaRecipe, cT).ConfigureAwait(false);
                }
                else
                {
                    // The post-increment means the key is taken first and the counter moved
                    // afterwards, giving each new record a distinct key within one run.
                    melvatiaRecipe.FormulaDetailsKey = melvatiaDataCache.NextFormulaDetailsKey++;
                    await InsertAsync(melvatiaDataCache, connection, writeMode, melvatiaRecipe, cT).ConfigureAwait(false);
                }
            }
            else //PreviewOnly - Inserting if not existing for tracking DB counts - not compliant with OLE-DB text driver
            {
                // Preview still runs the insert so that the cache, and with it the counts and the
                // next key, advance exactly as in a real run. Existing recipes are not touched in
                // this mode.
                if (!melvatiaDataCache.ExistingSelveraRecipes.ContainsKey(UniqueKey(melvatiaRecipe)))

                {
                    melvatiaRecipe.FormulaDetailsKey = melvatiaDataCache.NextFormulaDetailsKey++;
                    await InsertAsync(melvatiaDataCache, connection, writeMode, melvatiaRecipe, cT).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Inserts a recipe to the MELVATIA Master table, writing only relevant fields.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="melvatiaRecipe">recipe to write</param>
        /// <param name="cT">cancellation Token</param>
        private static async Task InsertAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintMasterTable melvatiaRecipe, CancellationToken cT)
        {
            var builder = new StringBuilder(capacity: 1500);
            builder.Append("INSERT INTO Master (");
            builder.Append("ColorName, ColorNumber, DateStored, OldDateStored, MfgProductName, ProductID, ProductBaseCode, ");
            builder.Append("Rcolor, Gcolor, Bcolor, BaseName, BaseAmt, Ingredient0Abbr, Ingredient0Amt, Ingredient1Abbr, Ingredient1Amt, Ingredient2Abbr, ");
            builder.Append("Ingredient2Amt, Ingredient3Abbr, Ingredient3Amt, Ingredient4Abbr, Ingredient4Amt, Ingredient5Abbr, Ingredient5Amt, CanSize, ");
            builder.Append("Reflectance400, Reflectance420, Reflectance440, Reflectance460, Reflectance480, Reflectance500, Reflectance520, Reflectance540, ");
            builder.Append("Reflectance560, Reflectance580, Reflectance600, Reflectance620, Reflectance640, Reflectance660, Reflectance680, Reflectance700, ");
            builder.Append("GlossValue, GlossGeometry, PaletteID, IsPalette, IsCorrectable, IsFBook, IsCCard, Region, BarCode, FormulaDetailsKey) ");
            builder.Append("VALUES (");
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.ColorName, 50))}',");
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.ColorNumber, 50))}',");
            // The universal "u" pattern gives "2024-01-02 03:04:05Z". With the Z removed, it
            // becomes a #...# date literal for the text driver.
            builder.Append($"#{$"{melvatiaRecipe.DateStored:u}".TrimEnd('Z')}#,");
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.OldDateStored, 50))}',");
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.MfgProductName, 250))}',");
            builder.Append($"{melvatiaRecipe.ProductId},"); //ProductID is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.ProductBaseCode, 50))}',");
            builder.Append($"{melvatiaRecipe.Rcolor},"); //Rcolor is char, no apostrophes!
            builder.Append($"{melvatiaRecipe.Gcolor},"); //Gcolor is char, no apostrophes!
            builder.Append($"{melvatiaRecipe.Bcolor},"); //Bcolor is char, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.BaseName, 50))}',");
            builder.Append($"{melvatiaRecipe.BaseAmt.ToString(CultureInfo.InvariantCulture)},"); //BaseAmt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient0Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient0Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient0Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient1Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient1Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient1Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient2Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient2Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient2Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient3Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient3Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient3Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient4Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient4Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient4Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Ingredient5Abbr, 50))}',");
            builder.Append($"{melvatiaRecipe.Ingredient5Amt.ToString(CultureInfo.InvariantCulture)},"); //Ingredient5Amt is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.CanSize, 50))}',");
            builder.Append($"{melvatiaRecipe.Reflectance400.ToString(CultureInfo.InvariantCulture)},"); //Reflectance400 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance420.ToString(CultureInfo.InvariantCulture)},"); //Reflectance420 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance440.ToString(CultureInfo.InvariantCulture)},"); //Reflectance440 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance460.ToString(CultureInfo.InvariantCulture)},"); //Reflectance460 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance480.ToString(CultureInfo.InvariantCulture)},"); //Reflectance480 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance500.ToString(CultureInfo.InvariantCulture)},"); //Reflectance500 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance520.ToString(CultureInfo.InvariantCulture)},"); //Reflectance520 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance540.ToString(CultureInfo.InvariantCulture)},"); //Reflectance540 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance560.ToString(CultureInfo.InvariantCulture)},"); //Reflectance560 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance580.ToString(CultureInfo.InvariantCulture)},"); //Reflectance580 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance600.ToString(CultureInfo.InvariantCulture)},"); //Reflectance600 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance620.ToString(CultureInfo.InvariantCulture)},"); //Reflectance620 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance640.ToString(CultureInfo.InvariantCulture)},"); //Reflectance640 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance660.ToString(CultureInfo.InvariantCulture)},"); //Reflectance660 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance680.ToString(CultureInfo.InvariantCulture)},"); //Reflectance680 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.Reflectance700.ToString(CultureInfo.InvariantCulture)},"); //Reflectance700 is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.GlossValue.ToString(CultureInfo.InvariantCulture)},"); //GlossValue is numeric, no apostrophes!
            builder.Append($"{melvatiaRecipe.GlossGeometry.ToString(CultureInfo.InvariantCulture)},"); //GlossGeometry is numeric, no apostrophes!
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.PaletteId, 10))}',");
            // The default ToString of a bool gives True/False unquoted. The provider reads these
            // as logical values.
            builder.Append($"{melvatiaRecipe.IsPalette},"); //IsPalette is Boolean - since DB is string typed, false & true will be written as -1 / 0, is converted to LOGICAL in provider
            builder.Append($"{melvatiaRecipe.IsCorrectable},"); //IsCorrectable is Boolean - since DB is string typed, false & true will be written as -1 / 0, is converted to LOGICAL in provider
            builder.Append($"{melvatiaRecipe.IsFBook},"); //IsFBook is Boolean - since DB is string typed, false & true will be written as -1 / 0, is converted to LOGICAL in provider
            builder.Append($"{melvatiaRecipe.IsCcard},"); //IsCCard is Boolean - since DB is string typed, false & true will be written as -1 / 0, is converted to LOGICAL in provider
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.Region, 1))}',");
            builder.Append($"'{EscapeSql(MelvatiaHelper.TrimValueToSize(melvatiaRecipe.BarCode, 255))}',");
            builder.Append($"{melvatiaRecipe.FormulaDetailsKey})"); //FormulaDetailsKey is numeric, no apostrophes!

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, builder.ToString(), cT).ConfigureAwait(false);

            var uniqueKey = UniqueKey(melvatiaRecipe);

            // TryAdd does not overwrite. After an update the key is already present with the same
            // FormulaDetailsKey, so the entry is unchanged.
            melvatiaDataCache.ExistingSelveraRecipes.TryAdd(uniqueKey, melvatiaRecipe.FormulaDetailsKey);
        }

        /// <summary>
        /// Updates a recipe to the MELVATIA Master table, writing only relevant fields.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="melvatiaRecipe">recipe to write</param>
        /// <param name="cT">cancellation Token</param>
        private static async Task UpdateAsync(MelvatiaDataCache melvatiaDataCache, DbConnection connection, WriteMode writeMode, MelvatiaPaintMasterTable melvatiaRecipe, CancellationToken cT)
        {
            var builder = new StringBuilder(capacity: 1500);
            // An update is done as delete plus full insert under the same key, so every column is
            // rewritten rather than patched.
            builder.Append("DELETE FROM Master ");
            builder.Append($"WHERE FormulaDetailsKey={melvatiaRecipe.FormulaDetailsKey}");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, builder.ToString(), cT).ConfigureAwait(false);
            await InsertAsync(melvatiaDataCache, connection, writeMode, melvatiaRecipe, cT).ConfigureAwait(false);
        }

        /// <summary>
        /// Transforms an raw ColorHubRecipe to a Melvatia record.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="colibriDataCache"></param>
        /// <param name="colorHubRecipe"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <exception cref="GeneralExportException"></exception>
        private static MelvatiaPaintMasterTable TransformRecipe(MelvatiaDataCache melvatiaDataCache, SelratiaReader.SelratiaDataCache colibriDataCache, ColorHubRecipe colorHubRecipe, CancellationToken cancellationToken)
        {
            var colorantSetOid = colorHubRecipe.ColorantSetOid;

            var recipeColorantSet = colibriDataCache.GetColorantSet(colorantSetOid, cancellationToken);

            var productBrand = colorHubRecipe.Product;

            // A recipe whose colorant set is missing from the cache is not exported. The exception
            // names the colorant set and the system/product/collection path.
            if (recipeColorantSet == null) throw new GeneralExportException(string.Format(LiteralsResx.ExportToolsWrongCs, colorantSetOid, colorHubRecipe.System + "/" + productBrand + "/" + colorHubRecipe.Collection));

            var recipeBinder = new Dictionary<Guid, string>();
            foreach (var colorantSetIngredient in recipeColorantSet.ColorantSetIngredient)
            {
                // The binder map holds only binder ingredients. AddIngredients uses it to replace
                // a recipe binder's name with the colorant set's name.
                if (colorantSetIngredient.Ingredient.IngredientType == Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
                {
                    recipeBinder.TryAdd(colorantSetIngredient.Ingredient.Oid, colorantSetIngredient.Ingredient.Name);
                }
            }

            var productId = 0;
            // If several products share the brand, the last one enumerated wins. If none matches,
            // ProductID is written as 0.
            foreach (var melvatiaRecipeData in melvatiaDataCache.ExistingSelveraProducts.Values)
            {
                if (melvatiaRecipeData.Brand.Equals(productBrand))
                {
                    productId = melvatiaRecipeData.ProductId;
                }
            }

            // Only the first comma- or semicolon-separated field of ColorPreview is parsed as a
            // packed ARGB integer. A non-numeric value throws FormatException, which aborts this
            // recipe.
            var argbColor = Selratia.Domain.Constants.SelratiaColor.FromArgb(int.Parse(colorHubRecipe.ColorPreview.Split([',', ';'])[0]));

            //Accessed exclusively during export -> no singleton required.
            var spectrumService = ObjectFactory.Create<ISpectrumHelper>();
            var originalSpectraData = colorHubRecipe.SpectralData;
            var spectrumFormat = spectrumService.GetSpectrumFormat(originalSpectraData);

            // The result is indexed 0 to 15 for 400 to 700 nm in 20 nm steps, and then scaled from
            // fraction to percent: 0.42 becomes 42.
            var reflectance400 = spectrumService.ConvertSpectrumFormat(originalSpectraData, spectrumFormat,
                Spectrometer.Abstractions.Constants.SpectrumFormat.R4002016);

            var melvatiaRecipe = new MelvatiaPaintMasterTable
            {
                ColorName = colorHubRecipe.Collection, //Key 1 - can't be NULL
                ColorNumber = colorHubRecipe.Name, //Key 2 - can't be NULL
                DateStored = DateTime.Now,
                OldDateStored = "",
                MfgProductName = productBrand, //Key 3 - can't be NULL
                ProductId = productId,
                ProductBaseCode = "",
                Rcolor = argbColor.R,
                Gcolor = argbColor.G,
                Bcolor = argbColor.B,
                Reflectance400 = reflectance400[0] * 100,
                Reflectance420 = reflectance400[1] * 100,
                Reflectance440 = reflectance400[2] * 100,
                Reflectance460 = reflectance400[3] * 100,
                Reflectance480 = reflectance400[4] * 100,
                Reflectance500 = reflectance400[5] * 100,
                Reflectance520 = reflectance400[6] * 100,
                Reflectance540 = reflectance400[7] * 100,
                Reflectance560 = reflectance400[8] * 100,
                Reflectance580 = reflectance400[9] * 100,
                Reflectance600 = reflectance400[10] * 100,
                Reflectance620 = reflectance400[11] * 100,
                Reflectance640 = reflectance400[12] * 100,
                Reflectance660 = reflectance400[13] * 100,
                Reflectance680 = reflectance400[14] * 100,
                Reflectance700 = reflectance400[15] * 100,
                GlossValue = 0, //GlossValue (60° GU) - is not available in Colibri
                GlossGeometry = 0, //No matching value in Colibri (always '85°')
                PaletteId = "",
                IsPalette = false,
                IsCorrectable = false,
                IsFBook = true,
                IsCcard = false,
                Region = "",
                BarCode = ""
            };

            AddIngredients(colibriDataCache, colorHubRecipe, melvatiaRecipe, recipeBinder);
            return melvatiaRecipe;
        }

        /// <summary>
        /// Adds binder and ingredients to the Melvatia Record
        /// </summary>
        /// <param name="colibriDataCache"></param>
        /// <param name="colorHubRecipe"></param>
        /// <param name="melvatiaRecipe"></param>
        /// <param name="binderOidName"></param>
        /// <exception cref="GeneralExportException"></exception>
        private static void AddIngredients(SelratiaReader.SelratiaDataCache colibriDataCache, ColorHubRecipe colorHubRecipe, MelvatiaPaintMasterTable melvatiaRecipe, Dictionary<Guid, string> binderOidName)
        {
            var unitHelper = ObjectFactory.Create<IUnitHelper>();

            // Binders come first, largest amount first, followed by the remaining ingredients by
            // descending amount. The largest binder therefore lands in the base slot and the
            // colorants fill the slots after it.
            var ingredientsList = colorHubRecipe.Ingredients.Where(i => i.IngredientType == (int)Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder).OrderByDescending(i => i.Amount).ToList();
            ingredientsList.AddRange(colorHubRecipe.Ingredients.Where(i => i.IngredientType != (int)Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder).OrderByDescending(i => i.Amount).ToList());

            var orderedIngredients = ingredientsList.ToArray();

            //Can found by weight
            var isWeight = colorHubRecipe.FormulationType is (int)Selratia.Domain.Constants.FORMULATION_TYPE.Weight or (int)Selratia.Domain.Constants.FORMULATION_TYPE.MixingScheme or (int)Selratia.Domain.Constants.FORMULATION_TYPE.CmyWeight; //CMY weight includes an additional operation for calculating a prefilled amount
            // The first ordered ingredient is used as the can's binder even when the recipe has no
            // binder, in which case it is the largest colorant. An empty ingredient list throws
            // IndexOutOfRangeException here.
            var matchingCan = GetBelvatiaCanData(colibriDataCache, colorHubRecipe, orderedIngredients[0].IngredientOid, orderedIngredients[0].Amount, isWeight);

            if (matchingCan == null) throw new GeneralExportException(LiteralsResx.NoMatchingCanFound);

            //Convert all master ingredients to tint units
            var conversion = unitHelper.UnitConversionFactor(isWeight ? Selratia.Domain.Constants.DOSAGE_UNIT.GRAMM : Selratia.Domain.Constants.DOSAGE_UNIT.MILLI_LITER,
                (Selratia.Domain.Constants.DOSAGE_UNIT)matchingCan.DosageUnit);

            melvatiaRecipe.CanSize = matchingCan.Name;

            // When the recipe has no binder, BaseName and BaseAmt stay unset, and the largest
            // colorant still goes to the base slot rather than to Ingredient0.
            if (orderedIngredients[0].IngredientType == (int)Specify.Domain.Models.ColorantSetAggregate.IngredientType.Binder)
            {
                // The colorant set's binder name is preferred over the recipe's own ingredient
                // name, so the same base is always written under one name.
                melvatiaRecipe.BaseName = binderOidName.ContainsKey(orderedIngredients[0].IngredientOid) ? binderOidName[orderedIngredients[0].IngredientOid] : orderedIngredients[0].Name;
                melvatiaRecipe.BaseAmt = orderedIngredients[0].Amount * conversion;
            }

            // Only six colorant slots exist. Any ingredient after the seventh in the ordered list
            // is silently dropped.
            if (orderedIngredients.Length > 1)
            {
                melvatiaRecipe.Ingredient0Abbr = orderedIngredients[1].Name;
                melvatiaRecipe.Ingredient0Amt = orderedIngredients[1].Amount * conversion;
            }

            if (orderedIngredients.Length > 2)
            {
                melvatiaRecipe.Ingredient1Abbr = orderedIngredients[2].Name;
                melvatiaRecipe.Ingredient1Amt = orderedIngredients[2].Amount * conversion;
            }

            if (orderedIngredients.Length > 3)
            {
                melvatiaRecipe.Ingredient2Abbr = orderedIngredients[3].Name;
                melvatiaRecipe.Ingredient2Amt = orderedIngredients[3].Amount * conversion;
            }

            if (orderedIngredients.Length > 4)
            {
                melvatiaRecipe.Ingredient3Abbr = orderedIngredients[4].Name;
                melvatiaRecipe.Ingredient3Amt = orderedIngredients[4].Amount * conversion;
            }

            if (orderedIngredients.Length > 5)
            {
                melvatiaRecipe.Ingredient4Abbr = orderedIngredients[5].Name;
                melvatiaRecipe.Ingredient4Amt = orderedIngredients[5].Amount * conversion;
            }

            if (orderedIngredients.Length > 6)
            {
                melvatiaRecipe.Ingredient5Abbr = orderedIngredients[6].Name;
                melvatiaRecipe.Ingredient5Amt = orderedIngredients[6].Amount * conversion;
            }
        }

        /// <summary>
        /// Retrieves the matching Belvatia can from the Recipe
        /// </summary>
        /// <param name="colibriDataCache"></param>
        /// <param name="recipe"></param>
        /// <param name="recipeBinderOid"></param>
        /// <param name="baseAmount"></param>
        /// <param name="isWeight"></param>
        /// <returns></returns>
        private static CanData GetBelvatiaCanData(SelratiaReader.SelratiaDataCache colibriDataCache, ColorHubRecipe recipe, Guid recipeBinderOid, double? baseAmount, bool isWeight)
        {
            var unitHelper = ObjectFactory.Create<IUnitHelper>();

            var recipeFormulationType = isWeight ? Selratia.Domain.Constants.FORMULATION_TYPE.Weight : Selratia.Domain.Constants.FORMULATION_TYPE.Volume;

            // Cans must match the recipe's system, product and weight/volume type. Mixing-scheme
            // and CMY-weight recipes are looked up as weight cans.
            var relevantCans = colibriDataCache.CanList.Where(c => c.System == recipe.System && c.Product == recipe.Product && c.CanData.FormulationType == recipeFormulationType);

            CanData fallback = null;

            foreach (var canDataBinder in relevantCans)
            {
                // SingleOrDefault throws when a can lists the same binder twice, so duplicate
                // binder rows abort the export of this recipe.
                var canBinderData = canDataBinder.CanData.CanDataBinder.SingleOrDefault(c => c.BinderOid == recipeBinderOid);

                if (canBinderData == null) continue;

                // The tolerance is relative to the recipe's base amount: with 1000 g of base, any
                // can whose prefilled amount converts to within 50 g is taken at once. Without a
                // base or prefilled amount the can only competes as a fallback.
                if (baseAmount != null && canBinderData.PrefilledAmount != null)
                {
                    //Convert the can amount to the formula amount to accommodate mixed unit container sizes (this is uncommon, but happens sometimes)
                    var containerConversion = unitHelper.UnitConversionFactor((Selratia.Domain.Constants.DOSAGE_UNIT)canDataBinder.CanData.DosageUnit, isWeight ? Selratia.Domain.Constants.DOSAGE_UNIT.GRAMM : Selratia.Domain.Constants.DOSAGE_UNIT.MILLI_LITER);

                    var diff = Math.Abs(canBinderData.PrefilledAmount.Value * containerConversion - baseAmount.Value);
                    const double tolerance = 0.05;

                    //if can amount is almost the same, there is no need for further investigation
                    if (diff < baseAmount * tolerance) return canDataBinder.CanData;
                }

                // The first can that carries the binder becomes the fallback. Later cans replace
                // it only when their prefilled amount is smaller, so with no close match the
                // smallest known can wins.
                fallback ??= canDataBinder.CanData;

                // The fallback always contains the binder at this point, because it was set from a
                // can that passed the binder check above.
                var currentCanSingleData = fallback.CanDataBinder.SingleOrDefault(c => c.BinderOid == recipeBinderOid);

                if (currentCanSingleData == null) continue;

                // A can whose prefilled amount is null never replaces the fallback, and it never
                // loses its place to another can either.
                if (canBinderData.PrefilledAmount != null && currentCanSingleData.PrefilledAmount != null && canBinderData.PrefilledAmount.Value < currentCanSingleData.PrefilledAmount.Value)
                {
                    fallback = canDataBinder.CanData;
                }
            }

            return fallback;
        }
    }
}
