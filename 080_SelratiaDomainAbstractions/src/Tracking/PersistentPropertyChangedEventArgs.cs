/*
 * Marks a persistent change; ModelBase's SetValuePersistent methods raise this instead of plain
 * args.
 */
using System.ComponentModel;

namespace Selratia.Domain.Abstractions.Tracking;

public class PersistentPropertyChangedEventArgs : PropertyChangedEventArgs {
    public PersistentPropertyChangedEventArgs(string propertyName)
        : base(propertyName) {}
}
