/*
 * Wraps an AbstractJobLimit for binding. Its Oid and Active flag are copied once at construction.
 * Setting Active writes the new value through to the wrapped limit.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorQualityAggregate;

namespace Selratia.Ui.Widgets.JobLimits.Models;

public class JobLimitModel : NotifyingObject
{
    private readonly AbstractJobLimit jobLimit;
    private Guid oid;
    private bool active;

    public JobLimitModel(AbstractJobLimit jobLimit)
    {
        this.jobLimit = jobLimit;
        Oid = jobLimit.Oid;
        Active = jobLimit.Active;
    }

    public Guid Oid
    {
        get => oid;
        private set => SetValue(ref oid, value);
    }

    public bool Active
    {
        get => active;
        set
        {
            // The write-back runs only when SetValue reports a change, so assigning the current
            // value leaves the wrapped limit untouched.
            if (SetValue(ref active, value))
            {
                jobLimit.Active = value;
            }
        }
    }
}
