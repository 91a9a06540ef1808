/*
 * Holds a single visibility provider in a public static field shared by the whole process; it
 * stays null until some caller assigns it.
 */
using System;

namespace Selratia.Domain.Attributes.Converter
{
    public static class AttributeConversionMetaData
    {
        public static Selratia.Domain.Interfaces.Domain.IAttributeVisibilityProvider CurrentAttributeVisibilityProvider;
    }
}
