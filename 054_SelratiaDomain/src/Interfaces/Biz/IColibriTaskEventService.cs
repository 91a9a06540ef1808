/*
 * Declares one operation that sets local date times on a sequence of ColibriTaskEvent records.
 */
using System.Collections;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColibriEvents;

namespace Selratia.Domain.Interfaces.Biz;

public interface IColibriTaskEventService
{
    void SetLocalDateTimes(IEnumerable<ColibriTaskEvent> taskEvents);
}
