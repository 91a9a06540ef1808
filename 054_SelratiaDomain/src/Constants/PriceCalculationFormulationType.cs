using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Constants
{
    /// <summary>
    /// The quantity unit a price list or a price calculation works in: by weight (per kilogram) or
    /// by volume (per litre). Each instance registers itself in the lookup when its static field is
    /// initialised; an unknown or missing value resolves to Undefined, whose unit name is empty.
    /// </summary>
    public class PriceCalculationFormulationType
    {
        /// <summary>
        /// Must stay above the instances registering into it.
        /// </summary>
        private static readonly Dictionary<PriceCalculationFormulation, PriceCalculationFormulationType> dictionary =
            new Dictionary<PriceCalculationFormulation, PriceCalculationFormulationType>();

        public static readonly PriceCalculationFormulationType Undefined =
            new PriceCalculationFormulationType(PriceCalculationFormulation.Undefined, () => string.Empty);

        public static readonly PriceCalculationFormulationType Gravimetric =
            new PriceCalculationFormulationType(PriceCalculationFormulation.Gravimetric, () => LiteralsResx.DOSAGE_UNIT_KG);

        public static readonly PriceCalculationFormulationType Volumetric =
            new PriceCalculationFormulationType(PriceCalculationFormulation.Volumetric, () => LiteralsResx.DOSAGE_UNIT_LITER);

        private PriceCalculationFormulationType(PriceCalculationFormulation typeEnum, Func<string> defaultUnitNameDelegate)
        {
            TypeEnum = typeEnum;
            DefaultUnitNameDelegate = defaultUnitNameDelegate;
            dictionary.Add(typeEnum, this);
        }

        public PriceCalculationFormulation TypeEnum { get; }

        private Func<string> DefaultUnitNameDelegate { get; }

        /// <summary>
        /// Short name of the unit a price refers to (kg or litre), read on every call so it follows
        /// the current culture.
        /// </summary>
        public string DefaultUnitName => DefaultUnitNameDelegate.Invoke();

        public override string ToString() => DefaultUnitName;

        public static PriceCalculationFormulationType FromEnumOrDefault(PriceCalculationFormulation? typeEnum)
        {
            return typeEnum.HasValue ? FromEnumOrDefault(typeEnum.Value) : Default();
        }

        public static PriceCalculationFormulationType FromEnumOrDefault(PriceCalculationFormulation typeEnum)
        {
            return dictionary.TryGetValue(typeEnum, out var type) ? type : Default();
        }

        public static PriceCalculationFormulationType Default() => Undefined;
    }
}
