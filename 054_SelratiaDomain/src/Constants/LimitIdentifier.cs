/*
 * Defines a fixed registry of limit identifiers, each pairing one AttributeType with a LimitType
 * that says whether a limit may be positive only or positive and negative. Each instance is a
 * static field built through the private constructor. That constructor adds the instance to a
 * shared dictionary keyed by its AttributeType, so the set is complete once the class is
 * initialized and cannot grow afterwards. Lookups go from an attribute-type Guid, an AttributeType
 * or a DELTA_TYPE to the registered instances, and give null or leave items out when no entry
 * matches. The dictionary field must be initialized before any instance field, and the declaration
 * order ensures this.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants.Attributes;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.Constants;

/// <summary>
/// There is no Equals override, so identifiers compare by reference. This is enough because the
/// private constructor and the one-entry-per-key dictionary allow at most one instance per
/// AttributeType.
/// </summary>
public class LimitIdentifier
{
    /// <summary>
    /// Read from the attribute type on every access, not stored. ToString returns the same text, so
    /// lists that show identifiers display this name.
    /// </summary>
    public string DisplayName => AttributeType.DisplayName;

    /// <summary>
    /// Marked DoNotSerializeToUi. Its Guid and display name are still exposed separately through
    /// AttributeTypeOid and DisplayName.
    /// </summary>
    [Abstractions.DoNotSerializeToUi]
    public AttributeType AttributeType { get; }

    /// <summary>
    /// This Guid is the one FromAttributeType(Guid) accepts. An identifier round-trips through it
    /// to the same instance when GetAttributeType returns an AttributeType equal to the dictionary
    /// key.
    /// </summary>
    public System.Guid AttributeTypeOid => AttributeType.AttributeOid;

    /// <summary>
    /// Fixed at construction. Every instance below uses either OnlyPositive or PositiveAndNegative.
    /// </summary>
    public LimitType LimitType { get; }

    public override string ToString() => DisplayName;

    /// <summary>
    /// Private, so the static fields below are the only instances that can exist. AttributeType
    /// must be assigned before the Dictionary.Add call, because Add reads that property as the key.
    /// Reversing the order would pass a null key and throw.
    /// </summary>
    private LimitIdentifier(AttributeType attributeType, LimitType limitType)
    {
        AttributeType = attributeType;
        LimitType = limitType;
        // Registration happens during construction. Dictionary.Add throws ArgumentException if
        // another identifier already uses an equal AttributeType. Because this runs inside the
        // static initializer, the whole type would then fail to initialize and every later access
        // would throw TypeInitializationException.
        Dictionary.Add(AttributeType, this);
    }

    /// <summary>
    /// This must stay above every instance field. Static field initializers run in textual order,
    /// so if it were declared below them, the first constructor would call Add on null and type
    /// initialization would fail.
    /// </summary>
    private static readonly Dictionary<AttributeType, LimitIdentifier> Dictionary = [];
    /// <summary>
    /// Builds a new List from the dictionary values on every access. Callers get a snapshot that
    /// cannot change the registry, at the cost of one allocation per read.
    /// </summary>
    public static IReadOnlyCollection<LimitIdentifier> AllLimitIdentifiers => Dictionary.Values.ToList();

    /// <summary>
    /// The value returned by Default(), and so the single fallback item FromDeltaTypeOrDefault
    /// gives for a missing delta type.
    /// </summary>
    public static readonly LimitIdentifier DeltaE = new LimitIdentifier(
        Attributes.AttributeType.DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaECmc = new LimitIdentifier(
        Attributes.AttributeType.DeltaECmc,
        LimitType.OnlyPositive);

    /// <summary>
    /// LimitType is set per field, not derived from the name. DeltaL is PositiveAndNegative here,
    /// while the weighted DeltaL variants below are OnlyPositive.
    /// </summary>
    public static readonly LimitIdentifier DeltaL = new LimitIdentifier(
        Attributes.AttributeType.DeltaL,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaL = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaL,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier WeightedDeltaL = new LimitIdentifier(
        Attributes.AttributeType.WeightedDeltaL,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageWeightedDeltaL = new LimitIdentifier(
        Attributes.AttributeType.AverageWeightedDeltaL,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier MaxWeightedDeltaL = new LimitIdentifier(
        Attributes.AttributeType.MaxWeightedDeltaL,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaA = new LimitIdentifier(
        Attributes.AttributeType.DeltaA,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaA = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaA,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaB = new LimitIdentifier(
        Attributes.AttributeType.DeltaB,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaB = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaB,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaC = new LimitIdentifier(
        Attributes.AttributeType.DeltaC,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaC = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaC,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaCh = new LimitIdentifier(
        Attributes.AttributeType.DeltaCh,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaCh = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaCh,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier WeightedDeltaCh = new LimitIdentifier(
        Attributes.AttributeType.WeightedDeltaCh,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageWeightedDeltaCh = new LimitIdentifier(
        Attributes.AttributeType.AverageWeightedDeltaCh,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier MaxWeightedDeltaCh = new LimitIdentifier(
        Attributes.AttributeType.MaxWeightedDeltaCh,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaH = new LimitIdentifier(
        Attributes.AttributeType.DeltaH,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaH = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaH,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaX = new LimitIdentifier(
        Attributes.AttributeType.DeltaX,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaX = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaX,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaY = new LimitIdentifier(
        Attributes.AttributeType.DeltaY,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaY = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaY,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaZ = new LimitIdentifier(
        Attributes.AttributeType.DeltaZ,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaZ = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaZ,
        LimitType.PositiveAndNegative);

    /// <summary>
    /// Field names need not match the attribute name, as with Fmc2 for DeltaEFmc2. Lookups go only
    /// by AttributeType, so renaming a field changes no lookup result.
    /// </summary>
    public static readonly LimitIdentifier Fmc2 = new LimitIdentifier(
        Attributes.AttributeType.DeltaEFmc2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaEFmc2 = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaEFmc2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaEHunter = new LimitIdentifier(
        Attributes.AttributeType.DeltaEHunterDeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaEHunterDeltaE = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaEHunterDeltaE,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaE94 = new LimitIdentifier(
        Attributes.AttributeType.DeltaE94DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaE94DeltaE = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaE94DeltaE,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaE2000 = new LimitIdentifier(
        Attributes.AttributeType.DeltaE2000DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaE2000ForPrintingProcessColors = new LimitIdentifier(
        Attributes.AttributeType.DeltaE2000DeltaEForPrintingProcessColors,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaE2000ForPrintingSpotColors = new LimitIdentifier(
        Attributes.AttributeType.DeltaE2000DeltaEForPrintingSpotColors,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaE2000ForPrintingSubstrates = new LimitIdentifier(
        Attributes.AttributeType.DeltaE2000DeltaEForPrintingSubstrates,
        LimitType.OnlyPositive);

    /// <summary>
    /// Registered like the measured attributes, so FromAttributeType and AllLimitIdentifiers return
    /// it as well.
    /// </summary>
    public static readonly LimitIdentifier AllActiveLimitsPassed = new LimitIdentifier(
        Attributes.AttributeType.AllActiveLimitsPassed,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier ToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.ToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.AverageToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.DeltaToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier SpotColorToneValue = new LimitIdentifier(
        Attributes.AttributeType.SpotColorToneValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageSpotColorToneValue = new LimitIdentifier(
        Attributes.AttributeType.AverageSpotColorToneValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier SpotColorToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.SpotColorToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageSpotColorToneValueIncrease = new LimitIdentifier(
        Attributes.AttributeType.AverageSpotColorToneValueIncrease,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaSpotColorToneValue = new LimitIdentifier(
        Attributes.AttributeType.DeltaSpotColorToneValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaSpotColorToneValue = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaSpotColorToneValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier ToneSpread = new LimitIdentifier(
        Attributes.AttributeType.ToneSpread,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageToneSpread = new LimitIdentifier(
        Attributes.AttributeType.AverageToneSpread,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier MidToneSpread = new LimitIdentifier(
        Attributes.AttributeType.MidToneSpread,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageMidToneSpread = new LimitIdentifier(
        Attributes.AttributeType.AverageMidToneSpread,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaE99 = new LimitIdentifier(
        Attributes.AttributeType.DeltaE99DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaE99 = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaE99DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier Metamerism1 = new LimitIdentifier(
        Attributes.AttributeType.MetamerismIndex1,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageMetamerism1 = new LimitIdentifier(
        Attributes.AttributeType.AverageMetamerismIndex1,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier Metamerism2 = new LimitIdentifier(
        Attributes.AttributeType.MetamerismIndex2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageMetamerism2 = new LimitIdentifier(
        Attributes.AttributeType.AverageMetamerismIndex2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier Metamerism3 = new LimitIdentifier(
        Attributes.AttributeType.MetamerismIndex3,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageMetamerism3 = new LimitIdentifier(
        Attributes.AttributeType.AverageMetamerismIndex3,
        LimitType.OnlyPositive);

    /// <summary>
    /// Keyed by DensityStatusEValue despite the field name. Code that searches by attribute type
    /// finds this field under that key.
    /// </summary>
    public static readonly LimitIdentifier DensityIsoE = new LimitIdentifier(
        Attributes.AttributeType.DensityStatusEValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDensityIsoE = new LimitIdentifier(
        Attributes.AttributeType.AverageDensityStatusEValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DensityIsoT = new LimitIdentifier(
        Attributes.AttributeType.DensityStatusTValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaDensityIsoE = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensityIsoE,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaDensityIsoE = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaDensityIsoE,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaDensityIsoT = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensityIsoT,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaDensityIsoT = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaDensityIsoT,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DensityManual = new LimitIdentifier(
        Attributes.AttributeType.DensityManual,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaDensityManual = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensityManual,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DensityLambdaMaxValue = new LimitIdentifier(
        Attributes.AttributeType.DensityLambdaMaxValue,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaDensityLambdaMax = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensityLambdaMax,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaDensityDin = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensityDin,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier Density =
        new LimitIdentifier(Attributes.AttributeType.Density, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDensity = new LimitIdentifier(
        Attributes.AttributeType.AverageDensity,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaDensity = new LimitIdentifier(
        Attributes.AttributeType.DeltaDensity,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaDensity = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaDensity,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaDin6175Part1 = new LimitIdentifier(
        Attributes.AttributeType.DeltaDin6175Part1,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaDin6175Part1 = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaDin6175Part1,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier DeltaDin6175Part2 = new LimitIdentifier(
        Attributes.AttributeType.DeltaDin6175Part2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaDin6175Part2 = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaDin6175Part2,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier Gloss =
        new LimitIdentifier(Attributes.AttributeType.Gloss, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageGloss = new LimitIdentifier(
        Attributes.AttributeType.AverageGloss,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaGloss = new LimitIdentifier(
        Attributes.AttributeType.DeltaGloss,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier WhitenessAstmE313Rev96 = new LimitIdentifier(
        Attributes.AttributeType.WhitenessAstmE313Rev96,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageWhitenessAstmE313Rev96 = new LimitIdentifier(
        Attributes.AttributeType.AverageWhitenessAstmE313Rev96,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier Ita = new LimitIdentifier(
        Attributes.AttributeType.Ita,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier Mi = new LimitIdentifier(
        Attributes.AttributeType.Mi,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaECyan = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaECyan,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaEMagenta = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaEMagenta,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaEYellow = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaEYellow,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaEBlack = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaEBlack,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageMeasurementDeltaE = new LimitIdentifier(
        Attributes.AttributeType.AverageMeasurementDeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageSequenceDeltaE = new LimitIdentifier(
        Attributes.AttributeType.AverageSequenceDeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier BrillianceIndex = new LimitIdentifier(
        Attributes.AttributeType.BrillianceIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageBrillianceIndex = new LimitIdentifier(
        Attributes.AttributeType.AverageBrillianceIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaBrillianceIndex = new LimitIdentifier(
        Attributes.AttributeType.DeltaBrillianceIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaBrillianceIndex = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaBrillianceIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageSampleDeltaE = new LimitIdentifier(
        Attributes.AttributeType.AverageSampleDeltaE,
        LimitType.OnlyPositive);

    /// <summary>
    /// Keyed by AverageDeltaE2000DeltaE. Adding another identifier for that same attribute type
    /// would collide in the dictionary during type initialization.
    /// </summary>
    public static readonly LimitIdentifier AverageDeltaE00 = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaE2000DeltaE,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier AverageDeltaECmc = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaECmc,
        LimitType.OnlyPositive);

    public static readonly LimitIdentifier ChromaIndex =
        new LimitIdentifier(Attributes.AttributeType.ChromaIndex, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageChromaIndex = new LimitIdentifier(
        Attributes.AttributeType.AverageChromaIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier SurfaceTemperature = new LimitIdentifier(
        Attributes.AttributeType.SurfaceTemperature,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaChromaIndex = new LimitIdentifier(
        Attributes.AttributeType.DeltaChromaIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier AverageDeltaChromaIndex = new LimitIdentifier(
        Attributes.AttributeType.AverageDeltaChromaIndex,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier L = new LimitIdentifier(
        Attributes.AttributeType.L,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier A =
        new LimitIdentifier(Attributes.AttributeType.A, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier B =
        new LimitIdentifier(Attributes.AttributeType.B, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier C =
        new LimitIdentifier(Attributes.AttributeType.C, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier H =
        new LimitIdentifier(Attributes.AttributeType.H, LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier ColorInconstancyValue = new LimitIdentifier(
        Attributes.AttributeType.ColorInconstancyValue,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier Contrast = new LimitIdentifier(
        Attributes.AttributeType.Contrast,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier DeltaContrast = new LimitIdentifier(
        Attributes.AttributeType.DeltaContrast,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier Opacity = new LimitIdentifier(
        Attributes.AttributeType.Opacity,
        LimitType.PositiveAndNegative);

    public static readonly LimitIdentifier CorrelatedHazeAstmD1003Rev11E1 = new LimitIdentifier(
        Attributes.AttributeType.CorrelatedHazeAstmD1003Rev11E1,
        LimitType.PositiveAndNegative);

    /// <summary>
    /// Last registered instance. Any new identifier must also be a static field declared below the
    /// Dictionary field and must use an AttributeType not yet registered.
    /// </summary>
    public static readonly LimitIdentifier DeltaCorrelatedHazeAstmD1003Rev11E1 = new LimitIdentifier(
        Attributes.AttributeType.DeltaCorrelatedHazeAstmD1003Rev11E1,
        LimitType.PositiveAndNegative);

    /// <summary>
    /// Resolves the Guid through AttributeType.GetAttributeType, then reuses the AttributeType
    /// overload. An unregistered type gives null, and a null from GetAttributeType is caught by
    /// that overload's null check, so it also gives null rather than an exception.
    /// </summary>
    public static LimitIdentifier FromAttributeType(System.Guid attributeTypeOid) =>
        FromAttributeType(AttributeType.GetAttributeType(attributeTypeOid));

    /// <summary>
    /// Returns the shared DeltaE instance, not a new object, so reference comparison with DeltaE
    /// holds.
    /// </summary>
    public static LimitIdentifier Default() => DeltaE;

    /// <summary>
    /// The null test runs first because Dictionary.TryGetValue throws ArgumentNullException on a
    /// null key. With it, both null and unregistered attribute types give null.
    /// </summary>
    public static LimitIdentifier FromAttributeType(AttributeType attributeType) =>
        attributeType != null && Dictionary.TryGetValue(attributeType, out LimitIdentifier limitIdentifier)
            ? limitIdentifier
            : null;

    /// <summary>
    /// Only a missing value falls back to Default: null gives the one-item list [DeltaE]. A present
    /// value goes to the non-nullable overload, which may return an empty list. A caller passing a
    /// plain DELTA_TYPE binds straight to that overload, since the identity conversion is
    /// preferred.
    /// </summary>
    public static List<LimitIdentifier> FromDeltaTypeOrDefault(DELTA_TYPE? deltaType) =>
        deltaType.HasValue
            ? FromDeltaTypeOrDefault(deltaType.Value)
            : [Default()];

    /// <summary>
    /// Expands one delta type into the identifiers of its attribute types, in the order
    /// GetAttributeTypes returns them.
    /// </summary>
    public static List<LimitIdentifier> FromDeltaTypeOrDefault(DELTA_TYPE deltaType)
    {
        // When DeltaAttributeType.FromEnum returns null, the result is an empty list, not
        // [DeltaE]. No fallback is applied on this path.
        var attributes = DeltaAttributeType.FromEnum(deltaType);
        var list = new List<LimitIdentifier>();
        if (attributes == null)
            return list;
            
        // Attribute types with no registered identifier are skipped silently. For example, if
        // FromEnum lists DeltaL and an unregistered type, the list holds only DeltaL. A type
        // listed twice would be added twice, since nothing removes duplicates.
        foreach (var attributeType in attributes.GetAttributeTypes())
        {
            var limitIdentifier = FromAttributeType(attributeType);
            if(limitIdentifier != null)
                list.Add(limitIdentifier);
        }
        // Each path returns a newly created list, possibly empty and never null, so callers may
        // modify it freely.
        return list;
    }
}
