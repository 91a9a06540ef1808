/*
 * Marker subclass of OurNotMappedAttribute that adds no members.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public class DeblobbedEntityAttribute : OurNotMappedAttribute { }
