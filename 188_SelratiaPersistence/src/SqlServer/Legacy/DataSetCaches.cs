/*
 * Holds four per-DataSet-type dictionaries for DataSetFormatterClientService: empty template
 * DataSets, full schema strings, schema keys and serialized empty datasets. Nothing here is
 * synchronized; callers lock on the dictionaries themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Selratia.Persistence.SqlServer.Legacy
{
    class DataSetCaches
    {
        private readonly IDictionary<Type, DataSet> dataSetCache = new Dictionary<Type, DataSet>();
        private readonly IDictionary<Type, string> schemaCache = new Dictionary<Type, string>();
        /// <summary>
        /// Guarded by the SchemaCache lock, so it always gains entries together with SchemaCache.
        /// </summary>
        private readonly IDictionary<Type, string> schemaKeyCache = new Dictionary<Type, string>();
        private readonly IDictionary<Type, string> emptyDataSetStringCache = new Dictionary<Type, string>();

        public IDictionary<Type, DataSet> DataSetCache => dataSetCache;
        public IDictionary<Type, string> SchemaCache => schemaCache;
        public IDictionary<Type, string> SchemaKeyCache => schemaKeyCache;
        public IDictionary<Type, string> EmptyDataSetStringCache => emptyDataSetStringCache;
    }
}
