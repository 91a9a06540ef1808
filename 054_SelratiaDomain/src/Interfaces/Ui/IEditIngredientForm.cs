/*
 * Flags whether the ingredient form was opened from the recipe module.
 */
namespace Selratia.Domain.Interfaces.Ui;

public interface IEditIngredientForm
{
  bool StartedFromRecipeModule { get; set; }
}
