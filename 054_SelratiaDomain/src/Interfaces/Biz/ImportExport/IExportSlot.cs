/*
 * Export view of a measurement slot: its Guid, its spectrum condition and the underlying read-only
 * slot.
 */
using System;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz.ImportExport;

public interface IExportSlot
{
    Guid Oid { get; }
    IExportSpectrumCondition SpectrumCondition { get; }
    IReadonlySlot GetReadonlySlot();
}
