using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Constants;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using System;
using System.Linq;

namespace Selratia.Computation.Matching.Domain;

/// <summary>
/// Set of ingredients that is valid for one engine through all calculations.
/// 
/// NOTE: If you want to type this to be used by the EF Core, model it as
/// OwnsOne (or OwnsMany with PK or AC-K).
/// 
/// Does not support delete relationship.
/// </summary>
public interface IIngredientSet
{
    /// <summary>
    /// The engine, that is the base for this set.
    /// </summary>
    public ScientificEngineModel ScientificEngineModel { get; init; }
    /// <summary>
    /// Format in which the engine data for this set is held.
    /// </summary>
    public ScientificEngineFormat ScientificEngineFormat { get; init; }

    public double CalibrationTiter { get; init; }

    /// <summary>
    /// Is the ingredient group a single ingredient or a structured extender pigment.
    /// </summary>
    public bool IsFibers { get; init; }

    /// <summary>
    /// Colorants, extender pigments and binder including pigment number and optical data.
    /// structured extender pigments are in this enumeration a single ingredient.
    /// </summary>
    public IEnumerable<IIngredient> Ingredients { get; }

    /// <summary>
    /// Optical data suitable to make color calculations.
    /// </summary>
    public class OpticalData
    {
        /// <summary>
        /// reference value to OPC (optical path correction), was aka Particle Size, aka Offset
        /// </summary>
        public double[] RefractiveIndex { get; init; }

        /// <summary>
        /// correction value to CTQ (concentration + tinting strength)
        /// </summary>
        public double[] ConcentrationCorrection { get; init; }

        /// <summary>
        /// OM
        /// </summary>
        public double[] Omega { get; init; }

        /// <summary>
        /// Tau
        /// </summary>
        public double[] Tau { get; init; }

        /// <summary>
        /// the number of wave lengths defines the spectral resolution of a pigmentOpticalData,
        /// must be identical for all pigments and the substrates for prediction of a single target.
        /// </summary>
        public double[] Lambda { get; init; }

        /// <summary>
        /// Diffuse illumination, geometric factor relevant for the engine model, e.g. give by Logistic regression.
        /// </summary>
        public double[] GF { get; init; }

        /// <summary>
        /// Direct illumination, geometric factor relevant for the engine model, e.g. give by Logistic regression.
        /// </summary>
        public double[] GB { get; init; }

        /// <summary>
        /// Pigment has been calculated with concentration correction, the dto shall be flagged with PigmentOpticalDataDto.concentration_correction=1.
        /// </summary>
        public bool IsConcentrationCorrection { get; init; }

        /// <summary>
        /// Bandpass state of these optical data, needed when spectra from different sources are
        /// combined.
        /// </summary>
        public BandpassCorrectedState BandpassCorrected { get; init; }

        /// <summary>
        /// Convert optical data flat objects with double arrays.
        /// </summary>
        public PigmentOpticalDataDto ToDto(double strength)
        {
            // Only Tau is scaled by strength, as a percentage: strength 100 leaves Tau unchanged,
            // and strength 50 halves it. RefractiveIndex and IsConcentrationCorrection are not
            // passed on.
            return new (Tau.Select(t => t * (strength / 100)).ToArray(), Omega, ConcentrationCorrection, Lambda, GF, GB);
        }
    }

    /// <summary>
    /// Pigment or Extender, but not the substrate, use MeasuredSubstrate for this instead, only the optical part is the same.
    /// </summary>
    public interface IIngredient
    {
        public Guid Oid { get; init; }
        public string Name { get; init; }
        public OpticalData OpticalData { get; init; }
        public IngredientType IngredientType { get; init; }
        public bool IsOpaqueBinder { get; init; }

        /// <summary>
        /// Optional effect plating. To be set as the backing field 'Recipe.BasicPigment.EffectPlating'.
        /// </summary>
        public EffectType? Effect { get; init; }

        /// <summary>
        /// Optional color group.
        /// </summary>
        public ColorGroup ColorGroup { get; init; }
    }
}
