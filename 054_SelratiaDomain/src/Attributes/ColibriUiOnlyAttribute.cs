using System;

namespace Selratia.Domain.Attributes
{
    // used by 149_SelratiaUI
    /// <summary>
    /// Marks a view model that only the Colibri UI uses.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ColibriUiOnlyAttribute : Attribute
    {
    }
}
