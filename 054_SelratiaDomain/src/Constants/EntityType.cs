namespace Selratia.Domain.Constants
{
    /// <summary>
    /// Kind of record a change log entry belongs to; stored as an integer with the entry.
    /// </summary>
    public enum EntityType
    {
        Sample,
        QcJob,
        DbSchemaUpgrade
    }
}
