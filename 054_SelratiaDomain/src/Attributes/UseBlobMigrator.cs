/*
 * Class-level attribute that records a blob migrator type and the current blob version for the
 * class it annotates.
 */
using System;

namespace Selratia.Domain.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UseBlobMigrator : Attribute
    {
        public UseBlobMigrator(Type blobMigratorType, int currentBlobVersion)
        {
            BlobMigratorType = blobMigratorType;
            Version = currentBlobVersion;
        }

        public Type BlobMigratorType { get; }
        public int Version { get; }
    }
}
