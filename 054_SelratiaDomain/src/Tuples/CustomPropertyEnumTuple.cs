/*
 * Validates and holds one custom property type together with its enumeration values, an optional
 * property and an optional parent tuple, exposing only the type's id.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.CustomProperties;

namespace Selratia.Domain.Tuples
{
    public class CustomPropertyEnumTuple
    {
        public CustomPropertyEnumTuple(PropertyType type, Property property, List<PropertyEnumeration> enumValues, CustomPropertyEnumTuple parent)
        {
            // A null type or list raises ArgumentException rather than ArgumentNullException,
            // while property and parent may be null.
            if (type is null)
                throw new ArgumentException("type==null");
            if (enumValues == null)
                throw new ArgumentException("enumValues==null");

            string typeId = type.PropertyTypeId;
            // Every value must carry the same PropertyTypeId as the type, compared ordinally; an
            // empty list passes.
            foreach (PropertyEnumeration enumValue in enumValues)
            {
                if (!string.Equals(typeId, enumValue.PropertyTypeId))
                {
                    throw new ArgumentException("Mixed PropertyType!");
                }
            }

            Type = type;
            Property = property;
            EnumValues = enumValues;
            Parent = parent;

            // The parent link is checked only when a parent is given and the type names a
            // ParentId: ParentId "A" with a parent whose type id is "B" throws.
            if (Parent != null)
            {
                string typeParentId = Type.ParentId;
                if (!string.IsNullOrEmpty(typeParentId))
                {
                    if (!typeParentId.Equals(Parent.Id))
                    {
                        throw new ArgumentException("Wrong parameter 'parent'.");
                    }
                }
            }
        }

        private PropertyType Type { get; }

        private Property Property { get; }

        private List<PropertyEnumeration> EnumValues { get; }

        private CustomPropertyEnumTuple Parent { get; }

        public string Id => Type.PropertyTypeId;
    }
}
