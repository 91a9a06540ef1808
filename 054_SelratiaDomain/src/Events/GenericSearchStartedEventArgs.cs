/*
 * Carries the text, the search type and the optional CIE L, a and b values of a generic search.
 * The three coordinates are independent nullables and are not checked to be set together.
 */
using Selratia.Domain.Constants;
using System;

namespace Selratia.Domain.Events
{
    public class GenericSearchStartedEventArgs : EventArgs
    {
        public GenericSearchStartedEventArgs(string searchText, GenericSearchTypeEnum searchType, double? cieL, double? cieA, double? cieB)
        {
            SearchText = searchText;
            SearchType = searchType;
            CieL = cieL;
            CieA = cieA;
            CieB = cieB;
        }

        public string SearchText { get; }

        public GenericSearchTypeEnum SearchType { get; }

        public double? CieL { get; }

        public double? CieA { get; }

        public double? CieB { get; }
    }
}
