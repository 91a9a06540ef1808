/*
 * Wraps an optional double as the upper outer limit, through NonNaNDouble.
 */
namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class UpperOuter(double? d) : NonNaNDouble(d);
