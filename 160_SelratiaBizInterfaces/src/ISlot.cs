/*
 * Declares a slot: spectrum conditions with a name, a default sequence and an active flag, which
 * can test whether given conditions belong to it.
 */
using Selratia.Biz.Datasets;

namespace Selratia.Biz.Interfaces
{
    public interface ISlot: ISpectrumConditions
    {
        SpectrumConditionsDS.SlotRow SlotRow { get; }
        string Name { get; }
        bool Contains(SpectrumConditionsDS spectrumConditions);
        bool Contains(ISpectrumConditions spectrumConditions);
        bool Contains(Domain.Interfaces.Computation.ISpectrumConditionsRow spectrumConditions);
        /// <summary>
        /// Each Contains and ContainsCompatible overload accepts the conditions as a dataset, a
        /// business object or a row. includeCompatibleGeometries defaults to true, so callers pass
        /// false to leave compatible geometries out.
        /// </summary>
        bool ContainsCompatible(SpectrumConditionsDS spectrumConditions, bool includeCompatibleGeometries = true);
        bool ContainsCompatible(ISpectrumConditions spectrumConditions, bool includeCompatibleGeometries = true);
        bool ContainsCompatible(Domain.Interfaces.Computation.ISpectrumConditionsRow spectrumConditions, bool includeCompatibleGeometries = true);
        int DefaultSequence { get; }
        bool IsCompatibleGeometryType(ISpectrumConditions spectrumConditions);
        bool Active { get; }
        ISlot Clone();
    }
}
