/*
 * Turns a semicolon-separated text stream of can prices into CanPrice objects plus per-line error
 * messages. ImportAsync reads the caller's stream into a string, CanPricesAsync copies it into a
 * memory stream, and ReadFile parses it one line at a time. Each line gives the price list name,
 * colorant set name, can size name and price, in that order. A line that fails a check adds an
 * error entry and is skipped, and later lines are still processed.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Services.PriceCalculator
{
    public class CanPriceImportService : ICanPriceImportService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ICanPriceFactory canPriceFactory;
        private readonly ICanDataRepository canDataRepository;

        public CanPriceImportService(ICanPriceFactory canPriceFactory, IColibriLoggerSingleton logger, ICanDataRepository canDataRepository)
        {
            this.canPriceFactory = canPriceFactory;
            this.logger = logger;
            this.canDataRepository = canDataRepository;
        }

        /// <summary>
        /// An invalid line adds exactly one ImportInformation because each check stops at its first
        /// failure. The result can therefore hold accepted prices and error messages together.
        /// </summary>
        private ImportResult<CanPrice> ReadFile(Stream stream, IList<PriceList> priceLists, IList<ColorantSet> colorantSets, CancellationToken cancellationToken)
        {
            IList<CanPrice> canPrices = new List<CanPrice>();
            IList<ImportInformation> importInformation = new List<ImportInformation>();
            using (StreamReader streamReader = new StreamReader(stream))
            {
                string line = streamReader.ReadLine();
                int lineNumber = 1;
                logger.Info("Starting import of Products");
                while (line != null)
                {
                    bool isError = false;
                    // This single-pass loop is a block that break can leave. Break skips the
                    // remaining checks but still reaches the ReadLine below.
                    for (int br = 0; br < 1; br++)
                    {
                        string[] data = line.Split(';');
                        // Fields after the fourth are ignored; "Retail;Base A;1L;12,50" splits
                        // into four entries.
                        isError |= ValidateCondition(data.Length >= 4, LiteralsResx.TheContentDoesntFitTheRequiredFormat, lineNumber, importInformation);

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

                        // Price list names must match exactly, including case, unlike colorant set
                        // names below.
                        var priceList = priceLists.FirstOrDefault(i => i?.Name == priceListName);
                        isError |= ValidateCondition(priceList != null, LiteralsResx.CantFindThePriceList + ":" + priceListName, lineNumber, importInformation);


                        if (isError)
                        {
                            break;
                        }

                        string colorantSetName = data[1]?.Trim();
                        isError |= ValidateCondition(colorantSetName != null, LiteralsResx.TheProductHasNoColorantSet, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // Upper-casing both sides lets "base a" match a set named "Base A".
                        // Guid.Empty marks a missing set.
                        var colorantSetKey = colorantSets.FirstOrDefault(i => i.Name.ToUpperInvariant() == colorantSetName?.ToUpperInvariant())?.Oid ?? System.Guid.Empty;
                        isError |= ValidateCondition(colorantSetKey != System.Guid.Empty, LiteralsResx.TheProductHasNoColorantSet, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        string canSizeName = data[2]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(canSizeName), LiteralsResx.CantReadTheField + ": " + LiteralsResx.CanSizeName, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // A comma is turned into a dot, so "12,50" yields 12.50. An empty or
                        // non-numeric field yields null, and the line is reported.
                        decimal? price = TryToGetNumber(data[3]?.Trim());
                        isError |= ValidateCondition(price != null, LiteralsResx.CantReadTheField + ": " + LiteralsResx.PRICE, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }
                        // The can must match both the size name and the colorant set, and only the
                        // first match is used. This is the only place the cancellation token is
                        // used.
                        var canDataFilter = new Domain.EntitySearchParameters.CanDataFilterSet();
                        canDataFilter.AddNames(canSizeName);
                        canDataFilter.AddColorantSetKeys(colorantSetKey);
                        var canData = canDataRepository.GetByFilter(canDataFilter, cancellationToken).FirstOrDefault();

                        isError |= ValidateCondition(canData != null, LiteralsResx.CantFindTheSpecifiedCan + ": " + LiteralsResx.CanSizeName, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        if (price != null && canData != null && priceList != null)
                        {
                            var canPrice = canPriceFactory.Create(canData.Oid, price.Value);
                            canPrice.PriceListOid = priceList.Oid;
                            canPrices.Add(canPrice);
                        }
                    }

                    line = streamReader.ReadLine();
                    // Numbering starts at 1 and counts every line, including blank or invalid
                    // ones, so reported numbers match the file. A header row is validated like
                    // data.
                    lineNumber++;
                }
            }
            logger.Info("Finished import of Products");
            return new ImportResult<CanPrice>(canPrices, importInformation);
        }

        /// <summary>
        /// NumberStyles.Float with the invariant culture allows whitespace, a sign and an exponent
        /// but no thousands separators. So "1e2" gives 100, while "1.234,5" becomes "1.234.5" and
        /// yields null, as does null input.
        /// </summary>
        private static decimal? TryToGetNumber(string s)
        {
            return decimal.TryParse(s?.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out decimal result) ? (decimal?)result : null;
        }

        /// <summary>
        /// Returns true on failure so callers can OR it into their error flag. Each failure adds
        /// one error-level entry.
        /// </summary>
        private static bool ValidateCondition(
            bool condition,
            string message,
            int lineNumber,
            ICollection<ImportInformation> importInformation
        )
        {
            if (!condition)
            {
                importInformation.Add(new ImportInformation(message, lineNumber, Selratia.Domain.Constants.ToastModel.ToastrMessageTypeEnum.ToastError));
            }

            return !condition;
        }

        /// <summary>
        /// The position reset needs a seekable stream. Disposing the StreamReader also closes the
        /// caller's stream.
        /// </summary>
        public async Task<ImportResult<CanPrice>> ImportAsync(Stream fileStream, IList<PriceList> priceLists, IList<ColorantSet> colorantSets, CancellationToken cancellationToken)
        {
            string file;

            using (StreamReader streamReader = new StreamReader(fileStream))
            {
                fileStream.Position = 0;
                file = await streamReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
            }

            return await CanPricesAsync(file, priceLists, colorantSets, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// Without the flush or the position reset, ReadFile would read no lines from the memory
        /// stream.
        /// </summary>
        private async Task<ImportResult<CanPrice>> CanPricesAsync(string file, IList<PriceList> priceLists, IList<ColorantSet> colorantSets, CancellationToken cancellationToken)
        {
            using var stream = new MemoryStream();
            using var writer = new StreamWriter(stream);

            await writer.WriteAsync(file).ConfigureAwait(continueOnCapturedContext: false);
            await writer.FlushAsync().ConfigureAwait(continueOnCapturedContext: false);

            stream.Position = 0;

            return ReadFile(stream, priceLists, colorantSets, cancellationToken);
        }
    }
}
