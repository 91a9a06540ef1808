/*
 * Extends the common sample data with substrate, print info, thickness info and ordered
 * ingredients. The source is either a stored sample in a given amount type, or a job measurement
 * with its substrate, evaluation and colorant set preview.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using System.Linq;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Constants;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportSample : ExportAbstractSample, IExportSample
{
    public ExportSample(Selratia.Domain.DbEntities.SampleAggregate.AbstractSample abstractSample,
        AmountTypeEnum amountTypeEnum) : base(abstractSample)
    {
        // ThicknessInfo is always created; for anything other than a Sample it receives null.
        ThicknessInfo = new ExportThicknessInfo(
            (abstractSample as Selratia.Domain.DbEntities.SampleAggregate.Sample)?.TransientInkFilmThickness);
        Selratia.Domain.DbEntities.SampleAggregate.Substrate? substrate;
        Substrate = (substrate = (abstractSample as Selratia.Domain.DbEntities.SampleAggregate.Sample)
            ?.Substrate) != null
            ? new ExportSubstrate(substrate)
            : null;

        Selratia.Domain.DbEntities.SampleAggregate.Breakdown? breakdown;
        // A Breakdown gets breakdown print info keyed by its Oid. Any other sample gets plain
        // print info with its Oid as the print id.
        PrintInfo = (breakdown = abstractSample as Selratia.Domain.DbEntities.SampleAggregate.Breakdown) !=
                    null
            ? new ExportBreakdownInfo(breakdown)
            : new ExportPrintInfo(abstractSample.Oid.ToString());

        IExportIngredientData[] exportIngredientDatas;
        // Only a Sample has ingredients; other sample kinds get an empty array, not null.
        OrderedIngredients =
            (exportIngredientDatas = abstractSample is Selratia.Domain.DbEntities.SampleAggregate.Sample sample
                ? sample.GetOrderedSolidRecipes().Select(i => new ExportIngredientData(i, amountTypeEnum)).ToArray()
                : Array.Empty<IExportIngredientData>());
    }

    public ExportSample(JobMeasurement physical, JobMeasurement? substrateJobMeasurement, IEvaluation evaluation, IColorantSetPreview? colorantSetPreview) : base(
        physical, evaluation)
    {
        // This is the relative thickness: a thickness of 12 with a default of 10 gives 1.2. A
        // missing thickness or preview gives null.
        ThicknessInfo = new ExportThicknessInfo(physical.Thickness / colorantSetPreview?.DefaultThickness);

        Substrate = substrateJobMeasurement == null
            ? null
            : new ExportSubstrate(substrateJobMeasurement, evaluation, SampleTechnologyType.Default());
        
        JobMeasurementMetaDataPrint? jobMeasurementMetaData;
        // Breakdown print info is used only when print metadata exists and its breakdown level is
        // below 100, for example 50. Otherwise the sample gets plain print info with the job
        // measurement's Id.
        PrintInfo = (jobMeasurementMetaData = physical.GetMetaDataAs<JobMeasurementMetaDataPrint>()) != null && jobMeasurementMetaData.GetRealBreakdownLevel() < 100
            ? new ExportBreakdownInfo(physical.Id.ToString(),physical.GetMetaDataAs<JobMeasurementMetaDataCmykPrint>())
            : new ExportPrintInfo(physical.Id.ToString());

        // Null, not empty, when the job measurement has no recipe.
        OrderedIngredients = physical.MeasurementRecipe?.GetOrderedIngredients()
            .Select(i => new ExportIngredientData(i)).ToArray();
    }


    public IExportSubstrate? Substrate { get; }
    public IExportPrintInfo PrintInfo { get; }
    public IExportThicknessInfo? ThicknessInfo { get; }
    public IReadOnlyCollection<IExportIngredientData>? OrderedIngredients { get; }
}
