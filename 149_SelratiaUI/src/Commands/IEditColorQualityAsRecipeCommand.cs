/*
 * Typed on EditColorQualityAsRecipeCommandParameters; adds no members to
 * IBaseCommandAsyncWithBaseResult.
 */
using Selratia.Domain.Commands;

namespace Selratia.Ui.Commands;

public interface IEditColorQualityAsRecipeCommand : IBaseCommandAsyncWithBaseResult<EditColorQualityAsRecipeCommandParameters>
{
}
