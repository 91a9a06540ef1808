/*
 * Edits a color quality as a recipe, given its sample and target ids.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Domain.WinForms.Interfaces.Services;
 
public interface IEditColorQualityAsRecipeService
{
    void EditAsRecipe(ColorQuality colorQuality, string sampleId, string targetId);
}
