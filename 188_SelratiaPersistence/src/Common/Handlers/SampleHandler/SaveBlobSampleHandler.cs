/*
 * Packs each sample's BlobSample into a compressed string and attaches it to the sample as a
 * SharedBlob. First the facts condition filter is serialized onto the BlobSample. Then one Blob
 * row and one Visibility row per visibility are added to a BlobSampleDS, which is compressed. A
 * new SharedBlob replaces the old one only when the compressed string differs from the existing
 * data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.SampleBlob;
using Selratia.Domain.DbEntities.SharedBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.SampleHandler;

public class SaveBlobSampleHandler<TEntity> : GenericHandler<TEntity>
    where TEntity : AbstractSample
{
    private readonly IStreamCompressor streamCompressor;
    private readonly ISerializationService serializationService;

    public SaveBlobSampleHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
    {
        this.streamCompressor = streamCompressor;
        this.serializationService = serializationService;
    }

    protected override void DoWork(IList<TEntity> samples)
    {
        foreach (var sample in samples)
        {
            // Samples without a BlobSample keep their current SharedBlob untouched.
            if (sample.BlobSample == null)
            {
                continue;
            }

            var blob = this.CreateBlobV1(sample.BlobSample);

            // The current blob is kept when the full data matches, which avoids replacing an
            // unchanged blob. String.GetHashCode can differ between processes, so the stored
            // Hashkey is not compared.
            if (sample.SharedBlob is { Data: not null } && sample.SharedBlob.Data == blob)
            {
                continue;
            }

            // GetHashCode returns an int, so a hash of -1234 is stored as "-1234"; the invariant
            // culture keeps that text the same on every machine locale.
            var sb = new SharedBlob
            {
                Data = blob,
                Hashkey = blob.GetHashCode().ToString(CultureInfo.InvariantCulture),
                Type = nameof(Sample)
            };

            // This runs before SetSharedBlob, while SharedBlob still points at the old blob. That
            // detaches the sample from the old blob's sample list; a null old blob is skipped.
            sample.SharedBlob?.AbstractSamples.Remove(sample);
            sample.SetSharedBlob(sb);
        }
    }

    /// <summary>
    /// Has a side effect: FactsConditionFilterBlob on the BlobSample is overwritten with the
    /// serialized filter before it goes into the row.
    /// </summary>
    private string CreateBlobV1(BlobSample blobSample)
    {
        blobSample.FactsConditionFilterBlob = this.serializationService.Serialize(blobSample.GetFactsConditionFilter(),
            SerializationContext.BlobDeblob);
        var blobProcessIndependent = new BlobSampleDS();

        // Argument order must match the column order expected by AddBlobRow; PrintType is stored
        // as its integer value.
        blobProcessIndependent.Blob.AddBlobRow(
            blobSample.BreakdownLevels,
            blobSample.Illuminant,
            blobSample.Observer,
            blobSample.MeasureType,
            (int)blobSample.PrintType,
            blobSample.TargetTviValues,
            blobSample.TargetDensityIsoEValues,
            blobSample.TargetDensityIsoTValues,
            blobSample.FactsConditionFilterBlob,
            blobSample.OnlyOverWhiteMeasurement
        );

        foreach (var visibility in blobSample.Visibilities)
        {
            blobProcessIndependent.Visibility.AddVisibilityRow(visibility.Name, visibility.GuiElementState,
                visibility.StepIsVisible);
        }

        // The returned string is what DoWork compares against the existing SharedBlob data.
        return this.streamCompressor.Compress(blobProcessIndependent);
    }
}
