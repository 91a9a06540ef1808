/*
 * Maps specular codes from ink formulation data to spectrometer SpecularType values. The three
 * instances register themselves in a static table by code, with Wildcard under the empty code. Any
 * null, empty or unknown code resolves to Wildcard.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationSpecularType
    {
        private static readonly Dictionary<String, InkFormulationSpecularType> Dictionary = new Dictionary<String, InkFormulationSpecularType>();

        public static readonly InkFormulationSpecularType Excluded = new InkFormulationSpecularType("excluded", SpecularType.SPEX);
        public static readonly InkFormulationSpecularType Included = new InkFormulationSpecularType("included", SpecularType.SPIN);
        /// <summary>
        /// Wildcard is both the instance for "" and the default, so an empty code and an
        /// unrecognised code give the same result.
        /// </summary>
        public static readonly InkFormulationSpecularType Wildcard = new InkFormulationSpecularType("", SpecularType.Wildcard);

        private InkFormulationSpecularType(String inkFormulationCode, SpecularType specular)
        {
            InkFormulationCode = inkFormulationCode;
            Specular = specular;
            Dictionary.Add(InkFormulationCode, this);
        }

        public String InkFormulationCode { get; }
        public SpecularType Specular { get; }

        public override String ToString()
        {
            return InkFormulationCode;
        }

        public static InkFormulationSpecularType FromInkFormulationCodeOrDefault(String ifrxCode)
        {
            // Matching is ordinal, so "excluded" yields Excluded but "Excluded" misses and yields
            // Wildcard.
            return Dictionary.TryGetValue(ifrxCode ?? "", out var st) ? st : Default();
        }

        public static InkFormulationSpecularType Default()
        {
            return Wildcard;
        }
    }
}
