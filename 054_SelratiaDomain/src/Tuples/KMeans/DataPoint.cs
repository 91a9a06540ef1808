using System;

namespace Selratia.Domain.Tuples.KMeans
{
    /// <summary>
    /// One clustering input point.
    /// </summary>
    public class DataPoint
    {
        public float[] Features { get; set; }

        // we need this for replacing an original standard if necessary
        public Guid? SampleOid { get; set; }
    }
}
