/*
 * An immutable template entry that pairs a name and a color with an index; its getter-only
 * properties are set once by the constructor, which JsonConstructor makes Newtonsoft.Json use when
 * deserializing.
 */
using System;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;
using Newtonsoft.Json;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate
{
    public class JobLimitValueTemplate : ModelBase, ILimitValueTemplate
    {
        [JsonConstructor]
        public JobLimitValueTemplate(string name, string color, int index)
        {
            Name = name;
            Color = color;
            Index = index;
        }

        public string Name { get; }
        public string Color { get; }
        public int Index { get; }

        /// <summary>
        /// For example, name "A", color "B" and index 3 give "A|B|3".
        /// </summary>
        public override string ToString()
        {
            return $"{Name}|{Color}|{Index}";
        }
    }
}
