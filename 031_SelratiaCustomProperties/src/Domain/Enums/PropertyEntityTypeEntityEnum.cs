/*
 * Lists the entity kinds a custom property can attach to, each with an explicit number from 0 to
 * 19, so every member keeps a fixed integer value.
 */
namespace Selratia.CustomProperties.Domain.Enums;

public enum PropertyEntityTypeEntityEnum
{
    None = 0,
    Sample = 1,
    Standard = 2,
    Substrate = 3,
    Catalog = 4,
    Partner = 5,
    User = 6,
    Brand = 7,
    BrandSku = 8,
    QcJob = 9,
    ResultSequence = 10,
    Result = 11,
    ProductionData = 12,
    Folder = 13,
    CanData = 14,
    ColorQualityJob = 15,
    ColorQualityTarget = 16,
    ColorQualitySample = 17,
    EvaluationJob = 18,
    EvaluationTarget = 19,
}
