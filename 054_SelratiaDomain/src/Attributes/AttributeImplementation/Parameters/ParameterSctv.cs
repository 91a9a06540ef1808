/*
 * Holds the number of decimals for the nominal SCTV value of the spot color tone value attribute
 * and renders it into a localized description. The column header gets no appendix. Without an
 * explicit value, both the property and the OrDefault method fall back to 2.
 */
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;
using System.Globalization;
namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParameterSctv : IAttributeParameters
    {
        /// <summary>
        /// Backing field. It is null only until the property getter first reads it.
        /// </summary>
        private int? numDecimalsForNominalSctv;

        // constructors
        public ParameterSctv()
        {
            
        }

        public int GetNumDecimalsForNominalSctvOrDefault()
        {
            return NumDecimalsForNominalSctv ?? 2;
        }

        public int? NumDecimalsForNominalSctv
        {
            // Reading a null value stores 2 and returns it, so an assigned null lasts only until
            // the next read.
            get => numDecimalsForNominalSctv ??= 2;
            set => numDecimalsForNominalSctv = value;
        }
        public Guid AttributeTypeOid => AttributeType.SpotColorToneValue.AttributeOid;
        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            return "";
        }

        public string ToReadableContent()
        {
            var format = LiteralsResx.DigitsForSctv0;
            return ToReadableContent(format, CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // The count fills argument {0} of the composite format. For example, a format of "{0}"
            // with the default gives "2".
            return string.Format(provider, format, GetNumDecimalsForNominalSctvOrDefault());
        }
    }
}
