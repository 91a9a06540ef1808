/*
 * Declares a read-only ingredient IBO, linked back to its IColorantSet and backed by a
 * ColorantSetDS.IngredientRow. Besides name, display name, density, product code and lot number it
 * carries type and colour group, plus flags for white, black and binder, the default of each, and
 * approval.
 */
using System;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface IIngredient : IBO
    {        
        String Name { get; }        
        String DisplayName { get; }        
        Double Density { get; }       
        IColorantSet ColorantSet { get; }              
        ColorantSetDS.IngredientRow IngredientRow { get; }  
        Boolean IsWhite { get; }       
        Boolean IsBlack { get; }
        IngredientType IngredientType { get; }
        IngredientColor IngredientColorGroup { get; }
        Boolean IsBinder { get; }
        Boolean IsDefaultBinder { get; }
        Boolean IsDefaultWhite { get; }
        Boolean IsDefaultBlack { get; }
        Boolean IsApproved { get; }
        String ProductCode { get; }
        String LotNumber { get; }
    }
}
