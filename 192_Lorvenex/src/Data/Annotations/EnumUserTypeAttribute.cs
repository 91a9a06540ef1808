using System;

namespace Lorvenex.Data.Annotations
{
    /// <summary>
    /// Names the user type an enum is offered as.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class EnumUserTypeAttribute : Attribute
    {
        public EnumUserTypeAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// Names the user type value an enum member is offered as.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumUserTypeValueAttribute : Attribute
    {
        public EnumUserTypeValueAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
