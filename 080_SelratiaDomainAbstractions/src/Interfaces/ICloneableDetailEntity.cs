/*
 * ModelBase.DeepClone calls CreateNewGuids(true) on each fresh copy through this contract.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface ICloneableDetailEntity {
    void CreateNewGuids(bool setTrackingStateAdded);
    void UncoupleItemsForExport();
}
