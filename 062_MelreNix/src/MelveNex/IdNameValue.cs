using System.Collections.Generic;

namespace MelreNix.MelveNex;

/// <summary>
/// One entry of a counted id, name and value section of a reply: after the count, each entry
/// takes three slots (id, name, value). Index is the entry's position in its section, which for
/// the transfer scales is the column in the value grid.
/// </summary>
public class IdNameValue
{
    public IdNameValue()
    {
    }

    public IdNameValue(short id, string name, object? value)
    {
        Id = id;
        Name = name;
        Value = value;
    }

    public short Id { get; set; }
    public string Name { get; set; }
    public object? Value { get; set; }
    public int Index { get; set; }

    public static IDictionary<short, IdNameValue> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<IdNameValue>(data, offsetOfCount);
    }

    protected static IDictionary<short, T> CreateDictionary<T>(IList<object> data, int offsetOfCount)
        where T : IdNameValue, new()
    {
        var count = (short)data[offsetOfCount];
        IDictionary<short, T> result = new Dictionary<short, T>(count);
        for (var i = 0; i < count; i++)
        {
            var entry = new T
            {
                Id = (short)data[offsetOfCount + 1 + 3 * i],
                Name = (string)data[offsetOfCount + 2 + 3 * i],
                Value = data[offsetOfCount + 3 + 3 * i],
                Index = i
            };
            result.Add(entry.Id, entry);
        }

        return result;
    }
}

public class Setting : IdNameValue
{
    public Setting()
    {
    }

    public Setting(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, Setting> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<Setting>(data, offsetOfCount);
    }
}

/// <summary>
/// The identification parameters of a standard or test series (colour, sample name, ...).
/// </summary>
public class IdParam : IdNameValue
{
    public IdParam()
    {
    }

    public IdParam(short id, string name, object? value) : base(id, name, value)
    {
    }

    public static new IDictionary<short, IdParam> CreateDictionary(IList<object> data, int offsetOfCount)
    {
        return CreateDictionary<IdParam>(data, offsetOfCount);
    }

    /// <summary>
    /// The device's ids of the colour and sample-name parameters are not in the tree; they are
    /// only read from a device's reply, which never comes here.
    /// </summary>
    public static short Color => throw new System.NotSupportedException("The device's id of the colour parameter is not known.");
    public static short StdSample => throw new System.NotSupportedException("The device's id of the sample-name parameter is not known.");
}
