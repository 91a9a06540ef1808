/*
 * Reads semicolon-separated lines and turns each one into a CollectionShadeLookup tied to a price
 * group of the given price list. Each result is paired with the Oid of its colorant set.
 * ImportAsync reads the caller's stream into a string, CollectionShadeLookupsAsync copies it into
 * a memory stream, and ReadFile validates each line's colorant set, price group, collection and
 * shade in that order. A line failing any check adds one error entry and contributes nothing, and
 * parsing goes on with the next line. The price group must already exist in the price list's data
 * for the line's colorant set.
 */
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.PriceCalculation;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.PriceCalculationAggregate;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using System;

namespace Selratia.Services.PriceCalculator
{
    public class CollectionShadeLookupImportService : ICollectionShadeLookupImportService
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ICollectionShadeLookupFactory collectionShadeLookupFactory;

        public CollectionShadeLookupImportService(ICollectionShadeLookupFactory collectionShadeLookupFactory, IColibriLoggerSingleton logger)
        {
            this.collectionShadeLookupFactory = collectionShadeLookupFactory;
            this.logger = logger;
        }

        /// <summary>
        /// The list named canPrices holds the lookup tuples. Each tuple's first item is the
        /// colorant set Oid, because the lookup itself only stores the price group.
        /// </summary>
        private ImportResult<Tuple<Guid, CollectionShadeLookup>> ReadFile(Stream stream, IList<ColorantSet> colorantSets, PriceList priceList)
        {
            IList<Tuple<Guid, CollectionShadeLookup>> canPrices = new List<Tuple<Guid, CollectionShadeLookup>>();
            IList<ImportInformation> importInformation = new List<ImportInformation>();
            using (StreamReader streamReader = new StreamReader(stream))
            {
                string line = streamReader.ReadLine();
                int lineNumber = 1;
                logger.Info("Starting import of Collection Shade Lookups");
                while (line != null)
                {
                    bool isError = false;
                    // A one-pass loop lets break skip the rest of the checks while still advancing
                    // to the next line.
                    for (int br = 0; br < 1; br++)
                    {
                        // The lookup is created before validation and filled field by field. If a
                        // check fails, the lookup is dropped without being added.
                        var collectionShadeLookup = collectionShadeLookupFactory.CreateEmpty();

                        string[] data = line.Split(';');
                        // Four fields are required, and any beyond the shade are ignored.
                        isError |= ValidateCondition(data.Length >= 4, LiteralsResx.TheContentDoesntFitTheRequiredFormat, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        string colorantSetName = data[0]?.Trim();
                        isError |= ValidateCondition(colorantSetName != null, LiteralsResx.TheProductHasNoColorantSet, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // Colorant set names match case-insensitively, and Guid.Empty means no set
                        // was found. The key found here also limits the price group search below.
                        var colorantSetKey = colorantSets.FirstOrDefault(i => i.Name.ToUpperInvariant() == colorantSetName?.ToUpperInvariant())?.Oid ?? System.Guid.Empty;
                        isError |= ValidateCondition(colorantSetKey != System.Guid.Empty, LiteralsResx.TheProductHasNoColorantSet, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }


                        string priceGroupName = data[1]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(priceGroupName), LiteralsResx.CantReadTheField + ": " + LiteralsResx.PriceGroup, lineNumber, importInformation);
                        
                        if (isError)
                        {
                            break;
                        }

                        // For example, with "Base A;Group 1;Classic;Red" the group "Group 1" must
                        // exist, with exact case, under Base A's data in this price list.
                        isError |= ValidateCondition(CheckIfPriceGroupExists(priceGroupName, colorantSetKey, priceList, out PriceGroup priceGroup), LiteralsResx.PriceGroupsInvalid + ": " + priceGroupName, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }


                        // Collection and shade are stored trimmed. Neither is checked against any
                        // list, only for being non-empty.
                        collectionShadeLookup.Collection = data[2]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(collectionShadeLookup.Collection), LiteralsResx.CantReadTheField + ": " + LiteralsResx.Collection, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        collectionShadeLookup.Shade = data[3]?.Trim();
                        isError |= ValidateCondition(!string.IsNullOrEmpty(collectionShadeLookup.Shade), LiteralsResx.CantReadTheField + ": " + LiteralsResx.Shade, lineNumber, importInformation);

                        if (isError)
                        {
                            break;
                        }

                        // The lookup refers to the price group by Oid, and the group comes from
                        // CheckIfPriceGroupExists.
                        collectionShadeLookup.PriceGroupOid = priceGroup.Oid;
                        canPrices.Add(
                            new Tuple<Guid, CollectionShadeLookup>(
                                colorantSetKey, 
                                collectionShadeLookup
                            )
                        );
                    }

                    line = streamReader.ReadLine();
                    lineNumber++;
                }
            }
            logger.Info("Finished import of Collection Shade Lookups");
            return new ImportResult<Tuple<Guid, CollectionShadeLookup>>(canPrices, importInformation);
        }

        /// <summary>
        /// Works as in the other import services: it returns true on failure and records an error
        /// entry with the line number.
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
        /// A null price list gives a null group, and the method returns false. Group names are
        /// compared exactly.
        /// </summary>
        private static bool CheckIfPriceGroupExists(string priceGroupName, Guid colorantSet, PriceList priceList, out PriceGroup priceGroup)
        {
            priceGroup = priceList?.GetDataByColorantSet(colorantSet).PriceGroups.FirstOrDefault(i => i.Name == priceGroupName);

            return priceGroup != null;
        }

        /// <summary>
        /// The stream must be seekable, and disposing the reader closes it.
        /// </summary>
        public async Task<ImportResult<Tuple<Guid, CollectionShadeLookup>>> ImportAsync(Stream fileStream, IList<ColorantSet> colorantSets, PriceList priceList)
        {
            string file;

            using (StreamReader streamReader = new StreamReader(fileStream))
            {
                fileStream.Position = 0;
                file = await streamReader.ReadToEndAsync().ConfigureAwait(continueOnCapturedContext: false);
            }

            return await CollectionShadeLookupsAsync(file, colorantSets, priceList).ConfigureAwait(continueOnCapturedContext: false);
        }

        /// <summary>
        /// The flush and the position reset make the written text readable from the start by
        /// ReadFile.
        /// </summary>
        private async Task<ImportResult<Tuple<Guid, CollectionShadeLookup>>> CollectionShadeLookupsAsync(string file, IList<ColorantSet> colorantSets, PriceList priceList)
        {
            using var stream = new MemoryStream();
            using var writer = new StreamWriter(stream);

            await writer.WriteAsync(file).ConfigureAwait(continueOnCapturedContext: false);
            await writer.FlushAsync().ConfigureAwait(continueOnCapturedContext: false);

            stream.Position = 0;

            return ReadFile(stream, colorantSets, priceList);
        }
    }
}
