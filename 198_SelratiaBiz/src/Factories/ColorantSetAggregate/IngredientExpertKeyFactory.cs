/*
 * Creates Ingredient_ExpertKey entities that link an ingredient Oid and an expert key Oid with a
 * nullable value. Copy passes the source's Oid to the base Create, while Create uses the
 * parameterless overload, and both fill the three fields through SetValues.
 */
using System;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.ColorantSetAggregate;

public class IngredientExpertKeyFactory : EntityFactoryBase<Ingredient_ExpertKey>, IIngredientExpertKeyFactory
{
  public Ingredient_ExpertKey Copy(IReadOnlyIngredientExpertKey ingredientExpertKey)
  {
    Check.ArgumentNullCheck(ingredientExpertKey, nameof(ingredientExpertKey), nameof(Copy));
    // Only a null source is rejected; none of its values are checked.
    var result = Create(ingredientExpertKey.Oid);
    SetValues(result, ingredientExpertKey.IngredientOid, ingredientExpertKey.ExpertKeyOid, ingredientExpertKey.Value);
    return result;
  }

  public Ingredient_ExpertKey Create(Guid? ingredientOid, Guid? expertKeyOid, double? value1)
  {
    var result = Create();
    SetValues(result, ingredientOid, expertKeyOid, value1);
    return result;
  }

  public Ingredient_ExpertKey CreateIngredient_ExpertKey()
  {
    return Create();
  }

  private static void SetValues(Ingredient_ExpertKey ingredientExpertKey, Guid? ingredientOid, Guid? expertKeyOid, double? value1)
  {
    // Null Oids and a null value are stored as given.
    ingredientExpertKey.IngredientOid = ingredientOid;
    ingredientExpertKey.ExpertKeyOid = expertKeyOid;
    ingredientExpertKey.Value = value1;
  }

}
