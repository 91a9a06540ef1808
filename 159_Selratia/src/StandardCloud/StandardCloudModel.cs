/*
 * Keeps a list of measured samples, builds an average spectrum from the checked ones, and gives
 * each sample its color coordinates and its color differences against that average. Every list
 * change and every check toggle goes through FireValueChanged. That method recomputes coordinates
 * for all rows, rebuilds the average, recomputes the differences and pass states, then notifies
 * listeners. The slot is taken from the first sample that has spectrum measurements while none is
 * set, and the limit is read lazily from the average sample.
 */
using System.ComponentModel;
using Selratia.BusinessObject;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Utils;
using System.Drawing;

namespace Selratia.StandardCloud;

public class StandardCloudModel : DataModel
{
    /// <summary>
    /// Each add, remove or reset on this list runs samples_ListChanged, which triggers a full
    /// recalculation.
    /// </summary>
    private readonly BindingList<StandardCloudSample> samples = [];
    /// <summary>
    /// The measurement slot used for every coordinate, difference and pass lookup; it is passed on
    /// with the null-forgiving operator even while null.
    /// </summary>
    private ISlot? slot;
    /// <summary>
    /// Created once and kept; its spectrum is overwritten on each recalculation so it can serve as
    /// the reference for all differences.
    /// </summary>
    private readonly ISample averageSample;
    private ILimit? limit;

    public StandardCloudModel()
    {
        averageSample = ColibriBusinessObjectFactory.CreatePhysicalSample();
        samples.ListChanged += samples_ListChanged;
    }

    public ILimit? Limit
    {
        get
        {
            // The value is cached once it is non-null; while it is null, each get re-reads the
            // enumerator, so a limit that appears later is picked up. Only the first limit is ever
            // used.
            if (limit != null)
            {
                return limit;
            }

            var enumerator = ((IStandard)averageSample).LimitEnum;
            if (enumerator.MoveNext())
            {
                limit = enumerator.Current;
            }

            return limit;
        }
    }

    private void samples_ListChanged(object? sender, ListChangedEventArgs e)
    {
        // Clearing the slot on an empty list lets the next loaded sample choose a new one. While
        // the list is not empty, an existing slot is kept even if the sample it came from was
        // removed.
        if (samples.Count == 0)
        {
            slot = null;
        }

        foreach (var standardCloudSample in samples)
        {
            // Only the first sample in list order that has spectrum measurements, and a non-empty
            // slot list, decides the slot, and its first slot is the one taken.
            if (slot == null && standardCloudSample.Sample.HasSpectrumMeasCollection)
            {
                var slotList = standardCloudSample.Sample.SpectrumMeasCollection.AllSlotsWithSpectrumMeas;

                if (slotList.Count > 0)
                {
                    slot = slotList[0];
                }
            }
        }

        // The recalculation runs even when no slot could be found.
        FireValueChanged(samples);
    }

    /// <summary>
    /// The order matters: coordinates first, then the average, which in turn recomputes differences
    /// against it. The base is notified last so listeners see the updated values.
    /// </summary>
    public override void FireValueChanged(object? child)
    {
        RecalculateColorCoordinates();
        RecalculateAverage();

        base.FireValueChanged(child);
    }

    private void RecalculateAverage()
    {
        // Only checked samples enter the average; this call also renumbers every row's Index.
        var sampleList = GetSamplesList();

        averageSample.CopySpectrumFrom(
            ColibriBusinessObjectFactory.CreateAverageSample(slot, sampleList),
            true);

        RecalculateDifferences();
    }

    /// <summary>
    /// Takes the maxima over checked rows only. Starting at zero means all results stay zero when
    /// nothing is checked, and NaN values never win because every comparison with NaN is false.
    /// </summary>
    public void GetMaxValues(out double max_dE, out double max_CMC, out double max_HUNTER, out double max_E2000, out double max_E94)
    {
        max_dE = 0;
        max_CMC = 0;
        max_HUNTER = 0;
        max_E2000 = 0;
        max_E94 = 0;

        foreach (var cloudSample in samples)
        {
            if (cloudSample.Checked)
            {
                if (cloudSample.DeltaE > max_dE)
                {
                    max_dE = cloudSample.DeltaE;
                }
                if (cloudSample.CMC > max_CMC)
                {
                    max_CMC = cloudSample.CMC;
                }
                if (cloudSample.Hunter > max_HUNTER)
                {
                    max_HUNTER = cloudSample.Hunter;
                }
                if (cloudSample.E2000 > max_E2000)
                {
                    max_E2000 = cloudSample.E2000;
                }
                if (cloudSample.E94 > max_E94)
                {
                    max_E94 = cloudSample.E94;
                }
            }
        }
    }

    private void RecalculateColorCoordinates()
    {
        foreach (var cloudSample in samples)
        {
            // Each row recomputes only when it has no coordinates yet or the calculation condition
            // has changed.
            cloudSample.CalculateColorCoordinates();
        }
    }

    private void RecalculateDifferences()
    {
        foreach (var cloudSample in samples)
        {
            cloudSample.CalculateDifferences(averageSample);
        }
    }

    public ISlot? Slot
    {
        get => slot;
        set => slot = value;
    }

    public ICoordCalcCondition CoordCalcCondition
    {
        get
        {
            if (Limit == null)
            {
                return CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND;
            }
            return Limit.CoordCalcCondition;
        }
    }

    public BindingList<StandardCloudSample> Samples => samples;

    public IList<ISample> GetSamplesList()
    {
        var sampleList = new List<ISample>();
        // Index is 1-based over all rows, checked or not. For example, with three rows where the
        // second is unchecked, the indexes become 1, 2, 3 and two samples are returned.
        var sampleIndex = 1;
        foreach (var cloudSample in samples)
        {
            if (cloudSample.Checked)
            {
                sampleList.Add(cloudSample.Sample);
            }
            cloudSample.Index = sampleIndex++;
        }
        return sampleList;
    }

    public int Length => samples.Count;

    public ISample AverageSample => averageSample;

    /// <summary>
    /// A sample whose OID is already present is rejected with false and the list is left untouched.
    /// </summary>
    public bool Add(ISample sample, bool isChecked)
    {
        foreach (var cloudSample in samples)
        {
            if (cloudSample.Sample.OID == sample.OID)
            {
                return false;
            }
        }
        // Adding through the binding list raises ListChanged, unless events are suppressed, and so
        // triggers the full recalculation.
        Samples.Add(new StandardCloudSample(sample, this, isChecked));

        return true;
    }

    public void Add(SampleBO sampleBO)
    {
        // A business object with no sample rows changes nothing.
        if (sampleBO.Sample.Count > 0)
        {
            sampleBO.DecodeAllSpectra();
            // Events are switched off during the bulk load and switched back on just before the
            // last row is added, so only that final row raises ListChanged (a reset when it is
            // already present) and the whole set is recalculated once instead of once per row.
            // With a single row, events are on again before its Add.
            samples.RaiseListChangedEvents = false;
            for (var i = 0; i < sampleBO.Sample.Count; i++)
            {
                var sampleRow = sampleBO.Sample[i];
                if (i >= sampleBO.Sample.Count - 1)
                {
                    samples.RaiseListChangedEvents = true;
                }
                // Each row is wrapped together with its business object and added as checked.
                var sample = new SampleImpl(sampleBO, sampleRow);
                if (!Add(sample, true) && i >= sampleBO.Sample.Count - 1)
                {
                    samples.ResetBindings();
                }
            }
        }
    }

    /// <summary>
    /// Stored for callers only; nothing in this model reads it.
    /// </summary>
    private int indexOfSelectedSample;

    public int GetIndexOfSelectedSample
    {
        get => indexOfSelectedSample;
        set => indexOfSelectedSample = value;
    }

    /// <summary>
    /// Returns the Index values last assigned by GetSamplesList, so they are current only after a
    /// recalculation.
    /// </summary>
    internal IList<int> GetIndexList()
    {
        var indexList = new List<int>();
        foreach (var cloudSample in samples)
        {
            if (cloudSample.Checked)
            {
                indexList.Add(cloudSample.Index);
            }
        }
        return indexList;
    }
}

/// <summary>
/// Wraps one sample together with its color coordinates, its differences against the model's
/// average and its pass state. The slot, limit and calculation condition are all read from the
/// parent model at the time of each call.
/// </summary>
public class StandardCloudSample
{
    private int indexOfSample;

    private readonly ISample sample;
    private IColorDifferenceLegacy? colorDifference;
    private IColorCoordinateLegacy? colorCoordinate;
    private readonly StandardCloudModel parentModel;

    public StandardCloudSample(ISample sample, StandardCloudModel model) : this(sample, model, true)
    {
    }

    private bool isChecked = true;
    /// <summary>
    /// Stays UNDEFINED until CalculateDifferences has run.
    /// </summary>
    private IPassed? passed = Passed.UNDEFINED;

    public StandardCloudSample(ISample sample, StandardCloudModel model, bool isChecked)
    {
        this.sample = sample;
        parentModel = model;
        this.isChecked = isChecked;
        // Uses the parent's slot as it is now. When this is the first sample, the slot may not be
        // chosen yet; the recalculation that follows the add computes the coordinates again.
        CalculateColorCoordinates();
    }

    public ISample Sample => sample;

    public int Index
    {
        get => indexOfSample;
        set => indexOfSample = value;
    }

    public bool Checked
    {
        get => isChecked;
        set
        {
            isChecked = value;
            // The parent is notified on every set, even when the value is unchanged, so each set
            // recalculates the whole model.
            parentModel.FireValueChanged(this);
        }
    }

    public string Name => sample.Name!;

    public string? ColorPreview => sample.ColorPreview;

    public IDependentStandard DependentStandard => ((IDependentStandard)sample);

    public double DeltaE
    {
        get
        {
            if (colorDifference != null)
            {
                // Looks up the difference row for the parent's current slot. The result is NaN
                // until differences have been computed or when no row exists for that slot.
                var row = colorDifference.GetColorDifferenceRow(parentModel.Slot!);

                if (row != null)
                {
                    return row.dE;
                }
            }

            return double.NaN;
        }
    }

    public double CMC
    {
        get
        {
            if (colorDifference != null)
            {
                var row = colorDifference.GetColorDifferenceRow(parentModel.Slot!);

                if (row != null)
                {
                    return row.CMC;
                }
            }

            return double.NaN;
        }
    }

    public double Hunter
    {
        get
        {
            if (colorDifference != null)
            {
                var row = colorDifference.GetColorDifferenceRow(parentModel.Slot!);

                if (row != null)
                {
                    return row.dE_Hunter;
                }
            }

            return double.NaN;
        }
    }

    public double E2000
    {
        get
        {
            if (colorDifference != null)
            {
                var row = colorDifference.GetColorDifferenceRow(parentModel.Slot!);

                if (row != null)
                {
                    return row.E00;
                }
            }

            return double.NaN;
        }
    }

    public double E94
    {
        get
        {
            if (colorDifference != null)
            {
                var row = colorDifference.GetColorDifferenceRow(parentModel.Slot!);

                if (row != null)
                {
                    return row.E94;
                }
            }

            return double.NaN;
        }
    }

    public double L
    {
        get
        {
            if (colorCoordinate != null)
            {
                // NaN is returned until coordinates have been computed, which needs a measurement
                // in the slot that has an over-white spectrum.
                return colorCoordinate.ColorCoordinateRow.L;
            }

            return double.NaN;
        }
    }

    public double A
    {
        get
        {
            if (colorCoordinate != null)
            {
                return colorCoordinate.ColorCoordinateRow.a;
            }

            return double.NaN;
        }
    }

    public double B
    {
        get
        {
            if (colorCoordinate != null)
            {
                return colorCoordinate.ColorCoordinateRow.b;
            }

            return double.NaN;
        }
    }

    public double L_Hunter
    {
        get
        {
            if (colorCoordinate != null)
            {
                return colorCoordinate.ColorCoordinateRow.L_hunter;
            }

            return double.NaN;
        }
    }

    public double A_Hunter
    {
        get
        {
            if (colorCoordinate != null)
            {
                return colorCoordinate.ColorCoordinateRow.a_hunter;
            }

            return double.NaN;
        }
    }

    public double B_Hunter
    {
        get
        {
            if (colorCoordinate != null)
            {
                return colorCoordinate.ColorCoordinateRow.b_hunter;
            }

            return double.NaN;
        }
    }

    public void CalculateDifferences(ISample reference)
    {
        // The first call creates the difference object with the limit and condition in effect
        // then. Later calls only swap the reference standard, so the limit and condition from the
        // first call are kept.
        if (colorDifference == null)
        {
            colorDifference = new ColorDifferenceImpl(parentModel.Limit!, parentModel.CoordCalcCondition, (IStandard)reference, sample, null, null, null, null);
        }
        else
        {
            colorDifference.Standard = (IStandard)reference;
        }

        // The pass state is UNDEFINED when the model has no limit.
        passed = parentModel.Limit?.GetPassed(colorDifference, parentModel.Slot!) ?? Passed.UNDEFINED;
    }

    public void CalculateColorCoordinates()
    {
        // Only the first measurement for the slot and its first over-white spectrum are used. If
        // either one is missing, the previous coordinates are left as they are.
        var spectrumMeasEnum = sample.SpectrumMeasCollection.GetSpectrumMeasEnum(parentModel.Slot!);

        if (spectrumMeasEnum.MoveNext())
        {
            var spectrumEnum = spectrumMeasEnum.Current.OverWhiteSpectrum.SpectrumEnum;
            if (spectrumEnum.MoveNext())
            {
                // The coordinates are rebuilt only when none exist yet or their
                // illuminant/observer differs from the model's current condition.
                if (colorCoordinate == null || !colorCoordinate.IIlluminantObserver.Equals(parentModel.CoordCalcCondition))
                {
                    colorCoordinate = spectrumEnum.Current.GetIColorCoordinate(parentModel.CoordCalcCondition, ColorDepthLevel.DEFAULT);
                }
            }
        }
    }

    public Color PassedColor
    {
        get
        {
            // Copies the pass state's alpha, red, green and blue values into a System.Drawing
            // color.
            return Color.FromArgb(passed!.Color.A, passed.Color.R, passed.Color.G, passed.Color.B);
        }
    }
}
