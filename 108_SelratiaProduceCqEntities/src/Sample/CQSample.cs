/*
 * Sample record that extends CQAbstractSample with film, batch, formulation and calibration
 * values, an optional substrate, formulation parameters and two child collections. Breakdowns and
 * solid recipe lines live in private lists that grow only through AddBreakdowns and
 * AddSolidRecipes, and they are read through read-only views. Substrate and FormulationParameters
 * each pair with a separate Oid property, and nothing here keeps each pair in step.
 */
using System;
using System.Collections.Generic;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Sample.Enums;

namespace Selratia.Produce.Cq.Entities.Sample;

public class CQSample : CQAbstractSample
{
    public double Thickness { get; set; }
    public double? Viscosity { get; set; }
    public double? Topcoat { get; set; }
    public double? Titer { get; set; }
    public bool HasOpticalContact { get; set; }
    public bool? SelectedCalibration { get; set; }
    public double? BatchAmount { get; set; }
    public bool? IsMetallic { get; set; }
    public double? Concentration { get; set; }
    public double? RenderCorrection { get; set; }
    public CQFORMULATION_TYPEEnum? FormulationType { get; set; }
    public PRITEVIOIMETRY_SAMPLE_TYPEEnum? ColorimetrySampleType { get; set; }
    public bool? ManuallyChanged { get; set; }
    public double? SamplingAmount { get; set; }
    public double? PigmentWeight { get; set; }
    public double? BinderWeight { get; set; }

    public virtual CQSubstrate? Substrate { get; set; }

    public Guid? SubstrateOid { get; set; }

    public string? RecipeInfo { get; set; }

    public string? SeWarning { get; set; }

    private readonly List<CQBreakdown> breakdowns = [];
    private readonly List<CQSolidRecipe> solidRecipes = [];

    public Guid? FormulationParametersOid { get; set; }
    
    public virtual Common.CQFormulationParameters? FormulationParameters { get; set; }
    
    /// <summary>
    /// Both views are live: entries added later appear in them, but callers cannot change the lists
    /// through them.
    /// </summary>
    public IReadOnlyCollection<CQBreakdown> Breakdowns => breakdowns.AsReadOnly();

    public IReadOnlyCollection<CQSolidRecipe> SolidRecipes => solidRecipes.AsReadOnly();


    /// <summary>
    /// A null RenderCorrection gives 0, so the offset is never null.
    /// </summary>
    public double InstrumentOffset => RenderCorrection.GetValueOrDefault();
    
    public decimal? Price { get; set; }

    public bool RememberedSelectedCalibration { get; set; }
    
    public double CalibrationBinderConc { get; set; }

    public double CalibrationColorantConc { get; set; }

    public double CalibrationWhiteConc { get; set; }

    public double CalibrationBlackConc { get; set; }

    public double CalibrationAdditionalIngredient1Conc { get; set; }

    public double CalibrationAdditionalIngredient2Conc { get; set; }

    public double TransientInkFilmThickness { get; set; }

    public double TransientInkFilmThicknessMinimum { get; set; }

    public double? MaxBatchAmount { get; set; }
    
    public double? PhysicalSampleDeltaE { get; set; }
    public bool ManuallyChangedRecipe { get; set; }

    public CQSeSampleKindEnum GetCQSeSampleKindEnum()
    {
        // Only the transparent ink and transmission types map to kinds of their own; any other
        // value, and null, give Opaque.
        return ColorimetrySampleType switch
        {
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.TRANSPARENT_INK => CQSeSampleKindEnum.TransparentInk,
            PRITEVIOIMETRY_SAMPLE_TYPEEnum.TRANSMISSION => CQSeSampleKindEnum.Transmission,
            _ => CQSeSampleKindEnum.Opaque
        };
    }

    /// <summary>
    /// Appends in the given order after the existing entries, with no duplicate check;
    /// List.AddRange throws ArgumentNullException on null.
    /// </summary>
    public void AddBreakdowns(IEnumerable<CQBreakdown> cqBreakdowns)
    {
        breakdowns.AddRange(cqBreakdowns);
    }

    /// <summary>
    /// Same append behaviour as AddBreakdowns, for solid recipe lines.
    /// </summary>
    public void AddSolidRecipes(IEnumerable<CQSolidRecipe> cqSolidRecipes)
    {
        solidRecipes.AddRange(cqSolidRecipes);
    }
}
