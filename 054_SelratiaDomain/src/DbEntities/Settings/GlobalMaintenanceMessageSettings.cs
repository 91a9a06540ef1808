/*
 * A maintenance notice: Active is false and Message is null until assigned. Nothing here ties the
 * two together.
 */
namespace Selratia.Domain.DbEntities.Settings;

using global::Selratia.Domain.Abstractions;

public class GlobalMaintenanceMessageSettings
{
    [ModelProperty(PropertyAlias = "Ac")]
    public bool Active { get; set; }

    [ModelProperty(PropertyAlias = "Me")]
    public string Message { get; set; }
}
