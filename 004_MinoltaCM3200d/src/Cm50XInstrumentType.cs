/*
 * Holds a fixed table of eight instrument models and looks entries up by name. Each entry carries
 * an instrument id, which serves as its name, plus a measuring area, a measuring geometry and
 * flags for SCI and SCE support. The driver matches its configured instrument type string against
 * Name. It uses the matched entry's geometry and area both to check the device's identification
 * reply and to fill in spectrum conditions.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace MinoltaCM3200d
{
    using System.Linq;
    
    internal class Cm50XInstrumentType
    {
        /// <summary>
        /// GetIndex returns positions in this array, so reordering entries changes those results.
        /// The second argument is the measuring area as an integer, for example 25 in the seventh
        /// entry. The driver compares it as invariant text with the area the device reports.
        /// </summary>
        private static readonly Cm50XInstrumentType[] AllInstrumentTypes =
        {
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_503C.InstrumentId, 3, GeometryType.GEOMETRY_45_0, false, true),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_503D.InstrumentId, 3, GeometryType.GEOMETRY_D8, true, true),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_503I.InstrumentId, 3, GeometryType.GEOMETRY_D8, true, false),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_508C.InstrumentId,8,  GeometryType.GEOMETRY_45_0, false, true),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_508D.InstrumentId, 8, GeometryType.GEOMETRY_D8, true, true),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_508I.InstrumentId, 8, GeometryType.GEOMETRY_D8, true, false),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_525I.InstrumentId, 25, GeometryType.GEOMETRY_D8, true, false),
            new Cm50XInstrumentType(InstrumentType.KONICA_MINOLTA_CM_3200D.InstrumentId,8, GeometryType.GEOMETRY_D8, true, true),
        };

        internal static Cm50XInstrumentType[] GetAllInstrumentTypes()
        {
            return AllInstrumentTypes;
        }

        /// <summary>
        /// Does a linear scan with ordinal string equality. It returns the first matching position,
        /// or -1 when no Name matches, which includes a null name.
        /// </summary>
        internal static int GetIndex(string name)
        {
            for (var i = 0; i < AllInstrumentTypes.Length; i++)
            {
                if (name == AllInstrumentTypes[i].Name)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns the first entry whose Name equals name, or null when none does. The driver
        /// dereferences the result without a check, so the configured instrument type must be one
        /// of the table's names.
        /// </summary>
        internal static Cm50XInstrumentType GetInstrumentType(string name)
        {
            return AllInstrumentTypes.Where(t => name == t.Name).FirstOrDefault();
        }


        public readonly int MeasureArea;
        public readonly GeometryType Cm50XGeometryType;
        public bool HasSci;
        public bool HasSce;
        

        public Cm50XInstrumentType(string name, int measureArea, GeometryType geometryType, bool hasSci, bool hasSce)
        {
            Name = name;
            MeasureArea = measureArea;
            Cm50XGeometryType = geometryType;
            HasSci = hasSci;
            HasSce = hasSce;



        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
