/*
 * Maps unit strings from ink formulation data to ThicknessUnit values. Several spellings can share
 * one unit, and each spelling is its own instance registered in a static table. Lookup falls back
 * to GramPerSquareMeterVariation1 for a null or unknown string.
 */
using System;
using System.Collections.Generic;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.ImportExport.InkFormulation
{
    public class InkFormulationThicknessType
    {
        /// <summary>
        /// Declared before the instances so it already exists when their constructors call Add.
        /// </summary>
        private static readonly Dictionary<String, InkFormulationThicknessType> Dictionary = new Dictionary<String, InkFormulationThicknessType>();

        public static readonly InkFormulationThicknessType Millimeter = new InkFormulationThicknessType("mm", Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.Millimeter);

        /// <summary>
        /// The superscript and caret spellings share a unit but must differ as keys, or Add would
        /// throw during type initialisation. Keeping one instance per spelling lets ToString return
        /// the exact spelling that was matched.
        /// </summary>
        public static readonly InkFormulationThicknessType CubicCentiMetersPerSquareMetersVariation1 = new InkFormulationThicknessType("cm³/m²", ThicknessUnit.CubicCentiMetersPerSquareMeters);
        public static readonly InkFormulationThicknessType CubicCentiMetersPerSquareMetersVariation2 = new InkFormulationThicknessType("cm^3/m^2", ThicknessUnit.CubicCentiMetersPerSquareMeters);

        public static readonly InkFormulationThicknessType GramPerSquareMeterVariation1 = new InkFormulationThicknessType("g/cm²", ThicknessUnit.GramPerSquareMeter);
        public static readonly InkFormulationThicknessType GramPerSquareMeterVariation2 = new InkFormulationThicknessType("g/cm^2", ThicknessUnit.GramPerSquareMeter);


        public String IfUnitString { get; }
        public ThicknessUnit Unit { get; }


        private InkFormulationThicknessType(String ifUnitString, ThicknessUnit unit)
        {
            IfUnitString = ifUnitString;
            Unit = unit;
            Dictionary.Add(ifUnitString, this);
        }

        public override String ToString()
        {
            return IfUnitString;
        }

        public static InkFormulationThicknessType Default()
        {
            // Any unmatched string therefore resolves to ThicknessUnit.GramPerSquareMeter.
            return GramPerSquareMeterVariation1;
        }

        public static InkFormulationThicknessType FromInkFormulationUnitStringOrDefault(String inkFormulationUnitString)
        {
            // Matching is ordinal. For example, "mm" yields Millimeter and "cm^3/m^2" yields
            // Variation2, while "MM", "" or null yield the default.
            return Dictionary.TryGetValue(inkFormulationUnitString ?? "", out var ift) ? ift : Default();
        }
    }
}
