/*
 * Immutable pair of a display name and a Guid oid, both set once by the constructor.
 */
using System;

namespace Selratia.Ui.Library.Models
{
    public class ColorHubCollectionModel
    {
        public ColorHubCollectionModel(string displayName, Guid oid)
        {
            DisplayName = displayName;
            Oid = oid;
        }
        public string DisplayName { get; }
        public Guid Oid { get; }
    }
}
