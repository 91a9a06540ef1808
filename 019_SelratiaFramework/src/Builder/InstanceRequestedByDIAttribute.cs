using System;

namespace Selratia.Framework.Builder;

/// <summary>
/// Marks a constructor parameter whose instance is handed in by the dependency injection
/// container that creates the object (e.g. the object factory a driver is built with).
/// </summary>
[AttributeUsage(AttributeTargets.Parameter)]
public sealed class InstanceRequestedByDIAttribute : Attribute
{
}
