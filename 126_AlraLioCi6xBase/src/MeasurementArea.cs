/*
 * Defines exactly three measurement areas, Small, Medium and Large, each with an aperture, a
 * numeric id, a code string and the instrument types it supports. The private constructor
 * registers each instance in two static dictionaries, one keyed by id and one by code, which the
 * lookup methods read. An unknown id falls back to Medium, while an unknown code yields null.
 * CompatibleElements filters the registered areas by instrument type.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using System.Collections.Generic;
using System.Linq;

namespace AlraLioCi6xBase
{
    public class MeasurementArea
    {
        /// <summary>
        /// Declared above the instances so that static initialization creates both dictionaries
        /// first; otherwise the constructor's Add calls would run on null fields.
        /// </summary>
        private static readonly Dictionary<int, MeasurementArea> AllElementsDictionary = new();
        private static readonly Dictionary<string, MeasurementArea> AllElementsDictionaryByXdsCode = new();

        public static readonly MeasurementArea Small = new MeasurementArea(4, 0, "Small",
            [
                InstrumentType.AlraLioCi62,
                InstrumentType.AlraLioCi64Uv,
                InstrumentType.AlraLioCi64
            ]
        );
        public static readonly MeasurementArea Medium = new MeasurementArea(8, 1, "Medium", 
            [
                InstrumentType.AlraLioCi62,
                InstrumentType.AlraLioCi64Uv,
                InstrumentType.AlraLioCi64
            ]
        );
        public static readonly MeasurementArea Large = new MeasurementArea(12, 2, "Large",
            new List<InstrumentType> {
                InstrumentType.AlraLioCi62
            }
        );
        
        private readonly List<InstrumentType> compatibility;
        public int Aperture { get; }
        public int Id { get; }
        
        public string XdsCode { get; }
        
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so any new instance needs an id and a code not
        /// used by another instance.
        /// </summary>
        private MeasurementArea(int aperture, int id, string xdsCode, List<InstrumentType> compatibility)
        {
            Aperture = aperture;
            Id = id;
            XdsCode = xdsCode;
            this.compatibility = compatibility;
            AllElementsDictionary.Add(Id, this);
            AllElementsDictionaryByXdsCode.Add(XdsCode, this);
        }

        /// <summary>
        /// For example, AlraLioCi64 gets Small and Medium, while AlraLioCi62 gets all three areas.
        /// </summary>
        public static List<MeasurementArea> CompatibleElements(InstrumentType instrumentType)
        {
            return AllElementsDictionary.Values.Where(e => e.compatibility.Contains(instrumentType)).ToList();
        }

        public static string CorrespondingXdsOptionName(InstrumentType c)
        {
            return "Measurement_Area";
        }

        /// <summary>
        /// An unknown id such as 5 returns Default, which is Medium for every instrument type.
        /// </summary>
        public static MeasurementArea FromIdOrDefault(int id, InstrumentType instrumentType)
        {
            if(!AllElementsDictionary.ContainsKey(id))
            {
                return Default(instrumentType);
            }
            return AllElementsDictionary[id];
        }
        
        public static MeasurementArea FromXdsCode(string xdsCode)
        {
            if(!AllElementsDictionaryByXdsCode.ContainsKey(xdsCode))
            {
                return null;
            }
            return AllElementsDictionaryByXdsCode[xdsCode];
        }

        public static MeasurementArea Default(InstrumentType c)
        {
            return Medium;
        }
    }
}
