/*
 * Holds the quick search criteria and optional CIE L, a and b values, all settable after
 * construction.
 */
using Selratia.Domain.Search;
using System;

namespace Selratia.Domain.Events
{
    public class QuickSearchStartedEventArgs:EventArgs
    {
        public  string SearchCriteria { get; set; }
        public  double? CieL { get; set; }
        public  double? CieB { get; set; }
        public  double? CieA { get; set; }
    }
}
