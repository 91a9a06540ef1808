/*
 * Data holder that links one CanData record to a list of binder product code strings and an IsT
 * flag.
 */
using Selratia.Domain.DbEntities.TintingAggregate;
using Selratia.Framework.Enum;

namespace Selratia.Services.Legacy.ColorHubExporters.PrismaPro.Entities;

/// <summary>
/// PrismaPro can size.
/// </summary>
public class PrismaProCanSize
{
    public bool IsT { get; set; }
    public List<string> CanDataBinderProductCodeList { get; set; }
    public CanData CanData { get; set; }
}
