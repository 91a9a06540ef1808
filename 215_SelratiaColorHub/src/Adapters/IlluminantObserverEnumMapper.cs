/*
 * Converts illuminant-and-observer values between the abstractions enum and the domain enum, in
 * both directions, as extension methods on each enum type. Each method is one switch expression
 * that pairs members by name rather than casting the underlying integer, so the two enums may
 * number their members differently without affecting the result. The class holds no state, and
 * neither method depends on the other, so calls can come in any order. Any input that matches no
 * listed arm ends in InvalidEnumArgumentException, which is the reason for the
 * System.ComponentModel import.
 */
using System.ComponentModel;

namespace Selratia.ColorHub.Adapters;

using Abstractions = Selratia.ColorHub.Abstractions.Enums;
using Domain = Selratia.ColorHub.Domain.ColorAggregate;

/// <summary>
/// The two methods list the same 44 member names in the same order, so for every listed member a
/// round trip returns the starting value; for example, D65Ten goes to domain D65Ten and back to
/// abstractions D65Ten. A member added to either enum must be added to both switches, or converting
/// it will throw at run time.
/// </summary>
public static class IlluminantObserverEnumMapper
{

    /// <summary>
    /// Called as value.ToHubDomainEnum() on an abstractions value, and returns the domain member
    /// with the same name. Because the arms match named members, an integer cast to the enum that
    /// equals no listed member does not reach the domain side. This covers a combined value or a
    /// number outside the declared set, and it falls through to the discard arm. The exception is
    /// built with the parameterless constructor, so it carries neither the parameter name nor the
    /// offending number, and callers that want to report the bad value must capture it before
    /// calling.
    /// </summary>
    public static Domain.IlluminantObserverEnum ToHubDomainEnum(this Abstractions.IlluminantObserverDtoEnum dtoEnum) => dtoEnum switch
    {
        Abstractions.IlluminantObserverDtoEnum.D50Two => Domain.IlluminantObserverEnum.D50Two,
        Abstractions.IlluminantObserverDtoEnum.D50Ten => Domain.IlluminantObserverEnum.D50Ten,
        Abstractions.IlluminantObserverDtoEnum.D55Two => Domain.IlluminantObserverEnum.D55Two,
        Abstractions.IlluminantObserverDtoEnum.D55Ten => Domain.IlluminantObserverEnum.D55Ten,
        Abstractions.IlluminantObserverDtoEnum.D65Two => Domain.IlluminantObserverEnum.D65Two,
        Abstractions.IlluminantObserverDtoEnum.D65UvCutTwo => Domain.IlluminantObserverEnum.D65UvCutTwo,
        Abstractions.IlluminantObserverDtoEnum.D65UvCutTen => Domain.IlluminantObserverEnum.D65UvCutTen,
        Abstractions.IlluminantObserverDtoEnum.D65Ten => Domain.IlluminantObserverEnum.D65Ten,
        Abstractions.IlluminantObserverDtoEnum.D75Two => Domain.IlluminantObserverEnum.D75Two,
        Abstractions.IlluminantObserverDtoEnum.D75Ten => Domain.IlluminantObserverEnum.D75Ten,
        Abstractions.IlluminantObserverDtoEnum.ATwo => Domain.IlluminantObserverEnum.ATwo,
        Abstractions.IlluminantObserverDtoEnum.ATen => Domain.IlluminantObserverEnum.ATen,
        Abstractions.IlluminantObserverDtoEnum.CTwo => Domain.IlluminantObserverEnum.CTwo,
        Abstractions.IlluminantObserverDtoEnum.CTen => Domain.IlluminantObserverEnum.CTen,
        Abstractions.IlluminantObserverDtoEnum.F2Two => Domain.IlluminantObserverEnum.F2Two,
        Abstractions.IlluminantObserverDtoEnum.F2Ten => Domain.IlluminantObserverEnum.F2Ten,
        Abstractions.IlluminantObserverDtoEnum.F7Two => Domain.IlluminantObserverEnum.F7Two,
        Abstractions.IlluminantObserverDtoEnum.F7Ten => Domain.IlluminantObserverEnum.F7Ten,
        Abstractions.IlluminantObserverDtoEnum.F11Two => Domain.IlluminantObserverEnum.F11Two,
        Abstractions.IlluminantObserverDtoEnum.F11Ten => Domain.IlluminantObserverEnum.F11Ten,
        Abstractions.IlluminantObserverDtoEnum.NaTwo => Domain.IlluminantObserverEnum.NaTwo,
        Abstractions.IlluminantObserverDtoEnum.NaTen => Domain.IlluminantObserverEnum.NaTen,
        Abstractions.IlluminantObserverDtoEnum.Ul30Two => Domain.IlluminantObserverEnum.Ul30Two,
        Abstractions.IlluminantObserverDtoEnum.Ul30Ten => Domain.IlluminantObserverEnum.Ul30Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB1Ten => Domain.IlluminantObserverEnum.LedB1Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB1Two => Domain.IlluminantObserverEnum.LedB1Two,
        Abstractions.IlluminantObserverDtoEnum.LedB2Ten => Domain.IlluminantObserverEnum.LedB2Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB2Two => Domain.IlluminantObserverEnum.LedB2Two,
        Abstractions.IlluminantObserverDtoEnum.LedB3Ten => Domain.IlluminantObserverEnum.LedB3Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB3Two => Domain.IlluminantObserverEnum.LedB3Two,
        Abstractions.IlluminantObserverDtoEnum.LedB4Ten => Domain.IlluminantObserverEnum.LedB4Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB4Two => Domain.IlluminantObserverEnum.LedB4Two,
        Abstractions.IlluminantObserverDtoEnum.LedB5Ten => Domain.IlluminantObserverEnum.LedB5Ten,
        Abstractions.IlluminantObserverDtoEnum.LedB5Two => Domain.IlluminantObserverEnum.LedB5Two,
        Abstractions.IlluminantObserverDtoEnum.LedBh1Ten => Domain.IlluminantObserverEnum.LedBh1Ten,
        Abstractions.IlluminantObserverDtoEnum.LedBh1Two => Domain.IlluminantObserverEnum.LedBh1Two,
        Abstractions.IlluminantObserverDtoEnum.LedRgb1Ten => Domain.IlluminantObserverEnum.LedRgb1Ten,
        Abstractions.IlluminantObserverDtoEnum.LedRgb1Two => Domain.IlluminantObserverEnum.LedRgb1Two,
        Abstractions.IlluminantObserverDtoEnum.LedV1Ten => Domain.IlluminantObserverEnum.LedV1Ten,
        Abstractions.IlluminantObserverDtoEnum.LedV1Two => Domain.IlluminantObserverEnum.LedV1Two,
        Abstractions.IlluminantObserverDtoEnum.LedV2Ten => Domain.IlluminantObserverEnum.LedV2Ten,
        Abstractions.IlluminantObserverDtoEnum.LedV2Two => Domain.IlluminantObserverEnum.LedV2Two,
        Abstractions.IlluminantObserverDtoEnum.HorizonTen => Domain.IlluminantObserverEnum.HorizonTen,
        Abstractions.IlluminantObserverDtoEnum.HorizonTwo => Domain.IlluminantObserverEnum.HorizonTwo,
        _ => throw new InvalidEnumArgumentException()
    };

    /// <summary>
    /// The reverse mapping, called as value.ToDtoEnum() on a domain value, which arrives through
    /// the parameter named dtoEnum. It returns the abstractions member with the same name, pairing
    /// the same 44 names as the method above. The outcome never depends on either enum's underlying
    /// numbers, so a domain member stored as, say, 7 can map to an abstractions member stored as
    /// any other number. A domain value matching no arm, including
    /// default(Domain.IlluminantObserverEnum) when zero is not one of the listed members, throws
    /// InvalidEnumArgumentException instead of producing an abstractions value.
    /// </summary>
    public static Abstractions.IlluminantObserverDtoEnum ToDtoEnum(this Domain.IlluminantObserverEnum dtoEnum) => dtoEnum switch
    {
        Domain.IlluminantObserverEnum.D50Two => Abstractions.IlluminantObserverDtoEnum.D50Two,
        Domain.IlluminantObserverEnum.D50Ten => Abstractions.IlluminantObserverDtoEnum.D50Ten,
        Domain.IlluminantObserverEnum.D55Two => Abstractions.IlluminantObserverDtoEnum.D55Two,
        Domain.IlluminantObserverEnum.D55Ten => Abstractions.IlluminantObserverDtoEnum.D55Ten,
        Domain.IlluminantObserverEnum.D65Two => Abstractions.IlluminantObserverDtoEnum.D65Two,
        Domain.IlluminantObserverEnum.D65UvCutTwo => Abstractions.IlluminantObserverDtoEnum.D65UvCutTwo,
        Domain.IlluminantObserverEnum.D65UvCutTen => Abstractions.IlluminantObserverDtoEnum.D65UvCutTen,
        Domain.IlluminantObserverEnum.D65Ten => Abstractions.IlluminantObserverDtoEnum.D65Ten,
        Domain.IlluminantObserverEnum.D75Two => Abstractions.IlluminantObserverDtoEnum.D75Two,
        Domain.IlluminantObserverEnum.D75Ten => Abstractions.IlluminantObserverDtoEnum.D75Ten,
        Domain.IlluminantObserverEnum.ATwo => Abstractions.IlluminantObserverDtoEnum.ATwo,
        Domain.IlluminantObserverEnum.ATen => Abstractions.IlluminantObserverDtoEnum.ATen,
        Domain.IlluminantObserverEnum.CTwo => Abstractions.IlluminantObserverDtoEnum.CTwo,
        Domain.IlluminantObserverEnum.CTen => Abstractions.IlluminantObserverDtoEnum.CTen,
        Domain.IlluminantObserverEnum.F2Two => Abstractions.IlluminantObserverDtoEnum.F2Two,
        Domain.IlluminantObserverEnum.F2Ten => Abstractions.IlluminantObserverDtoEnum.F2Ten,
        Domain.IlluminantObserverEnum.F7Two => Abstractions.IlluminantObserverDtoEnum.F7Two,
        Domain.IlluminantObserverEnum.F7Ten => Abstractions.IlluminantObserverDtoEnum.F7Ten,
        Domain.IlluminantObserverEnum.F11Two => Abstractions.IlluminantObserverDtoEnum.F11Two,
        Domain.IlluminantObserverEnum.F11Ten => Abstractions.IlluminantObserverDtoEnum.F11Ten,
        Domain.IlluminantObserverEnum.NaTwo => Abstractions.IlluminantObserverDtoEnum.NaTwo,
        Domain.IlluminantObserverEnum.NaTen => Abstractions.IlluminantObserverDtoEnum.NaTen,
        Domain.IlluminantObserverEnum.Ul30Two => Abstractions.IlluminantObserverDtoEnum.Ul30Two,
        Domain.IlluminantObserverEnum.Ul30Ten => Abstractions.IlluminantObserverDtoEnum.Ul30Ten,
        Domain.IlluminantObserverEnum.LedB1Ten => Abstractions.IlluminantObserverDtoEnum.LedB1Ten,
        Domain.IlluminantObserverEnum.LedB1Two => Abstractions.IlluminantObserverDtoEnum.LedB1Two,
        Domain.IlluminantObserverEnum.LedB2Ten => Abstractions.IlluminantObserverDtoEnum.LedB2Ten,
        Domain.IlluminantObserverEnum.LedB2Two => Abstractions.IlluminantObserverDtoEnum.LedB2Two,
        Domain.IlluminantObserverEnum.LedB3Ten => Abstractions.IlluminantObserverDtoEnum.LedB3Ten,
        Domain.IlluminantObserverEnum.LedB3Two => Abstractions.IlluminantObserverDtoEnum.LedB3Two,
        Domain.IlluminantObserverEnum.LedB4Ten => Abstractions.IlluminantObserverDtoEnum.LedB4Ten,
        Domain.IlluminantObserverEnum.LedB4Two => Abstractions.IlluminantObserverDtoEnum.LedB4Two,
        Domain.IlluminantObserverEnum.LedB5Ten => Abstractions.IlluminantObserverDtoEnum.LedB5Ten,
        Domain.IlluminantObserverEnum.LedB5Two => Abstractions.IlluminantObserverDtoEnum.LedB5Two,
        Domain.IlluminantObserverEnum.LedBh1Ten => Abstractions.IlluminantObserverDtoEnum.LedBh1Ten,
        Domain.IlluminantObserverEnum.LedBh1Two => Abstractions.IlluminantObserverDtoEnum.LedBh1Two,
        Domain.IlluminantObserverEnum.LedRgb1Ten => Abstractions.IlluminantObserverDtoEnum.LedRgb1Ten,
        Domain.IlluminantObserverEnum.LedRgb1Two => Abstractions.IlluminantObserverDtoEnum.LedRgb1Two,
        Domain.IlluminantObserverEnum.LedV1Ten => Abstractions.IlluminantObserverDtoEnum.LedV1Ten,
        Domain.IlluminantObserverEnum.LedV1Two => Abstractions.IlluminantObserverDtoEnum.LedV1Two,
        Domain.IlluminantObserverEnum.LedV2Ten => Abstractions.IlluminantObserverDtoEnum.LedV2Ten,
        Domain.IlluminantObserverEnum.LedV2Two => Abstractions.IlluminantObserverDtoEnum.LedV2Two,
        Domain.IlluminantObserverEnum.HorizonTen => Abstractions.IlluminantObserverDtoEnum.HorizonTen,
        Domain.IlluminantObserverEnum.HorizonTwo => Abstractions.IlluminantObserverDtoEnum.HorizonTwo,
        _ => throw new InvalidEnumArgumentException()
    };
}
