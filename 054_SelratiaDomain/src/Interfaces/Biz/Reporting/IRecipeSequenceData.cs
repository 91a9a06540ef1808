/*
 * Describes one step of a recipe for reports: identity, date, costs, calculation settings, a
 * preview image and formatted unit sums. It also holds ingredients and, per role, color
 * coordinates, color differences and standards.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface IRecipeSequenceData
    {
        int Sequence { get;  }
        string Name { get; }
        string ID { get; }
        DateTime Date { get; }
        /// <summary>
        /// Nullable, so a missing cost is distinct from a cost of zero.
        /// </summary>
        double? CostPerUnit { get; }
        double? ProductionCost { get; }
        string Illuminant { get; }
        int Observer { get; }
        string CalculationModel { get; }
        string SpectrumConditions { get; }
        string PigmentLoad { get; }
        string Density { get; }
        /// <summary>
        /// Raw image bytes; this interface fixes no image format.
        /// </summary>
        byte[] ColorPreviewImage { get; }
        string FolderName { get; }
        /// <summary>
        /// These sums arrive as preformatted strings, so callers display them rather than compute
        /// with them.
        /// </summary>
        string SumSampleFormulationInUnits { get; }
        string SumRecipeFormulationInUnits { get; }
        string SumDeltaFormulationInUnits { get; }

        List<IIngredientData> IngredientData { get; }
        
        List<IColorCoordinateData> TargetColorCoordinateData { get; }
        List<IColorCoordinateData> SampleColorCoordinateData { get; }
        List<IColorCoordinateData> RecipeColorCoordinateData { get; }

        List<IColorDifferenceData> RecipeColorDifferenceData { get; }
        List<IColorDifferenceData> SampleColorDifferenceData { get; }

        /// <summary>
        /// All five standard lists share IStandardData, so each role uses the same shape.
        /// </summary>
        List<IStandardData> StandardData { get; }
        List<IStandardData> SubstrateData { get; }

        List<IStandardData> TargetData { get; }
        List<IStandardData> SampleData { get; }
        List<IStandardData> RecipeData { get; }
    }
}
