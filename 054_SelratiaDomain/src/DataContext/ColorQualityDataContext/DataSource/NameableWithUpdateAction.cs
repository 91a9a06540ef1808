using System;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;

/// <summary>
/// Wraps an INameable so that a real rename also runs a callback.
/// </summary>
public class NameableWithUpdateAction : INameable, IHasReadableName
{
    private readonly Action updateAction;
    private readonly INameable nameable;

    public NameableWithUpdateAction(Action updateAction, INameable nameable)
    {
        Check.NullCheck(nameable, nameof(nameable), ".ctor");

        this.updateAction = updateAction;
        this.nameable = nameable;
    }

    public string Name
    {
        get => nameable.Name;
        set
        {
            // The current and new names are compared with a null-safe string.Equals; renaming
            // to the same value neither assigns nor calls the callback.
            if (string.Equals(nameable.Name, value))
            {
                return;
            }

            nameable.Name = value;
            updateAction?.Invoke();
        }
    }
}
