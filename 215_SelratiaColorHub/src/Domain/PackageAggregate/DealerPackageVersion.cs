/*
 * Models published versions of a dealer package. DealerPackageVersionNoJson holds the version
 * label, description, owning package id and a relative URL. DealerPackageVersion adds the JSON
 * payload. DealerPackageVersionResponse returns a list of payload-free versions together with the
 * one marked as default.
 */
using System;
using System.Collections.Generic;

namespace Selratia.ColorHub.Domain.PackageAggregate
{
    public class DealerPackageVersion : DealerPackageVersionNoJson
    {
        public DealerPackageVersion(Guid id, Guid dealerPackageId, string version, string description, string json)
            : base(id, dealerPackageId, version, description)
        {
            Json = json;
        }
        /// <summary>
        /// Takes explicit creation and modification dates, which are passed on to the base so a
        /// stored version keeps its timestamps.
        /// </summary>
        public DealerPackageVersion(Guid id, Guid dealerPackageId, string version, string description, string json, DateTime creationDate, DateTime modificationDate)
            : base(id, dealerPackageId, version, description, creationDate, modificationDate)
        {
            Json = json;
        }
        /// <summary>
        /// Generates the version id with SequentialGuidCreatorStatic. It is used by
        /// DealerPackage.Publish.
        /// </summary>
        public DealerPackageVersion(Guid dealerPackageId, string version, string description, string json)
            : this(SequentialGuidCreatorStatic.NewGuid(), dealerPackageId, version, description, json)
        {

        }
        public string Json { get; set; }
    }

    public class DealerPackageVersionNoJson : DomainObject
    {
        /// <summary>
        /// The URL is built from both ids at construction, so package P and version V give
        /// "packages/P/version/V".
        /// </summary>
        public DealerPackageVersionNoJson(Guid id, Guid dealerPackageId, string version, string description) : base(id)
        {
            DealerPackageId = dealerPackageId;
            Version = version;
            Description = description;
            URL = $"packages/{dealerPackageId}/version/{id}";
        }
        /// <summary>
        /// Does the same as the four-argument constructor but also forwards both dates to the base.
        /// </summary>
        public DealerPackageVersionNoJson(Guid id, Guid dealerPackageId, string version, string description, DateTime creationDate, DateTime modificationDate) : base(id, creationDate, modificationDate)
        {
            DealerPackageId = dealerPackageId;
            Version = version;
            Description = description;
            URL = $"packages/{dealerPackageId}/version/{id}";
        }

        public Guid DealerPackageId { get; private set; }

        /// <summary>
        /// URL has no setter, so it never changes, even though Version and Description can be
        /// edited.
        /// </summary>
        public string URL { get; }
        public string Version { get; set;  }
        public string Description { get; set; }
    }

    public class DealerPackageVersionResponse
    {
        /// <summary>
        /// Both values are stored as passed, and nothing checks that the default appears in the
        /// versions list.
        /// </summary>
        public DealerPackageVersionResponse(IList<DealerPackageVersionNoJson> versions, DealerPackageVersionNoJson defaultVersion)
        {
            Versions = versions;
            Default = defaultVersion;
        }

        public IList<DealerPackageVersionNoJson> Versions { get; }
        public DealerPackageVersionNoJson Default { get; }
    }
}
