/*
 * Builds a single-result search action; the controller-only constructor supplies its own name,
 * caption key, localized tooltip and menu image, and asks for the auto-corrected result.
 */
using Selratia.Client;

using Selratia.Images;

namespace Selratia.Search.ExtendedSearch
{
  class CorrectRecipeSearchAction : SingleResultSearchAction
  {
    public CorrectRecipeSearchAction(MainController mainController)
    : base(mainController, "CorrectRecipe", "CORRECT")
    {
      Tooltip = lit.GetLiteral("CORRECT_TOOLTIP");
      Image = ImageLoader.Instance.GetCorrectMenuImage();

      UseAutoCorrectedResult = true;
    }


    /// <summary>
    /// Passes the caller's name and text to the base and sets nothing else.
    /// </summary>
    public CorrectRecipeSearchAction(MainController mainController,
                                     string name, string text)
    : base(mainController, name, text)
    {
    }


    public override bool Execute()
    {
      return false;
    }
  }
}
