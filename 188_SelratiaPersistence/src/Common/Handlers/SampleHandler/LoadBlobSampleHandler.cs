/*
 * Fills each sample's BlobSample from its shared compressed blob. The blob is decompressed into a
 * typed BlobSampleDS, the first Blob row is copied field by field with fallbacks for null columns,
 * and each Visibility row becomes a Visibility entry. A nested serialized filter string is
 * deserialized separately; if that fails, the error is logged and an empty filter is used, so the
 * load carries on.
 */
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.Interfaces.Services;
using Selratia.Persistence.Common.Handlers;
using Selratia.Framework.Interfaces;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class LoadBlobSampleHandler<TEntity> : GenericHandler<TEntity> where TEntity : AbstractSample
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public LoadBlobSampleHandler(IStreamCompressor streamCompressor, ISerializationService serializationService, IColibriLoggerSingleton logger)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
        this.logger = logger;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (TEntity sample in samples)
        {
            // Samples with no shared blob, or with empty blob data, keep their current BlobSample.
            if (!string.IsNullOrEmpty(sample.SharedBlob?.Data))
            {
                // Replaces any BlobSample already set on the sample.
                sample.BlobSample = CreateBlobSampleFromBlobV1(sample.SharedBlob.Data);
            }
        }
    }

    private BlobSample CreateBlobSampleFromBlobV1(string blob)
    {
        // Empty input gives a new blank BlobSample instead of null.
        if (string.IsNullOrEmpty(blob))
        {
            return new BlobSample();
        }

        var blobSampleDs = new BlobSampleDS();
        // The compressor fills the DataSet's tables directly from the blob string.
        this.streamCompressor.DeCompress(blobSampleDs, blob);

        return CreateBlobSample(blobSampleDs);
    }

    private BlobSample CreateBlobSample(BlobSampleDS ds)
    {
        var blobSample = new BlobSample();

        // Only the first Blob row is read. If there are no rows, the scalar fields keep the values
        // of a new BlobSample, but visibilities are still loaded.
        if (ds.Blob.Count > 0)
        {
            BlobSampleDS.BlobRow blobRow = ds.Blob[0];
            blobSample.BreakdownLevels = blobRow.IsBreakdownLevelsNull() ? null : blobRow.BreakdownLevels;
            blobSample.Illuminant = blobRow.GetIlluminant();
            blobSample.Observer = blobRow.GetObserver();
            // Null columns map to fallbacks: false for MeasureType, the default classic print type
            // for PrintType, and null for the target value fields.
            blobSample.MeasureType = blobRow.IsMeasureTypeNull() ? false : blobRow.MeasureType;
            blobSample.PrintType = blobRow.IsPrintTypeNull()
                ? Domain.Constants.ClassicPrintType.Default().TypeEnum
                : (ClassicPrintTypeEnum) blobRow.PrintType;
            blobSample.TargetTviValues = blobRow.IsTargetTviValuesNull() ? null : blobRow.TargetTviValues;
            blobSample.TargetDensityIsoEValues = blobRow.IsTargetDensityIsoEValuesNull() ? null : blobRow.TargetDensityIsoEValues;
            blobSample.TargetDensityIsoTValues = blobRow.IsTargetDensityIsoTValuesNull() ? null : blobRow.TargetDensityIsoTValues;

            blobSample.FactsConditionFilterBlob = blobRow.IsFactsConditionFilterBlobNull() ? null : blobRow.FactsConditionFilterBlob;

            // The filter is deserialized only when its blob text is present; otherwise an empty
            // filter is assigned, so FactsConditionFilter is set whenever a Blob row exists.
            if (!string.IsNullOrEmpty(blobSample.FactsConditionFilterBlob))
            {
                try
                {
                    blobSample.FactsConditionFilter =
                        serializationService.Deserialize<SampleFactsConditionFilter>(blobSample.FactsConditionFilterBlob, SerializationContext.BlobDeblob);
                }
                catch (Exception e)
                {
                    // One unreadable filter is logged and replaced by an empty filter, so a single
                    // bad sample does not fail the whole list.
                    this.logger.Error(message: "Could not deserialize sample facts filter.", e);
                    blobSample.FactsConditionFilter = new SampleFactsConditionFilter();
                }
            }
            else
            {
                blobSample.FactsConditionFilter = new SampleFactsConditionFilter();
            }
            // A null column counts as false.
            blobSample.OnlyOverWhiteMeasurement = !blobRow.IsOnlyOverWhiteMeasurementNull() && blobRow.OnlyOverWhiteMeasurement;
        }

        //manual tracking not needed because we are adding items to an empty collection
        foreach (BlobSampleDS.VisibilityRow visibilityRow in ds.Visibility)
        {
            // A null Name stays null, a null GuiElementState becomes 0, and a null StepIsVisible
            // counts as visible.
            blobSample.Visibilities.Add(
                new Visibility
                {
                    Name = visibilityRow.IsNameNull() ? null : visibilityRow.Name,
                    GuiElementState = visibilityRow.IsGuiElementStateNull() ? 0 : visibilityRow.GuiElementState,
                    StepIsVisible = visibilityRow.IsStepIsVisibleNull() || visibilityRow.StepIsVisible
                });
        }

        return blobSample;
    }
}
