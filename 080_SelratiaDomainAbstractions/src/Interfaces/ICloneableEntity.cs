/*
 * Adds DeepClone, limited to results that are ModelBase and detail-cloneable; the serialization
 * service may be omitted.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface ICloneableEntity : ICloneableDetailEntity {
    T DeepClone<T>(ISerializationService serializationService = null) where T : ModelBase, ICloneableDetailEntity;
}
