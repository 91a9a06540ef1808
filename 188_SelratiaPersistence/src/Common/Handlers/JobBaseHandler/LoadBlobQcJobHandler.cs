/*
 * Rebuilds the structured QC job settings (BlobQcJob) of each job from the compressed string in
 * its shared blob. DoWork decompresses that string into a typed BlobQCJobDS dataset. The static
 * CreateBlobQcJob then copies the first Blob row, and every row of five child tables, into a new
 * BlobQcJob, filling in defaults for null columns. This V1 dataset layout is what
 * SaveBlobQcJobHandler.CreateDataset writes. CreateBlobQcJobFromBlobV2 reads the alternative
 * serialized format instead, and DoWork does not call it.
 */
using System;
using System.Collections.Generic;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;

public class LoadBlobQcJobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobBase
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadBlobQcJobHandler(IStreamCompressor streamCompressor, 
                                ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }
    
    protected override void DoWork(IList<TEntity> qcJobs)
    {
        // Jobs are handled one at a time, so one job's failure never stops the others.
        foreach (var job in qcJobs)
        {
            // A job with no shared blob is skipped, and its BlobQcJob is left as it was.
            if (job.SharedBlob != null)
            {
                // Any exception from decompressing or mapping is swallowed. The job then keeps its
                // previous BlobQcJob value and the loop moves on to the next job.
                try
                {
                    job.BlobQcJob = CreateBlobQcJobFromBlobV1(job.SharedBlob.Data);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The compressor fills the new dataset in place from the blob string, and the filled dataset
    /// is then mapped to a BlobQcJob.
    /// </summary>
    public BlobQcJob CreateBlobQcJobFromBlobV1(string blob)
    {
        var dataSet = new BlobQCJobDS();
        streamCompressor.DeCompress(dataSet, blob);
        return CreateBlobQcJob(dataSet);
    }

    /// <summary>
    /// Static, so it can map any filled dataset without the injected services. An empty Blob table
    /// leaves blobQcJob.Blob as the BlobQcJob constructor set it.
    /// </summary>
    public static BlobQcJob CreateBlobQcJob(BlobQCJobDS ds)
    {
        var blobQcJob = new BlobQcJob();
        if (ds.Blob.Count > 0)
        {
            // Only the first Blob row is read, and any further rows are ignored.
            var blobRow = ds.Blob[0];
            // Each nullable column falls back to a fixed default. Precisions become 1, CMC and
            // ΔE94/ΔE2000 weighting factors become 1.0, DefinedWavelength becomes 550, metamerism
            // and inconstancy illuminants become the names of StdIlluminant A and F11, and strings
            // become empty or a fixed literal. Null booleans become false because the &&
            // short-circuits. For example, a null dE_94_kl gives DeltaE94kL = 1.0, while a stored
            // 2.0 is kept. StatusRelativeMode and the four density modes are read directly, with
            // no null check.
            blobQcJob.Blob = new Blob
            {
                Precision                    = blobRow.IsPrecisionNull() ? 1 : blobRow.Precision,
                TabNames                     = blobRow.IsTabNamesNull() ? "CIELab" : blobRow.TabNames,
                PrecisionOfThickness         = blobRow.IsPrecisionOfThicknessNull() ? 1 : blobRow.PrecisionOfThickness,
                ShowPassedOnPrintout         = !blobRow.IsShowPassedOnPrintoutNull() && blobRow.ShowPassedOnPrintout,
                TargetColorDepth             = blobRow.IsTargetColorDepthNull() ? 0 : blobRow.TargetColorDepth,
                DeltaCmcL                    = blobRow.IsdCMC_lNull() ? 1.0 : blobRow.dCMC_l,
                DeltaCmcC                    = blobRow.IsdCMC_cNull() ? 1.0 : blobRow.dCMC_c,
                DeltaE94kL                   = blobRow.IsdE_94_klNull() ? 1.0 : blobRow.dE_94_kl,
                DeltaE94kC                   = blobRow.IsdE_94_kcNull() ? 1.0 : blobRow.dE_94_kc,
                DeltaE94kH                   = blobRow.IsdE_94_khNull() ? 1.0 : blobRow.dE_94_kh,
                DeltaE2000kL                 = blobRow.IsdE_2000_klNull() ? 1.0 : blobRow.dE_2000_kl,
                DeltaE2000kC                 = blobRow.IsdE_2000_kcNull() ? 1.0 : blobRow.dE_2000_kc,
                DeltaE2000kH                 = blobRow.IsdE_2000_khNull() ? 1.0 : blobRow.dE_2000_kh,
                DefinedWavelength            = blobRow.IsDefinedWavelengthNull() ? 550 : blobRow.DefinedWavelength,
                MetamerismIlluminant1        = blobRow.IsMetamerismIlluminant1Null() ? StdIlluminant.A.ToString() : blobRow.MetamerismIlluminant1,
                MetamerismIlluminant2        = blobRow.IsMetamerismIlluminant2Null() ? StdIlluminant.F11.ToString() : blobRow.MetamerismIlluminant2,
                TrendAttributes              = blobRow.IsTrendAttributesNull() ? "L,a,b" : blobRow.TrendAttributes,
                ColorInconstancyIlluminant1  = blobRow.IsColorInconstancyIlluminant1Null() ? StdIlluminant.A.ToString() : blobRow.ColorInconstancyIlluminant1,
                ColorInconstancyIlluminant2  = blobRow.IsColorInconstancyIlluminant2Null() ? StdIlluminant.F11.ToString() : blobRow.ColorInconstancyIlluminant2,
                FilterStandardStatus         = blobRow.IsFilterStandardStatusNull() ? "StatusT" : blobRow.FilterStandardStatus,
                StatusRelativeMode           = blobRow.StatusRelativeMode,
                SavePathTemplate             = blobRow.IsSavePathTemplateNull() ? string.Empty : blobRow.SavePathTemplate,
                QcControlDockLayout          = blobRow.IsQCControlDockLayoutNull() ? string.Empty : blobRow.QCControlDockLayout,
                SmartmatchDeltaType          = blobRow.IsSmartmatchDeltaTypeNull() ? 0 : blobRow.SmartmatchDeltaType,
                SummaryShowLastSample        = !blobRow.IsSummaryShowLastSampleNull() && blobRow.SummaryShowLastSample,
                SummaryShowTrendchart        = !blobRow.IsSummaryShowTrendchartNull() && blobRow.SummaryShowTrendchart,
                SpectrumData                 = blobRow.IsSpectrumDataNull() ? string.Empty : blobRow.SpectrumData,
                SortOrder                    = blobRow.IsSortOrderNull() ? string.Empty : blobRow.SortOrder,
                MergeLimits                  = !blobRow.IsMergeLimitsNull() && blobRow.MergeLimits,
                AttributeSortOrder           = blobRow.IsAttributeSortOrderNull() ? string.Empty : blobRow.AttributeSortOrder,
                DensityLambdaMaxRelativeMode = blobRow.DensityLambdaMaxRelativeMode,
                DensityDinRelativeMode       = blobRow.DensityDinRelativeMode,
                DensityIsoERelativeMode      = blobRow.DensityIsoERelativeMode,
                DensityIsoTRelativeMode      = blobRow.DensityIsoTRelativeMode
            };
        }

        // Each child table row becomes one new entry, appended to the matching BlobQcJob
        // collection in table order. The collections are added to, not replaced.
        if (ds.TabAttributes.Count > 0)
        {
            foreach (BlobQCJobDS.TabAttributesRow tabAttributesRow in ds.TabAttributes)
                blobQcJob.TabAttributes.Add(new TabAttributes
                {
                    Index            = tabAttributesRow.Index,
                    Attributes       = tabAttributesRow.Attributes,
                    VisibleOnScreen  = tabAttributesRow.VisibleOnScreen,
                    VisibleOnPrintout = tabAttributesRow.VisibleOnPrintout
                });
        }

        // StepIsVisible defaults to true when null, because the || short-circuits. This is the
        // opposite of the Blob row booleans, which default to false. A null GuiElementState
        // becomes 0.
        if (ds.Visibility.Count > 0)
        {
            foreach (BlobQCJobDS.VisibilityRow visibilityRow in ds.Visibility)
                blobQcJob.Visibility.Add(new Visibility
                {
                    Name            = visibilityRow.Name,
                    GuiElementState = visibilityRow.IsGuiElementStateNull() ? 0 : visibilityRow.GuiElementState,
                    StepIsVisible   = visibilityRow.IsStepIsVisibleNull() || visibilityRow.StepIsVisible
                });
        }

        // Attribute and Precision are copied without null checks.
        if (ds.AttributePrecision.Count > 0)
        {
            foreach (BlobQCJobDS.AttributePrecisionRow attributePrecisionRow in ds.AttributePrecision)
                blobQcJob.AttributePrecision.Add(new AttributePrecision
                {
                    Attribute = attributePrecisionRow.Attribute,
                    Precision = attributePrecisionRow.Precision
                });
        }

        // Carries the same fields as TabAttributes plus a Name, again in table order.
        if (ds.StatisticsTabAttributes.Count > 0)
        {
            foreach (BlobQCJobDS.StatisticsTabAttributesRow statisticsTabAttributesRow in ds.StatisticsTabAttributes)
                blobQcJob.StatisticsTabAttributes.Add(new StatisticsTabAttributes
                {
                    Name              = statisticsTabAttributesRow.Name,
                    Index             = statisticsTabAttributesRow.Index,
                    Attributes        = statisticsTabAttributesRow.Attributes,
                    VisibleOnScreen   = statisticsTabAttributesRow.VisibleOnScreen,
                    VisibleOnPrintout = statisticsTabAttributesRow.VisibleOnPrintout
                });
        }

        // Copied the same way as AttributePrecision, into the statistics collection.
        if (ds.StatisticsAttributePrecision.Count > 0)
        {
            foreach (BlobQCJobDS.StatisticsAttributePrecisionRow statisticsAttributePrecisionRow in ds.StatisticsAttributePrecision)
                blobQcJob.StatisticsAttributePrecision.Add(new StatisticsAttributePrecision
                {
                    Attribute = statisticsAttributePrecisionRow.Attribute,
                    Precision = statisticsAttributePrecisionRow.Precision
                });
        }

        return blobQcJob;
    }

    /// <summary>
    /// The compressor returns a decompressed stream, and the whole BlobQcJob is deserialized from
    /// it under the BlobDeblob context. No per-field defaults are applied here, unlike the V1
    /// mapping.
    /// </summary>
    public BlobQcJob CreateBlobQcJobFromBlobV2(string blob)
    {
        var resultStream = streamCompressor.DeCompressIntoStream(blob);
        return serializationService.Deserialize<BlobQcJob>(resultStream, SerializationContext.BlobDeblob);
    }
}
