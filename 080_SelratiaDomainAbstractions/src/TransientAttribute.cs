/*
 * Marker subclass of OurNotMappedAttribute with no members.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public class TransientAttribute : OurNotMappedAttribute { }
