/*
 * Extends IStandard with DeltaEtoMaster, returning a ColorDifferenceRow with or without explicit
 * slot and condition, plus a per-slot preview and nullable SubstrateOid.
 */
using System;
using Selratia.Biz.Datasets;


namespace Selratia.Biz.Interfaces
{
    public interface IDependentStandard : IStandard
    {
        ColorDifferenceDS.ColorDifferenceRow DeltaEtoMaster();
        ColorDifferenceDS.ColorDifferenceRow DeltaEtoMaster(ISlot slot, ICoordCalcCondition coordCalcCondition);
        string GetColorPreview(ISlot slot);
        Guid? SubstrateOid { get; }
    }
}
