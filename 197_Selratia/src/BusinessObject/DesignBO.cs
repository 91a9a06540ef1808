/*
 * Wraps the design dataset with ways to fill it from another dataset, from a compressed string or
 * from XML text, and to write it back out as UTF-8 XML or in compressed form.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Services.Compressors;

namespace Selratia.BusinessObject
{
    [Serializable]
    public class DesignBO : DesignDS
    {
        public static string XML_TAG_START_DESIGN = "<DesignDS";

        [Obsolete("Obsolete")]
        public DesignBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public DesignBO()
        {
        }

        public DesignBO(System.Data.DataSet sample)
        {
            // Constraint checking is off during the merge so rows are not checked against keys and
            // relations as they arrive; afterwards the source dataset's own setting is copied.
            EnforceConstraints = false;
            Merge(sample);
            EnforceConstraints = sample.EnforceConstraints;
        }

        public DesignBO(string compressedData)
        {
            StreamCompressor.DeCompress(this, System.Data.XmlReadMode.InferSchema, compressedData);
            // Marks the decompressed rows as unchanged so they do not count as pending edits.
            AcceptChanges();
        }

        public override string ToString()
        {
            var str = new MemoryStream();
            // The stream holds the dataset's XML, which is then decoded as UTF-8 into the returned
            // string.
            WriteXml(str);
            return Encoding.UTF8.GetString(str.ToArray());
        }

        public string GetCompressedData()
        {
            return GetCompressedData(this);
        }

        public static string GetCompressedData(DesignDS designDS)
        {
            return StreamCompressor.Compress(designDS);
        }

        public void Set(StringReader stream)
        {
            // Clearing first makes the XML replace the current rows instead of adding to them.
            Clear();
            ReadXml(stream, System.Data.XmlReadMode.InferSchema);
            AcceptChanges();
        }
    }
}
