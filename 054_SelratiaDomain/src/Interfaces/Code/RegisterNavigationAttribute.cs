using System;

namespace Selratia.Domain.Interfaces.Code;

/// <summary>
/// Registers a view for navigation under the given name.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class RegisterNavigationAttribute : Attribute
{
    public RegisterNavigationAttribute(string navigationName)
    {
        NavigationName = navigationName;
    }

    public string NavigationName { get; }
}
