namespace Selratia.ScientificEngine.WebAPI.Contracts;

/// <summary>
/// Value has no meaning without Unit; compare or convert only after matching units.
/// </summary>
public record ViscosityDto(
    double Value,
    ViscosityUnitEnum Unit
);
