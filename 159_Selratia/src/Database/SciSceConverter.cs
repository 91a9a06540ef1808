/*
 * Converts stored spectra measured with the combined D8_SCI_SCE geometry into GEOMETRY_D8 spectra
 * with specular setting SPIN or SPEX, and saves them in batches of at most 100 samples through
 * SampleDO. ConvertSciSceSpectra walks all samples and converts those that hold no compatible
 * non-SCI/SCE spectrum. It puts the other samples in the shared samplesWithD8 set.
 * ConvertSciSceSamplesWithD8 then takes that set, deletes the compatible spectra and converts the
 * SCI/SCE ones. Each method returns the number of converted spectra, or -1 once an exception has
 * been logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.DataLayer;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;

namespace Selratia.Database;

public class SciSceConverter
{
    private static readonly IColibriLogger Log = ObjectFactory.CreateLogger<SciSceConverter>();

    /// <summary>
    /// Fills samplesWithD8 as it goes, and that set is what ConvertSciSceSamplesWithD8 expects
    /// afterwards. Chunk results are combined with GetReturnValue, so a failed chunk makes the
    /// total -1 while later chunks still run. An exception while reading a group returns -1 at
    /// once.
    /// </summary>
    public static int ConvertSciSceSpectra(HashSet<Guid> samplesWithD8)
    {
        var count = 0;
        using var sampleDo = new SampleDO(SAMPLE_TYPE.Real);

        for (var i = 0; i < 16; i++)
        {
            try
            {
                // i.ToString("x1") gives one lowercase hex digit, so the 16 passes use the
                // patterns "0%" through "f%".
                var oidString = i.ToString("x1") + "%";
                var sampleDs = new SampleDS();
                sampleDo.GetSampleByOID_Begin(sampleDs, oidString);

                var sampleOids = new HashSet<Guid>();
                foreach (var row in sampleDs.Sample)
                {
                    sampleOids.Add(row.Sample_OID);
                    // For 250 samples this converts chunks of 100 and 100 inside the loop and the
                    // last 50 after it.
                    if (sampleOids.Count < 100) continue;

                    count = GetReturnValue(ConvertSciSceSpectraChunk(sampleOids, samplesWithD8), count);
                    sampleOids = [];
                }

                if (sampleOids.Count > 0)
                {
                    count = GetReturnValue(ConvertSciSceSpectraChunk(sampleOids, samplesWithD8), count);
                }
            }
            catch (Exception exception)
            {
                Log.Error("Error during Sci Sce conversion.", exception);
                return -1;
            }
        }

        return count;
    }

    /// <summary>
    /// Loads the chunk, adds a SPIN and a SPEX copy of each D8_SCI_SCE condition and moves that
    /// condition's spectra onto them. A sample already in samplesWithD8, or found by HasD8Spectrum,
    /// is left unconverted and recorded in the set.
    /// </summary>
    private static int ConvertSciSceSpectraChunk(HashSet<Guid> sampleOids, HashSet<Guid> samplesWithD8)
    {
        var count = 0;
        try
        {
            var sampleBo = new BusinessObject.SampleBO();
            using (var sampleDo = new SampleDO())
            {
                sampleDo.GetSamplesByListOfSampleOIDs(sampleBo, sampleOids, null);

                // The snapshot is needed because new condition rows are added to this table inside
                // the loop, and they must not be visited again.
                var spectrumConditionTables = sampleBo.SpectrumConditions.ToArray();
                for (var j = 0; j < spectrumConditionTables.Length; j++)
                {
                    var spectrumCondition = spectrumConditionTables[j];
                    if (spectrumCondition.Geometry != Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE) continue;

                    // The copies are added before HasD8Spectrum runs, and it skips conditions in
                    // the Added state, so they are not taken for existing compatible spectra.
                    var newSci = ConvertSpectrumCondition(spectrumCondition, "SPIN");
                    sampleBo.SpectrumConditions.AddSpectrumConditionsRow(newSci);
                    var sci = new BusinessObject.SpectrumConditionsImpl(newSci);
                    var newSce = ConvertSpectrumCondition(spectrumCondition, "SPEX");
                    sampleBo.SpectrumConditions.AddSpectrumConditionsRow(newSce);
                    var sce = new BusinessObject.SpectrumConditionsImpl(newSce);

                    foreach (var spectrumRow in spectrumCondition.GetSpectrumRows())
                    {
                        var sampleSpectrumRow = spectrumRow.SampleSpectrumRow;
                        // Skips spectra without a sample, and samples already in the set,
                        // including ones added earlier in this chunk.
                        if (sampleSpectrumRow?.SampleRow == null ||
                            samplesWithD8.Contains(sampleSpectrumRow.SampleRow.Sample_OID)) continue;

                        var sampleRow = sampleSpectrumRow.SampleRow;
                        if (HasD8Spectrum(sampleBo, sampleRow, sci, sce))
                        {
                            samplesWithD8.Add(sampleRow.Sample_OID);
                        }
                        else
                        {
                            // the spectrum is a candidate for conversion
                            count++;
                            ConvertSpectrum(spectrumRow, newSci, newSce);
                        }
                    }
                }

                // Recomputes the previews after the conditions change, before the whole chunk is
                // written by one SaveSamples call.
                sampleBo.CalculateLabAndColorPreview(true);

                sampleDo.SaveSamples(sampleBo);
            }
        }
        catch (Exception exception)
        {
            Log.Error("Error during Sci Sce conversion.", exception);
            return -1;
        }

        return count;
    }

    /// <summary>
    /// An empty set returns 0 without loading anything.
    /// </summary>
    public static int ConvertSciSceSamplesWithD8(HashSet<Guid> samplesWithD8)
    {
        var count = 0;
        var chunk = new HashSet<Guid>();
        foreach (var sampleOid in samplesWithD8)
        {
            chunk.Add(sampleOid);
            if (chunk.Count < 100) continue;

            count = GetReturnValue(ConvertSciSceSamplesWithD8Chunk(chunk), count);
            chunk = [];
        }

        if (chunk.Count > 0)
        {
            count = GetReturnValue(ConvertSciSceSamplesWithD8Chunk(chunk), count);
        }

        return count;
    }
    /// <summary>
    /// Works in two passes. The first builds SPIN/SPEX rows that are never added to the table and
    /// uses them only to find and delete each compatible non-SCI/SCE spectrum. The second adds
    /// fresh SPIN/SPEX copies and moves the remaining SCI/SCE spectra onto them.
    /// </summary>
    private static int ConvertSciSceSamplesWithD8Chunk(HashSet<Guid> samplesWithD8)
    {
        var count = 0;
        try
        {
            var sampleBo = new BusinessObject.SampleBO();
            using (var sampleDo = new SampleDO())
            {
                sampleDo.GetSamplesByListOfSampleOIDs(sampleBo, samplesWithD8, null);

                var spectrumConditionTables = sampleBo.SpectrumConditions.ToArray();
                for (var j = 0; j < spectrumConditionTables.Length; j++)
                {
                    var spectrumCondition = spectrumConditionTables[j];
                    if (spectrumCondition.Geometry != Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE) continue;

                    var sci = new BusinessObject.SpectrumConditionsImpl(ConvertSpectrumCondition(spectrumCondition, "SPIN"));
                    var sce = new BusinessObject.SpectrumConditionsImpl(ConvertSpectrumCondition(spectrumCondition, "SPEX"));
                    foreach (var spectrumRow in spectrumCondition.GetSpectrumRows())
                    {
                        // The fields of a deleted DataRow cannot be read, so rows removed by an
                        // earlier Delete are skipped.
                        if (spectrumRow.RowState == System.Data.DataRowState.Deleted) continue;

                        if (spectrumRow.SampleSpectrumRow?.SampleRow == null) continue;

                        // check if there are D8 spectra in the sample which are compatible with the converted ones
                        var sample = new BusinessObject.SampleImpl(sampleBo, spectrumRow.SampleSpectrumRow.SampleRow);
                        // ToList copies the spectra, so deleting one inside the loop does not
                        // change the sequence being enumerated.
                        foreach (var otherSpectrum in sample.SpectrumMeasCollection.AllSpectrumMeas.ToList())
                        {
                            if (otherSpectrum.Geometry == Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE) continue;

                            if (sci.IsCompatibleWarningLevel(otherSpectrum.SpectrumConditions)
                                || sce.IsCompatibleWarningLevel(otherSpectrum.SpectrumConditions))
                            {
                                // the D8 spectrum must be deleted
                                otherSpectrum.Delete();
                            }
                        }
                    }
                }

                // convert the D8 spectra into GEOMETRY_D8 versions
                spectrumConditionTables = sampleBo.SpectrumConditions.ToArray();
                // The array is taken again after the deletions. The SPIN/SPEX rows added below are
                // not part of it.
                for (var j = 0; j < spectrumConditionTables.Length; j++)
                {
                    var spectrumCondition = spectrumConditionTables[j];
                    if (spectrumCondition.Geometry != Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE) continue;

                    var newSci = ConvertSpectrumCondition(spectrumCondition, "SPIN");
                    sampleBo.SpectrumConditions.AddSpectrumConditionsRow(newSci);
                    var newSce = ConvertSpectrumCondition(spectrumCondition, "SPEX");
                    sampleBo.SpectrumConditions.AddSpectrumConditionsRow(newSce);
                    foreach (var spectrumRow in spectrumCondition.GetSpectrumRows())
                    {
                        if (spectrumRow.RowState == System.Data.DataRowState.Deleted) continue;

                        if (spectrumRow.SampleSpectrumRow?.SampleRow != null)
                        {
                            // the spectrum is a candidate for conversion
                            count++;
                            ConvertSpectrum(spectrumRow, newSci, newSce);
                        }
                    }
                }

                sampleBo.CalculateLabAndColorPreview(true);

                sampleDo.SaveSamples(sampleBo);
            }

        }
        catch (Exception exception)
        {
            Log.Error("Error during Sci Sce conversion.", exception);
            return -1;
        }

        return count;
    }

    /// <summary>
    /// Copies all column values into a new detached row of the same table, then sets a new
    /// sequential OID, GEOMETRY_D8 and the given specular value. The row is not in the table until
    /// the caller adds it.
    /// </summary>
    private static SampleDS.SpectrumConditionsRow ConvertSpectrumCondition(SampleDS.SpectrumConditionsRow spectrumCondition, string specularType)
    {
        var newSpectrumCondition = ((SampleDS.SpectrumConditionsDataTable) spectrumCondition.Table).NewSpectrumConditionsRow();
        newSpectrumCondition.ItemArray = spectrumCondition.ItemArray.ToArray();
        newSpectrumCondition.SpectrumConditions_OID = SequentialGuidCreator.NewGuid();
        newSpectrumCondition.Geometry = Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8;
        newSpectrumCondition.Specular = specularType;

        return newSpectrumCondition;
    }

    private static bool HasD8Spectrum(BusinessObject.SampleBO sampleBo, SampleDS.SampleRow sampleRow, BusinessObject.SpectrumConditionsImpl sci,
        BusinessObject.SpectrumConditionsImpl sce)
    {
        var sample = new BusinessObject.SampleImpl(sampleBo, sampleRow);
        var hasOtherD8 = false;
        foreach (var otherSpectrum in sample.SpectrumMeasCollection.AllSpectrumMeas.ToList())
        {
            // Conditions in the Added state were created during this run, such as the new
            // SPIN/SPEX copies.
            if (otherSpectrum.SpectrumConditions.SpectrumConditionsRow.RowState == System.Data.DataRowState.Added) continue;

            if (otherSpectrum.Geometry == Spectrometer.Abstractions.Constants.GeometryType.GEOMETRY_D8_SCI_SCE) continue;

            if (sci.IsCompatibleWarningLevel(otherSpectrum.SpectrumConditions)
                || sce.IsCompatibleWarningLevel(otherSpectrum.SpectrumConditions))
            {
                hasOtherD8 = true;
                break;
            }
        }

        return hasOtherD8;
    }

    /// <summary>
    /// Sequence 1 moves to the SPIN condition. Sequence 2 moves to the SPEX condition and is
    /// renumbered to 1, and its Sample_SpectrumRow is copied under a new OID so that the SPEX
    /// spectrum has a link row of its own. Any other sequence stays unchanged.
    /// </summary>
    private static void ConvertSpectrum(SampleDS.SpectrumRow spectrumRow, SampleDS.SpectrumConditionsRow sci, SampleDS.SpectrumConditionsRow sce)
    {
        // Adds a condition still detached from the spectrum's dataset, so the spectrum never
        // points outside the table. Rows the callers already added are not added again.
        if (sci.RowState == System.Data.DataRowState.Detached)
        {
            ((SampleDS) spectrumRow.Table.DataSet)?.SpectrumConditions.AddSpectrumConditionsRow(sci);
        }

        if (sce.RowState == System.Data.DataRowState.Detached)
        {
            ((SampleDS) spectrumRow.Table.DataSet)?.SpectrumConditions.AddSpectrumConditionsRow(sce);
        }

        if (spectrumRow.Sequence == 1)
        {
            spectrumRow.SpectrumConditionsRow = sci;
        }
        else if (spectrumRow.Sequence == 2)
        {
            spectrumRow.SpectrumConditionsRow = sce;
            spectrumRow.Sequence = 1;
            if (spectrumRow.Sample_SpectrumRow != null)
            {
                var sampleDs = (SampleDS) spectrumRow.Table.DataSet;
                var newSampleSpectrum = sampleDs.Sample_Spectrum.NewSample_SpectrumRow();
                newSampleSpectrum.ItemArray = spectrumRow.Sample_SpectrumRow.ItemArray.ToArray();
                newSampleSpectrum.Sample_Spectrum_OID = SequentialGuidCreator.NewGuid();
                sampleDs.Sample_Spectrum.AddSample_SpectrumRow(newSampleSpectrum);
                spectrumRow.Sample_SpectrumRow = newSampleSpectrum;
            }
        }
    }

    /// <summary>
    /// Count 5 with previousCount 10 gives 15. A -1 on either side gives -1, so an error stays for
    /// all later chunks.
    /// </summary>
    public static int GetReturnValue(int count, int previousCount)
    {
        if (previousCount >= 0 && count >= 0)
        {
            return previousCount + count;
        }

        return -1;
    }
}
