namespace Selratia.Domain.Constants;

/// <summary>
/// A <see cref="ColorQualityCorrectionState"/> indicates type of correction to apply
/// on a formula when the formula has gone through the toning from
/// color quality perceptive.
/// </summary>
public class ColorQualityCorrectionState
{
    /// <summary>
    /// This is a fixed set of instances created through a private constructor, so reference
    /// equality compares modes.
    /// </summary>
    public static readonly ColorQualityCorrectionState Undefined = new ColorQualityCorrectionState(ColorQualityCorrectionStateEnum.Undefined);
    public static readonly ColorQualityCorrectionState Auto = new ColorQualityCorrectionState(ColorQualityCorrectionStateEnum.Auto);
    public static readonly ColorQualityCorrectionState EditPrediction = new ColorQualityCorrectionState(ColorQualityCorrectionStateEnum.EditPrediction);
    public static readonly ColorQualityCorrectionState EditPhysical = new ColorQualityCorrectionState(ColorQualityCorrectionStateEnum.EditPhysical);

    private ColorQualityCorrectionState(ColorQualityCorrectionStateEnum typeEnum)
    {
        TypeEnum = typeEnum;
    }

    public ColorQualityCorrectionStateEnum TypeEnum { get; }

    /// <summary>
    /// This returns the enum member name, for example "EditPhysical".
    /// </summary>
    public override string ToString() => TypeEnum.ToString();

    /// <summary>
    /// The default mode is Auto, not Undefined.
    /// </summary>
    public static ColorQualityCorrectionState Default() => Auto;
}
