/*
 * Base for the formatters: reads the compression threshold from the "StreamCompressAfterByte"
 * setting and builds schema keys from a DataSet's XML schema id.
 */
using System;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.SqlServer.Legacy
{
    public class DataSetFormatterService : IDataSetFormatterService
    {
        public const string SchemaKeyPrefix = "#-";
        protected readonly bool IsCompressOn;
        protected readonly int CompressMoreThan;

        protected DataSetFormatterService(IConfigurationManager configurationManager)
        {
            // A missing or empty setting turns compression off; a non-numeric value makes
            // Convert.ToInt32 throw, so construction fails.
            string streamCompressAfterByte = configurationManager.GetSetting("StreamCompressAfterByte");
            if (string.IsNullOrEmpty(streamCompressAfterByte))
            {
                IsCompressOn = false;
            }
            else
            {
                CompressMoreThan = Convert.ToInt32(streamCompressAfterByte);
                IsCompressOn = true;
            }
        }

        protected static string GetSchemaKey(string dsSchema)
        {
            return SchemaKeyPrefix + GetSchemaIdFromXml(dsSchema);
        }

        private static string GetSchemaIdFromXml(string dsSchema)
        {
            int posStart = dsSchema.IndexOf("<xs:schema id=", StringComparison.Ordinal);
            if (posStart < 0)
            {
                throw new ApplicationException("schema id not found");
            }

            // Skips the prefix plus the opening quote, so for <xs:schema id="Orders" the id runs
            // to the next quote and is "Orders". A missing closing quote or an empty id throws.
            posStart = posStart + "<xs:schema id=".Length + 1;
            int posEnd = dsSchema.IndexOf('\"', posStart);
            if (posEnd <= posStart)
            {
                throw new ApplicationException("schema id not found");
            }

            return dsSchema.Substring(posStart, posEnd - posStart);
        }
    }
}
