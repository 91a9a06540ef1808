/*
 * Turns typed DataSets into strings and back, caching per DataSet type. A schema is written as XML
 * once and stored, compressed when worthwhile; later calls may return a short key instead. Data is
 * written as DiffGram XML, and results for row-less datasets are cached. Incoming strings are
 * resolved through the per-client cache or the compressor, read into a clone of a cached empty
 * template, and merged into the caller's DataSet.
 */
using System;
using System.Data;
using System.IO;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class DataSetFormatterClientService : DataSetFormatterService, IDataSetFormatterClientService
    {
        private readonly DataSetCaches dsCaches;
        private readonly IBase91Compressor base91Compressor;
        private readonly PerClientCache perClientCache;

        public DataSetFormatterClientService(IConfigurationManager configManager, IBase91Compressor base91Compressor) : base(configManager)
        {
            this.base91Compressor = base91Compressor;
            dsCaches = new DataSetCaches();
            perClientCache = new PerClientCache(true);
        }

        /// <summary>
        /// Takes the same locks the readers use, one at a time, so no two are ever held at once.
        /// </summary>
        public void ClearCaches()
        {
            lock (dsCaches.DataSetCache)
            {
                dsCaches.DataSetCache.Clear();
            }

            lock (dsCaches.SchemaCache)
            {
                dsCaches.SchemaCache.Clear();
                dsCaches.SchemaKeyCache.Clear();
            }

            lock (dsCaches.EmptyDataSetStringCache)
            {
                dsCaches.EmptyDataSetStringCache.Clear();
            }

            perClientCache.Clear();
        }

        /// <summary>
        /// The first call for a type returns the full schema whatever resendFullSchemaCache says.
        /// Later calls return the full schema only when the flag is true, otherwise the key, e.g.
        /// "#-Orders" for schema id "Orders".
        /// </summary>
        public string ConvertDsSchemaToString(DataSet dsToConvert, bool resendFullSchemaCache)
        {
            Type dsType = dsToConvert.GetType();

            lock (dsCaches.SchemaCache)
            {
                if (dsCaches.SchemaCache.TryGetValue(dsType, out string returnString))
                {
                    return resendFullSchemaCache ? returnString : dsCaches.SchemaKeyCache[dsType];
                }

                string netDsSchema = ConvertDataSetSchemaAsString(dsToConvert);
                // The key comes from the uncompressed schema because GetSchemaKey must find the
                // schema id in the XML; a schema without an id throws here, and nothing is cached.
                dsCaches.SchemaKeyCache[dsType] = GetSchemaKey(netDsSchema);
                dsCaches.SchemaCache[dsType] = CompressStringIfNeeded(netDsSchema);
                return dsCaches.SchemaCache[dsType];
            }
        }

        private static string ConvertDataSetSchemaAsString(DataSet dsToConvert)
        {
            using (var stringWriter = new StringWriter())
            {
                dsToConvert.WriteXmlSchema(stringWriter);
                return stringWriter.ToString();
            }
        }

        private string CompressStringIfNeeded(string returnString)
        {
            // Compression is kept only if it helps: with threshold 1000, a 1500-character string
            // that compresses to 1600 characters is returned as is.
            if (IsCompressOn && returnString.Length > CompressMoreThan)
            {
                string zippedString = base91Compressor.Compress(returnString);
                if (zippedString.Length < returnString.Length)
                {
                    return zippedString;
                }
            }

            return returnString;
        }

        public string ConvertDataSetAsString(DataSet dsToConvert)
        {
            int totalResults = 0;
            foreach (DataTable dt in dsToConvert.Tables)
            {
                totalResults += dt.Rows.Count;
            }

            // A DataSet with no rows in any table, including one with no tables, is serialized
            // once per type and then served from the cache.
            if (totalResults == 0)
            {
                Type dsType = dsToConvert.GetType();

                lock (dsCaches.EmptyDataSetStringCache)
                {
                    if (!dsCaches.EmptyDataSetStringCache.ContainsKey(dsType))
                    {
                        dsCaches.EmptyDataSetStringCache[dsType] = InternalConvertDataSetAsString(dsToConvert);
                    }

                    return dsCaches.EmptyDataSetStringCache[dsType];
                }
            }

            return InternalConvertDataSetAsString(dsToConvert);
        }
        private string InternalConvertDataSetAsString(DataSet dsToConvert)
        {
            using (var stringWriter = new StringWriter())
            {
                dsToConvert.WriteXml(stringWriter, XmlWriteMode.DiffGram);
                string returnString = stringWriter.ToString();

                if (IsCompressOn && returnString.Length > CompressMoreThan)
                {
                    string zippedString = base91Compressor.Compress(returnString);
                    if (zippedString.Length < returnString.Length)
                    {
                        returnString = zippedString;
                    }
                }
                return returnString;
            }
        }

        public void FillDataSetFromString(DataSet dsToRead, string diffGramData)
        {
            // References are resolved through the per-client cache. Any other input must be plain
            // DiffGram XML or carry the compressor's prefix; anything else throws before any cache
            // is touched.
            if (WebResultCache.IsReference(diffGramData))
            {
                diffGramData = perClientCache.Decompress(diffGramData);
            }
            else
            {
                if (!diffGramData.StartsWith("<diffgr"))
                {
                    if (diffGramData.StartsWith(base91Compressor.PrefixMark))
                    {
                        diffGramData = base91Compressor.DeCompress(diffGramData);
                    }
                    else
                    {
                        throw new ApplicationException("Unsupported compression type");
                    }
                }

                // The decompressed text, never the compressed form, is passed to the per-client
                // cache.
                perClientCache.Compress(diffGramData, true);
            }

            perClientCache.GarbageCollectIfNecessary();

            DataSet ds;
            lock (dsCaches.DataSetCache)
            {
                // The template is built once per type from dsToRead's structure, emptied, with
                // EnforceConstraints turned off.
                if (!dsCaches.DataSetCache.ContainsKey(dsToRead.GetType()))
                {
                    DataSet newDs = dsToRead.Clone();
                    newDs.Clear();
                    newDs.EnforceConstraints = false;
                    dsCaches.DataSetCache[dsToRead.GetType()] = newDs;
                }
                ds = dsCaches.DataSetCache[dsToRead.GetType()];
            }

            // Reading goes into a fresh clone so the shared template stays empty; the data reaches
            // dsToRead only through Merge.
            DataSet dsClone = ds.Clone();

            using (var stringReader = new StringReader(diffGramData))
            {
                dsClone.ReadXml(stringReader, XmlReadMode.Auto);
            }
            dsToRead.Merge(dsClone);
        }
    }
}
