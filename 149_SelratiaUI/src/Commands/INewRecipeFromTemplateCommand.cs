/*
 * Joins ICommand with IBaseCommandAsyncWithBaseResult over NewRecipeFromTemplateCommandParameters;
 * adds nothing.
 */
using Selratia.Domain.Commands;

namespace Selratia.Ui.Commands;

public interface INewRecipeFromTemplateCommand : ICommand, IBaseCommandAsyncWithBaseResult<NewRecipeFromTemplateCommandParameters>
{
}
