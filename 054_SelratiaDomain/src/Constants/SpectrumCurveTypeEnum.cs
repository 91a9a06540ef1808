namespace Selratia.Domain.Constants;


public enum SpectrumCurveTypeEnum
{
    /// <summary>
    /// An undefined spectrum curve type.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Undefined 0 is the default.
    /// </summary>
    Target = 1,

    Physical = 2,

    Predicted = 3,

    /// <summary>
    /// A spectrum curve that represents the deviation between a physical sample and a predicted one.
    /// </summary>
    Deviation = 4,
}
