/*
 * Records which published version is the default for one dealer package. ChangeDefaultVersion
 * stores only the chosen version's Id in Version.
 */
using System;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class DefaultVersion : DomainObject
    {
        public DefaultVersion(Guid dealerPackageId) : this(
                SequentialGuidCreatorStatic.NewGuid(),
                dealerPackageId)
        {

        }
        public DefaultVersion(Guid id, Guid dealerPackageId) : base(id)
        {
            DealerPackageId = dealerPackageId;
        }
        public Guid DealerPackageId { get; set; }
        public Guid Version { get; set; }
        /// <summary>
        /// The version's DealerPackageId is not compared with this record's DealerPackageId, so
        /// callers must pass a version of the same package.
        /// </summary>
        public void ChangeDefaultVersion(DealerPackageVersionNoJson version)
        {
            Version = version.Id;
        }
    }
}
