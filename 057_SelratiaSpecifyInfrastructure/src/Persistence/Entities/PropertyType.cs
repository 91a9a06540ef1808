using System;

namespace Selratia.Specify.Infrastructure.Persistence.Entities
{
    public class PropertyType
    {
        public Guid PropertyTypeOid { get; set; }

        public string PropertyTypeId { get; set; }

        public string TableName { get; set; }

        /// <summary>
        /// Min, max and default values are kept as strings, so DataType is what decides how they
        /// are read.
        /// </summary>
        public int DataType { get; set; }

        public string? MinValue { get; set; }

        public string? MaxValue { get; set; }

        public string RegEx { get; set; }

        public string DefaultLabel { get; set; }

        public int? SortOrder { get; set; }

        public bool? Private { get; set; }

        public bool? Mandatory { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// ParentId, which is nullable, refers to another definition's string id, so a property
        /// type can depend on a parent.
        /// </summary>
        public string? ParentId { get; set; }

        public Guid? ContainerOid { get; set; }

        public string? ParentValueRegEx { get; set; }


        #region Associations

        /// <summary>
        /// Declared as a single navigation and not as a collection, so it cannot hold the several
        /// Property rows of a type and is not mapped.
        /// </summary>
        public virtual Property? Property { get; set; }
        #endregion
    }
}
