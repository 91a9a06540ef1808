/*
 * Declares a colorant set as an IBO backed by ColorantSetDS and its ColorantSetRow, tied to a
 * SubIndustryOID. Ingredients are reached by OID, by product code, or through enumerators over all
 * of them or over one IngredientType and IngredientColor pair.
 */
using System;
using System.Collections.Generic;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IColorantSet : IBO
    {
        ColorantSetDS ColorantSetDS { get; }        
        ColorantSetDS.ColorantSetRow ColorantSetRow { get; }        
        Guid SubIndustryOID { get; }
        String Name { get; }  
        IIngredient GetIngredient(Guid ingredientOid);
        IEnumerator<IIngredient> IngredientEnum { get; }
        IEnumerator<IIngredient> GetIngredientEnum(IngredientType type, IngredientColor color);
        IIngredient GetIngredientByProductCode(String productCode); 
    }
}
