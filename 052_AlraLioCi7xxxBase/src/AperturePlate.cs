/*
 * Defines a closed set of aperture plates as static instances, and each one registers itself by Id
 * and by XdsCode in two static dictionaries from its private constructor. An instance holds a text
 * delegate for display, an optional diameter and the instrument types it fits. Lookups can resolve
 * an Id, falling back to Auto. They can also resolve an XDS code, giving null when it is unknown,
 * or filter the set by instrument type. Registration happens during static initialization, so the
 * dictionaries must exist before the first instance is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Localization.Abstractions;

namespace AlraLioCi7xxxBase
{
    public class AperturePlate
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the instances.
        /// If it were moved below them, it would still be null when the constructors call Add, and
        /// type initialization would fail.
        /// </summary>
        private static readonly Dictionary<string, AperturePlate> AllElementsDictionary = new Dictionary<string, AperturePlate>();
        private static readonly Dictionary<string, AperturePlate> AllElementsDictionaryByXdsCode = new Dictionary<string, AperturePlate>();

        public string Id { get; }
        public string XdsCode { get; }
        public double? Diameter { get; }

        /// <summary>
        /// Evaluated on every ToString call rather than once at construction, so the text is read
        /// from the resources each time.
        /// </summary>
        private readonly Func<string> literalDelegate;

        /// <summary>
        /// Auto has no diameter and is the plate Default returns for every instrument type.
        /// </summary>
        public static readonly AperturePlate Auto = new AperturePlate(
            () => SpectroLiteralsResx.AUTO, "auto", "Auto", null, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7510,
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });

        /// <summary>
        /// Not listed for AlraLioCi7510. CompatibleElements leaves it out for that instrument.
        /// </summary>
        public static readonly AperturePlate ThreePointFive = new AperturePlate(
            () => SpectroLiteralsResx.Aperture3_5mm, "3.5", "35mm", 3.5, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });

        public static readonly AperturePlate Six = new AperturePlate(
            () => SpectroLiteralsResx.Aperture6mm, "6", "6mm", 6, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });

        public static readonly AperturePlate Ten = new AperturePlate(
            () => SpectroLiteralsResx.Aperture10mm, "10", "10mm", 10, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7510,
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });

        public static readonly AperturePlate SevenTeen = new AperturePlate(
            () => SpectroLiteralsResx.Aperture17mm, "17", "17mm", 17, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });

        public static readonly AperturePlate TwentyFive = new AperturePlate(
            () => SpectroLiteralsResx.Aperture25mm, "25", "25mm", 25, new List<InstrumentType>
            {
                InstrumentType.AlraLioCi7510,
                InstrumentType.AlraLioCi7610,
                InstrumentType.AlraLioCi7810,
                InstrumentType.AlraLioCi7861
            });
        
        private readonly List<InstrumentType> compatibility;

        private AperturePlate(Func<string> literalDelegate, string id, string xdsCode, double? diameter, List<InstrumentType> compatibility)
        {
            this.literalDelegate = literalDelegate;
            Id = id;
            XdsCode = xdsCode;
            Diameter = diameter;
            this.compatibility = compatibility;
            // Add throws on a duplicate key, so each Id and each XdsCode must be unique across all
            // instances or the type fails to initialize.
            AllElementsDictionary.Add(Id, this);
            AllElementsDictionaryByXdsCode.Add(XdsCode, this);
        }

        /// <summary>
        /// Result follows the dictionary's enumeration order, so callers should not rely on
        /// diameter ordering. For AlraLioCi7510 it returns Auto, Ten and TwentyFive.
        /// </summary>
        public static List<AperturePlate> CompatibleElements(InstrumentType instrumentType)
        {
            return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
        }

        /// <summary>
        /// The instrument type is ignored, so every instrument gets the same option name.
        /// </summary>
        public static string CorrespondingXdsOptionName(InstrumentType e)
        {
            return "Measurement_Area";
        }

        public override string ToString()
        {
            return literalDelegate();
        }

        public static AperturePlate FromIdOrDefault(string id, InstrumentType instrumentType)
        {
            // Compatibility is not checked here: "3.5" with AlraLioCi7510 still returns
            // ThreePointFive. An unregistered id such as "8" yields Auto.
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return Default(instrumentType);
            }

            return AllElementsDictionary[id];
        }

        public static AperturePlate FromXdsCode(string xdsCode)
        {
            // Unlike FromIdOrDefault, an unknown code returns null. Matching uses the default
            // case-sensitive comparer, so "35mm" finds ThreePointFive but "35MM" does not.
            if (!AllElementsDictionaryByXdsCode.ContainsKey(xdsCode))
            {
                return null;
            }

            return AllElementsDictionaryByXdsCode[xdsCode];
        }

        public static AperturePlate Default(InstrumentType e)
        {
            return Auto;
        }
    }
}
