/*
 * An attribute that carries one string fixed where it is applied; Value returns that string
 * unchanged, null included.
 */
using System;

namespace Selratia.Framework.Enum
{
    /// <summary>
    /// This is a 'string value' attribute that was designed to be used in conjunction with
    /// an enum and an extension method.  The attribute allows us to define a string value
    /// for an enumeration... so that string and enumeration can be used interchangeably.
    /// </summary>
    public class StringValueAttribute : Attribute
    {
        //***[ Constructor ]***
        public StringValueAttribute(string value)
        {
            // Set once at construction; nothing offers a way to change it afterwards.
            _value = value;
        }

        //***[ Properties ]***
        private readonly string _value;
        public string Value { get { return _value; } }
    }
}
