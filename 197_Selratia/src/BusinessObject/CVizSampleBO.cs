/*
 * Converts sample data between a SampleDS and the CVizSample tables that this class inherits, in
 * both directions. The SampleDS constructor copies spectrum conditions, samples,
 * sample-to-spectrum links, spectra and solid recipes into this object. Each spectrum's YData goes
 * through SpectrumEncryptDecrypt.DecryptSpectrumString on the way in. Each spectrum with an
 * OverBlack spectrum adds a second link row with Sequence 2. GetColibriSamples builds a new
 * SampleDS from these tables, wraps it in a SampleBO and calls CalculateLabAndColorPreview(true)
 * on it before returning it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;

namespace Selratia.BusinessObject;

/// <summary>
/// Holds the copied rows in the inherited CVizSample tables (Sample, Spectrum, Sample_Spectrum,
/// SpectrumConditions, SolidRecipe), which both conversions read or fill.
/// </summary>
public class CVizSampleBO : CVizSample
{
    /// <summary>
    /// Leaves the tables unfilled, so GetColibriSamples on such an instance builds a SampleDS from
    /// whatever rows are added later, or from none.
    /// </summary>
    public CVizSampleBO()
    {
    }

    /// <summary>
    /// Fills the tables in dependency order: conditions first, then samples, then links with their
    /// spectra, then recipes.
    /// </summary>
    public CVizSampleBO(SampleDS sampleDs)
    {
        Clear();

        // Records the OIDs already loaded, so a condition that appears more than once in the
        // source is copied only once.
        ISet<Guid> addedSpectrumOids = new HashSet<Guid>();
        foreach (SampleDS.SpectrumConditionsRow spectrumConditionsRow in sampleDs.SpectrumConditions)
        {
            if (!addedSpectrumOids.Contains(spectrumConditionsRow.SpectrumConditions_OID))
            {
                // LoadDataRow maps ItemArray by position, so the SpectrumConditions columns of
                // SampleDS and CVizSample must be in the same order; false leaves the row
                // unaccepted.
                SpectrumConditions.LoadDataRow(spectrumConditionsRow.ItemArray, false);
                addedSpectrumOids.Add(spectrumConditionsRow.SpectrumConditions_OID);
            }
        }

        //keep Backing samples before regular samples
        DataView dataView = new DataView(sampleDs.Sample);
        // In an ascending DataView sort, rows whose Backing_Sample_OID is null come before rows
        // that have a value.
        dataView.Sort = "Backing_Sample_OID ASC";
        for (int i = 0; i < dataView.Count; i++)
        {
            // Each field is copied by name instead of by ItemArray, because the two Sample tables
            // are separate typed tables.
            SampleRow sampleRow = (SampleRow)Sample.NewRow();
            SampleDS.SampleRow row = (SampleDS.SampleRow)dataView[i].Row;
            sampleRow.Sample_OID = row.Sample_OID;
            sampleRow.SampleType = row.SampleType;
            // Typed-row getters throw on DBNull, so each nullable column is read only after its
            // Is...Null check and otherwise stays unset in the new row.
            if (!row.IsBacking_Sample_OIDNull())
            {
                sampleRow.Backing_Sample_OID = row.Backing_Sample_OID;
            }
            sampleRow.Name = row.Name;
            if (!row.IsMemoNull())
            {
                sampleRow.Memo = row.Memo;
            }
            if (!row.IsThicknessNull())
            {
                sampleRow.Thickness = row.Thickness;
            }
            sampleRow.CreationDate = row.CreationDate;
            if (!row.IsModificationDateNull())
            {
                sampleRow.ModificationDate = row.ModificationDate;
            }
            if (!row.IsExpertRatingNull())
            {
                sampleRow.ExpertRating = row.ExpertRating;
            }
            Sample.AddSampleRow(sampleRow);
        }

        // Walks every link row and its child spectra through the typed relation, producing one
        // Sequence 1 link per child spectrum.
        foreach (SampleDS.Sample_SpectrumRow sample_SpectrumRow in sampleDs.Sample_Spectrum)
        {
            foreach (SampleDS.SpectrumRow spectrumRow in sample_SpectrumRow.GetSpectrumRows())
            {
                var sampleSpectrumRow = Sample_Spectrum.NewSample_SpectrumRow();
                // A fresh sequential GUID is created here, so the source Sample_Spectrum_OID
                // values are not carried over.
                sampleSpectrumRow.Sample_Spectrum_OID = SequentialGuidCreator.NewGuid();
                sampleSpectrumRow.Sample_OID = sample_SpectrumRow.Sample_OID;
                sampleSpectrumRow.Spectrum_OID = spectrumRow.Spectrum_OID;
                sampleSpectrumRow.Sequence = 1; // main Spectrum
                sampleSpectrumRow.Text = sample_SpectrumRow.Text;
                Sample_Spectrum.AddSample_SpectrumRow(sampleSpectrumRow);

                var spectrumSampleRow = Spectrum.NewSpectrumRow();
                spectrumSampleRow.Spectrum_OID = spectrumRow.Spectrum_OID;
                spectrumSampleRow.SpectrumConditions_OID = spectrumRow.SpectrumConditions_OID;
                spectrumSampleRow.Sequence = spectrumRow.Sequence;
                if (!spectrumRow.IsIlluminationAngleNull())
                {
                    spectrumSampleRow.IlluminationAngle = spectrumRow.IlluminationAngle;
                }
                if (!spectrumRow.IsDetectionAngleNull())
                {
                    spectrumSampleRow.DetectionAngle = spectrumRow.DetectionAngle;
                }
                // The spectrum is stored here in the form returned by the decrypt helper, and
                // GetColibriSamples later reads that form back.
                spectrumSampleRow.YData = SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumRow.YData);
                Spectrum.AddSpectrumRow(spectrumSampleRow);

                // The OverBlack spectrum is reached through a typed relation from the main
                // spectrum, and the property is null when no such row is related.
                var backSpectrumRow = spectrumRow.OverBlackSpectrumRow;
                if (backSpectrumRow != null)
                {
                    //OverBlack
                    var overBlackSampleSpectrumRow = Sample_Spectrum.NewSample_SpectrumRow();
                    overBlackSampleSpectrumRow.Sample_Spectrum_OID = SequentialGuidCreator.NewGuid();
                    overBlackSampleSpectrumRow.Sample_OID = sample_SpectrumRow.Sample_OID;
                    overBlackSampleSpectrumRow.Spectrum_OID = backSpectrumRow.Spectrum_OID;
                    // Sequence 2 marks the OverBlack link, in contrast to the main spectrum's
                    // Sequence 1, and it reuses the main link's Sample_OID and Text.
                    overBlackSampleSpectrumRow.Sequence = 2;
                    overBlackSampleSpectrumRow.Text = sample_SpectrumRow.Text;
                    Sample_Spectrum.AddSample_SpectrumRow(overBlackSampleSpectrumRow);

                    var overBlackSpectrumSampleRow = Spectrum.NewSpectrumRow();
                    overBlackSpectrumSampleRow.Spectrum_OID = backSpectrumRow.Spectrum_OID;
                    overBlackSpectrumSampleRow.SpectrumConditions_OID = backSpectrumRow.SpectrumConditions_OID;
                    overBlackSpectrumSampleRow.Sequence = backSpectrumRow.Sequence;
                    if (!backSpectrumRow.IsIlluminationAngleNull())
                    {
                        overBlackSpectrumSampleRow.IlluminationAngle = backSpectrumRow.IlluminationAngle;
                    }
                    if (!backSpectrumRow.IsDetectionAngleNull())
                    {
                        overBlackSpectrumSampleRow.DetectionAngle = backSpectrumRow.DetectionAngle;
                    }

                    overBlackSpectrumSampleRow.YData = SpectrumEncryptDecrypt.DecryptSpectrumString(backSpectrumRow.YData);
                    Spectrum.AddSpectrumRow(overBlackSpectrumSampleRow);
                }
            }
        }

        // Copies recipe rows one to one, keeping their own OIDs and Sequence, and only
        // ExpertRating is treated as nullable.
        foreach (SampleDS.SolidRecipeRow solidRecipeRow in sampleDs.SolidRecipe)
        {
            SolidRecipeRow row = (SolidRecipeRow)SolidRecipe.NewRow();
            row.SolidRecipe_OID = solidRecipeRow.SolidRecipe_OID;
            row.Sample_OID = solidRecipeRow.Sample_OID;
            row.Sequence = solidRecipeRow.Sequence;
            row.Ingredient_OID = solidRecipeRow.Ingredient_OID;
            row.Ingredient_Type = solidRecipeRow.Ingredient_Type;
            row.IngredientName = solidRecipeRow.IngredientName;
            row.Concentration = solidRecipeRow.Concentration;
            if (!solidRecipeRow.IsExpertRatingNull())
            {
                row.ExpertRating = solidRecipeRow.ExpertRating;
            }
            SolidRecipe.AddSolidRecipeRow(row);
        }
    }

    /// <summary>
    /// Rebuilds a SampleDS from the current tables in their present row order, so samples keep the
    /// order set by the constructor's sort.
    /// </summary>
    public SampleDS GetColibriSamples()
    {
        var samples = new SampleDS();

        // These rows are copied without any duplicate check and rely on the tables already holding
        // each condition once; the columns are mapped by position as in the constructor.
        foreach (SpectrumConditionsRow spectrumConditionsRow in SpectrumConditions)
        {
            samples.SpectrumConditions.LoadDataRow(spectrumConditionsRow.ItemArray, false);
        }

        for (int i = 0; i < Sample.Count; i++)
        {
            SampleDS.SampleRow sampleRow = (SampleDS.SampleRow)samples.Sample.NewRow();
            sampleRow.Sample_OID = Sample[i].Sample_OID;
            sampleRow.SampleType = Sample[i].SampleType;
            if (!Sample[i].IsBacking_Sample_OIDNull())
            {
                sampleRow.Backing_Sample_OID = Sample[i].Backing_Sample_OID;
            }
            sampleRow.Name = Sample[i].Name;
            if (!Sample[i].IsMemoNull())
            {
                sampleRow.Memo = Sample[i].Memo;
            }
            if (!Sample[i].IsThicknessNull())
            {
                sampleRow.Thickness = Sample[i].Thickness;
            }
            sampleRow.CreationDate = Sample[i].CreationDate;
            if (!Sample[i].IsModificationDateNull())
            {
                sampleRow.ModificationDate = Sample[i].ModificationDate;
            }
            if (!Sample[i].IsExpertRatingNull())
            {
                sampleRow.ExpertRating = Sample[i].ExpertRating;
            }
            samples.Sample.AddSampleRow(sampleRow);
        }

        // Link rows are copied by position with their existing OIDs and Sequence values, so the
        // column order of both Sample_Spectrum tables must match.
        for (int i = 0; i < Sample_Spectrum.Count; i++)
        {
            //Sample_SpectrumRow
            samples.Sample_Spectrum.LoadDataRow(Sample_Spectrum[i].ItemArray, false);
        }

        for (int i = 0; i < Spectrum.Count; i++)
        {
            //SpectrumRow
            SampleDS.SpectrumRow spectrumRow = (SampleDS.SpectrumRow)samples.Spectrum.NewRow();
            spectrumRow.Spectrum_OID = Spectrum[i].Spectrum_OID;
            spectrumRow.SpectrumConditions_OID = Spectrum[i].SpectrumConditions_OID;
            spectrumRow.Sequence = Spectrum[i].Sequence;
            if (!Spectrum[i].IsIlluminationAngleNull())
            {
                spectrumRow.IlluminationAngle = Spectrum[i].IlluminationAngle;
            }
            if (!Spectrum[i].IsDetectionAngleNull())
            {
                spectrumRow.DetectionAngle = Spectrum[i].DetectionAngle;
            }
            // YData is copied unchanged, with no call to the encryption helper, so the result
            // holds the values currently stored in this object.
            spectrumRow.YData = Spectrum[i].YData;
            samples.Spectrum.AddSpectrumRow(spectrumRow);
        }

        for (int i = 0; i < SolidRecipe.Count; i++)
        {
            SampleDS.SolidRecipeRow row = (SampleDS.SolidRecipeRow)samples.SolidRecipe.NewRow();
            row.SolidRecipe_OID = SolidRecipe[i].SolidRecipe_OID;
            row.Sample_OID = SolidRecipe[i].Sample_OID;
            row.Sequence = SolidRecipe[i].Sequence;
            row.Ingredient_OID = SolidRecipe[i].Ingredient_OID;
            row.Ingredient_Type = SolidRecipe[i].Ingredient_Type;
            row.IngredientName = SolidRecipe[i].IngredientName;
            row.Concentration = SolidRecipe[i].Concentration;
            if (!SolidRecipe[i].IsExpertRatingNull())
            {
                row.ExpertRating = SolidRecipe[i].ExpertRating;
            }
            samples.SolidRecipe.AddSolidRecipeRow(row);
        }

        // The assembled SampleDS is passed to SampleBO, and CalculateLabAndColorPreview(true) is
        // called on that object.
        SampleBO sampleBo = new SampleBO(samples);
        sampleBo.CalculateLabAndColorPreview(true);
        // The SampleBO itself is returned through a SampleDS variable, so callers get the object
        // on which the preview calculation ran.
        samples = sampleBo;
        return samples;
    }
}
