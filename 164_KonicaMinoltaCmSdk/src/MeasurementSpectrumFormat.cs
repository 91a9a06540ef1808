/*
 * Registers a fixed set of spectrum formats, each wrapping a SpectrumFormat and the instrument
 * types that support it. Callers look one up by numeric id or by the number of spectral values,
 * and a miss falls back to a per-instrument default. Each instance adds itself to two static
 * dictionaries from its private constructor, so the two public static fields make up the whole
 * set. Lookups that miss go through Default, which can return null, so callers must handle a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Spectrometer.Abstractions.Constants;

namespace KonicaMinoltaCmSdk
{
    public class MeasurementSpectrumFormat
    {
        /// <summary>
        /// This must be declared above the instance fields below. Static initializers run in
        /// textual order and the constructor adds to this dictionary, so moving it lower would
        /// leave it null while R3801036 is being built.
        /// </summary>
        private static readonly Dictionary<int, MeasurementSpectrumFormat> AllElementsDictionary = new Dictionary<int, MeasurementSpectrumFormat>();
        /// <summary>
        /// Keyed by ValuesCount. If two formats had the same count, the second Add would throw
        /// during type initialization.
        /// </summary>
        private static readonly Dictionary<int, MeasurementSpectrumFormat> AllElementsDictionaryByValueCount = new Dictionary<int, MeasurementSpectrumFormat>();

        public readonly SpectrumFormat SpectrumFormat;

        public static readonly MeasurementSpectrumFormat R3801036 = new MeasurementSpectrumFormat(SpectrumFormat.R3801036, new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm26d,
            InstrumentType.KonicaMinoltaCm26dG,
            InstrumentType.KonicaMinoltaCm36d,
            InstrumentType.KonicaMinoltaCm36dG,
            InstrumentType.KONICA_MINOLTA_CM_3700APlus
        });

        public static readonly MeasurementSpectrumFormat R4001031 = new MeasurementSpectrumFormat(SpectrumFormat.R4001031, new List<InstrumentType>()
        {
            InstrumentType.KonicaMinoltaCm26d,
            InstrumentType.KonicaMinoltaCm26dG,
            InstrumentType.KonicaMinoltaCm36d,
            InstrumentType.KonicaMinoltaCm36dG,
            InstrumentType.KONICA_MINOLTA_CM_3700APlus
        });

        private readonly List<InstrumentType> compatibility;

        private MeasurementSpectrumFormat(SpectrumFormat spectrumFormat, List<InstrumentType> compatibility)
        {
            this.SpectrumFormat = spectrumFormat;
            this.compatibility = compatibility;
            // Id reads SpectrumFormat, so that field must be assigned first. A duplicate Id makes
            // Add throw ArgumentException here.
            AllElementsDictionary.Add(Id, this); 
            AllElementsDictionaryByValueCount.Add(SpectrumFormat.ValuesCount, this);
        }

        public static List<MeasurementSpectrumFormat> CompatibleElements(InstrumentType instrumentType)
        {
            return AllElementsDictionary.Values.Where<MeasurementSpectrumFormat>((e) => e.compatibility.Contains(instrumentType)).ToList();
        }

        public int Id => (int)this.SpectrumFormat.Enum;
        public int FirstValue => this.SpectrumFormat.FirstValue;
        public int Step => this.SpectrumFormat.Step;
        public int ValuesCount => this.SpectrumFormat.ValuesCount;

        public override string ToString()
        {
            return this.SpectrumFormat.ToString();
        }

        /// <summary>
        /// A known id is returned whatever the instrument type is. Only an unknown id consults
        /// instrumentType, through Default.
        /// </summary>
        public static MeasurementSpectrumFormat FromIdOrDefault(int id, InstrumentType instrumentType)
        {
            if (!AllElementsDictionary.ContainsKey(id))
            {
                return MeasurementSpectrumFormat.Default(instrumentType);
            }
            return AllElementsDictionary[id];
        }

        /// <summary>
        /// Same pattern as FromIdOrDefault, but keyed on the number of values in the spectrum.
        /// </summary>
        public static MeasurementSpectrumFormat FromValueCountOrDefault(int valueCount, InstrumentType instrumentType)
        {
            if (!AllElementsDictionaryByValueCount.ContainsKey(valueCount))
            {
                return MeasurementSpectrumFormat.Default(instrumentType);
            }
            return AllElementsDictionaryByValueCount[valueCount];
        }

        /// <summary>
        /// Returns R3801036 only for instruments in its compatibility list; any other instrument
        /// type yields null.
        /// </summary>
        public static MeasurementSpectrumFormat Default(InstrumentType instrumentType)
        {
            if (!R3801036.compatibility.Contains(instrumentType))
            {
                return null;
            }
            return R3801036;
        }
    }
}
