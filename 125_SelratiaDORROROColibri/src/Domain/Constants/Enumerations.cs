/*
 * Holds two lookup types that map XML strings to fixed instances. Each private constructor
 * registers its instance in a static dictionary keyed by its XML string. The lookup methods map
 * text read from XML back to that instance, and return null for null, whitespace or unknown text.
 */
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.DORRORO.Colibri.Domain.Constants;

public static class Enumerations
{
    /// <summary>
    ///     Provides flag enumerations that specifies the delta values available
    ///     for the Evmeria Colour Match Application.
    /// </summary>
    public class EvmeriaControlDeltaType
    {
        /// <summary>
        /// Registers itself while the static fields are initialized. A repeated xmlValue would make
        /// Dictionary.Add throw and fail type initialization. Two entries share DELTA_TYPE.CMC but
        /// differ in XmlValue, so both are kept.
        /// </summary>
        private EvmeriaControlDeltaType(string xmlValue, DELTA_TYPE deltaTypeEnum)
        {
            XmlValue = xmlValue;
            DeltaTypeEnum = deltaTypeEnum;
            _type.Add(XmlValue, this);
        }

        /// <summary>
        /// Static initializers run in declaration order. This dictionary must stay above the
        /// instances, or their constructors would add to a null field.
        /// </summary>
        private static readonly Dictionary<string, EvmeriaControlDeltaType> _type = [];

        public static readonly EvmeriaControlDeltaType DeltaE =
            new("dE", DELTA_TYPE.CIELab);

        public static readonly EvmeriaControlDeltaType DeltaECmc21 =
            new("dEcmc2_1", DELTA_TYPE.CMC);

        public static readonly EvmeriaControlDeltaType DeltaECmc11 =
            new("dEcmc1_1", DELTA_TYPE.CMC);

        public static readonly EvmeriaControlDeltaType DeltaE94 =
            new("dE94", DELTA_TYPE.E94);

        public static readonly EvmeriaControlDeltaType DeltaE2000 =
            new("dE2000", DELTA_TYPE.E2000);

        public string XmlValue { get; }
        public DELTA_TYPE DeltaTypeEnum { get; }

        /// <summary>
        /// The default string comparer is case-sensitive, so "dE2000" matches but "de2000" gives
        /// null.
        /// </summary>
        public static EvmeriaControlDeltaType? FromString(string? xmlValue)
        {
            return !string.IsNullOrWhiteSpace(xmlValue)
                   && _type.TryGetValue(xmlValue, out EvmeriaControlDeltaType? type)
                ? type
                : null;
        }
    }

    /// <summary>
    ///     Provides flag enumerations that specifies the thickness units available
    ///     for the Evmeria Colour Match Application.
    /// </summary>
    public class EvmeriaControlThickness
    {
        private EvmeriaControlThickness(string xmlId)
        {
            XmlId = xmlId;
            _type.Add(XmlId, this);
        }

        /// <summary>
        /// Like the delta dictionary, this one must stay declared before Percent so the constructor
        /// can add to it.
        /// </summary>
        private static readonly Dictionary<string, EvmeriaControlThickness> _type = [];

        public static readonly EvmeriaControlThickness Percent = new("Percent");

        public string XmlId { get; }

        /// <summary>
        /// Only "Percent" is registered, so any other id gives null.
        /// </summary>
        public static EvmeriaControlThickness? TryGetFromString(string? id)
        {
            return !string.IsNullOrWhiteSpace(id) && _type.TryGetValue(id, out EvmeriaControlThickness? type)
                ? type
                : null;
        }
    }
}
