using System;
using System.Data;
using System.IO;
using System.Text;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Domain;
using System.Collections.Generic;

namespace Selratia.Persistence.WebApiPersistence.Server
{
    /// <summary>
    /// Format dataset for sending through the wire.
    /// </summary>
    public class DataSetFormatterServerService : DataSetFormatterService
    {
        /// <summary>
        /// Maps both the raw or compressed schema string and its derived schema key to the same
        /// DataSet, so later requests may send either.
        /// </summary>
        private readonly IDictionary<string, DataSet> dataSetCache;
        private readonly IColibriLoggerSingleton log;
        private readonly IBase91Compressor base91Compressor;

        public DataSetFormatterServerService(
            IConfigurationManager configManager,
            IColibriLoggerSingleton log,
            IBase91Compressor base91Compressor)
            : base(configManager)
        {
            this.log = log;
            this.base91Compressor = base91Compressor;
            dataSetCache = new Dictionary<string, DataSet>();
        }

        /// <summary>
        /// deze wordt aangeroepen vanuit een service operatie tijdens het ophalen van een dataset
        /// </summary>
        /// <param name="schemaData">sqlserver schemadata in memory overgezet</param>
        /// <returns></returns>
        public DataSet PrepareDataSet(string schemaData)
        {
            // The cache is a plain Dictionary, so every read and write happens under this lock.
            DataSet cachedDataSet;
            lock (dataSetCache)
            {
                // A value starting with the key prefix is only looked up and never parsed; an
                // unknown key returns null and the caller must resend the full schema.
                if (schemaData.StartsWith(SchemaKeyPrefix))
                {
                    //schemaData is een key, kijk of deze bekend is
                    if (!dataSetCache.ContainsKey(schemaData))
                    {
                        log.DebugFormat(" schemaData: '{0}' not found in dictionary", schemaData);
                        return null;
                    }
                }
                else if (!dataSetCache.ContainsKey(schemaData))
                {
                    // The cache entry is stored under the string as received, which may be
                    // compressed, so the identical string hits the cache next time.
                    string schemaDataToSend = schemaData;
                    //take apart the key to set schema datakey. This is more reliable as a key workt al also during the 
                    // persisten proces
                    if (!schemaData.StartsWith("<?xml"))
                    {
                        // Anything that is neither XML nor carries the compressor prefix is
                        // rejected.
                        if (schemaData.StartsWith(base91Compressor.PrefixMark))
                        {
                            schemaDataToSend = base91Compressor.DeCompress(schemaData);
                        }
                        else
                            throw new ApplicationException("Unsupported compression type");
                    }
                    //perform a extra check
                    if (!schemaDataToSend.StartsWith("<?xml"))
                        throw new ApplicationException("Decompression failed");

                    var ds = new DataSet();
                    // Read as UTF-16 to match the stream built by StringToStreamUnicode.
                    ds.ReadXmlSchema(StringToStreamUnicode(schemaDataToSend));
                    // Constraints are off so diffgram rows can load in any order without key or
                    // foreign-key violations.
                    ds.EnforceConstraints = false;

                    // Stored under the received string first and then under the derived key; both
                    // point at the same instance.
                    dataSetCache[schemaData] = ds;
                    log.DebugFormat(" add DataSet to dictionary schemaData: '{0}'", schemaData);
                    var schemaKey = GetSchemaKey(schemaDataToSend);
                    log.DebugFormat(" add DataSet to dictionary schemaKey: '{0}'", schemaKey);
                    dataSetCache[schemaKey] = ds;
                }

                cachedDataSet = dataSetCache[schemaData];
            }

            // Returns a structural clone so callers never add rows to the shared cached DataSet.
            return cachedDataSet.Clone();
        }

        /// <summary>
        /// en deze dus als de client opgeroepen gaat worden en na een update gaat gaan
        /// </summary>
        public void AddDiffGramData(DataSet dsToRead, string diffGramData)
        {
            // A null or empty diffgram leaves the data set unchanged.
            if (!string.IsNullOrEmpty(diffGramData))
            {
                // Uncompressed diffgrams are recognised by their root element prefix; anything
                // else must carry the compressor prefix.
                if (!diffGramData.StartsWith("<diffgr"))
                {
                    if (diffGramData.StartsWith(base91Compressor.PrefixMark))
                    {
                        var decomp = base91Compressor.DeCompress(diffGramData);
                        dsToRead.ReadXml(StringToStreamUtf8(decomp), XmlReadMode.Auto);
                    }
                    else
                        throw new ApplicationException("Unsupported compression type");
                }
                else
                    dsToRead.ReadXml(StringToStreamUtf8(diffGramData), XmlReadMode.Auto);
            }
        }

        /// <summary>
        /// Transform given string to a stream in UTF8 format.
        /// </summary>
        /// <param name="stringToConvert"></param>
        /// <returns></returns>
        private static Stream StringToStreamUtf8(string stringToConvert)
        {
            // eerst overzetten naar bytes
            byte[] bytes = Encoding.UTF8.GetBytes(stringToConvert);
            // bytes overzetten naar een memory stream
            var ms = new MemoryStream(stringToConvert.Length);
            // The initial capacity is the character count and only a hint; the stream grows to
            // hold the full encoded byte length.
            ms.Write(bytes, 0, bytes.Length);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Transform given string to a stream in UNICODE format .
        /// </summary>
        /// <param name="stringToConvert"></param>
        /// <returns></returns>
        private static Stream StringToStreamUnicode(string stringToConvert)
        {
            // eerst overzetten naar bytes
            var bytes = Encoding.Unicode.GetBytes(stringToConvert);
            // bytes overzetten naar een memory stream
            var ms = new MemoryStream(stringToConvert.Length);
            ms.Write(bytes, 0, bytes.Length);
            ms.Position = 0;
            return ms;
        }

        /// <summary>
        /// Convert given data set to string.
        /// </summary>
        /// <param name="dsToConvert">data set to convert</param>
        /// <returns></returns>
        public string DataSetToString(DataSet dsToConvert)
        {
            var sw = new StringWriter();
            // Written as a DiffGram so row states and original values survive the round trip to
            // the client.
            dsToConvert.WriteXml(sw, XmlWriteMode.DiffGram);
            return sw.ToString();
        }

        /// <summary>
        /// compress the string if it is required and allowed
        /// </summary>
        /// <param name="datasetString">the datasetState to compress in a string format</param>
        /// <returns>the compressed or decompressed version of the data if it is decompresses first</returns>
        public string CompressString(string datasetString, Guid clientId)
        {
            // The result cache may answer with a reference to data the client already holds; that
            // reference is returned as is.
            var compressorToReturnToCaller = WebResultCache.Instance().Compress(clientId, datasetString);
            //test for exit
            if (WebResultCache.IsReference(compressorToReturnToCaller))
                return compressorToReturnToCaller;

            //decompressing is required
            compressorToReturnToCaller = datasetString;

            //try to compress the string
            if (IsCompressOn && datasetString.Length > CompressMoreThan)
            {
                var compressed = base91Compressor.Compress(datasetString);

                if (compressed.Length < datasetString.Length)
                    return compressed;
            }

            return compressorToReturnToCaller;
        }
    }
}
