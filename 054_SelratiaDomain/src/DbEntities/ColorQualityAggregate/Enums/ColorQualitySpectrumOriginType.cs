/*
 * Keeps one instance per origin kind and a static registry from enum value to instance. Each
 * private constructor fills the registry as the static fields are created. FromEnum reads the
 * registry and returns Wildcard for any value without an instance.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

[Table("ECSPECTRUMORIGIN", Schema = ApplicationConstants.DatabaseSchemaName)]
public class ColorQualitySpectrumOriginType
{
    /// <summary>
    /// Must stay above the instances: static initialisers run in textual order and the constructors
    /// add to this dictionary, so a later position would leave it null when they run.
    /// </summary>
    private static readonly Dictionary<ColorQualitySpectrumOriginTypeEnum, ColorQualitySpectrumOriginType> dictionary = new();

    public static readonly ColorQualitySpectrumOriginType Measured = new(ColorQualitySpectrumOriginTypeEnum.Measured);
    public static readonly ColorQualitySpectrumOriginType Simulation = new(ColorQualitySpectrumOriginTypeEnum.Simulation);
    public static readonly ColorQualitySpectrumOriginType NetProfiled = new(ColorQualitySpectrumOriginTypeEnum.NetProfiled);
    public static readonly ColorQualitySpectrumOriginType Manual = new(ColorQualitySpectrumOriginTypeEnum.Manual);
    public static readonly ColorQualitySpectrumOriginType Artificial = new(ColorQualitySpectrumOriginTypeEnum.Artificial);
    public static readonly ColorQualitySpectrumOriginType Reconstructed = new(ColorQualitySpectrumOriginTypeEnum.Reconstructed);
    public static readonly ColorQualitySpectrumOriginType Predicted = new(ColorQualitySpectrumOriginTypeEnum.Predicted);
    public static readonly ColorQualitySpectrumOriginType Xrga = new(ColorQualitySpectrumOriginTypeEnum.Xrga);
    public static readonly ColorQualitySpectrumOriginType Wildcard = new(ColorQualitySpectrumOriginTypeEnum.Wildcard);
    public static readonly ColorQualitySpectrumOriginType MetamerismSpectrum = new(ColorQualitySpectrumOriginTypeEnum.MetamerismSpectrum);


    private ColorQualitySpectrumOriginType(ColorQualitySpectrumOriginTypeEnum typeEnum)
    {
        TypeEnum = typeEnum;

        // Dictionary.Add throws on a repeated key, so two instances with one enum value would make
        // type initialisation fail.
        dictionary.Add(typeEnum, this);
    }

    public ColorQualitySpectrumOriginTypeEnum TypeEnum { get; }


    /// <summary>
    /// Every named member has an instance and maps to it; an integer cast such as 0 or 11 gives
    /// Wildcard.
    /// </summary>
    public static ColorQualitySpectrumOriginType FromEnum(ColorQualitySpectrumOriginTypeEnum originTypeEnum) => dictionary.GetValueOrDefault(originTypeEnum, Wildcard);


    public enum ColorQualitySpectrumOriginTypeEnum
    {
        Simulation = 1,
        Measured = 2,
        NetProfiled = 3,
        Manual = 4,
        Artificial = 5,
        Reconstructed = 6,
        Predicted = 7,
        Xrga = 8,
        Wildcard = 9,
        MetamerismSpectrum = 10,
    }
}
