/*
 * Adds a computed spectrum to a sample business object being built during import. Lab is taken
 * from the export row, and ArtificialSpectrumWithFallback builds a spectrum in the target format
 * under the row's illuminant/observer and the spectrum conditions' bandpass state. The spectrum is
 * then converted to a string and stored as a Sample_Spectrum link row plus a Spectrum row.
 */
using System;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Computation.SpectrumCalc;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Constants;
using Selratia.Framework;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Colorimetry;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.ImportExport;

public class ArtificialSpectrumForImport
{
    private readonly CieLabFromExportSampleDsExtractor cieLabFromExportSampleDsExtractor;
    private readonly ArtificialSpectrumWithFallback artificialSpectrumWithFallback;

    public ArtificialSpectrumForImport(CieLabFromExportSampleDsExtractor cieLabFromExportSampleDsExtractor,
        ArtificialSpectrumWithFallback artificialSpectrumWithFallback)
    {
        this.cieLabFromExportSampleDsExtractor = cieLabFromExportSampleDsExtractor;
        this.artificialSpectrumWithFallback = artificialSpectrumWithFallback;
    }

    /// <summary>
    /// Adds nothing when no usable color can be read from the row, or when the spectrum string
    /// comes back null.
    /// </summary>
    public void AddArtificialSpectrum(
        SampleBO sampleBo,
        ExportSampleDS.SampleRow exportSampleRow,
        SpectrumFormat targetSpectrumFormat,
        SampleDS.SpectrumConditionsRow specCondRow,
        SampleDS.SampleRow newSamRow,
        string user)
    {
        StdIlluminantObserver stdIlluminantObserver = exportSampleRow.GetIlluminantObserver();
        IColorCoordLabCh targetColor = cieLabFromExportSampleDsExtractor.GetColor(exportSampleRow);
        if (targetColor == null)
        {
            return;
        }
        
        double[] specValArray = artificialSpectrumWithFallback.GetSmoothArtificialSpectrumWithFallback(
            targetSpectrumFormat,
            targetColor,
            stdIlluminantObserver,
            specCondRow.GetBandpassCorrectedState());
        
        string specStr = SpectrumHelper.SpectrumArrayToString(targetSpectrumFormat, specValArray);
        
        if (specStr != null)
        {
            // The link row is created first because the Spectrum row takes it as a parent. It
            // reuses the new sample's creation date and the given user.
            SampleDS.Sample_SpectrumRow sampleSpectrumRow = sampleBo.Sample_Spectrum.AddSample_SpectrumRow(
                SequentialGuidCreator.NewGuid(),
                newSamRow,
                Guid.Empty,
                1,
                "",
                0,
                newSamRow.CreationDate,
                user,
                0,
                0,
                0);
            // Spectrum_OID is cleared on the link row. The Spectrum row added next points to the
            // link row instead.
            sampleSpectrumRow.SetSpectrum_OIDNull();

            // The spectrum text goes in together with the spectrum conditions row, so the stored
            // values keep their measurement conditions.
            sampleBo.Spectrum.AddSpectrumRow(SequentialGuidCreator.NewGuid(), specCondRow, 1, "", "",
                "", specStr, "", "", 0, sampleSpectrumRow, null);
        }
    }
}
