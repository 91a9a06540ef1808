/*
 * Immutable positional record holding one recipe's full detail, ingredients and custom properties;
 * record equality compares the lists by reference, not by content.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public record RecipeDetailDto(
    Guid Oid,
    Guid StandardSampleOid,
    string Name,
    string ColorPreview,
    Guid RecipeId,
    List<RecipeIngredientDto> Ingredients,
    string Memo,
    bool? ExpertSystem,
    DateTime CreationDate,
    DateTime? ModificationDate,
    string UserModified,
    List<CustomPropertyDto> CustomProperties);
