using System;

namespace Selratia.Dispenser.Driver.Annotations
{
    /// <summary>
    /// Marks a method that raises a change notification for the property whose name it takes
    /// (read by code analysis; no effect at run time).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; private set; }
    }
}
