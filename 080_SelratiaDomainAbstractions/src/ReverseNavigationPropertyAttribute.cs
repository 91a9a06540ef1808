/*
 * Marker subclass of ModelPropertyAttribute with no members.
 */
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.Abstractions;

public class ReverseNavigationPropertyAttribute : ModelPropertyAttribute { }
