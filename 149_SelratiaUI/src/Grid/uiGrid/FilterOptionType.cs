/*
 * Provides a fixed set of named filter kinds, each wrapping a string value, and looks them up by
 * that value, falling back to INPUT. Every instance registers itself in a static dictionary from
 * its private constructor.
 */
using System.Collections.Generic;

namespace Selratia.Ui.Grid.uiGrid
{
    public class FilterOptionType
    {
        public string Value { get; }

        /// <summary>
        /// Declared above the static instances because static initializers run in textual order. If
        /// it came after them, each constructor's Add would run against a null dictionary during
        /// type initialization.
        /// </summary>
        private static readonly Dictionary<string, FilterOptionType> AllElementsDictionaryByValue = new Dictionary<string, FilterOptionType>();

        public static readonly FilterOptionType STARTS_WITH = new FilterOptionType("2");
        public static readonly FilterOptionType ENDS_WITH = new FilterOptionType("4");
        public static readonly FilterOptionType EXACT = new FilterOptionType("8");
        public static readonly FilterOptionType CONTAINS = new FilterOptionType("16");
        public static readonly FilterOptionType GREATER_THAN = new FilterOptionType("32");
        public static readonly FilterOptionType GREATER_THAN_OR_EQUAL = new FilterOptionType("64");
        public static readonly FilterOptionType LESS_THAN = new FilterOptionType("128");
        public static readonly FilterOptionType LESS_THAN_OR_EQUAL = new FilterOptionType("256");
        public static readonly FilterOptionType NOT_EQUAL = new FilterOptionType("512");

        public static readonly FilterOptionType SELECT = new FilterOptionType("select");
        public static readonly FilterOptionType INPUT = new FilterOptionType("input");


        private FilterOptionType(string value)
        {
            Value = value;
            // Dictionary.Add throws on a repeated key, so two instances sharing a value would make
            // type initialization fail.
            AllElementsDictionaryByValue.Add(value, this);
        }

        /// <summary>
        /// Uses an exact, case-sensitive match. For example, "32" gives GREATER_THAN, "select"
        /// gives SELECT, and an unknown value such as "99" gives INPUT. A null value throws from
        /// ContainsKey.
        /// </summary>
        public static FilterOptionType FromValueOrDefault(string value)
        {
            return !AllElementsDictionaryByValue.ContainsKey(value) ? Default() : AllElementsDictionaryByValue[value];
        }

        public static FilterOptionType Default()
        {
            return INPUT;
        }



    }
}
