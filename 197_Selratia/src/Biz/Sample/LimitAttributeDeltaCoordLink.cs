/*
 * Keeps a static registry that links a limit attribute index to the attribute indexes it depends
 * on, with each shown density attribute paired with its delta counterpart. Each public static
 * instance registers itself during construction in two static dictionaries, one keyed by the enum
 * value and one by its ToString name. The two lookup methods read those dictionaries and return
 * null when nothing is registered. The registry is complete only after the class's static
 * initializers have run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Biz.Sample
{
    public class LimitAttributeDeltaCoordLink
    {
        /// <summary>
        /// Static initializers run in textual order, so these two dictionaries must stay declared
        /// above the static instances; if they were moved below, the constructor's Add calls would
        /// run against null dictionaries.
        /// </summary>
        private static readonly Dictionary<LimitAttribute.AttributeIndex, LimitAttributeDeltaCoordLink> EnumDictionary =
            new Dictionary<LimitAttribute.AttributeIndex, LimitAttributeDeltaCoordLink>();

        private static readonly Dictionary<String, LimitAttributeDeltaCoordLink> EnumNameDictionary =
            new Dictionary<string, LimitAttributeDeltaCoordLink>();

        /// <summary>
        /// Registering the same attribute twice makes Dictionary.Add throw, and the error is
        /// rethrown wrapped. Because the constructor runs from static field initializers, that
        /// error would surface as a TypeInitializationException on first use of the class.
        /// </summary>
        private LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex attribute, LimitAttribute.AttributeIndex[] dependsOnAttributes)
        {
            Attribute = attribute;
            DependsOnAttributes = dependsOnAttributes;
            // Computed once here, so the names stay parallel to DependsOnAttributes, in the same
            // order.
            DependsOnAttributeNames = dependsOnAttributes.Select(i => i.ToString()).ToArray();
            try
            {
                EnumDictionary.Add(Attribute, this);   
                EnumNameDictionary.Add(Attribute.ToString(), this);
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("Could not add '{0}/{1}'.", attribute, dependsOnAttributes), e);
            }
        }

        /// <summary>
        /// The index of the matching attribute
        /// </summary>
        public LimitAttribute.AttributeIndex Attribute { get; }

        /// <summary>
        /// The other attributes this one depends on
        /// </summary>
        public LimitAttribute.AttributeIndex[] DependsOnAttributes { get; }

        /// <summary>
        /// For DensityIsoE this holds "DeltaDensityIsoE" followed by "DensityIsoE".
        /// </summary>
        public string[] DependsOnAttributeNames { get; }

        /// <summary>
        /// Each link lists its partner attribute first and the attribute itself second.
        /// </summary>
        public static readonly LimitAttributeDeltaCoordLink DensityIsoE =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.DensityIsoE,
                new[] { LimitAttribute.AttributeIndex.DeltaDensityIsoE, LimitAttribute.AttributeIndex.DensityIsoE });

        public static readonly LimitAttributeDeltaCoordLink DeltaDensityIsoE =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.DeltaDensityIsoE,
                new[] { LimitAttribute.AttributeIndex.DensityIsoE, LimitAttribute.AttributeIndex.DeltaDensityIsoE });

        public static readonly LimitAttributeDeltaCoordLink DensityIsoT =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.DensityIsoT,
                new[] { LimitAttribute.AttributeIndex.DeltaDensityIsoT, LimitAttribute.AttributeIndex.DensityIsoT });

        public static readonly LimitAttributeDeltaCoordLink DeltaDensityIsoT =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.DeltaDensityIsoT,
                new[] { LimitAttribute.AttributeIndex.DensityIsoT, LimitAttribute.AttributeIndex.DeltaDensityIsoT });

        public static readonly LimitAttributeDeltaCoordLink DensityDin =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.Density_DIN,
                new[] { LimitAttribute.AttributeIndex.DeltaDensityDIN, LimitAttribute.AttributeIndex.Density_DIN });

        public static readonly LimitAttributeDeltaCoordLink DeltaDensityDin =
            new LimitAttributeDeltaCoordLink(LimitAttribute.AttributeIndex.DeltaDensityDIN,
                new[] { LimitAttribute.AttributeIndex.Density_DIN, LimitAttribute.AttributeIndex.DeltaDensityDIN });

        /// <summary>
        /// Any enum value outside the six registered attributes yields null rather than an
        /// exception.
        /// </summary>
        public static LimitAttributeDeltaCoordLink TryGetFromEnum(LimitAttribute.AttributeIndex indexEnum)
        {
            LimitAttributeDeltaCoordLink value;
            if (!EnumDictionary.TryGetValue(indexEnum, out value))
            {
                return null;
            }
            return value;
        }

        /// <summary>
        /// Keys are the enum's ToString text under the default case-sensitive comparer, so
        /// "Density_DIN" finds DensityDin but "DensityDin" does not; a null name makes TryGetValue
        /// throw.
        /// </summary>
        public static LimitAttributeDeltaCoordLink TryGetFromAttributeIndexName(string indexEnumName)
        {
            LimitAttributeDeltaCoordLink value;
            if (!EnumNameDictionary.TryGetValue(indexEnumName, out value))
            {
                return null;
            }

            return value;
        }
    }
}
