/*
 * Links ink formulation filter codes to spectrometer FilterType values in both directions. Each of
 * the three instances registers itself in two static tables, one keyed by code and one keyed by
 * FilterId. Unlike the other mapping types, neither lookup has a default: a miss returns null, so
 * callers must check for it.
 */
using System;
using System.Collections.Generic;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationFilterType
    {
        private static readonly Dictionary<String, InkFormulationFilterType> Dictionary = new Dictionary<String, InkFormulationFilterType>();
        /// <summary>
        /// Keyed by FilterId, so two instances sharing a FilterId would make Add throw during type
        /// initialisation.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationFilterType> ColibriFilterTypeDictionary = new Dictionary<String, InkFormulationFilterType>();

        public static readonly InkFormulationFilterType No = new InkFormulationFilterType("No", FilterType.M0);
        public static readonly InkFormulationFilterType D65 = new InkFormulationFilterType("D65", FilterType.M1);
        public static readonly InkFormulationFilterType Pol = new InkFormulationFilterType("Pol", FilterType.M3);

        private InkFormulationFilterType(String inkFormulationCode, FilterType filter)
        {
            InkFormulationCode = inkFormulationCode;
            Filter = filter;
            Dictionary.Add(InkFormulationCode, this);
            ColibriFilterTypeDictionary.Add(Filter.FilterId, this);
        }

        public String InkFormulationCode { get; }
        public FilterType Filter { get; }

        public override String ToString()
        {
            return InkFormulationCode;
        }

        public static InkFormulationFilterType TryGetFromCode(String inkFormulationCode)
        {
            // Null becomes "", which no instance uses, so null returns null. The default string
            // comparer is ordinal, so "d65" also returns null while "D65" returns D65.
            return Dictionary.TryGetValue(inkFormulationCode ?? "", out var filterType) ? filterType : null;
        }

        public static InkFormulationFilterType TryGetFormulationFilterType(FilterType filterType)
        {
            // filterType is dereferenced, so it must not be null. FilterType.M1 yields D65, and a
            // FilterId matching none of the three yields null.
            return ColibriFilterTypeDictionary.TryGetValue(filterType.FilterId, out var inkFilterType) ? inkFilterType : null;
        }
    }
}
