/*
 * Groups three caches keyed by CieLabChartDeltaType, all empty on construction.
 */
using Selratia.Produce.Cq.Entities.Constants;
using System.Collections.Generic;

namespace Selratia.Domain.DataContext.WidgetDataSource
{
    public class CieLabChartLimitsTuple
    {
        /// <summary>
        /// The fields are readonly, so the dictionaries cannot be replaced, but any holder can
        /// still add, change or clear their entries.
        /// </summary>
        public readonly Dictionary<CieLabChartDeltaType, List<double[]>> LimitLCache;
        public readonly Dictionary<CieLabChartDeltaType, List<double[]>> LimitHullsCache;
        public readonly Dictionary<CieLabChartDeltaType, List<double[][]>> LimitHullsAbCache;

        public CieLabChartLimitsTuple()
        {
            LimitLCache = new Dictionary<CieLabChartDeltaType, List<double[]>>();
            LimitHullsCache = new Dictionary<CieLabChartDeltaType, List<double[]>>();
            LimitHullsAbCache = new Dictionary<CieLabChartDeltaType, List<double[][]>>();
        }
    }
}
