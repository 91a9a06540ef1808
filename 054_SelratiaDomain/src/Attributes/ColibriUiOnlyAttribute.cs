using System;

namespace Selratia.Domain.Attributes
{
    /// <summary>
    /// Marks a view model that only the Colibri UI uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ColibriUiOnlyAttribute : Attribute
    {
    }
}
