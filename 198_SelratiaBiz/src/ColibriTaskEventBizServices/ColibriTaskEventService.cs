/*
 * Fills each task event's local creation time from its stored creation time through
 * IDateTimeService, changing the events in place.
 */
#region Usings

using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Biz;

#endregion

namespace Selratia.Biz.ColibriTaskEventBizServices;

/// <summary>
///     Task events, like <see cref="RecipeCalcCompleted" />
/// </summary>
public class ColibriTaskEventService : IColibriTaskEventService
{
    private readonly IDateTimeService dateTimeService;

    public ColibriTaskEventService(IDateTimeService dateTimeService)
    {
        this.dateTimeService = dateTimeService;
    }

    /// <summary>
    /// The sequence is enumerated once and nothing is returned, so callers see LocalCreationTime
    /// only on the same event objects they passed in.
    /// </summary>
    public void SetLocalDateTimes(
        IEnumerable<ColibriTaskEvent> taskEvents)
    {
        foreach (var taskEvent in taskEvents)
        {
            taskEvent.LocalCreationTime = dateTimeService.GetLocalDateTime(
                taskEvent.CreationTime);
        }
    }
}
