/*
 * Turns one SampleLimit into a list of Tolerance records, one per attribute type the limit covers.
 * Map gathers the limit's delta types and resolves the illuminant and observer once through
 * IlluminantObserverType. It then expands each delta type into attribute types with
 * DeltaTypeMapper and asks the sample limit for one-sided or two-sided bounds, depending on
 * IsOneSidedTolerance. Every Tolerance in the result carries the same illuminant observer value.
 */
using Selratia.Compute.Attributes.Abstractions.Enums;
using Selratia.Specify.Domain.Models.StandardsAggregate;
using Selratia.Specify.Infrastructure.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

namespace Selratia.Specify.Infrastructure.Mappers;

public static class SampleLimitMap
{
    public static List<Tolerance> Map(SampleLimit sampleLimit)
    {
        var tolerances
            = new List<Tolerance>();

        // A set, so a delta type that appears in the order list, as the default and as CIELab is
        // processed once. For example, order [CIELab, CMC] with default CMC gives {CIELab, CMC}.
        var usedDeltaTypes
            = new HashSet<DELTA_TYPE>(sampleLimit.LimitsOrderAsEnums);

        usedDeltaTypes.Add(sampleLimit.DefaultLimitAsDeltaType);

        // CIELab is included whenever a CIELab limit value is set, even if the order list and the
        // default omit it.
        if (sampleLimit.DECielab != null)
        {
            usedDeltaTypes.Add(DELTA_TYPE.CIELab);
        }

        // Resolved before the loop, so an unknown light or a null observer throws here and no
        // tolerances are returned.
        var illuminantObserver
            = IlluminantObserverType.GetIlluminantObserver(sampleLimit.Light, sampleLimit.Observer);

        foreach (var deltaType in usedDeltaTypes)
        {
            List<AttributeTypeCore> mappedAttributeTypes;

            try
            {
                mappedAttributeTypes = DeltaTypeMapper.MapToAttributeTypes(deltaType);
            }
            catch (Exception)
            {
                // A delta type that the mapper rejects with an exception is skipped, and the
                // remaining delta types are still mapped.
                continue;
            }

            foreach (var attributeType in mappedAttributeTypes)
            {
                // One-sided types get only upper bounds; their lower inner and outer bounds are
                // set to null.
                if (IsOneSidedTolerance(attributeType))
                {
                    var toleranceSet = sampleLimit.GetOneSidedToleranceSet(attributeType);

                    tolerances.Add(
                        new Tolerance(
                            attributeTypeOid: attributeType.AttributeOid,
                            illuminantObserver: illuminantObserver,
                            lowerInner: null,
                            lowerOuter: null,
                            upperInner: toleranceSet.UpperInner!,
                            upperOuter: toleranceSet.UpperOuter!));

                    continue;
                }

                // All other types carry both lower and upper inner and outer bounds.
                var twoSidedToleranceSet = sampleLimit.GetTwoSidedToleranceSet(attributeType);

                tolerances.Add(
                    new Tolerance(
                        attributeTypeOid: attributeType.AttributeOid,
                        illuminantObserver: illuminantObserver,
                        lowerInner: twoSidedToleranceSet.LowerInner!,
                        lowerOuter: twoSidedToleranceSet.LowerOuter!,
                        upperInner: twoSidedToleranceSet.UpperInner!,
                        upperOuter: twoSidedToleranceSet.UpperOuter!));
            }
        }

        return tolerances;
    }
    
    /// <summary>
    /// Returns true only for the eleven listed attribute types; Map treats every other type as
    /// two-sided.
    /// </summary>
    public static bool IsOneSidedTolerance(AttributeTypeCore attributeType)
    {
        if (attributeType == AttributeTypeCore.DeltaE
         || attributeType == AttributeTypeCore.DeltaECmc
         || attributeType == AttributeTypeCore.DeltaE94DeltaE
         || attributeType == AttributeTypeCore.DeltaE2000DeltaE
         || attributeType == AttributeTypeCore.DeltaEHunterDeltaE
         || attributeType == AttributeTypeCore.DeltaEFmc2
         || attributeType == AttributeTypeCore.DeltaDin6175Part1
         || attributeType == AttributeTypeCore.DeltaDin6175Part2
         || attributeType == AttributeTypeCore.MidToneSpread
         || attributeType == AttributeTypeCore.ToneSpread
         || attributeType == AttributeTypeCore.SpotColorToneValueIncrease) 
        { 
            return true;
        }

        return false;
    }
}
