/*
 * Builds a read-only snapshot of each recipe ingredient: its oid, color preview, amount in one
 * amount type, name and ingredient type. Both constructors are private, so instances come only
 * from the static Create.
 */
using System;
using System.Collections.Generic;
 using Selratia.Domain.Constants;
 using Selratia.Domain.Static;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using IngredientType = Selratia.Specify.Domain.Models.ColorantSetAggregate.IngredientType;

namespace Selratia.Domain.Tuples;

public class InkSolidRecipeUiModel
{
    /// <summary>
    /// The values are read once through the ingredient's accessors, so later changes to the
    /// ingredient are not reflected. Oid comes from the ingredient's Oid, not from an
    /// IngredientOid.
    /// </summary>
    private InkSolidRecipeUiModel(IReadonlyRecipeIngredient readonlyRecipeIngredient, AmountType amountType) : this(readonlyRecipeIngredient.Oid, readonlyRecipeIngredient.GetColorPreview(), readonlyRecipeIngredient.GetAmount(amountType.Enum), readonlyRecipeIngredient.IngredientName, readonlyRecipeIngredient.GetIngredientType())
    {
    }

    private InkSolidRecipeUiModel(Guid oid, string colorPreview, double amount, string ingredientName, IngredientType ingredientType)
    {
        Oid = oid;
        ColorPreview = colorPreview;
        Amount = amount;
        IngredientName = ingredientName;
        IngredientType = ingredientType;
    }

    public Guid Oid { get; }
    public string ColorPreview { get; }
    public double Amount { get; }
    public string IngredientName { get; }

    public IngredientType IngredientType { get; }

    /// <summary>
    /// One model is produced for each input, in enumeration order; an empty input yields an empty
    /// collection.
    /// </summary>
    public static IReadOnlyCollection<InkSolidRecipeUiModel> Create(IReadOnlyCollection<IReadonlyRecipeIngredient> readonlyRecipeIngredients,  AmountType amountType)
    {
        List<InkSolidRecipeUiModel> result = [];
        
        foreach (var readonlyRecipeIngredient in readonlyRecipeIngredients)
            result.Add(new InkSolidRecipeUiModel(readonlyRecipeIngredient, amountType));
                
        return result;
    }
}
