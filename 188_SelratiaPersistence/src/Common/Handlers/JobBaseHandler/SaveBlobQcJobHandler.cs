/*
 * Turns each job's BlobQcJob into a compressed V1 dataset string and attaches it as a new shared
 * blob of type "QCJob", unless the current shared blob already holds exactly that string.
 * CreateDataset writes one Blob row plus one row per entry of five collections. This is the layout
 * that LoadBlobQcJobHandler.CreateBlobQcJob reads back. CreateBlobV2 produces the serialized
 * format read by CreateBlobQcJobFromBlobV2, but DoWork does not use it.
 */
using System.Collections.Generic;
using System.Globalization;

using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.QcJobBlob;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.JobBaseHandler;

public class SaveBlobQcJobHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : JobBase
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveBlobQcJobHandler(IStreamCompressor streamCompressor, 
                                ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> jobs)
    {
        foreach (var job in jobs)
        {
            // A job without a BlobQcJob keeps its current shared blob and SharedBlobOid unchanged.
            if (job.BlobQcJob != null)
            {
                // compatible with older version
                var jobBlob = CreateBlobV1(job.BlobQcJob);

                // Only the full data is compared: the key is the hash code of the compressed
                // string, and string.GetHashCode is not guaranteed stable across processes. When
                // the data matches, the existing record and its Oid are kept.
                if (job.SharedBlob != null && job.SharedBlob.Data != null && 
                    job.SharedBlob.Data == jobBlob)
                    continue;

                // The old SharedBlob object is not edited. A new one replaces the reference
                // whenever the data differs or no blob exists. The Hashkey is formatted with the
                // invariant culture, so a hash of -42 is always stored as "-42", whatever the
                // current culture.
                job.SharedBlob = new SharedBlob
                {
                    Data = jobBlob,
                    Hashkey = jobBlob.GetHashCode().ToString(CultureInfo.InvariantCulture),
                    Type    = "QCJob"
                };
                // Keeps the job's SharedBlobOid in step with the Oid of the blob just created.
                job.SharedBlobOid = job.SharedBlob.Oid;
            }
        }
    }

    /// <summary>
    /// Builds the dataset first and then compresses it to a string. DoWork stores and compares this
    /// string.
    /// </summary>
    public string CreateBlobV1(BlobQcJob blobQcJob)
    {
        var dataSet = CreateDataset(blobQcJob);
        return streamCompressor.Compress(dataSet);
    }
    
    /// <summary>
    /// blobQcJob.Blob must be non-null, because its properties are read without checks. Exactly one
    /// Blob row is written.
    /// </summary>
    public BlobQCJobDS CreateDataset(BlobQcJob blobQcJob)
    {
        var ds = new BlobQCJobDS();
        // The arguments follow the positional column order that AddBlobRow expects. Swapping two
        // arguments of the same type would silently store each value in the other's column.
        ds.Blob.AddBlobRow(blobQcJob.Blob.Precision,
            blobQcJob.Blob.TabNames,
            blobQcJob.Blob.PrecisionOfThickness,
            blobQcJob.Blob.ShowPassedOnPrintout,
            blobQcJob.Blob.TargetColorDepth,
            blobQcJob.Blob.DeltaCmcL,
            blobQcJob.Blob.DeltaCmcC,
            blobQcJob.Blob.DeltaE94kL,
            blobQcJob.Blob.DeltaE94kC,
            blobQcJob.Blob.DeltaE94kH,
            blobQcJob.Blob.DeltaE2000kL,
            blobQcJob.Blob.DeltaE2000kC,
            blobQcJob.Blob.DeltaE2000kH,
            blobQcJob.Blob.DefinedWavelength,
            blobQcJob.Blob.MetamerismIlluminant1,
            blobQcJob.Blob.MetamerismIlluminant2,
            blobQcJob.Blob.TrendAttributes,
            blobQcJob.Blob.ColorInconstancyIlluminant1,
            blobQcJob.Blob.ColorInconstancyIlluminant2,
            blobQcJob.Blob.SavePathTemplate,
            blobQcJob.Blob.QcControlDockLayout,
            blobQcJob.Blob.SmartmatchDeltaType,
            blobQcJob.Blob.SummaryShowLastSample,
            blobQcJob.Blob.SummaryShowTrendchart,
            blobQcJob.Blob.SpectrumData,
            blobQcJob.Blob.SortOrder,
            blobQcJob.Blob.MergeLimits,
            blobQcJob.Blob.AttributeSortOrder,
            blobQcJob.Blob.GroupByLimit,
            blobQcJob.Blob.FilterStandardStatus,
            blobQcJob.Blob.StatusRelativeMode,
            blobQcJob.Blob.DensityLambdaMaxRelativeMode,
            blobQcJob.Blob.DensityDinRelativeMode,
            blobQcJob.Blob.DensityIsoERelativeMode,
            blobQcJob.Blob.DensityIsoTRelativeMode);

        // Each collection entry becomes one row, in enumeration order. Loading appends the rows
        // back in that same order.
        foreach (var tabAttributes in blobQcJob.TabAttributes)
        {
            ds.TabAttributes.AddTabAttributesRow(tabAttributes.Index,
                tabAttributes.Attributes,
                tabAttributes.VisibleOnScreen,
                tabAttributes.VisibleOnPrintout);
        }

        foreach (var visibility in blobQcJob.Visibility)
        {
            ds.Visibility.AddVisibilityRow(visibility.Name,
                visibility.GuiElementState,
                visibility.StepIsVisible);
        }

        foreach (var attributePrecision in blobQcJob.AttributePrecision)
        {
            ds.AttributePrecision.AddAttributePrecisionRow(attributePrecision.Attribute,
                attributePrecision.Precision);
        }

        foreach (var attributeTabAttributes in blobQcJob.StatisticsTabAttributes)
        {
            ds.StatisticsTabAttributes.AddStatisticsTabAttributesRow(attributeTabAttributes.Name,
                attributeTabAttributes.Index,
                attributeTabAttributes.Attributes,
                attributeTabAttributes.VisibleOnScreen,
                attributeTabAttributes.VisibleOnPrintout);
        }

        foreach (var statisticAttributePrecision in blobQcJob.StatisticsAttributePrecision)
        {
            ds.StatisticsAttributePrecision.AddStatisticsAttributePrecisionRow(statisticAttributePrecision.Attribute,
                statisticAttributePrecision.Precision);
        }

        return ds;
    }

    /// <summary>
    /// The compressor passes a stream to the callback, the serializer writes the whole BlobQcJob
    /// into it under the BlobDeblob context, and the result comes back as a string.
    /// </summary>
    public string CreateBlobV2(BlobQcJob blobQcJob)
    {
        return streamCompressor.Compress(stream => serializationService.Serialize(blobQcJob, stream, SerializationContext.BlobDeblob));
    }
}
