/*
 * Pairs a slot's Oid with an export copy of the slot's spectrum condition. GetReadonlySlot wraps
 * this object in a view that answers through that condition.
 */
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.ImportExport.Dispensing;

public class ExportSlot : IExportSlot
{
    /// <summary>
    /// The slot's condition is copied into an ExportSpectrumCondition, so the export carries its
    /// own values rather than the entity's object.
    /// </summary>
    public ExportSlot(Slot slot) :
        this(
            slot.Oid,
            new ExportSpectrumCondition(slot.SpectrumCondition)
        )
    {
    }

    public ExportSlot(Guid oid, IExportSpectrumCondition spectrumCondition)
    {
        Oid = oid;
        SpectrumCondition = spectrumCondition;
    }

    public Guid Oid { get; }
    public IExportSpectrumCondition SpectrumCondition { get; }
    
    public IReadonlySlot GetReadonlySlot()
    {
        // The view keeps a reference to this instance, and each of its calls reads the current
        // SpectrumCondition.
        return new S(this);
    }

    private class S : IReadonlySlot
    {
        private readonly IExportSlot exportSlot;

        public S(IExportSlot exportSlot)
        {
            this.exportSlot = exportSlot;
        }

        /// <summary>
        /// Returns the Oid held by the spectrum condition, not the slot's own Oid.
        /// </summary>
        public Guid GetSpectrumConditionOid()
        {
            return exportSlot.SpectrumCondition.Oid;
        }

        public IReadonlyCommonSpectrumConditionWithOid GetSpectrumCondition()
        {
            return exportSlot.SpectrumCondition.GetReadonlySpectrumCondition();
        }
    }
}
