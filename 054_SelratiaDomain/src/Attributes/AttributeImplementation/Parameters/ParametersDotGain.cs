/*
 * Holds the density method key and relative-mode flag for the tone value increase result
 * attribute. It also holds a fixed two-entry list pairing each method key with a localized name.
 * The readable content formats the raw key and the flag into a localized text. The header appendix
 * is empty.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants.Attributes;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using System;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersDotGain : IAttributeParameters
    {
        public ParametersDotGain(string method, bool relative)
        {
            Method = method;
            RelativeMode = relative;
            // The keys "StatusT" and "StatusE" each pair with a localized name. Method is a plain
            // string and is not checked against these keys.
            Modes = new ImprovedObservableCollection<DensityMethod>
                {new DensityMethod("StatusT", LiteralsResx.StatusT), new DensityMethod("StatusE", LiteralsResx.StatusE)};
        }

        /// <summary>
        /// Built by the constructor and independent of Method, so changing Method does not alter
        /// it.
        /// </summary>
        [Transient]
        public ImprovedObservableCollection<DensityMethod> Modes { get; }
        public string Method { get; set; }
        public bool RelativeMode { get; set; }
        public Guid AttributeTypeOid => AttributeType.ToneValueIncreaseResult.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            return "";
        }

        public string ToReadableContent()
        {
            var format = LiteralsResx.DensityMethod0_AndRelativemode1;
            return ToReadableContent(format, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // Method goes out as its raw key, not its localized name. RelativeMode is formatted by
            // Boolean as "True" or "False", which the provider does not localize.
            return string.Format(provider, format, Method, RelativeMode);
        }

        /// <summary>
        /// Pairs a method key with its display name. Both are fixed at construction.
        /// </summary>
        public class DensityMethod
        {
            public DensityMethod(string statusMethod, string name)
            {
                StatusMethod = statusMethod;
                Name = name;
            }

            public string StatusMethod { get; }
            public string Name { get; }
        }
    }
}
