/*
 * Lists the data types a UI grid column can have, each with a type string and CSS classes for its
 * cells and header; instances append themselves to a static list in declaration order, which
 * AllValues exposes read-only.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Constants
{
    public class UiGridDataType
    {
        /// <summary>
        /// The padding spaces keep these classes as separate tokens when they are concatenated with
        /// other class strings.
        /// </summary>
        private const string GridCellNumber = " grid-cell-number ";
        private const string GridHeaderAlignRight = " grid-header-align-right ";
        
        public static IReadOnlyList<UiGridDataType> AllValues
        {
            get { return allValues; }
        }

        /// <summary>
        /// Has to be initialized before the instances below add to it. Because it is a list, it
        /// does not reject repeated type strings.
        /// </summary>
        private static readonly List<UiGridDataType> allValues = new List<UiGridDataType>();

        public static readonly UiGridDataType String = new UiGridDataType("string", string.Empty, string.Empty);
        public static readonly UiGridDataType Boolean = new UiGridDataType("boolean", string.Empty, string.Empty);
        /// <summary>
        /// Number is the only type with non-empty cell and header classes.
        /// </summary>
        public static readonly UiGridDataType Number = new UiGridDataType("number", GridCellNumber, GridHeaderAlignRight);
        public static readonly UiGridDataType Date = new UiGridDataType("date", string.Empty, string.Empty);
        public static readonly UiGridDataType Object = new UiGridDataType("object", string.Empty, string.Empty);
        public static readonly UiGridDataType NumberStr = new UiGridDataType("numberStr", string.Empty, string.Empty);

        private UiGridDataType(string type, string gridCellClass, string headerCellClass)
        {
            this.Type = type;
            this.GridCellClass = gridCellClass;
            this.HeaderCellClass = headerCellClass;
            allValues.Add(this);
        }

        public string Type { get; }

        public string GridCellClass { get; }

        public string HeaderCellClass { get; }
    }
}
