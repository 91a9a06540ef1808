/*
 * Internal contract that returns a non-generic enumerable for an arbitrary object.
 */
using System.Collections;

namespace Selratia.Domain.Tracking;

internal interface IEnumerableDelegate
{
    IEnumerable GetEnumerable(object o);
}
