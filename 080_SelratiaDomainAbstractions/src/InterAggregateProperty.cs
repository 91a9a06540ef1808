/*
 * Marker subclass of OurNotMappedAttribute with no members of its own.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public class InterAggregateProperty : OurNotMappedAttribute { }
