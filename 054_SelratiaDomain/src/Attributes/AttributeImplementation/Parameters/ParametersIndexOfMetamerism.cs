/*
 * Selects three standard illuminants for the metamerism index result attribute. The enums are the
 * stored selections, and the StdIlluminant properties resolve them again on every read. The header
 * appendix picks one of the three according to which MetamerismIndex attribute type is passed in.
 * The readable content names only the first two selections. A public field exposes the full
 * illuminant list.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Localization.Abstractions;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Attributes.AttributeImplementation.Parameters
{
    public class ParametersIndexOfMetamerism : IAttributeParameters
    {
        /// <summary>
        /// A field rather than a property. It holds whatever StdIlluminant.AllStdIlluminants
        /// returns when the instance is created.
        /// </summary>
        [Transient(PropertyAlias = "StIlAll")]
        public List<StdIlluminant> AllStdIlluminants = StdIlluminant.AllStdIlluminants;

        // constructors
        public ParametersIndexOfMetamerism(StdIlluminantEnum stdIlluminantEnum1, StdIlluminantEnum stdIlluminantEnum2, StdIlluminantEnum stdIlluminantEnum3)
        {
            StdIlluminantEnum1 = stdIlluminantEnum1;
            StdIlluminantEnum2 = stdIlluminantEnum2;
            StdIlluminantEnum3 = stdIlluminantEnum3;
        }

        [Transient(PropertyAlias = "StIl1")]
        public StdIlluminant StdIlluminant1 => StdIlluminant.TryGetFromEnum(StdIlluminantEnum1);

        [ModelProperty(PropertyAlias = "StIlEn1")]
        public StdIlluminantEnum StdIlluminantEnum1 { get; set; }

        [Transient(PropertyAlias = "StIl2")]
        public StdIlluminant StdIlluminant2 => StdIlluminant.TryGetFromEnum(StdIlluminantEnum2);

        [ModelProperty(PropertyAlias = "StIlEn2")]
        public StdIlluminantEnum StdIlluminantEnum2 { get; set; }

        [Transient(PropertyAlias = "StIl3")]
        public StdIlluminant StdIlluminant3 => StdIlluminant.TryGetFromEnum(StdIlluminantEnum3);

        [ModelProperty(PropertyAlias = "StIlEn3")]
        public StdIlluminantEnum StdIlluminantEnum3 { get; set; }

        public Guid AttributeTypeOid => AttributeType.MetamerismIndexResult.AttributeOid;

        public string GetHeaderAppendix(AttributeType attributeType, int decimals)
        {
            // "(D50)"

            if (attributeType == AttributeType.MetamerismIndex1)
                return ("(") + (StdIlluminant1?.Illuminant ?? "?") + (")");

            else if (attributeType == AttributeType.MetamerismIndex2)
                return ("(") + (StdIlluminant2?.Illuminant ?? "?") + (")");

            else if (attributeType == AttributeType.MetamerismIndex3)
                return ("(") + (StdIlluminant3?.Illuminant ?? "?") + (")");

            // Any attribute type other than MetamerismIndex1, 2 or 3 gets no appendix.
            return "";
        }

        public string ToReadableContent()
        {
            var format = LiteralsResx.StdIlluminantOne0AndStdIlluminantTwo1;
            return ToReadableContent(format, System.Globalization.CultureInfo.CurrentCulture);
        }

        public string ToReadableContent(string format, IFormatProvider provider)
        {
            // Fills {0} and {1} with the Illuminant names of selections 1 and 2.
            return string.Format(provider, format, StdIlluminant1.Illuminant, StdIlluminant2.Illuminant);
        }
    }
}
