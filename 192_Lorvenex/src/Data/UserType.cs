using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Data
{
    /// <summary>
    /// A named list of values an instrument offers for a setting.
    /// </summary>
    public class UserType
    {
        public UserType(string name)
        {
            Name = name;
            Values = new List<UserTypeValue>();
        }

        public string Name { get; }

        public IList<UserTypeValue> Values { get; }

        public override string ToString() => Name;
    }

    public class UserTypeValue
    {
        public UserTypeValue(UserType userType, string name)
        {
            UserType = userType;
            Name = name;
        }

        public UserType UserType { get; }

        public string Name { get; }

        /// <summary>
        /// The value's identifier (the name it is known by).
        /// </summary>
        public string Value => Name;

        public override string ToString() => Name;
    }

    /// <summary>
    /// The user types of an instrument by name; a type added again replaces the earlier one.
    /// </summary>
    public class UserTypeCollection
    {
        private readonly List<UserType> types = new List<UserType>();

        public IEnumerable<UserType> Types => types;

        public void AddType(UserType userType)
        {
            types.RemoveAll(t => t.Name == userType.Name);
            types.Add(userType);
        }

        public UserType this[string name] => types.FirstOrDefault(t => t.Name == name);
    }
}
