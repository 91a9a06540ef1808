/*
 * Mutable reporting record for a can: formulation type and name, prefilled and actual amounts,
 * cost, counts and total amount.
 */
namespace Selratia.Domain.Interfaces.Biz.Reporting;

public interface ICanData
{
    string? FormulationType { get; set; }
    string? Name { get; set; }

    double PrefilledAmount { get; set; }
    double ActualAmount { get; set; }
    double Cost { get; set; }
    int NumberProduced { get; set; }
    int Numbers { get; set; }
    double TotalAmount { get; set; }
}
