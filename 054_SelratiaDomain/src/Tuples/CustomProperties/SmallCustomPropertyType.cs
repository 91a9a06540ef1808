/*
 * Lightweight property type holding an id and a display name, together with a container that
 * snapshots a sequence of such types and renders them as one line of text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Domain.Tuples.CustomProperties
{
    public class SmallCustomPropertyType
    {
        public SmallCustomPropertyType(string id, string displayName)
        {
            this.Id = id;
            this.DisplayName = displayName;
        }

        public string Id { get; }

        public string DisplayName { get; }

        public override string ToString()
        {
            return $"{DisplayName} ({Id})";
        }
    }

    public class SmallCustomPropertyTypeContainer
    {
        public SmallCustomPropertyTypeContainer(IEnumerable<SmallCustomPropertyType> propertyTypes)
        {
            // Copies the sequence into a new list, so later changes to the source do not alter the
            // container; a null source makes the List constructor throw.
            PropertyTypes = new List<SmallCustomPropertyType>(propertyTypes);
        }

        public IReadOnlyCollection<SmallCustomPropertyType> PropertyTypes { get; }

        public override string ToString()
        {
            // Each entry becomes 'Name (Id); ', so two types give 'A (1); B (2); ' with a trailing
            // separator; a null entry contributes just '; '.
            return
                string.Concat(PropertyTypes.Select(pt => pt?.ToString() + "; "));
        }
    }
}
