namespace Selratia.Domain.DbEntities;

/// <summary>
/// Database settings the entity mappings share, such as the schema of the lookup tables.
/// </summary>
public static class ApplicationConstants
{
    /// <summary>
    /// Schema of the colour quality lookup tables; the database's default schema.
    /// </summary>
    public const string DatabaseSchemaName = "dbo";
}
