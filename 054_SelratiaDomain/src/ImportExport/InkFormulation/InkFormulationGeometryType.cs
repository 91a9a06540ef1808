/*
 * Maps measurement geometry codes from ink formulation data to spectrometer GeometryType values.
 * Each instance registers itself under its code in a static table. TryGetFromInkFormulationCode
 * returns null on a miss, while FromInkFormulationCodeOrDefault turns that miss into
 * FortyFiveZero.
 */
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationGeometryType
    {
        /// <summary>
        /// Declared before the instances so it already exists when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationGeometryType> Dictionary = new Dictionary<String, InkFormulationGeometryType>();
        public static readonly InkFormulationGeometryType FortyFiveZero = new InkFormulationGeometryType("45/0", GeometryType.GEOMETRY_45_0);
        public static readonly InkFormulationGeometryType D8 = new InkFormulationGeometryType("SphereReflectance", GeometryType.GEOMETRY_D8);

        private InkFormulationGeometryType(String inkFormulationCode, GeometryType geometryType)
        {
            InkFormulationCode = inkFormulationCode;
            Geometry = geometryType;
            Dictionary.Add(inkFormulationCode, this);
        }
        public GeometryType Geometry { get; }
        public String InkFormulationCode { get; }

        public override String ToString()
        {
            return InkFormulationCode;
        }

        public static InkFormulationGeometryType FromInkFormulationCodeOrDefault(String inkFormulationCode)
        {
            // For example, "SphereReflectance" yields D8, while null, "" or "sphere" all miss and
            // yield FortyFiveZero.
            return TryGetFromInkFormulationCode(inkFormulationCode) ?? Default();
        }

        public static InkFormulationGeometryType TryGetFromInkFormulationCode(String inkFormulationCode)
        {
            // Null is turned into "" because Dictionary rejects a null key. No geometry uses "",
            // so the result is null.
            return Dictionary.TryGetValue(inkFormulationCode ?? "", out var geo)
                ? geo : null;
        }

        public static InkFormulationGeometryType Default()
        {
            return FortyFiveZero;
        }
    }
}
