using System;
using System.Collections.Generic;
using System.Linq;

namespace Lorvenex.Data
{
    /// <summary>
    /// A named value of an instrument's answer.
    /// </summary>
    public abstract class DataValue
    {
        protected DataValue(string name)
        {
            Name = name;
        }

        /// <summary>
        /// A value of the measurement model, known by its number range id.
        /// </summary>
        protected DataValue(int id) : this(id.ToString(System.Globalization.CultureInfo.InvariantCulture))
        {
            Id = id;
        }

        public string Name { get; }

        public int Id { get; }
    }

    /// <summary>
    /// A scale value of a measurement: the value with its statistics.
    /// </summary>
    public class DataValueFloat : DataValue
    {
        public DataValueFloat(int id, float value = float.NaN) : base(id)
        {
            Value = value;
        }

        public float Value { get; set; }

        public float? MinValue { get; set; }

        public float? MaxValue { get; set; }

        public float? StdDev { get; set; }
    }

    public class DataValueGuid : DataValue
    {
        public DataValueGuid(int id, Guid value) : base(id)
        {
            Value = value;
        }

        public Guid Value { get; set; }
    }

    public class DataValueBool : DataValue
    {
        public DataValueBool(int id, bool value) : base(id)
        {
            Value = value;
        }

        public bool Value { get; set; }
    }

    public class DataValueString : DataValue
    {
        public DataValueString(string name, string value) : base(name)
        {
            Value = value;
        }

        public string Value { get; set; }
    }

    public class DataValueInt32 : DataValue
    {
        public DataValueInt32(string name, int? value) : base(name)
        {
            Value = value;
        }

        public int? Value { get; set; }
    }

    public class DataValueDateTime : DataValue
    {
        public DataValueDateTime(string name, DateTimeOffset? value) : base(name)
        {
            Value = value;
        }

        public DateTimeOffset? Value { get; set; }
    }

    /// <summary>
    /// The named values of an answer, looked up by name.
    /// </summary>
    public class DataValueCollection
    {
        private readonly List<object> items = new List<object>();

        public IList<object> Items => items;

        public void Add(object item)
        {
            items.Add(item);
        }

        public object GetItem(string name)
        {
            return items.FirstOrDefault(i => NameOf(i) == name);
        }

        public T GetItem<T>(string name) where T : class
        {
            return items.OfType<T>().FirstOrDefault(i => NameOf(i) == name);
        }

        public string GetValueString(string name) => GetItem<DataValueString>(name)?.Value;

        public int? GetValueInt32(string name) => GetItem<DataValueInt32>(name)?.Value;

        public DateTimeOffset? GetValueDateTime(string name) => GetItem<DataValueDateTime>(name)?.Value;

        private static string NameOf(object item)
        {
            if (item is DataValue value)
                return value.Name;
            if (item is INamedDataItem named)
                return named.Name;
            return null;
        }
    }

    /// <summary>
    /// An item of a <see cref="DataValueCollection"/> that is no <see cref="DataValue"/> but has a name.
    /// </summary>
    public interface INamedDataItem
    {
        string Name { get; }
    }

    /// <summary>
    /// A parameter of a command, sent by name.
    /// </summary>
    public abstract class Parameter
    {
        protected Parameter(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ParameterBool : Parameter
    {
        public ParameterBool(string name, bool value) : base(name)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    /// <summary>
    /// The error an instrument answers a command with.
    /// </summary>
    public class DataCommandError
    {
        public DataCommandError(int code, string message)
        {
            Code = code;
            Message = message;
        }

        public int Code { get; }

        public string Message { get; }
    }

    /// <summary>
    /// The answer of an instrument to a command: its values or its error.
    /// </summary>
    public class DataCommandResult
    {
        public DataCommandResult(DataValueCollection items, DataCommandError error)
        {
            Items = items;
            Error = error;
        }

        public DataValueCollection Items { get; }

        public DataCommandError Error { get; }
    }
}
