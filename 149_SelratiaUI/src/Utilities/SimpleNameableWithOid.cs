/*
 * Minimal notifying INameableWithOid that stores the name and Oid given to its constructor; both
 * stay settable.
 */
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Ui.Utilities
{
    public class SimpleNameableWithOid(string name, Guid oid) : NotifyingObject, INameableWithOid
    {
        public string Name { get; set; } = name;
        public Guid Oid { get; set; } = oid;
    }
}
