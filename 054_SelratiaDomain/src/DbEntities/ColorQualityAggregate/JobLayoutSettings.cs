/*
 * Root of a stored job layout: it holds the tab settings, which the constructor creates so a new
 * object never has them null, and a BlobVersion that new instances take from ConstBlobVersion, the
 * same constant handed to UseBlobMigrator.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Attributes;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    [UseBlobMigrator(typeof(Selratia.Domain.BlobMigration.JobLayoutSettingsMigrator), JobLayoutSettings.ConstBlobVersion)]
    public class JobLayoutSettings : ModelBase
    {
        public const int ConstBlobVersion = 2;

        [ModelProperty(PropertyAlias = "_BlVe")]
        public int BlobVersion { get; set; } = ConstBlobVersion;

        public JobLayoutSettings()
        {
            JobLayoutTabSettings = new JobLayoutTabSettings();
        }

        [ModelProperty(PropertyAlias = "QcLaTaSe")]
        public JobLayoutTabSettings JobLayoutTabSettings { get; set; }
    }
}
