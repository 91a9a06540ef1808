using Selratia.Domain.Interfaces.Services.ColorHubExporters;
using Selratia.Services.Legacy.ColorHubExporters.ColibriReader.Entities;
using Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.Entities;
using System.Collections.Concurrent;
using System.Data.Common;
using System.Text;

namespace Selratia.Services.Legacy.ColorHubExporters.MelvatiaPaint.DbReaderWriter
{
    /// <summary>
    /// Data access class for Product data table in MELVATIA Paint.
    /// </summary>
    public static class MelvatiaProductReaderWriter
    {
        /// <summary>
        /// Load all MELVATIA Paint products.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="existingSelveraProducts"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task LoadAllAsync(
            DbConnection connection,
            ConcurrentDictionary<string, MelvatiaPaintProductTable> existingSelveraProducts,
            CancellationToken cT)
        {
            // Setup the query.
            var query = "SELECT * FROM Product;";

            // Execute query and populate dictionary.
            var results = await MelvatiaHelper.ExecuteCommandReaderAsync(connection, query, cT, 100).ConfigureAwait(false);

            foreach (object[] row in results)
            {
                if (cT.IsCancellationRequested)
                {
                    break;
                }

                var product = new MelvatiaPaintProductTable
                {
                    ProductId = Convert.ToInt32(row[0].ToString()),
                    System = row[1].ToString(),
                    Brand = row[2].ToString(),
                    ValidSysBrands = row[3].ToString(),
                };

                _ = existingSelveraProducts.TryAdd(UniqueKey(product), product);
            }
        }

        /// <summary>
        /// Needed for TryAdd/TryGetValue on the ConcurrentDictionary.
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private static string UniqueKey(MelvatiaPaintProductTable product)
        {
            return MelvatiaHelper.TrimValueToSize(product.System, 100)
                + MelvatiaHelper.TrimValueToSize(product.Brand, 100);
        }

        /// <summary>
        /// Insert a product for all 'CAN' entries.
        /// NOTE: The type is 99% certain, but an of 'null' SysBrand entry cannot be ruled out.
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="canList"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task InsertOrUpdateAsync(
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode,
            IEnumerable<ColorHubCan> canList,
            CancellationToken cT)
        {
            foreach (ColorHubCan can in canList)
            {
                await InsertOrUpdateAsync(
                        melvatiaDataCache,
                        connection,
                        writeMode,
                        new MelvatiaPaintProductTable
                        {
                            System = can.System,
                            Brand = can.Product,
                            ValidSysBrands = string.Empty,
                        },
                        cT)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Persist a new row that doesn't already exist.
        ///
        /// Note: Products rows can only be updated by deleting the existing product and
        /// then re-inserting it. Even if update was performed, then the database will
        /// eventually update dependant entries in the other tables!
        /// </summary>
        /// <param name="melvatiaDataCache"></param>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="product"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        public static async Task InsertOrUpdateAsync(
            MelvatiaDataCache melvatiaDataCache,
            DbConnection connection,
            WriteMode writeMode,
            MelvatiaPaintProductTable product,
            CancellationToken cT)
        {
            var recordExistsInCache = melvatiaDataCache.ExistingSelveraProducts != null
                && melvatiaDataCache.ExistingSelveraProducts.ContainsKey(UniqueKey(product));

            // If record exists AND this is a CFU, then delete and re-insert the product.
            if (recordExistsInCache && writeMode == WriteMode.InsertOrUpdate)
            {
                product.ProductId = melvatiaDataCache.ExistingSelveraProducts[UniqueKey(product)].ProductId;
                await UpdateAsync(connection, writeMode, product, cT).ConfigureAwait(false);
            }
            else if (!recordExistsInCache)
            {
                product.ProductId = melvatiaDataCache.NextProductId++;

                await InsertAsync(connection, writeMode, product, cT).ConfigureAwait(false);

                // Insert the updated product into existing product list.
                // This is done because we need to update it with the new id first.
                _ = melvatiaDataCache.ExistingSelveraProducts?.TryAdd(UniqueKey(product), product);
            }
        }

        /// <summary>
        /// Insert a new product.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="product"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        private static async Task InsertAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintProductTable product, CancellationToken cT)
        {
            var queryBuilder = new StringBuilder(200);
            _ = queryBuilder.Append("INSERT INTO Product (ProductId, System, Brand, ValidSysBrands) ");
            _ = queryBuilder.Append("VALUES (");
            _ = queryBuilder.Append($"{product.ProductId},");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(product.System, 100))}',");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(product.Brand, 100))}',");
            _ = queryBuilder.Append($"'{EscapeSqlText(MelvatiaHelper.TrimValueToSize(product.ValidSysBrands, 100))}'");
            _ = queryBuilder.Append(")");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, queryBuilder.ToString(), cT, 100).ConfigureAwait(false);
        }

        /// <summary>
        /// This will always DELETE and then re-INSERT a product.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="writeMode"></param>
        /// <param name="product"></param>
        /// <param name="cT"></param>
        /// <returns></returns>
        private static async Task UpdateAsync(DbConnection connection, WriteMode writeMode, MelvatiaPaintProductTable product, CancellationToken cT)
        {
            var queryBuilder = new StringBuilder(200);

            _ = queryBuilder.Append("DELETE FROM Product ");
            _ = queryBuilder.Append($"WHERE ProductId = {product.ProductId}");

            await MelvatiaHelper.ExecuteNonQueryCommandAsync(connection, writeMode, queryBuilder.ToString(), cT, 200).ConfigureAwait(false);

            // Re-insert the product after deletion.
            await InsertAsync(connection, writeMode, product, cT).ConfigureAwait(false);
        }

        /// <summary>
        /// Escape single quotes so the value can be used inside a SQL text literal.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string? EscapeSqlText(string? value)
        {
            return value?.Replace("'", "''");
        }
    }
}
