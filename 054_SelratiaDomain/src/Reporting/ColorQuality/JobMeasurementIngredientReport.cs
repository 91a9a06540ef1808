/*
 * Exposes one recipe ingredient for reporting by pairing a physical entry with a predicted entry.
 * Descriptive fields come from whichever entry exists, preferring the physical one. Sample values
 * read only the physical entry, and recipe values read only the predicted one.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.Reporting;


namespace Selratia.Domain.Reporting.ColorQuality;

public class JobMeasurementIngredientReport : IIngredientData
{
    private readonly JobRecipeIngredient solidRecipePhysical;
    private readonly JobRecipeIngredient solidRecipePredicted;
    
    public JobMeasurementIngredientReport(JobRecipeIngredient solidRecipePhysical, JobRecipeIngredient solidRecipePredicted)
    {
        this.solidRecipePhysical = solidRecipePhysical;
        this.solidRecipePredicted = solidRecipePredicted;
    }

    /// <summary>
    /// At least one of the two entries must be non-null. Otherwise Name, ProductCode, LotNumber,
    /// Comment and IngredientOid throw NullReferenceException.
    /// </summary>
    private JobRecipeIngredient SolidRecipe => solidRecipePhysical ?? solidRecipePredicted;
    
    public string Name => SolidRecipe.IngredientName;
    public string ProductCode => SolidRecipe.ProductCode;
    public string LotNumber => SolidRecipe.LotNo;
    public string Comment => SolidRecipe.Comment;
    public double? SampleConcentration => solidRecipePhysical?.GravimetricContent;
    public double? SampleFormulation =>  solidRecipePhysical?.GravimetricContent;
    /// <summary>
    /// The unit strings and the cost and concentration values have no setter and are never
    /// assigned, so they stay null or 0.
    /// </summary>
    public string SampleFormulationInUnits { get; }
    public double? RecipeConcentration => solidRecipePredicted?.GravimetricContent;
    public double? RecipeFormulation =>  solidRecipePredicted?.GravimetricContent;
    public string RecipeFormulationInUnits { get; }
    /// <summary>
    /// A missing side counts as 0, so the result is never null. For example, recipe 12.5 with no
    /// physical entry gives 12.5 - 0 = 12.5.
    /// </summary>
    public double? DeltaFormulation => (RecipeFormulation ?? 0) - (SampleFormulation ?? 0);
    public string DeltaFormulationInUnits { get; }
    public double CostPerUnit { get; }
    public double ProductionCost { get; }
    public double? ColorantConcentration { get; }
    public double? BinderConcentration { get; }
    public Guid IngredientOid => SolidRecipe.IngredientOid;
    public string DispenseCode { get; set; }
    public int DispenseType { get; set; }
    public double DispenseAmount { get; set; }
}
