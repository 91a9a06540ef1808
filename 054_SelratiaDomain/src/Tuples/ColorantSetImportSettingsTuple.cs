/*
 * Bundles the settings for a colorant-set import into one immutable object that is built through a
 * single constructor and only read afterwards. Four of the type-like arguments go through
 * Check.ArgumentNullCheck, while the numbers, flags, units for viscosity and name collections are
 * stored unchecked. OpticalContact is the one value not taken from a parameter but derived on each
 * read from the sub-industry type.
 */
using System.Collections.Generic;
using Selratia.Domain.Constants;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Tuples
{
    public class ColorantSetImportSettingsTuple
    {
        /// <summary>
        /// Many neighbouring parameters share a type, five bools in a row and eight string
        /// collections in a row, so swapping two of them still compiles; named arguments at call
        /// sites make such mix-ups visible.
        /// </summary>
        public ColorantSetImportSettingsTuple(SubIndustryTypeSafe subIndustryType,
                                              InkDisplayTypeSafe inkDisplayType,
                                              double defaultThicknessInMm,
                                              ThicknessUnit thicknessUnit,
                                              ViscosityUnitObject viscosityUnit,
                                              double? defaultViscosityInUserUnits,
                                              bool scattering,
                                              bool opaqueBinder,
                                              bool concCorrForColorants,
                                              bool concCorrForWhite,
                                              bool concCorrForBlack,
                                              IReadOnlyCollection<string> defaultBinderNames,
                                              IReadOnlyCollection<string> defaultWhiteNames,
                                              IReadOnlyCollection<string> defaultBlackNames,
                                              IReadOnlyCollection<string> optionalBinderNames,
                                              IReadOnlyCollection<string> optionalWhiteNames,
                                              IReadOnlyCollection<string> optionalBlackNames,
                                              IReadOnlyCollection<string> optionalColorantNames,
                                              IReadOnlyCollection<string> optionalAdditiveNames,
                                              bool ignoreInvalidData,
                                              InkCalibrationSampleInputType inkInputType,
                                              bool workWithDefaultBlack,
                                              bool workWithDefaultWhite)

        {
            // SubIndustryType has to be set because OpticalContact reads through it.
            Check.ArgumentNullCheck(subIndustryType, nameof(subIndustryType), ".ctor");
            SubIndustryType = subIndustryType;

            Check.ArgumentNullCheck(inkDisplayType, nameof(inkDisplayType), ".ctor");
            InkDisplayType = inkDisplayType;

            // Taken as is with no range check, so a zero or negative thickness reaches consumers
            // unchanged.
            DefaultThicknessInMm = defaultThicknessInMm;

            Check.ArgumentNullCheck(thicknessUnit, nameof(thicknessUnit), ".ctor");
            ThicknessUnit = thicknessUnit;

            // Neither of these is null-checked, so both can arrive null.
            ViscosityUnit = viscosityUnit;
            DefaultViscosityInUserUnits = defaultViscosityInUserUnits;

            Scattering = scattering;
            OpaqueBinder = opaqueBinder;
            ConcCorrForColorants = concCorrForColorants;
            ConcCorrForWhite = concCorrForWhite;
            ConcCorrForBlack = concCorrForBlack;

            // The collections are kept by reference, not copied: if a caller passes a List and
            // later changes it, these properties show the change, and null collections are
            // accepted too.
            DefaultBinderNames = defaultBinderNames;
            DefaultWhiteNames = defaultWhiteNames;
            DefaultBlackNames = defaultBlackNames;
            OptionalBinderNames = optionalBinderNames;
            OptionalWhiteNames = optionalWhiteNames;
            OptionalBlackNames = optionalBlackNames;
            OptionalColorantNames = optionalColorantNames;
            OptionalAdditiveNames = optionalAdditiveNames;
            IgnoreInvalidData = ignoreInvalidData;

            Check.ArgumentNullCheck(inkInputType, nameof(inkInputType), ".ctor");
            InkInputType = inkInputType;

            WorkWithDefaultBlack = workWithDefaultBlack;
            WorkWithDefaultWhite = workWithDefaultWhite;
        }

        public SubIndustryTypeSafe SubIndustryType { get; }

        public InkDisplayTypeSafe InkDisplayType { get; }

        public double DefaultThicknessInMm { get; }

        public ThicknessUnit ThicknessUnit { get; }

        /// <summary>
        /// Evaluated on each access rather than stored, so it always follows the sub-industry type
        /// passed in.
        /// </summary>
        public bool OpticalContact => SubIndustryType.HasOpticalContact;

        public ViscosityUnitObject ViscosityUnit { get; }

        public double? DefaultViscosityInUserUnits { get; }

        /// <summary>
        /// Plain flags with no dependency between them enforced here; for example ConcCorrForWhite
        /// may be true while WorkWithDefaultWhite is false.
        /// </summary>
        public bool Scattering { get; }
        public bool OpaqueBinder { get; }
        public bool ConcCorrForColorants { get; }
        public bool ConcCorrForWhite { get; }
        public bool ConcCorrForBlack { get; }

        public bool IgnoreInvalidData { get; }
        public InkCalibrationSampleInputType InkInputType { get; }
        public bool WorkWithDefaultBlack { get; }
        public bool WorkWithDefaultWhite { get; }

        /// <summary>
        /// Default and optional lists are independent: nothing here checks that a name appears in
        /// only one of them or that any list is non-empty.
        /// </summary>
        public IReadOnlyCollection<string> DefaultBinderNames { get; }
        public IReadOnlyCollection<string> DefaultWhiteNames { get; }
        public IReadOnlyCollection<string> DefaultBlackNames { get; }
        public IReadOnlyCollection<string> OptionalBinderNames { get; }
        public IReadOnlyCollection<string> OptionalWhiteNames { get; }
        public IReadOnlyCollection<string> OptionalBlackNames { get; }
        public IReadOnlyCollection<string> OptionalColorantNames { get; }
        public IReadOnlyCollection<string> OptionalAdditiveNames { get; }
    }
}
