/*
 * Wraps an optional double as the upper inner limit, through NonNaNDouble.
 */
namespace Selratia.Specify.Infrastructure.Persistence.Entities.ValueTypes;

public class UpperInner(double? d) : NonNaNDouble(d);
