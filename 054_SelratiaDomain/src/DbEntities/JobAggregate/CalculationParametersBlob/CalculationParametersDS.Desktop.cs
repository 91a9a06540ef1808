using System;
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

// The recipe wizard's formulation, result and standard steps read and write
// the parameters through these members.
/// <summary>
/// Ranking weights and substrate absorbency of the parameter set as the desktop's recipe wizard
/// edits them: one sort-weight row (mode plus the delta E, contrast, metamerism and cost weights)
/// and one substrate absorbency row.
/// </summary>
public partial class CalculationParametersDS
{
    private SortWeightRow FirstSortWeightRow => SortWeight.Count > 0 ? SortWeight[0] : null;

    /// <summary>
    /// Replaces the ranking settings with the given mode and weights; the one metamerism weight
    /// is the one of the first metamerism index.
    /// </summary>
    public void AddSortingWeight(int mode, decimal deltaE, decimal contrast, decimal metamerism, decimal cost)
    {
        SortWeight.Clear();
        var row = SortWeight.NewSortWeightRow();
        row.Mode = mode;
        row.DeltaE = (double)deltaE;
        row.Contrast = (double)contrast;
        row.MetamerismIndex1 = (double)metamerism;
        row.Cost = (double)cost;
        SortWeight.AddSortWeightRow(row);
    }

    /// <summary>The delta E weight of the ranking; 0 when not set.</summary>
    public decimal DeltaEWeight => (decimal)(FirstSortWeightRow?.GetDeltaE() ?? 0);

    /// <summary>The contrast weight of the ranking; 0 when not set.</summary>
    public decimal ContrastWeight => (decimal)(FirstSortWeightRow?.GetContrast() ?? 0);

    /// <summary>The metamerism weight of the ranking (first metamerism index); 0 when not set.</summary>
    public decimal MetamerismWeight => (decimal)(FirstSortWeightRow?.GetMetamerismIndex1() ?? 0);

    /// <summary>The cost weight of the ranking; 0 when not set.</summary>
    public decimal CostWeight => (decimal)(FirstSortWeightRow?.GetCost() ?? 0);

    /// <summary>
    /// The substrate absorbency row; a missing one is added first (absorbency off, no definition,
    /// no factor).
    /// </summary>
    public SubstrateAbsorbencyParametersRow GetOrCreateSubstrateAbsorbencyParametersRow()
    {
        if (SubstrateAbsorbencyParameters.Count > 0)
        {
            return SubstrateAbsorbencyParameters[0];
        }

        var row = SubstrateAbsorbencyParameters.NewSubstrateAbsorbencyParametersRow();
        row.UseAbsorbency = false;
        row.AbsorbencyDefinitionOid = Guid.Empty;
        row.SetFactorNull();
        SubstrateAbsorbencyParameters.AddSubstrateAbsorbencyParametersRow(row);
        return row;
    }

    public partial class CalculationParametersRow
    {
        /// <summary>The colour difference formula; the enum's default when not set.</summary>
        public DELTA_TYPE GetDeltaType() => IsDeltaTypeNull() ? default : (DELTA_TYPE)DeltaType;

        /// <summary>Digits shown for formulation amounts; 2 when not set.</summary>
        public int GetNumDigitsFormulation() => IsNoDigitsFormulationNull() ? 2 : NoDigitsFormulation;

        /// <summary>
        /// Keeps the engine model and rewrites only the volumetric flag of the Model bit vector.
        /// </summary>
        public void SetVolumetric(bool volumetric) =>
            Model = VolumetricCalculation.GetNewBitVector(ScientificEngineModel, volumetric);
    }
}
