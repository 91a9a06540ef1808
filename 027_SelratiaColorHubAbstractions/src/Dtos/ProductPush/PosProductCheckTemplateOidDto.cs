namespace Selratia.ColorHub.Abstractions.Dtos.ProductPush;

/// <summary>
/// Wraps one product template oid for a check request.
/// </summary>
public class PosProductCheckTemplateOidDto(Guid productTemplateOid)
{
    public Guid ProductTemplateOid { get; } = productTemplateOid;
}
