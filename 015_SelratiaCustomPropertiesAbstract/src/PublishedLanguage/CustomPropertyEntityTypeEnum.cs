/*
 * Entity kinds as enum members in declaration order, so each value's number follows its position;
 * None is first and so is the default for an unset field of this type.
 */
namespace Selratia.CustomProperties.Abstractions.PublishedLanguage;

public enum CustomPropertyEntityTypeEnum
{
    None,
    Sample,
    Standard,
    Substrate,
    Catalog,
    Partner,
    User,
    Brand,
    BrandSku,
    QcJob,
    ResultSequence,
    Result,
    ProductionData,
    Folder,
    CanData,
    ColorQualityJob,
    ColorQualityTarget,
    ColorQualitySample,
    EvaluationJob,
    EvaluationTarget,
    Assessment,
    ClrRecipes,
    SAMPLE_QCJOB, JobConfig, StdMaster, ColorSpecification, SpectroSku, Job, JobMeasurement,
    ColibriSearchSubFolder,
}
