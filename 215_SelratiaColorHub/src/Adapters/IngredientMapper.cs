using Selratia.ColorHub.Abstractions.Dtos;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.ColorHub.Domain.ColorAggregate;
using Selratia.ColorHub.Domain.IngredientAggregate;
using Selratia.Framework.Architecture;

namespace Selratia.ColorHub.Adapters;

/// <summary>
/// Provides methods to map between <see cref="Ingredient"/> domain model and DTO representations.
/// </summary>
/// <remarks>The <see cref="IngredientMapper"/> class encapsulates logic for converting objects between their
/// domain and data transfer object (DTO) forms, ensuring consistency and abstraction between application layers. All
/// mapping methods are static and thread-safe.</remarks>
public static class IngredientMapper
{
    #region Public methods

    /// <summary>
    /// Maps a <see cref="FromColibriIngredientDto"/> object to an <see cref="Ingredient"/> domain object.
    /// </summary>
    /// <param name="dto">The Data Transfer Object (DTO) containing the ingredient information to be mapped. Cannot be null.</param>
    /// <returns>An <see cref="Ingredient"/> instance populated with data from the specified DTO.</returns>
    public static Ingredient Map(FromColibriIngredientDto dto) =>
      new Ingredient(dto.SourceOid,
                     dto.Name,
                     dto.Sku,
                     IngredientTypeMapper.Map(dto.IngredientType),
                     dto.Density,
                     new Rgb(dto.R,
                             dto.G,
                             dto.B),
                     ColorGroupMapper.Map(dto.ColorGroup), 
                     dto.Discontinued);

    /// <summary>
    /// Maps an <see cref="Ingredient"/> domain object to a <see cref="PosIngredientDto"/> 
    /// </summary>
    /// <param name="ingredient">The ingredient we need the PosIngredientDto version of</param>
    /// <returns>The <see cref="PosIngredientDto"/> version of <paramref name="ingredient"/></returns>
    public static PosIngredientDto Map(Ingredient ingredient)
    {
        // The guard runs before any member is read, so a null ingredient fails here with the
        // argument name rather than deeper in the constructor call. The DTO overload above has no
        // such guard, so a null dto fails on its first member access.
        Check.ArgumentNullCheck(ingredient, nameof(ingredient));

        // Type and group go through their own mappers, which throw for values they do not know, so
        // an ingredient with an unmapped type or group never yields a partial DTO. The preview
        // colour is copied channel by channel into a new PosRgbDto.
        return new PosIngredientDto(ingredient.Id,
                                    ingredient.SourceId,
                                    ingredient.Sku,
                                    ingredient.Name,
                                    IngredientTypeMapper.Map(ingredient.Type),
                                    ingredient.Density,
                                    new PosRgbDto(ingredient.PreviewRgb.R, ingredient.PreviewRgb.G, ingredient.PreviewRgb.B),
                                    ColorGroupMapper.Map(ingredient.Group),
                                    ingredient.Discontinued);
    }

    #endregion
}
