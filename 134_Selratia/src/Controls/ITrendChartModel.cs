using System.Collections.Generic;
using Selratia.Biz.Interfaces;
using Selratia.Utils;

namespace Selratia.Controls
{
    public abstract class ITrendChartModel : DataModel
    {
        /// <summary>
        /// This properties returns the extra attributes number.
        /// </summary>
        public abstract int AttributeCount { get; }
        /// <summary>
        /// This properties returns the ITrendChartValues list.
        /// </summary>
        public abstract IList<ITrendChartValues> TrendChartModelList { get; }
        ///<summary>
        ///This property returns the ILimit
        ///</summary>
        public abstract ILimit Limit { get; }
    }
}
