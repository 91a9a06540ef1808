/*
 * Models one ingredient line of a recipe within a job: names, sequence, colour preview, two
 * identifiers, several amounts in user units, an addition-mode flag and an optional fix flag. As a
 * record it compares by value over all thirteen properties, and Deconstruct returns them in
 * constructor order. Extension methods total the physical or the addition amounts over any
 * sequence of these lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;

public record RecipeIngredientJob
{
    /// <summary>
    /// Parameter names match the property names, which is why every assignment needs this. to reach
    /// the property instead of the parameter.
    /// </summary>
    public RecipeIngredientJob(string IngredientName,
                               string ProductCode,
                               int Sequence,
                               string ColorPreview,
                               Guid IngredientOid,
                               double LastPhysicalAmountInUserUnits,
                               double PhysicalAmountInUserUnits,
                               double PhysicalAdditionAmountInUserUnits,
                               double PredictedAmountInUserUnits,
                               bool IsAdditionMode,
                               double AdditionAmountInUserUnits,
                               bool? Fix,
                               Guid Oid)
    {
        this.IngredientName = IngredientName;
        this.ProductCode = ProductCode;
        this.Sequence = Sequence;
        this.ColorPreview = ColorPreview;
        this.IngredientOid = IngredientOid;
        this.LastPhysicalAmountInUserUnits = LastPhysicalAmountInUserUnits;
        this.PhysicalAmountInUserUnits = PhysicalAmountInUserUnits;
        this.PhysicalAdditionAmountInUserUnits = PhysicalAdditionAmountInUserUnits;
        this.PredictedAmountInUserUnits = PredictedAmountInUserUnits;
        this.IsAdditionMode = IsAdditionMode;
        this.AdditionAmountInUserUnits = AdditionAmountInUserUnits;
        this.Fix = Fix;
        this.Oid = Oid;
    }

    public string IngredientName { get; init; }
    public string ProductCode { get; init; }
    public int Sequence { get; init; }
    public string ColorPreview { get; init; }
    public Guid IngredientOid { get; init; }
    public double LastPhysicalAmountInUserUnits { get; init; }
    public double PhysicalAmountInUserUnits { get; init; }
    public double PhysicalAdditionAmountInUserUnits { get; init; }
    public double PredictedAmountInUserUnits { get; init; }
    public bool IsAdditionMode { get; init; }
    public double AdditionAmountInUserUnits { get; init; }
    /// <summary>
    /// Nullable, so it has three states: true, false and not set.
    /// </summary>
    public bool? Fix { get; init; }
    public Guid Oid { get; init; }

    /// <summary>
    /// The out parameters must stay in constructor order, because positional patterns such as var
    /// (name, code, seq, ...) = job rely on it.
    /// </summary>
    public void Deconstruct(out string IngredientName,
                            out string ProductCode,
                            out int Sequence,
                            out string ColorPreview,
                            out Guid IngredientOid,
                            out double LastPhysicalAmountInUserUnits,
                            out double PhysicalAmountInUserUnits,
                            out double PhysicalAdditionAmountInUserUnits,
                            out double PredictedAmountInUserUnits,
                            out bool IsAdditionMode,
                            out double AdditionAmountInUserUnits,
                            out bool? Fix,
                            out Guid Oid)
    {
        IngredientName = this.IngredientName;
        ProductCode = this.ProductCode;
        Sequence = this.Sequence;
        ColorPreview = this.ColorPreview;
        IngredientOid = this.IngredientOid;
        LastPhysicalAmountInUserUnits = this.LastPhysicalAmountInUserUnits;
        PhysicalAmountInUserUnits = this.PhysicalAmountInUserUnits;
        PhysicalAdditionAmountInUserUnits = this.PhysicalAdditionAmountInUserUnits;
        PredictedAmountInUserUnits = this.PredictedAmountInUserUnits;
        IsAdditionMode = this.IsAdditionMode;
        AdditionAmountInUserUnits = this.AdditionAmountInUserUnits;
        Fix = this.Fix;
        Oid = this.Oid;
    }
}

public static class RecipeIngredientJobExtensions
{
    /// <summary>
    /// Uses LINQ Sum, which returns 0 for an empty sequence and throws ArgumentNullException for a
    /// null one. Example: ingredients with 1.5 and 2.25 give 3.75; a single NaN amount makes the
    /// total NaN.
    /// </summary>
    public static double TotalPhysicalAmount(this IEnumerable<RecipeIngredientJob> ingredients)
        => ingredients.Sum(i => i.PhysicalAmountInUserUnits);

    /// <summary>
    /// Sums AdditionAmountInUserUnits, not PhysicalAdditionAmountInUserUnits: an ingredient with
    /// 0.5 here and 0.0 there adds 0.5. Each call enumerates the sequence once, so a deferred query
    /// is re-run for each total.
    /// </summary>
    public static double TotalAdditionAmount(this IEnumerable<RecipeIngredientJob> ingredients)
        => ingredients.Sum(i => i.AdditionAmountInUserUnits);
}
