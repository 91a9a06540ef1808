using Selratia.ColorHub.Domain.ColorAggregate;
using System.ComponentModel;

namespace Selratia.ColorHub.Adapters;

/// <summary>
/// Maps between <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserver"/>,
/// <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum"/> and
/// <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/>.
/// </summary>
public static class IlluminantObserverHubComputeMapper
{
    #region Public methods

    /// <summary>
    /// Maps a <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/> to a
    /// <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserver"/>
    /// </summary>
    /// <param name="dtoEnum">The <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/> to map</param>
    /// <returns>The corresponding <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserver"/></returns>
    /// <exception cref="InvalidEnumArgumentException">
    /// Thrown if we cannot map <paramref name="dtoEnum"/> to a
    /// <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserver"/>
    /// </exception>
    public static Selratia.Compute.Abstractions.Enums.IlluminantObserver ToComputeEnum(this IlluminantObserverEnum dtoEnum) =>
    dtoEnum switch
    {
        IlluminantObserverEnum.D50Two        => Compute.Abstractions.Enums.IlluminantObserver.D50Two,
        IlluminantObserverEnum.D50Ten        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D50Ten,
        IlluminantObserverEnum.D55Two        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D55Two,
        IlluminantObserverEnum.D55Ten        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D55Ten,
        IlluminantObserverEnum.D65Two        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65Two,
        IlluminantObserverEnum.D65UvCutTwo   => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65UvCutTwo,
        IlluminantObserverEnum.D65UvCutTen   => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65UvCutTen,
        IlluminantObserverEnum.D65Ten        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D65Ten,
        IlluminantObserverEnum.D75Two        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D75Two,
        IlluminantObserverEnum.D75Ten        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.D75Ten,
        IlluminantObserverEnum.ATwo          => Selratia.Compute.Abstractions.Enums.IlluminantObserver.ATwo,
        IlluminantObserverEnum.ATen          => Selratia.Compute.Abstractions.Enums.IlluminantObserver.ATen,
        IlluminantObserverEnum.CTwo          => Selratia.Compute.Abstractions.Enums.IlluminantObserver.CTwo,
        IlluminantObserverEnum.CTen          => Selratia.Compute.Abstractions.Enums.IlluminantObserver.CTen,
        IlluminantObserverEnum.F2Two         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F2Two,
        IlluminantObserverEnum.F2Ten         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F2Ten,
        IlluminantObserverEnum.F7Two         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F7Two,
        IlluminantObserverEnum.F7Ten         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F7Ten,
        IlluminantObserverEnum.F11Two        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F11Two,
        IlluminantObserverEnum.F11Ten        => Selratia.Compute.Abstractions.Enums.IlluminantObserver.F11Ten,
        IlluminantObserverEnum.NaTwo         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.NaTwo,
        IlluminantObserverEnum.NaTen         => Selratia.Compute.Abstractions.Enums.IlluminantObserver.NaTen,
        IlluminantObserverEnum.Ul30Two       => Selratia.Compute.Abstractions.Enums.IlluminantObserver.Ul30Two,
        IlluminantObserverEnum.Ul30Ten       => Selratia.Compute.Abstractions.Enums.IlluminantObserver.Ul30Ten,
        IlluminantObserverEnum.LedB1Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB1Ten,
        IlluminantObserverEnum.LedB1Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB1Two,
        IlluminantObserverEnum.LedB2Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB2Ten,
        IlluminantObserverEnum.LedB2Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB2Two,
        IlluminantObserverEnum.LedB3Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB3Ten,
        IlluminantObserverEnum.LedB3Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB3Two,
        IlluminantObserverEnum.LedB4Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB4Ten,
        IlluminantObserverEnum.LedB4Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB4Two,
        IlluminantObserverEnum.LedB5Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB5Ten,
        IlluminantObserverEnum.LedB5Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedB5Two,
        IlluminantObserverEnum.LedBh1Ten     => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedBh1Ten,
        IlluminantObserverEnum.LedBh1Two     => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedBh1Two,
        IlluminantObserverEnum.LedRgb1Ten    => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedRgb1Ten,
        IlluminantObserverEnum.LedRgb1Two    => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedRgb1Two,
        IlluminantObserverEnum.LedV1Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedV1Ten,
        IlluminantObserverEnum.LedV1Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedV1Two,
        IlluminantObserverEnum.LedV2Ten      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedV2Ten,
        IlluminantObserverEnum.LedV2Two      => Selratia.Compute.Abstractions.Enums.IlluminantObserver.LedV2Two,
        IlluminantObserverEnum.HorizonTen    => Selratia.Compute.Abstractions.Enums.IlluminantObserver.HorizonTen,
        IlluminantObserverEnum.HorizonTwo    => Selratia.Compute.Abstractions.Enums.IlluminantObserver.HorizonTwo,
        _ => throw new InvalidEnumArgumentException(nameof(dtoEnum), (int)dtoEnum, typeof(IlluminantObserverEnum))
    };

    /// <summary>
    /// Maps a <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum"/> to a
    /// <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/>
    /// </summary>
    /// <param name="computeEnum">The <see cref="Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum"/> to map</param>
    /// <returns>The corresponding <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/></returns>
    /// <exception cref="InvalidEnumArgumentException">
    /// Thrown if we cannot map <paramref name="computeEnum"/> to a
    /// <see cref="Selratia.ColorHub.Domain.ColorAggregate.IlluminantObserverEnum"/>
    /// </exception>
    public static IlluminantObserverEnum ToHubEnum(Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum computeEnum) =>
        computeEnum switch
        {
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D50Two      => IlluminantObserverEnum.D50Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D50Ten      => IlluminantObserverEnum.D50Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D55Two      => IlluminantObserverEnum.D55Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D55Ten      => IlluminantObserverEnum.D55Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65Two      => IlluminantObserverEnum.D65Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTwo => IlluminantObserverEnum.D65UvCutTwo ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65UvCutTen => IlluminantObserverEnum.D65UvCutTen ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D65Ten      => IlluminantObserverEnum.D65Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D75Two      => IlluminantObserverEnum.D75Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.D75Ten      => IlluminantObserverEnum.D75Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.ATwo        => IlluminantObserverEnum.ATwo ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.ATen        => IlluminantObserverEnum.ATen ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.CTwo        => IlluminantObserverEnum.CTwo ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.CTen        => IlluminantObserverEnum.CTen ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F2Two       => IlluminantObserverEnum.F2Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F2Ten       => IlluminantObserverEnum.F2Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F7Two       => IlluminantObserverEnum.F7Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F7Ten       => IlluminantObserverEnum.F7Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F11Two      => IlluminantObserverEnum.F11Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.F11Ten      => IlluminantObserverEnum.F11Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.NaTwo       => IlluminantObserverEnum.NaTwo ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.NaTen       => IlluminantObserverEnum.NaTen ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30Two     => IlluminantObserverEnum.Ul30Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.Ul30Ten     => IlluminantObserverEnum.Ul30Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Ten    => IlluminantObserverEnum.LedB1Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB1Two    => IlluminantObserverEnum.LedB1Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2Ten    => IlluminantObserverEnum.LedB2Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB2Two    => IlluminantObserverEnum.LedB2Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3Ten    => IlluminantObserverEnum.LedB3Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB3Two    => IlluminantObserverEnum.LedB3Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4Ten    => IlluminantObserverEnum.LedB4Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB4Two    => IlluminantObserverEnum.LedB4Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5Ten    => IlluminantObserverEnum.LedB5Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedB5Two    => IlluminantObserverEnum.LedB5Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1Ten   => IlluminantObserverEnum.LedBh1Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedBh1Two   => IlluminantObserverEnum.LedBh1Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1Ten  => IlluminantObserverEnum.LedRgb1Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedRgb1Two  => IlluminantObserverEnum.LedRgb1Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1Ten    => IlluminantObserverEnum.LedV1Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedV1Two    => IlluminantObserverEnum.LedV1Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2Ten    => IlluminantObserverEnum.LedV2Ten ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.LedV2Two    => IlluminantObserverEnum.LedV2Two ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTen  => IlluminantObserverEnum.HorizonTen ,
            Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum.HorizonTwo  => IlluminantObserverEnum.HorizonTwo ,
            _ => throw new InvalidEnumArgumentException(nameof(computeEnum), (int)computeEnum, typeof(Selratia.Compute.Abstractions.Enums.IlluminantObserverEnum))
        };

    #endregion
}
