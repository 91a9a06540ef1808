/*
 * Declares a single operation that shows a report preview for a recipe.
 */
using Selratia.Biz.Interfaces;
using Selratia.Biz.LocalSettings;
using Selratia.BusinessObject;
using Selratia.Domain.Interfaces;

namespace Selratia.Reporting;

public interface IReportViewer
{
    void ShowPreview(RecipeImpl recipeImpl);
}
