/*
 * Builds ordered lists of color-quality limit identifiers for an attribute type list (Printing or
 * Industrial) and keeps only entries whose AttributeType reports IsAllowed for the given
 * ClaimsPrincipal. The three-argument overload narrows Printing further by job limit group: a
 * private helper maps each group to a fixed list, and the All group and the Industrial branch fall
 * back to the two-argument overload. Every list is a shared static field, and callers get fresh
 * copies through ToList or ToArray. A separate method returns three fixed delta groups keyed by
 * Guid, each with a localized name. The class holds no instance state.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services.Job;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Localization.Abstractions;

namespace Selratia.Services.Job
{
    public class LimitIdentifierService : ILimitIdentifierService
    {
        #region private fields

        /// <summary>
        /// readonly fixes only the field reference, not the list contents, so these lists are
        /// shared by all calls and never handed out uncopied by the public methods. DeltaL also
        /// appears in the Lch group, so the groups are not disjoint.
        /// </summary>
        private static readonly List<LimitIdentifier> LabLimitGroup = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaL, LimitIdentifier.DeltaA, LimitIdentifier.DeltaB
        };

        private static readonly List<LimitIdentifier> LchLimitGroup = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaL, LimitIdentifier.DeltaC, LimitIdentifier.DeltaH
        };

        private static readonly List<LimitIdentifier> XyzLimitGroup = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaX, LimitIdentifier.DeltaY, LimitIdentifier.DeltaZ
        };

        #endregion private fields

        #region public methods

        /// <summary>
        /// Picks the full ordered list for the attribute type list, then drops entries the
        /// principal is not allowed to see. For example, Industrial starts from the 38 entries of
        /// OrderedLimitsForIndustrial, and the result holds the allowed subset in the same relative
        /// order.
        /// </summary>
        public List<LimitIdentifier> GetOrderedLimits(
            ClaimsPrincipal claimsPrincipal,
            AttributeTypeListEnum attributeTypeListEnum)
        {
            List<LimitIdentifier> selectedLimits;
            switch (attributeTypeListEnum)
            {
                case AttributeTypeListEnum.Printing:
                    selectedLimits = OrderedLimitsForPrint;
                    break;

                case AttributeTypeListEnum.Industrial:
                    selectedLimits = OrderedLimitsForIndustrial;
                    break;

                default:
                    // Reached for any value other than Printing or Industrial, including an
                    // integer cast to the enum that names no member.
                    throw new ArgumentOutOfRangeException(nameof(attributeTypeListEnum), attributeTypeListEnum, "Unknown attributeTypeListEnum");
            }

            // Where keeps the list order and only removes entries, so the result stays ordered.
            // ToList makes a new list, so callers cannot change the static source lists.
            return selectedLimits
                .Where(i => i.AttributeType.IsAllowed(claimsPrincipal))
                .ToList();
        }

        /// <summary>
        ///     Returns the ordered limits for the given attribute type list and limit group, filtered by the claims principal.
        /// </summary>
        /// <param name="claimsPrincipal"></param>
        /// <param name="attributeTypeListEnum"></param>
        /// <param name="jobLimitGroupType"></param>
        /// <returns></returns>
        public List<LimitIdentifier> GetOrderedLimits(
            ClaimsPrincipal claimsPrincipal,
            AttributeTypeListEnum attributeTypeListEnum,
            JobLimitGroupType jobLimitGroupType)
        {
            List<LimitIdentifier> selectedLimits;
            // Printing is narrowed by the group type. Industrial ignores jobLimitGroupType, so
            // every group type gives the same industrial result.
            switch (attributeTypeListEnum)
            {
                case AttributeTypeListEnum.Printing:
                    selectedLimits = GetOrderedLimitsForPrintingAndGivenLimitGroupType(claimsPrincipal, jobLimitGroupType);
                    break;

                case AttributeTypeListEnum.Industrial:
                    // This helper already returns a filtered copy from the two-argument overload,
                    // and the Where below runs the same predicate over it again.
                    selectedLimits = GetOrderedLimitsForIndustrialAndGivenLimitGroupType(claimsPrincipal);
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(attributeTypeListEnum), attributeTypeListEnum, "Unknown attributeTypeListEnum");
            }

            // For Printing groups other than All, this is the only filtering step and the only
            // copy. The helper hands back the shared static list itself.
            return selectedLimits
                .Where(i => i.AttributeType.IsAllowed(claimsPrincipal))
                .ToList();
        }

        /// <summary>
        /// Returns the Lab, Lch and XYZ delta groups, each paired with its localized display name.
        /// The three Guid constants must differ, or the collection initializer's Add throws
        /// ArgumentException.
        /// </summary>
        public Dictionary<Guid, Tuple<string, LimitIdentifier[]>> GetGroupedLimits()
        {
            // A new dictionary and new arrays are built on each call, so changes a caller makes to
            // them never reach the static group lists. No claims filtering is applied here.
            return new Dictionary<Guid, Tuple<string, LimitIdentifier[]>>
            {
                {
                    Constants.DeltaLabGroupLimitIdentifier,
                    new Tuple<string, LimitIdentifier[]>(
                        LiteralsResx.DeltaLab,
                        LabLimitGroup.ToArray()
                    )
                },
                {
                    Constants.DeltaLchGroupLimitIdentifier,
                    new Tuple<string, LimitIdentifier[]>(
                        LiteralsResx.DeltaLch,
                        LchLimitGroup.ToArray()
                    )
                },
                {
                    Constants.DeltaXyzGroupLimitIdentifier,
                    new Tuple<string, LimitIdentifier[]>(
                        LiteralsResx.Delta_XYZ,
                        XyzLimitGroup.ToArray()
                    )
                }
            };
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Takes no group type and simply delegates to the two-argument overload with Industrial,
        /// so its result is already filtered and copied.
        /// </summary>
        private List<LimitIdentifier> GetOrderedLimitsForIndustrialAndGivenLimitGroupType(ClaimsPrincipal claimsPrincipal)
        {
            var selectedLimits = GetOrderedLimits(claimsPrincipal, AttributeTypeListEnum.Industrial);
            return selectedLimits;
        }

        /// <summary>
        /// Maps each printing job limit group to a fixed, ordered list. The All case returns the
        /// full printing list, and any other value throws.
        /// </summary>
        private List<LimitIdentifier> GetOrderedLimitsForPrintingAndGivenLimitGroupType(
            ClaimsPrincipal claimsPrincipal,
            JobLimitGroupType jobLimitGroupType)
        {
            if (jobLimitGroupType == JobLimitGroupType.SolidsProcessColors)
            {
                // Returns the shared static instance, not a copy. The caller's ToList is what
                // protects it from modification.
                return PrintingSolidsProcessColorsLimits;
            }

            // Secondaries and tertiaries share one list, so editing PrintingSolidsOverprintLimits
            // changes both groups.
            if (jobLimitGroupType == JobLimitGroupType.SolidsSecondaries
                || jobLimitGroupType == JobLimitGroupType.SolidsTertiaries)
            {
                return PrintingSolidsOverprintLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.SolidsSpotColors)
            {
                return PrintingSolidsSpotColorsLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.GrayBalancesCmy)
            {
                return PrintingGrayBalanceCmyLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.GrayBalancesK)
            {
                return PrintingGrayBalanceKLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.ToneValueProcessColors)
            {
                return PrintingToneValueProcessColorsLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.ToneValueSpotColors)
            {
                return PrintingToneValueSpotColorsLimits;
            }

            if (jobLimitGroupType == JobLimitGroupType.Substrates)
            {
                return PrintingSubstrateLimits;
            }

            // All uses OrderedLimitsForPrint, which is not a merge of the per-group lists. For
            // example, DeltaX appears only in the full list, and AverageDensity only in the
            // process-color list.
            if (jobLimitGroupType == JobLimitGroupType.All)
            {
                // Already filtered here, and filtered once more by the calling overload.
                var selectedLimits = GetOrderedLimits(claimsPrincipal, AttributeTypeListEnum.Printing);
                return selectedLimits;
            }

            // Covers enum values matched by none of the checks above, such as a new
            // JobLimitGroupType member or an undefined integer cast.
            throw new ArgumentOutOfRangeException(
                nameof(jobLimitGroupType),
                jobLimitGroupType,
                "Unknown JobLimitGroupType");
        }

        #endregion private methods

        #region limits lists

        /// <summary>
        /// The 15 limits for solid process colors, in display order. The first three entries open
        /// most of the printing lists, and SurfaceTemperature ends every per-group printing list.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingSolidsProcessColorsLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.DensityManual,
            LimitIdentifier.DeltaDensityManual,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageDensity,
            LimitIdentifier.AverageDeltaDensity,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// The process-color list without DensityManual, DeltaDensityManual, AverageDensity and
        /// AverageDeltaDensity: 15 minus 4 leaves 11 entries. It serves both secondaries and
        /// tertiaries.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingSolidsOverprintLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// Spot-color solids add the Lab and LCh component deltas, lambda-max density, metamerism
        /// and chroma index, each followed later by its average counterpart. No ISO E/T density
        /// entries are included.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingSolidsSpotColorsLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DeltaL,
            LimitIdentifier.DeltaA,
            LimitIdentifier.DeltaB,
            LimitIdentifier.DeltaC,
            LimitIdentifier.DeltaH,
            LimitIdentifier.DensityLambdaMaxValue,
            LimitIdentifier.DeltaDensityLambdaMax,
            LimitIdentifier.Metamerism1,
            LimitIdentifier.Metamerism2,
            LimitIdentifier.ChromaIndex,
            LimitIdentifier.DeltaChromaIndex,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageDeltaL,
            LimitIdentifier.AverageDeltaA,
            LimitIdentifier.AverageDeltaB,
            LimitIdentifier.AverageDeltaC,
            LimitIdentifier.AverageDeltaH,
            LimitIdentifier.AverageMetamerism1,
            LimitIdentifier.AverageMetamerism2,
            LimitIdentifier.AverageChromaIndex,
            LimitIdentifier.AverageDeltaChromaIndex,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// Gray balance for CMY. It holds 17 entries, including DeltaH and AverageDeltaH alongside
        /// the weighted Ch and L values.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingGrayBalanceCmyLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DeltaH,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.MaxWeightedDeltaCh,
            LimitIdentifier.MaxWeightedDeltaL,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageDeltaH,
            LimitIdentifier.AverageWeightedDeltaCh,
            LimitIdentifier.AverageWeightedDeltaL,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// Matches the CMY gray balance list except that DeltaH and AverageDeltaH are absent: 17
        /// minus 2 gives these 15 entries.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingGrayBalanceKLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.MaxWeightedDeltaCh,
            LimitIdentifier.MaxWeightedDeltaL,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageWeightedDeltaCh,
            LimitIdentifier.AverageWeightedDeltaL,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// Tone value limits for process colors. These are mostly tone value increase and spread
        /// measures plus ISO E/T density, with no DeltaE entries.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingToneValueProcessColorsLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.ToneValueIncrease,
            LimitIdentifier.DeltaToneValueIncrease,
            LimitIdentifier.MidToneSpread,
            LimitIdentifier.ToneSpread,
            LimitIdentifier.DeltaCh,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.AverageToneValueIncrease,
            LimitIdentifier.AverageDeltaToneValueIncrease,
            LimitIdentifier.AverageMidToneSpread,
            LimitIdentifier.AverageToneSpread,
            LimitIdentifier.AverageDeltaCh,
            LimitIdentifier.AverageDeltaDensity,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// The shortest printing group list, with seven entries: spot tone value, lambda-max
        /// density, their averages and SurfaceTemperature.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingToneValueSpotColorsLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.SpotColorToneValue,
            LimitIdentifier.DeltaSpotColorToneValue,
            LimitIdentifier.DensityLambdaMaxValue,
            LimitIdentifier.DeltaDensityLambdaMax,
            LimitIdentifier.AverageSpotColorToneValue,
            LimitIdentifier.AverageDeltaSpotColorToneValue,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// Substrate limits combine color differences with whiteness, gloss and haze. Each of these
        /// except haze has a matching average entry.
        /// </summary>
        private static readonly List<LimitIdentifier> PrintingSubstrateLimits = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.WhitenessAstmE313Rev96,
            LimitIdentifier.DeltaL,
            LimitIdentifier.DeltaA,
            LimitIdentifier.DeltaB,
            LimitIdentifier.Gloss,
            LimitIdentifier.CorrelatedHazeAstmD1003Rev11E1,
            LimitIdentifier.DeltaCorrelatedHazeAstmD1003Rev11E1,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageWhitenessAstmE313Rev96,
            LimitIdentifier.AverageDeltaL,
            LimitIdentifier.AverageDeltaA,
            LimitIdentifier.AverageDeltaB,
            LimitIdentifier.AverageGloss,
            LimitIdentifier.SurfaceTemperature
        };

        /// <summary>
        /// The full printing order, used both by the two-argument overload and by the All group.
        /// Unlike the industrial list, it includes AllActiveLimitsPassed and leaves out DeltaE99
        /// and the Din6175 entries. Single-measurement limits come first, then SurfaceTemperature,
        /// then the averages.
        /// </summary>
        private static readonly List<LimitIdentifier> OrderedLimitsForPrint = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DeltaL,
            LimitIdentifier.DeltaA,
            LimitIdentifier.DeltaB,
            LimitIdentifier.DeltaC,
            LimitIdentifier.DeltaH,
            LimitIdentifier.DeltaX,
            LimitIdentifier.DeltaY,
            LimitIdentifier.DeltaZ,
            LimitIdentifier.DeltaE94,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.AllActiveLimitsPassed,
            LimitIdentifier.Metamerism1,
            LimitIdentifier.Metamerism2,
            LimitIdentifier.DensityIsoE,
            LimitIdentifier.DeltaDensityIsoE,
            LimitIdentifier.DensityIsoT,
            LimitIdentifier.DeltaDensityIsoT,
            LimitIdentifier.DensityManual,
            LimitIdentifier.DeltaDensityManual,
            LimitIdentifier.ChromaIndex,
            LimitIdentifier.DeltaChromaIndex,
            LimitIdentifier.SurfaceTemperature,
            LimitIdentifier.AverageMeasurementDeltaE,
            LimitIdentifier.AverageSequenceDeltaE,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageDeltaL,
            LimitIdentifier.AverageDeltaA,
            LimitIdentifier.AverageDeltaB,
            LimitIdentifier.AverageDeltaC,
            LimitIdentifier.AverageDeltaH,
            LimitIdentifier.AverageDeltaX,
            LimitIdentifier.AverageDeltaY,
            LimitIdentifier.AverageDeltaZ,
            LimitIdentifier.AverageDeltaE94DeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageMetamerism1,
            LimitIdentifier.AverageMetamerism2,
            LimitIdentifier.AverageDeltaDensityIsoE,
            LimitIdentifier.AverageDeltaDensityIsoT,
            LimitIdentifier.AverageChromaIndex,
            LimitIdentifier.AverageDeltaChromaIndex
        };

        /// <summary>
        /// The full industrial order for every industrial request, whatever group type is passed.
        /// None of these static initializers reads another field, so their textual order among the
        /// static fields does not affect initialization.
        /// </summary>
        private static readonly List<LimitIdentifier> OrderedLimitsForIndustrial = new List<LimitIdentifier>
        {
            LimitIdentifier.DeltaE,
            LimitIdentifier.DeltaECmc,
            LimitIdentifier.DeltaE94,
            LimitIdentifier.DeltaE2000,
            LimitIdentifier.DeltaE99,
            LimitIdentifier.DeltaL,
            LimitIdentifier.DeltaA,
            LimitIdentifier.DeltaB,
            LimitIdentifier.DeltaC,
            LimitIdentifier.DeltaH,
            LimitIdentifier.DeltaX,
            LimitIdentifier.DeltaY,
            LimitIdentifier.DeltaZ,
            LimitIdentifier.Metamerism1,
            LimitIdentifier.Metamerism2,
            LimitIdentifier.DeltaDin6175Part1,
            LimitIdentifier.DeltaDin6175Part2,
            LimitIdentifier.Gloss,
            LimitIdentifier.CorrelatedHazeAstmD1003Rev11E1,
            LimitIdentifier.DeltaCorrelatedHazeAstmD1003Rev11E1,
            LimitIdentifier.WhitenessAstmE313Rev96,
            LimitIdentifier.SurfaceTemperature,
            LimitIdentifier.AverageSampleDeltaE,
            LimitIdentifier.AverageDeltaECmc,
            LimitIdentifier.AverageDeltaE94DeltaE,
            LimitIdentifier.AverageDeltaE00,
            LimitIdentifier.AverageDeltaE99,
            LimitIdentifier.AverageSequenceDeltaE,
            LimitIdentifier.AverageDeltaH,
            LimitIdentifier.AverageDeltaX,
            LimitIdentifier.AverageDeltaY,
            LimitIdentifier.AverageDeltaZ,
            LimitIdentifier.AverageMetamerism1,
            LimitIdentifier.AverageMetamerism2,
            LimitIdentifier.AverageDeltaDin6175Part1,
            LimitIdentifier.AverageDeltaDin6175Part2,
            LimitIdentifier.AverageGloss,
            LimitIdentifier.AverageWhitenessAstmE313Rev96
        };

        #endregion limits lists
    }
}
