/*
 * Holds one recipe ingredient for export. It is filled either from a solid recipe entry, with the
 * amount in a chosen amount type, or from a job recipe ingredient, with its gravimetric content as
 * the amount. All values are fixed at construction except the product code, which can be replaced
 * afterwards.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.Constants;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;
using AmountTypeEnum = Selratia.Domain.Constants.AmountTypeEnum;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportIngredientData : IExportIngredientData
{
    public ExportIngredientData(string ingredientName, string productCode, Guid ingredientOid, string comment,
        IngredientType ingredientType, double ingredientDensity, double amount)
    {
        IngredientName = ingredientName;
        this.productCode = productCode;
        IngredientOid = ingredientOid;
        Comment = comment;
        IngredientType = ingredientType;
        IngredientDensity = ingredientDensity;
        Amount = amount;
    }

    /// <summary>
    /// Density falls back to a default when the recipe has none. The amount depends on
    /// amountTypeEnum, so the same recipe gives a different Amount for each type.
    /// </summary>
    public ExportIngredientData(IReadonlySolidRecipe physicalSolidRecipe, AmountTypeEnum amountTypeEnum) : this(
        physicalSolidRecipe.IngredientName,
        physicalSolidRecipe.ProductCode,
        physicalSolidRecipe.IngredientOid,
        physicalSolidRecipe.GetComment(),
        physicalSolidRecipe.GetIngredientType(),
        physicalSolidRecipe.GetIngredientDensityOrDefault(),
        physicalSolidRecipe.GetAmount(amountTypeEnum))
    {
    }

    public ExportIngredientData(JobRecipeIngredient physical)
        : this(physical.IngredientName, physical.ProductCode, physical.IngredientOid, physical.Comment,
            physical.IngredientType, physical.IngredientDensity, physical.GravimetricContent)
    {
    }

    public string IngredientName { get; }
    /// <summary>
    /// Kept in a field rather than a get-only property so SetProductCode can overwrite it after
    /// construction. ProductCode returns whatever value was set last.
    /// </summary>
    private string? productCode = null;
    public string ProductCode => productCode!;
    public Guid IngredientOid { get; }
    public string? Comment { get; }
    public IngredientType IngredientType { get; }
    public double IngredientDensity { get; }

    public void SetProductCode(string? newProductCode)
    {
        productCode = newProductCode;
    }

    public double Amount { get; }
}
