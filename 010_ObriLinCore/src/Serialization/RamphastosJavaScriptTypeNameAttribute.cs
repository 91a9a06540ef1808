using System;

namespace ObriLin.Core.Serialization;

/// <summary>
/// Marks a view model class whose type name the JavaScript side refers to, so the class keeps a
/// name the client can identify it by. It carries no data; the mark itself is the information.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RamphastosJavaScriptTypeNameAttribute : Attribute, IRamphastosAttribute
{
}
