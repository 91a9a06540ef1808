/*
 * Marker subclass of ModelPropertyAttribute that adds no members.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Selratia.Domain.Abstractions;

public class BlobbedEntityAttribute : ModelPropertyAttribute { }
