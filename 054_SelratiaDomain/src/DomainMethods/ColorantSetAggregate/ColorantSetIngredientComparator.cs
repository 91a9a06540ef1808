/*
 * Orders ingredients for sorting in three stages: by a fixed rank of ingredient type, then by a
 * rule specific to that type, and last by Oid, so distinct ingredients never tie. The optional
 * combinatorics parameters feed the type rules, supplying a sequence for binders and a mandatory
 * flag for leftovers, both looked up by ingredient Oid.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.DomainMethods.ColorantSetAggregate;

public class ColorantSetIngredientComparator : IComparer<IReadOnlyCommonIngredient>
{
    /// <summary>
    /// When null, all binders tie on Int32.MaxValue and all leftovers count as mandatory, so the
    /// Oid decides.
    /// </summary>
    private readonly IReadonlyCombinatoricsParameters? combinatoricsParameters;

    public ColorantSetIngredientComparator(IReadonlyCombinatoricsParameters? combinatoricsParameters)
    {
        this.combinatoricsParameters = combinatoricsParameters;
    }

    public int Compare(IReadOnlyCommonIngredient? x, IReadOnlyCommonIngredient? y)
    {
        // Null entries throw a plain Exception, so a list containing null cannot be sorted with
        // this comparer.
        if (x == null || y == null)
        {
            throw new Exception("ColorantSet_Ingredient is null!");
        }


        // Example: a Binder compared with a Colorant returns -1 here, before any type-specific
        // rule runs.
        var ingredientTypeComparision = Compare(x.GetIngredientTypeOrDefault().EnumType, y.GetIngredientTypeOrDefault().EnumType);
        if (ingredientTypeComparision != 0)
        {
            return ingredientTypeComparision;
        }

        // Both types are equal at this point, so switching on x alone is enough. Solvent and
        // Effectpigment go straight to the Oid tie-break, and a type outside the listed ones
        // throws.
        var orderComparision = x.GetIngredientTypeOrDefault().EnumType switch
        {
            IngredientType.Binder => CompareBinders(x, y),
            IngredientType.Colorant => CompareColorants(x, y),
            IngredientType.Solvent => 0, // nothing to compare
            IngredientType.Effectpigment => 0, // nothing to compare
            IngredientType.Leftover => CompareLeftOvers(x, y),
            _ => throw new ArgumentOutOfRangeException()
        };

        if (orderComparision != 0)
        {
            return orderComparision;
        }
        // Casting to SqlGuid compares in SQL Server uniqueidentifier order, so the tie-break
        // matches a database ORDER BY on the Oid column.
        return ((SqlGuid)x.Oid).CompareTo((SqlGuid)y.Oid);
    }

    private bool IsMandatoryOrNull(IReadOnlyCommonIngredient x)
    {
        // No parameters, or no entry with this Oid, counts as mandatory.
        return combinatoricsParameters?.GetIngredients()
            .FirstOrDefault(ci => ci.IngredientOid == x.Oid)?.Mandatory ?? true;
    }

    private int CompareBinders(IReadOnlyCommonIngredient x, IReadOnlyCommonIngredient y)
    {
        int GetSequenceOrDefault(IReadOnlyCommonIngredient i)
        {
            // Unlisted binders get Int32.MaxValue and so sort after listed ones. Sequences 2 and 5
            // give -1, and 2 against an unlisted binder also gives -1.
            return combinatoricsParameters?.GetIngredients()
                .FirstOrDefault(ci => ci.IngredientOid == i.Oid)?.Sequence ?? Int32.MaxValue;
        }

        return GetSequenceOrDefault(x).CompareTo(GetSequenceOrDefault(y));
    }

    private int CompareLeftOvers(IReadOnlyCommonIngredient x, IReadOnlyCommonIngredient y)
    {
        bool xType = IsMandatoryOrNull(x);
        bool yType = IsMandatoryOrNull(y);
        // Mandatory sorts before optional: mandatory x against optional y gives -1, the reverse
        // gives 1, and equal flags give 0.
        if (xType && yType == false)
        {
            return -1;
        }
        else if (xType == false && yType)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// White colorants come first, then black ones, and all other groups tie with each other.
    /// </summary>
    private int CompareColorants(IReadOnlyCommonIngredient x, IReadOnlyCommonIngredient y)
    {
        if (x.ColorGroupTypeSafe.Group == y.ColorGroupTypeSafe.Group)
        {
            return 0;
        }
        else if (x.ColorGroupTypeSafe.Group == ColorGroup.White && y.ColorGroupTypeSafe.Group != ColorGroup.White)
        {
            return -1;
        }
        else if (x.ColorGroupTypeSafe.Group != ColorGroup.White && y.ColorGroupTypeSafe.Group == ColorGroup.White)
        {
            return 1;
        }
        else if (x.ColorGroupTypeSafe.Group == ColorGroup.Black && y.ColorGroupTypeSafe.Group != ColorGroup.Black)
        {
            return -1;
        }
        else if (x.ColorGroupTypeSafe.Group != ColorGroup.Black && y.ColorGroupTypeSafe.Group == ColorGroup.Black)
        {
            return 1;
        }
        else  
        {
            return 0;
        }
    }

    /// <summary>
    /// Type rank is Binder, Leftover, Effectpigment, Colorant, Solvent; any other type throws.
    /// </summary>
    private int Compare(IngredientType x, IngredientType y)
    {
        // Example: Leftover against Colorant passes the equality check and both Binder checks,
        // then returns -1 at the Leftover check.
        if (x == y)
        {
            return 0;
        }
        else if (x == IngredientType.Binder)
        {
            return -1;
        }
        else if (y == IngredientType.Binder)
        {
            return +1;
        }
        else if (x == IngredientType.Leftover)
        {
            return -1;
        }
        else if (y == IngredientType.Leftover)
        {
            return +1;
        }
        else if (x == IngredientType.Effectpigment)
        {
            return -1;
        }
        else if (y == IngredientType.Effectpigment)
        {
            return +1;
        }
        else if (x == IngredientType.Colorant)
        {
            return -1;
        }
        else if (y == IngredientType.Colorant)
        {
            return +1;
        }
        else if (x == IngredientType.Solvent)
        {
            return -1;
        }
        else if (y == IngredientType.Solvent)
        {
            return +1;
        }
        else
        {
            // Reached only when the types differ and neither is one of the five ranked types.
            throw new ArgumentOutOfRangeException();
        }
    }
}
