/*
 * Defines a closed set of measurement modes. Each one ties a localized display text, an SDK
 * MeasType, a short string id and a spectrum type label to the instrument types that support it.
 * The private constructor registers every instance in two static dictionaries, one keyed by string
 * id and one by MeasType, and these back the lookup methods. Lookups that miss return null, either
 * directly or through Default. The predicate methods compare by reference against the static
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;
using Konicaminolta;

namespace KonicaMinoltaCmSdk
{
    /// <summary>
    /// Represents the type of measurement (Reflectance or Transmittance).
    /// </summary>
    public class MeasurementType
    {
        /// <summary>
        /// Declared before the instances because the constructor adds to both dictionaries and
        /// static initializers run top to bottom.
        /// </summary>
        private static readonly Dictionary<string, MeasurementType> AllElementsDictionary = new Dictionary<string, MeasurementType>();
        private static readonly Dictionary<MeasType, MeasurementType> AllElementsDictionaryByMeasType = new Dictionary<MeasType, MeasurementType>();

        /// <summary>
        /// Its compatibility list is empty, so CompatibleElements never includes None.
        /// FromIdOrDefault("None", ...) and FromMeasType(MEASTYPE_UNKNOWN) still return it.
        /// </summary>
        public static readonly MeasurementType None = new MeasurementType(() => SpectroLiteralsResx.NONE, MeasType.MEASTYPE_UNKNOWN, "None", "", new List<InstrumentType>() { });

        public static readonly MeasurementType Reflected = new MeasurementType(() => SpectroLiteralsResx.REFLECTANCE, MeasType.MEASTYPE_REF, "Ref", "Reflectance", new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm36dG,
            InstrumentType.KONICA_MINOLTA_CM_3700APlus
        });

        public static readonly MeasurementType Transmitted = new MeasurementType(() => SpectroLiteralsResx.Transmittance, MeasType.MEASTYPE_TRA, "Tra", "Transmission", new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm36dG,
            InstrumentType.KONICA_MINOLTA_CM_3700APlus
        });

        private readonly Func<string> literalDelegate;
        private readonly List<InstrumentType> compatibility;

        public string Id { get; }
        public MeasType MeasType { get; }
        public string SpectrumType { get; }

        private MeasurementType(Func<string> literalDelegate, MeasType measType, string id, string spectrumType, List<InstrumentType> compatibility)
        {
            this.literalDelegate = literalDelegate;
            this.MeasType = measType;
            this.Id = id;
            this.SpectrumType = spectrumType;
            this.compatibility = compatibility;
            // A second instance with the same id or MeasType would make these Add calls throw
            // during type initialization.
            AllElementsDictionary.Add(this.Id, this);
            AllElementsDictionaryByMeasType.Add(this.MeasType, this);
        }

        public static List<MeasurementType> CompatibleElements(InstrumentType instrumentType)
        {
            return AllElementsDictionary.Values.Where<MeasurementType>((e) => e.compatibility.Contains(instrumentType)).ToList();
        }

        public override string ToString()
        {
            // The delegate looks up the resource text on every call rather than once at
            // construction.
            return literalDelegate.Invoke();
        }

        /// <summary>
        /// A null id makes ContainsKey throw ArgumentNullException. An unrecognized id falls back
        /// to Default, which is null for instruments outside Reflected's list.
        /// </summary>
        public static MeasurementType FromIdOrDefault(string id, InstrumentType instrumentType)
        {
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return MeasurementType.Default(instrumentType);
            }
            return AllElementsDictionary[id];
        }

        public static MeasurementType FromMeasType(MeasType measType)
        {
            if (!AllElementsDictionaryByMeasType.ContainsKey(measType))
            {
                return null;
            }
            return AllElementsDictionaryByMeasType[measType];
        }

        public static MeasurementType Default(InstrumentType instrumentType)
        {
            if (!Reflected.compatibility.Contains(instrumentType))
            {
                return null;
            }
            return Reflected;
        }

        /// <summary>
        /// Reference comparison is enough here because the private constructor limits instances to
        /// the three static fields.
        /// </summary>
        public bool IsAReflectanceType()
        {
            return this == Reflected;
        }

        public bool IsATransmittanceType()
        {
            return this == Transmitted;
        }

        /// <summary>
        /// Of the three instances, this is true only for Reflected.
        /// </summary>
        public bool AllowGlossMeasurements()
        {
            return this != None && this != Transmitted;
        }
    }
}
