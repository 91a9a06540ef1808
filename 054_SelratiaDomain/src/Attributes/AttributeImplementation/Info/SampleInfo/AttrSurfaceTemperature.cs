/*
 * Reports the context's surface temperature in the user's display unit and adapts its limit to
 * match. The value comes from IHasSurfaceTemperature via GetValueInUserFormat, with NaN when no
 * temperature exists. GetLimitFromContext overrides the base limit lookup: it takes the base
 * limit, builds a JobLimit from it through IJobLimitFactory, and converts that limit's values from
 * Celsius into the unit held in the user's UI settings.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation.AggregateAttributes;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Attributes.LimitAttributeImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SampleInfo;

public class AttrSurfaceTemperature : LimitAttribute<AttrResultCompoundDouble>, IJobMeasEvalAttr
{
    readonly IJobLimitFactory jobLimitFactory;
    readonly IUserState userState;

    public AttrSurfaceTemperature(IUserState userState, IJobLimitFactory jobLimitFactory)
    {
        this.userState = userState;
        this.jobLimitFactory = jobLimitFactory;
    }

    protected override void InitDependencies() { }

    protected override AttrResultCompoundDouble CalculateValue() =>
        CalcDoubleResultCompound(GetTypedContextWithCheck<IHasSurfaceTemperature>().SurfaceTemperature
            ?.GetValueInUserFormat() ?? double.NaN);

    protected override AbstractJobLimit? GetLimitFromContext()
    {
        // The "as" cast turns any limit that is not a JobLimit into null, which then produces no
        // limit at all.
        var jobLimit = base.GetLimitFromContext() as JobLimit;
        return GetConvertedCopyLimit(jobLimit);
    }

    JobLimit? GetConvertedCopyLimit(JobLimit? jobLimit)
    {
        if (jobLimit == null) return null;

        var copiedLimit = jobLimitFactory.Create(jobLimit);

        // Only the upper limit value and the additional limit values are converted here.
        copiedLimit.UpperLimitValue = ConvertToUserTemperature(copiedLimit.UpperLimitValue);
        foreach (var limitValue in copiedLimit.AdditionalLimitValues)
            limitValue.Value = ConvertToUserTemperature(limitValue.Value);

        return copiedLimit;
    }

    private double ConvertToUserTemperature(double temperature)
    {
        // Without UI settings the target unit is unknown, so every converted limit value becomes
        // NaN.
        if (userState.UiSettings != null)
            return TemperatureUnits.Convert(temperature, TemperatureUnitsEnum.Celsius,
                userState.UiSettings.TemperatureUnit);

        return double.NaN;
    }
}
