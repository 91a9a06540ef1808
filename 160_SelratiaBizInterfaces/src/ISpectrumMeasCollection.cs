/*
 * Declares the set of spectrum measurements of a sample. Measurements are queried per slot or by
 * conditions, either exactly or by compatibility. New measurements are added, or override existing
 * ones, from SpectrumDS data.
 */
using System.Collections.Generic;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Interfaces
{
    public interface ISpectrumMeasCollection
    {
        IEnumerator<ISpectrumMeas> DefaultSpectrumMeasEnum { get; }
        /// <summary>
        /// Picks one compatible measurement for the slot, preferring the given instrument type or,
        /// in the overload at the end, the given conditions.
        /// </summary>
        ISpectrumMeas GetCompatibleSpectrumMeas(ISlot slot, InstrumentType preferredInstrumentType);

        IEnumerator<ISpectrumMeas> GetSpectrumMeasEnum(ISlot slot);
        IList<ISpectrumMeas> GetSpectrumMeas(ISlot slot);
        IList<ISpectrumMeas> AllSpectrumMeas { get; }
        IEnumerator<ISpectrumMeas> AllSpectrumMeasEnum { get; }
        ISpectrumMeas AddMeasurement(Datasets.SpectrumDS spectrum);
        /// <summary>
        /// The flag controls a check for an existing measurement. AddOrOverrideMeasurement is the
        /// overriding variant, with an overload that takes an explicit date.
        /// </summary>
        ISpectrumMeas AddMeasurement(Datasets.SpectrumDS spectrum, bool testForExistingMeasurement);
        ISpectrumMeas AddOrOverrideMeasurement(Datasets.SpectrumDS spectrum);
        ISpectrumMeas AddOrOverrideMeasurement(Datasets.SpectrumDS spectrum, System.DateTime date);
        ISpectrumMeas GetMeasurement(Datasets.SpectrumDS spectrum);
        ISpectrumMeas GetMeasurement(Datasets.SpectrumConditionsDS conditions);
        ISpectrumMeas GetMeasurement(ISpectrumConditions conditions);
        void DeleteAll();
        List<ISlot> AllSlotsWithSpectrumMeas { get; }
        ISpectrumMeas Measurement { get; }
        /// <summary>
        /// Returns an int rather than a bool; HasCompatibleSpectrumMeasForSlot is the counterpart
        /// based on compatibility and has the same int result.
        /// </summary>
        int HasSpectrumMeasForSlot(ISlot slot);
        IEnumerator<ISpectrumMeas> GetCompatibleSpectrumMeasEnum(ISlot slot);
        IList<ISpectrumMeas> GetCompatibleSpectrumMeas(ISlot slot);
        int HasCompatibleSpectrumMeasForSlot(ISlot slot);
        ISpectrumMeas GetCompatibleSpectrumMeas(ISlot slot, ISpectrumConditions preferredSlot);
    }
}
