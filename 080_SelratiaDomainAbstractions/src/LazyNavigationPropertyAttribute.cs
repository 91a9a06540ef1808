/*
 * Marker subclass of ModelPropertyAttribute that defines no members.
 */
namespace Selratia.Domain.Abstractions;

public class LazyNavigationPropertyAttribute : ModelPropertyAttribute { }
