/*
 * Immutable holder for one ingredient: source id, colour group, name, SKU, ingredient type,
 * density and an R, G, B triple, all assigned once by the constructor. ColibriProductDto keeps a
 * list of these.
 */
using Selratia.ColorHub.Abstractions.Enums;
using System;
// ReSharper disable UnusedMember.Global
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace Selratia.Services.Hub.Util.Abstractions.FromColibriDtos
{
  public class ColibriIngredientDto
  {
    public Guid SourceOid { get; }

    public ColorGroupDtoEnum ColorGroup { get; }
    public string Name { get; }
    public string Sku { get; }
    public IngredientTypeDtoEnum IngredientType { get; }
    public double Density { get; }

    /// <summary>
    /// R, G and B are plain ints with no range check here.
    /// </summary>
    public int R { get; }
    public int G { get; }
    public int B { get; }

    public ColibriIngredientDto(Guid sourceOid, ColorGroupDtoEnum colorGroup, string name, string sku, IngredientTypeDtoEnum ingredientType, double density, int r, int g, int b)
    {
      SourceOid = sourceOid;
      ColorGroup = colorGroup;
      Name = name;
      Sku = sku;
      IngredientType = ingredientType;
      Density = density;
      R = r;
      G = g;
      B = b;
    }
  }
}
