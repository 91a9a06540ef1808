using System.IO;
using Selratia.Domain.DbEntities.ColibriEvents;

namespace Selratia.Domain.Interfaces.Biz;

public interface IRecipeCalcCompletedService
{
    /// <summary>
    /// Creates the completion event for one task with the given status.
    /// </summary>
    RecipeCalcCompleted Create(Guid colibriTaskOid, Constants.RecipeCalcStatus recipeCalcStatus);
    /// <summary>
    /// Returns a text form together with a stream for the same events, both meant for the
    /// clipboard.
    /// </summary>
    Tuple<string, MemoryStream> GetStringForClipboard(IEnumerable<RecipeCalcCompleted> recipeCalcCompletedEvents);
}
