/*
 * Exposes a read-only blob version, which is mapped under the model property alias _BlVe.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Interfaces.Domain
{
    public interface IHasBlobVersion
    {
        [ModelProperty(PropertyAlias = "_BlVe")]
        public int BlobVersion { get; }
    }
}
