/*
 * Extends the typed illuminant DataSet with ways to build it from one illuminant row, from another
 * dataset by merging, or from a compressed string, and to produce that compressed string. Loading
 * clears existing content, reads the XML and accepts changes so the loaded rows count as
 * unchanged.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using Selratia.Biz.Datasets;
using Selratia.Services.Compressors;

namespace Selratia.BusinessObject
{
    public class IlluminantBO : IlluminantDS
    {
        [Obsolete("Obsolete")]
        public IlluminantBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public IlluminantBO(string illuminant, int observer)
        {
            // The two-argument form records specular inclusion as false.
            Illuminant.AddIlluminantRow(illuminant, observer, false);
        }

        public IlluminantBO(string illuminant, int observer, bool specularIncluded)
        {
            Illuminant.AddIlluminantRow(illuminant, observer, specularIncluded);
        }

        public IlluminantBO(IlluminantDS illuminantDS)
        {
            Merge(illuminantDS);
        }


        public IlluminantBO()
        {
        }

        public IlluminantBO(string compressedData)
        {
            var data = StreamCompressor.DeCompress(compressedData);
            Set(new StringReader(data));
        }

        public string GetCompressedData()
        {
            return StreamCompressor.Compress(this);
        }

        public void Set(StringReader stream)
        {
            Clear();
            ReadXml(stream);
            AcceptChanges();
        }
    }
}
