/*
 * Grades how far a compare spectrum condition departs from a target condition, and adds display
 * names, specular include/exclude tests, value equality with de-duplication, filter matching and
 * setters for geometry and specular codes. Both grading methods test rules in a fixed order and
 * return at the first failure, so the earliest failure sets the level: mode gives LEVEL_10,
 * geometry LEVEL_5, D8 specular LEVEL_4, instrument type LEVEL_3, format and cutoff LEVEL_2,
 * aperture LEVEL_1 (the strict variant also checks serial number there), and otherwise LEVEL_0.
 * The compatibility predicates turn a level into yes or no by comparing it with a threshold.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.Interfaces;

namespace Selratia.Domain.DomainMethods.SampleAggregate
{
    public static class SpectrumConditionExtensions
    {
        #region IReadonlyCommonSpectrumCondition

        /// <summary>
        /// Maps the cutoff code to a filter type; the nullable return leaves room for codes with no
        /// match.
        /// </summary>
        public static FilterType? TryGetFilterType(this IReadonlyCommonSpectrumCondition spectrumConditionPoco)
        {
            return Selratia.Spectrometer.Abstractions.Constants.FilterType.GetFilterTypeByCode(spectrumConditionPoco.GetCutOff());
        }

        /// <summary>
        /// Reads the same cutoff code as TryGetFilterType but resolves it to a FilterCutoffType.
        /// </summary>
        public static FilterCutoffType? TryGetFilterCutoffType(this IReadonlyCommonSpectrumCondition spectrumConditionPoco)
        {
            return Selratia.Spectrometer.Abstractions.Constants.FilterCutoffType.FromCutoffOrNull(spectrumConditionPoco.GetCutOff());
        }

        /// <summary>
        /// Validiert 2 SpectrumConditions und passt den ColibriStatus an wenn es einen Kompatibilitätswarning gibt.
        /// </summary>
        /// <param name="sc"></param>
        /// <param name="compareSpectrumConditions"></param>
        /// <param name="colibriStatus"></param>
        /// <returns></returns>
        public static bool IsCompatibleWarningLevel(this IReadonlyCommonSpectrumConditionWithOid sc, IReadonlyCommonSpectrumConditionWithOid compareSpectrumConditions,
            IColibriStatusPoco colibriStatus, IInstrumentTypeService instrumentTypeService)
        {
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(sc, nameof(sc), "IsCompatibleWarningLevel");

            // The threshold comes from colibriStatus: the pair passes when the computed level,
            // with compatible geometries accepted, is at or below it.
            return sc.IsSpectrumConditionCompatible(compareSpectrumConditions, colibriStatus.GetCompatibleWarningLevel(), instrumentTypeService);
        }

        /// <summary>
        /// Shortcut for the geometry part of the combined specular geometry type.
        /// </summary>
        public static GeometryType GeometryType(this IReadonlyCommonSpectrumCondition spectrumCondition)
        {
            return spectrumCondition.GetSpecularGeometryType().GetGeometryType();
        }

        public static string GetDisplayName(this IReadonlyCommonSpectrumCondition spectrumCondition)
        {
            // Runs through three overloads: the first pulls the parts out of the condition, the
            // second reduces them to ids, codes and numbers, and the last formats the text.
            return GetDisplayNameStatic(spectrumCondition);
        }

        private static string GetDisplayNameStatic(IReadonlyCommonSpectrumCondition spectrumCondition)
        {
            // The cutoff is rendered through FilterType.DisplayNameByCode, and the delegate keeps
            // that lookup out of the formatting overload.
            return GetDisplayNameStatic(spectrumCondition.GetInstrumentType(),
                               spectrumCondition.GetSpectrumOriginType(),
                               spectrumCondition.GetSpecularGeometryType(),
                               spectrumCondition.GetSpectrumFormat(),
                               spectrumCondition.GetCutOff(),
                               spectrumCondition.GetAperture(),
                               cutOff => Selratia.Spectrometer.Abstractions.Constants.FilterType.DisplayNameByCode(cutOff));
        }

        private static string GetDisplayNameStatic(InstrumentType? instrumentType, SpectrumOriginType spectrumOriginType,
            SpecularGeometryType specularGeometryType, SpectrumFormat sf,
            int? cutOff, string? aperture,
            Func<int, string> filterDisplayNameByCodeDelegate)
        {
            // Missing instrument or origin types become null ids; geometry code, step and count
            // come from the geometry and format objects, and the specular name is taken without
            // its asterisk.
            return GetDisplayNameStatic(
                instrumentType?.InstrumentId,
                spectrumOriginType?.OriginId,
                specularGeometryType.GetGeometryType().Code,
                sf.Step,
                sf.ValuesCount,
                specularGeometryType.GetSpecularType().GetDisplayNameWithoutAsterisk(),
                cutOff,
                aperture,
                filterDisplayNameByCodeDelegate);
        }

        private static string GetDisplayNameStatic(string? instrumentTypeId, string? originId, string? geometryTypeCode, int step, int valuesCount,
            string? specularTypeDisplayNameWithoutAsterisk, int? cutOff, string? aperture, Func<int, string> filterDisplayNameByCodeDelegate)
        {
            // The instrument id wins; the origin id is used only when the instrument id is null or
            // empty, and an empty string when both are missing.
            var displayName = instrumentTypeId ?? "";
            if (string.IsNullOrEmpty(displayName))
            {
                displayName = originId ?? "";
            }

            var specularTypeDisplayNameWithoutAsteriskHandled = specularTypeDisplayNameWithoutAsterisk ?? "";

            // Optional parts are appended only when present, and a cutoff of null or 0 is left
            // out. Example: id I1, code G1, step 10, 31 values, specular name S, no aperture,
            // cutoff 0 gives "I1 (G1, 10nm, 31, S)".
            displayName = $"{displayName} ({geometryTypeCode}, {step}nm, {valuesCount}{(string.IsNullOrEmpty(specularTypeDisplayNameWithoutAsteriskHandled) ? "" : ", " + specularTypeDisplayNameWithoutAsteriskHandled)}{(string.IsNullOrEmpty(aperture) ? "" : ", " + aperture)}{(cutOff != null && cutOff != 0 ? ", " + filterDisplayNameByCodeDelegate(cutOff.Value) : "")})";
            return displayName;
        }

        public static bool SpecularIncluded(this IReadonlyCommonSpectrumCondition sc)
        {
            var specularType = sc.GetSpecularGeometryType()?.GetSpecularType();
            // With no specular type the condition is treated as including specular; the code match
            // ignores case under the current culture.
            if (specularType == null) return true;

            return string.Equals(specularType.SpecularTypeCode, "SPIN", StringComparison.CurrentCultureIgnoreCase);
        }

        public static bool SpecularExcluded(this IReadonlyCommonSpectrumCondition sc)
        {
            var specularType = sc.GetSpecularGeometryType()?.GetSpecularType();
            // With no specular type the condition is not excluded; a type whose code is neither
            // SPIN nor SPEX makes both this and SpecularIncluded false.
            if (specularType == null) return false;

            return string.Equals(specularType.SpecularTypeCode, "SPEX", StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion IReadonlyCommonSpectrumCondition

        #region ValueObject Extension

        public static bool ValueObjectEquals(this SpectrumCondition one, SpectrumCondition? other)
        {
            // A null other is never equal; otherwise the sixteen stored fields below must all
            // match, so a field added to SpectrumCondition but not listed there has no effect on
            // equality.
            return other is not null && ValueObjectAreEqual(one, other);
        }

        private static bool ValueObjectAreEqual(SpectrumCondition one, SpectrumCondition other)
        {
            if (one is null && other is null) return true;
            if (one is null || other is null) return false;

            // Compares stored codes and values field by field and stops at the first difference;
            // Geometry and Specular hold the codes written by the setters at the end of this
            // class.
            if (one.Mode != other.Mode) return false;
            if (one.FirstValue != other.FirstValue) return false;
            if (one.Step != other.Step) return false;
            if (one.ValuesCount != other.ValuesCount) return false;
            if (one.CutOff != other.CutOff) return false;
            if (one.Geometry != other.Geometry) return false;
            if (one.Specular != other.Specular) return false;
            if (one.XUnit != other.XUnit) return false;
            if (one.YUnit != other.YUnit) return false;
            if (one.Origin != other.Origin) return false;
            if (one.InstrumentSupplier != other.InstrumentSupplier) return false;
            if (one.InstrumentType != other.InstrumentType) return false;
            if (one.InstrumentSerialNumber != other.InstrumentSerialNumber) return false;
            if (one.OriginInfo != other.OriginInfo) return false;
            if (one.Aperture != other.Aperture) return false;
            if (one.BandpassCorrectedState != other.BandpassCorrectedState) return false;
            return true;
        }

        public static IList<SpectrumCondition> GetDistinctSpectrumConditions(this IList<SpectrumCondition> spectrumConditions)
        {
            // Keeps the first occurrence of each value-equal condition in input order; each later
            // item is checked against all kept ones, so the cost grows with the square of the
            // count.
            var result = new List<SpectrumCondition>();
            foreach (var item in spectrumConditions)
            {
                // The first item has nothing to compare with and is kept directly.
                if (result.Count == 0)
                {
                    result.Add(item);
                }
                else
                {
                    bool alreadySaved = false;
                    foreach (var resutlItem in result)
                    {
                        if (ValueObjectEquals(resutlItem, item))
                        {
                            alreadySaved = true;
                            break;
                        }
                    }

                    if (!alreadySaved)
                    {
                        result.Add(item);
                    }
                }
            }

            return result;
        }

        #endregion ValueObject Extension

        #region SpectrumConditionsWarningLevel BL

        public static SPECTRUM_COMPATIBILITY_WARNING GetSpectrumConditionsWarningLevel(
            this IReadonlyCommonSpectrumConditionWithOid targetConditions,
            IReadonlyCommonSpectrumConditionWithOid compareConditions, IInstrumentTypeService instrumentTypeService)
        {
            // The short overload always includes compatible geometries.
            return GetSpectrumConditionsWarningLevel(targetConditions, compareConditions, instrumentTypeService, true);
        }
        public static SPECTRUM_COMPATIBILITY_WARNING GetSpectrumConditionsWarningLevel(
            this IReadonlyCommonSpectrumConditionWithOid targetConditions,
            IReadonlyCommonSpectrumConditionWithOid compareConditions, IInstrumentTypeService instrumentTypeService, bool includeCompatibleGeometries)
        {
            // Both arguments are checked for null before any comparison.
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(targetConditions, nameof(targetConditions), "GetSpectrumConditionsWarningLevel");
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(compareConditions, nameof(compareConditions), "GetSpectrumConditionsWarningLevel");

            // Equal non-empty Oids mean the same sample and end the check at LEVEL_0; two empty
            // Oids are not treated as the same.
            if (targetConditions.Oid != Guid.Empty && targetConditions.Oid == compareConditions.Oid)
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0; // Same Sample
            }

            // Differing spectrum types of mode are the strongest mismatch and are reported before
            // anything else.
            if (targetConditions.GetSpectrumTypeOfMode() != compareConditions.GetSpectrumTypeOfMode())
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
            }

            IList<GeometryType> compatibleGeometryTypes;
            // With includeCompatibleGeometries false only the compare geometry itself is accepted;
            // otherwise its whole CompatibleGeometryTypes list is.
            if (!includeCompatibleGeometries)
            {
                compatibleGeometryTypes = new List<GeometryType> { compareConditions.GetSpecularGeometryType().GetGeometryType() };
            }
            else
            {
                compatibleGeometryTypes = compareConditions.GetSpecularGeometryType().GetGeometryType().CompatibleGeometryTypes;
            }
            var geometryTypeCompatible = false;

            foreach (var item in compatibleGeometryTypes)
            {
                // A wildcard target geometry accepts any compare geometry; otherwise the target
                // must appear in the list built above.
                if (targetConditions.GetSpecularGeometryType().GetGeometryType() == Selratia.Spectrometer.Abstractions.Constants.GeometryType.Wildcard || targetConditions.GetSpecularGeometryType().GetGeometryType() == item)
                {
                    geometryTypeCompatible = true;
                    break;
                }
            }

            // A geometry miss ends grading at LEVEL_5, before specular, instrument, format or
            // aperture are looked at.
            if (!geometryTypeCompatible)
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_5;
            }

            // Niemals LEVEL_5!!
            if (targetConditions.GetSpecularGeometryType().GetGeometryType() == Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8 && targetConditions.GetSpecularGeometryType().GetSpecularType() != SpecularType.Wildcard && targetConditions.GetSpecularGeometryType().GetSpecularType() != compareConditions.GetSpecularGeometryType().GetSpecularType())
            {
                // Reached only after geometry passed. A D8 target with a concrete specular type
                // needs the same specular type on the compare side, else LEVEL_4. Example: a D8
                // target with the SPIN specular type against a D8 compare with SPEX gives LEVEL_4
                // even if instrument, format and aperture also differ.
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_4;
            }

            var instrumentType = targetConditions.GetInstrumentType();

            // A null or wildcard target instrument type skips the instrument check entirely.
            if (instrumentType != null && instrumentType != InstrumentType.Wildcard) // Corners and Shingles are excluded Because Sadly there are corners without instrumentType
            {
                var instrumentType2 = compareConditions.GetInstrumentType();

                // Different types give LEVEL_3 only when the service reports positive match
                // points; with zero or fewer the check falls through to format and cutoff. A null
                // compare type is passed on as a null id.
                if (instrumentType != instrumentType2 &&
                    instrumentTypeService.GetMatchPoints(instrumentType.InstrumentId, instrumentType2?.InstrumentId) > 0)
                {
                    return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
                }
            }

            var cutOffIsCompatible = true;
            // A null target cutoff, or one whose filter type is the wildcard, accepts any compare
            // cutoff; otherwise both codes must map to equal filter types.
            if (targetConditions.GetCutOff() != null) // Corners
            {
                var filterType1 = Selratia.Spectrometer.Abstractions.Constants.FilterType.GetFilterTypeByCode(targetConditions.GetCutOff());
                var filterType2 = Selratia.Spectrometer.Abstractions.Constants.FilterType.GetFilterTypeByCode(compareConditions.GetCutOff());

                if (filterType1 != FilterType.Wildcard)
                {
                    // current filter must equal * or value must be equal
                    cutOffIsCompatible = filterType1.Equals(filterType2);
                }
            }

            // Format and cutoff mismatches share LEVEL_2.
            if (!IsSpectrumFormatCompatible(targetConditions, compareConditions) || !cutOffIsCompatible)
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_2;
            }

            // Aperture is only checked when the target names one; then it must equal the compare
            // aperture exactly, else LEVEL_1.
            if (!string.IsNullOrEmpty(targetConditions.GetAperture()) && targetConditions.GetAperture() != compareConditions.GetAperture())
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
            }

            // Reached only when no rule above fired; a serial-number difference does not count in
            // this variant.
            return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
        }

        private static bool IsSpectrumFormatCompatible(IReadonlyCommonSpectrumConditionWithOid targetConditions, IReadonlyCommonSpectrumConditionWithOid compareConditions)
        {
            var sf1 = targetConditions.GetSpectrumFormat();
            // A wildcard target format matches any compare format; otherwise first value, value
            // count and step must all be equal.
            if (sf1 == SpectrumFormat.Wildcard) return true;

            var sf2 = compareConditions.GetSpectrumFormat();
            var valueCountIsCompatible = sf1.ValuesCount == sf2.ValuesCount;
            var stepIsCompatible = sf1.Step == sf2.Step;
            return (sf1.FirstValue == sf2.FirstValue && valueCountIsCompatible && stepIsCompatible);
        }

        public static SPECTRUM_COMPATIBILITY_WARNING ValidateSpectrumConditionsWarningLevel(
            this IReadonlyCommonSpectrumConditionWithOid targetConditions, IReadonlyCommonSpectrumConditionWithOid compareConditions, IInstrumentTypeService instrumentTypeService)
        {
            // Strict variant: apart from the mode check, most rules compare both sides
            // symmetrically and treat null like a value, whereas the variant above lets target
            // wildcards and nulls accept anything. Equal Oids, empty ones included, count as the
            // same sample.
            if (targetConditions.Oid == compareConditions.Oid)
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0; // Same Sample
            }

            if (targetConditions.GetSpectrumTypeOfMode() != compareConditions.GetSpectrumTypeOfMode())
            {
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_10;
            }

            // These layers are never compatible
            if (targetConditions.GetSpecularGeometryType().GetGeometryType() != compareConditions.GetSpecularGeometryType().GetGeometryType())
            {
                // Geometry must be identical; no compatible-geometry list and no wildcard are
                // consulted here.
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_5;
            }

            // Niemals LEVEL_5!!
            if (targetConditions.GetSpecularGeometryType().GetGeometryType() == Selratia.Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8)
            {
                // For a D8 target, both branches below return LEVEL_4 whenever the two specular
                // types differ, including when only one of them is null.
                var specularType1 = targetConditions.GetSpecularGeometryType()?.GetSpecularType();
                var specularType2 = compareConditions.GetSpecularGeometryType()?.GetSpecularType();

                if (specularType1 != null && specularType2 != null)
                {
                    if (specularType1 != specularType2)
                    {
                        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_4;
                    }
                }
                else
                {
                    if (specularType1 != specularType2)
                    {
                        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_4;
                    }
                }
            }

            // special check because of null and dummy instruments          
            if (targetConditions.GetInstrumentType() != null && compareConditions.GetInstrumentType() != null)
            {
                // Both set: equal types pass, and different ones give LEVEL_3 only with positive
                // match points. Exactly one set: LEVEL_3 at once. Both null: no instrument check.
                if (targetConditions.GetInstrumentType() == compareConditions.GetInstrumentType())
                {
                    // same instrument type id
                }
                else
                {
                    // different instrument type id
                    var matchPoints = instrumentTypeService.GetMatchPoints(targetConditions.GetInstrumentType()!.InstrumentId, compareConditions.GetInstrumentType()!.InstrumentId);
                    if (matchPoints > 0)
                    {
                        return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
                    }
                }
            }
            else if (targetConditions.GetInstrumentType() != null || compareConditions.GetInstrumentType() != null)
            {
                // targetConditions or compareConditions is null
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_3;
            }

            // Two null cutoffs are equal, one null is unequal, and two values must match exactly;
            // there is no wildcard handling as in the variant above.
            var cutOffIsEqual = targetConditions.GetCutOff() != null && compareConditions.GetCutOff() != null
                ? targetConditions.GetCutOff() == compareConditions.GetCutOff()
                : targetConditions.GetCutOff() == null && compareConditions.GetCutOff() == null;

            // special check because of null
            var spectrumFormatOfFactSheetCondition = targetConditions.GetSpectrumFormat();
            var spectrumFormatOfSample = compareConditions.GetSpectrumFormat();

            // Each of the three format checks counts two missing values as equal, exactly one
            // missing as unequal, and otherwise compares the numbers.
            var valuesCountEqual = (spectrumFormatOfFactSheetCondition?.ValuesCount == null &&
                                    spectrumFormatOfSample?.ValuesCount == null)
                ? true
                : spectrumFormatOfFactSheetCondition?.ValuesCount == null ||
                  spectrumFormatOfSample?.ValuesCount == null
                    ? false
                    : spectrumFormatOfFactSheetCondition.ValuesCount ==
                      spectrumFormatOfSample.ValuesCount;

            var stepEqual = (spectrumFormatOfFactSheetCondition?.Step == null && spectrumFormatOfSample?.Step == null)
                ? true
                : spectrumFormatOfFactSheetCondition?.Step == null || spectrumFormatOfSample?.Step == null
                    ? false
                    : spectrumFormatOfFactSheetCondition.Step == spectrumFormatOfSample.Step;

            var firstValueEqual = (spectrumFormatOfFactSheetCondition?.FirstValue == null &&
                                    spectrumFormatOfSample?.FirstValue == null)
                ? true
                : spectrumFormatOfFactSheetCondition?.FirstValue == null ||
                  spectrumFormatOfSample?.FirstValue == null
                    ? false
                    : spectrumFormatOfFactSheetCondition.FirstValue ==
                      spectrumFormatOfSample.FirstValue;

            // spectrum format  
            if (cutOffIsEqual == false || firstValueEqual == false || valuesCountEqual == false || stepEqual == false)
            {
                // Cutoff and every format part share LEVEL_2.
                return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_2;
            }

            // Apertures
            if (targetConditions.GetAperture() != null && compareConditions.GetAperture() != null)
            {
                // Apertures and serial numbers below follow the same rule: any difference,
                // including a value against null, gives LEVEL_1; the aperture is tested first.
                if (targetConditions.GetAperture() != compareConditions.GetAperture())
                {
                    return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
                }
            }
            else
            {
                // targetConditions.ApertureId or compareConditions.ApertureId is null
                if (targetConditions.GetAperture() != compareConditions.GetAperture())
                {
                    return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
                }
            }

            // Serial Number
            if (targetConditions.GetInstrumentSerialNumber() != null && compareConditions.GetInstrumentSerialNumber() != null)
            {
                if (targetConditions.GetInstrumentSerialNumber() != compareConditions.GetInstrumentSerialNumber())
                {
                    return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
                }
            }
            else
            {
                // targetConditions.GetInstrumentSerialNumber() or compareConditions.GetInstrumentSerialNumber() is null
                if (targetConditions.GetInstrumentSerialNumber() != compareConditions.GetInstrumentSerialNumber())
                {
                    return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_1;
                }
            }
            // LEVEL_0 only when every rule above passed.
            return SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0;
        }

        public static bool IsSpectrumConditionCompatible(this IReadonlyCommonSpectrumConditionWithOid targetRow,
            IReadonlyCommonSpectrumConditionWithOid compareRow, IInstrumentTypeService instrumentTypeService)
        {
            // Without an explicit threshold only LEVEL_0 counts as compatible.
            return targetRow.IsSpectrumConditionCompatible(compareRow, SPECTRUM_COMPATIBILITY_WARNING.LEVEL_0, instrumentTypeService);
        }

        public static bool IsSpectrumConditionCompatible(this IReadonlyCommonSpectrumConditionWithOid targetSpectrumConditions,
            IReadonlyCommonSpectrumConditionWithOid compareSpectrumConditions, SPECTRUM_COMPATIBILITY_WARNING spectrumCompatibilityWarning, IInstrumentTypeService instrumentTypeService)
        {
            var actualSpectrumConditionWarningLevel = targetSpectrumConditions.GetSpectrumConditionsWarningLevel(compareSpectrumConditions, instrumentTypeService);

            // Compares the enum values, so the order SPECTRUM_COMPATIBILITY_WARNING defines
            // decides which levels pass; with the LEVEL_0 default a result passes only when it is
            // not greater than LEVEL_0.
            if (actualSpectrumConditionWarningLevel <= spectrumCompatibilityWarning)
            {
                return true;
            }
            return false;
        }
        #endregion SpectrumConditionsWarningLevel BL

        #region FilterCondition Filtering

        public static bool FitsFilter(this IReadonlyCommonSpectrumConditionWithOid testCondition, IFactsCondition filterCondition)
        {
            // Each filter part that is not its wildcard must match the tested condition exactly;
            // the first mismatch returns false.
            if (filterCondition.GetSpecularGeometryType() != SpecularGeometryType.Wildcard)
            {
                if (filterCondition.GetSpecularGeometryType() != testCondition.GetSpecularGeometryType())
                {
                    return false;
                }
            }

            if (filterCondition.InstrumentTypeId != InstrumentType.Wildcard.InstrumentId)
            {
                // A tested condition without instrument type compares as a null id, so it fails
                // any concrete non-null instrument filter.
                if (filterCondition.InstrumentTypeId != testCondition.GetInstrumentType()?.InstrumentId)
                {
                    return false;
                }
            }

            if (!Constants.Constants.IsInstrumentSerialNumberWildcard(filterCondition.InstrumentSerialNumber))
            {
                if (filterCondition.InstrumentSerialNumber != testCondition.GetInstrumentSerialNumber())
                {
                    return false;
                }
            }

            // Filter-type acceptance is delegated to CanAccept on the combined filter type of the
            // filter condition.
            var filterType = testCondition.GetFilterTypeCombined();
                
            if (!filterCondition.FilterType().ToFilterTypeCombined().CanAccept(filterType))
                {
                    return false;
                }

            if (!Constants.Constants.IsApertureWildcard(filterCondition.Aperture))
            {
                if (filterCondition.Aperture != testCondition.GetAperture())
                {
                    return false;
                }
            }

            // All checks passed, including when every filter part is a wildcard.
            return true;
        }

        #endregion FilterCondition Filtering

        #region POCO-Setter

        public static void SetSpecularGeometryType(this SpectrumCondition sc, SpecularGeometryType sgt)
        {
            // Splits the combined value into its geometry code and specular code, the two stored
            // fields that ValueObjectEquals compares.
            sc.SetGeometryType(sgt.GetGeometryType());
            sc.SetSpecularType(sgt.GetSpecularType());
        }

        private static void SetGeometryType(this SpectrumCondition sc, GeometryType gt)
        {
            sc.Geometry = gt.Code;
        }

        private static void SetSpecularType(this SpectrumCondition sc, SpecularType st)
        {
            sc.Specular = st.SpecularTypeCode;
        }

        #endregion POCO-Setter
    }
}
