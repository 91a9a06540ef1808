/*
 * Builds IngredientPrice objects from semicolon-separated lines that hold a price list name, an
 * ingredient code and a price, and collects per-line error messages. ImportAsync reads the stream
 * into a string, ImportIntern copies it into a memory stream, and ReadFile parses it. Each line is
 * checked field by field, and the first failing check adds an error entry and skips the line.
 * Unlike the can and lookup imports, the ingredient code is passed on without a lookup. The price
 * list is resolved only after the price has parsed.
 */
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Interfaces;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions;
namespace Selratia.Services.PriceCalculator
{
    public class IngredientPriceImportService : IIngredientPriceImportService
    {
        private readonly IIngredientPriceFactory ingredientPriceFactory;
        private readonly IColibriLoggerSingleton logger;

        public IngredientPriceImportService(IColibriLoggerSingleton logger, IIngredientPriceFactory ingredientPriceFactory)
        {
            this.logger = logger;
            this.ingredientPriceFactory = ingredientPriceFactory;
        }

        /// <summary>
        /// An invalid line adds exactly one error entry, and a valid line adds exactly one price,
        /// so counts can be compared with the file.
        /// </summary>
        private ImportResult<IngredientPrice> ReadFile(Stream stream, IList<PriceList> priceLists)
        {
            IList<IngredientPrice> ingredientPrices = new List<IngredientPrice>();
            IList<ImportInformation> importInformation = new List<ImportInformation>();
            using (StreamReader streamReader = new StreamReader(stream))
            {
                string line = streamReader.ReadLine();
                int lineNumber = 1;
                logger.Info("Starting import of Ingredient Prices");
                while (line != null)
                {
                    bool isError = false;
                    // Break leaves this one-pass block, not the while loop, so the next line is
                    // still read.
                    for (int br = 0; br < 1; br++)
                    {
                        string[] data = line.Split(';');
                        // Three fields are needed; a line like "Retail;ING-01;3,75" qualifies, and
                        // extra fields are ignored.
                        isError |= ValidateCondition(data.Length >= 3, LiteralsResx.TheContentDoesntFitTheRequiredFormat, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        string priceListName = data[0]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(priceListName), LiteralsResx.CantReadTheField + ": " + LiteralsResx.PriceList, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // The code is only checked for being non-empty. Whether such an ingredient
                        // exists is not checked here.
                        string ingredientUserCode = data[1]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(ingredientUserCode), LiteralsResx.CantReadTheField + ": " + LiteralsResx.INGREDIENT_ID, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // "3,75" becomes "3.75" and parses to 3.75. Text such as "n/a" gives null
                        // and is reported.
                        decimal? price = TryToGetNumber(data[2]?.Trim());
                        isError |= ValidateCondition(price != null, LiteralsResx.CantReadTheField + ": " + LiteralsResx.PRICE, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // Exact name match is required, and null entries in the list are passed
                        // over.
                        var priceList = priceLists.FirstOrDefault(i => i?.Name == priceListName);
                        isError |= ValidateCondition(priceList != null, LiteralsResx.CantFindThePriceList + ":" + priceListName, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        if (priceList != null)
                        {
                            // The price list Oid is set after the factory has built the price from
                            // code and amount.
                            var ingredientPrice = ingredientPriceFactory.Create(ingredientUserCode, price);
                            ingredientPrice.PriceListOid = priceList.Oid;
                            ingredientPrices.Add(ingredientPrice);
                        }
                    }

                    line = streamReader.ReadLine();
                    lineNumber++;
                }
            }
            logger.Info("Finished import of Ingredient Prices");
            return new ImportResult<IngredientPrice>(ingredientPrices, importInformation);
        }

        /// <summary>
        /// It returns true when the condition fails, so the caller's flag stays set once any check
        /// has failed.
        /// </summary>
        private static bool ValidateCondition(
            bool condition,
            string message,
            int lineNumber,
            IList<ImportInformation> importInformation
        )
        {
            if (!condition)
            {
                importInformation.Add(new ImportInformation(message, lineNumber, Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastError));
            }

            return !condition;
        }

        /// <summary>
        /// It returns null for null or unparsable input. Thousands separators are rejected under
        /// NumberStyles.Float.
        /// </summary>
        private static decimal? TryToGetNumber(string s)
        {
            return decimal.TryParse(s?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal result) ? (decimal?)result : null;
        }

        /// <summary>
        /// The position reset requires a seekable stream, and the caller's stream is closed when
        /// the reader is disposed.
        /// </summary>
        public async Task<ImportResult<IngredientPrice>> ImportAsync(Stream fileStream, IList<PriceList> priceLists)
        {
            string file;

            using (StreamReader streamReader = new StreamReader(fileStream))
            {
                fileStream.Position = 0;
                file = await streamReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
            }

            return await ImportIntern(file, priceLists).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Text is written back as bytes, then flushed and rewound, so ReadFile sees every line
        /// from the first.
        /// </summary>
        private async Task<ImportResult<IngredientPrice>> ImportIntern(string file, IList<PriceList> priceLists)
        {
            using var stream = new MemoryStream();
            using var writer = new StreamWriter(stream);

            await writer.WriteAsync(file).ConfigureAwait(continueOnCapturedContext: false);
            await writer.FlushAsync().ConfigureAwait(continueOnCapturedContext: false);

            stream.Position = 0;

            return ReadFile(stream, priceLists);
        }
    }
}
