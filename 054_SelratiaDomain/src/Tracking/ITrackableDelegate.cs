/*
 * Internal contract that resolves an arbitrary object to an ITrackable.
 */
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Tracking;

internal interface ITrackableDelegate
{
    ITrackable GetTrackable(object o);
}
