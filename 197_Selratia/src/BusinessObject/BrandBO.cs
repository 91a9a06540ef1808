/*
 * Adds nothing to the generated brand dataset beyond one constructor for plain creation and one
 * for serialization.
 */
using System;
using System.Runtime.Serialization;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject
{
    [Serializable]
    public class BrandBO : BrandDS
    {
        [Obsolete("Obsolete")]
        public BrandBO(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public BrandBO()
        {
        }
    }
}
