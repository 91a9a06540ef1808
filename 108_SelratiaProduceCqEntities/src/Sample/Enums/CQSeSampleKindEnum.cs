/*
 * Zero is Opaque, so default(CQSeSampleKindEnum) is Opaque, not None, which is implicitly 5.
 */
#region Using Directives

using Selratia.CustomProperties.Abstractions;

#endregion

namespace Selratia.Produce.Cq.Entities.Sample.Enums
{
    public enum CQSeSampleKindEnum
    {
        Opaque = 0,
        TransparentInk = 1,
        Transmission = 2,
        Physical, Virtual, None // values the Cq exchange mappers convert
    }
}
