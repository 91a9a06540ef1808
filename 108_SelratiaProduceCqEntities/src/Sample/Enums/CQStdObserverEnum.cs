/*
 * Observers whose values equal their names, Two = 2 and Ten = 10; Wildcard is zero.
 */
#region Using Directives

using System.ComponentModel.DataAnnotations;
using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQStdObserverEnum
    {
        Wildcard = 0,
        Two = 2,
        Ten = 10
    }
}
