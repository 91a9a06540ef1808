/*
 * Ordered map from a string key to a label and a value. keyList keeps insertion order, table holds
 * a LabelValueItem per key, and every mutating method updates both so that they list the same
 * keys. Put appends new keys and replaces existing ones in place, and the text methods walk
 * keyList so they print or serialize in that order. FromSerialString parses the ToSerialString
 * format back, returning every value as a string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Selratia.Framework.Collections;

#region Using Directives

#endregion

public class KeyValuePairs
{
    /// <summary>
    /// Keys in insertion order; an index here is the position reported by Put and used by GetKey
    /// and Delete(int).
    /// </summary>
    private readonly IList<string> keyList;
    /// <summary>
    /// Maps each key to its LabelValueItem; lookups go through this field, while order comes from
    /// keyList.
    /// </summary>
    private readonly IDictionary<string, object> table;

    #region Constructors

    /// <summary>
    ///     Constructor for key,value pairs.
    /// </summary>
    public KeyValuePairs()
    {
        this.keyList = new List<string>();
        this.table = new Dictionary<string, object>();
    }
        
    /// <summary>
    ///     Construct for one key,label value pair
    /// </summary>
    /// <param name="key"></param>
    /// <param name="label"></param>
    /// <param name="val"></param>
    public KeyValuePairs(string key, string label, object val) : this()
    {
        Put(key, label, val);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Counts keyList, which stays the same size as table as long as callers do not change the list
    /// returned by GetKeyList.
    /// </summary>
    public int Count => this.keyList.Count;

    /// <summary>
    /// Immutable label/value pair stored per key; Set replaces the whole item because Val is
    /// readonly.
    /// </summary>
    public class LabelValueItem : ILabelValueData
    {
        public readonly object Val;

        public LabelValueItem(string lbl, object v)
        {
            Label = lbl;
            Val = v;
        }

        public string Label { get; }

        public object Value => Val;
    }

    public List<ILabelValueData> LabelValue
    {
        get
        {
            // Rebuilt on every read, so each access returns a new list of new items in key order.
            var labelValuePairs = new List<ILabelValueData>(this.keyList.Count);

            foreach (var key in this.keyList)
            {
                LabelValueItem data = new(GetLabel(key), Get(key));
                labelValuePairs.Add(data);
            }

            return labelValuePairs;
        }
    }

    #endregion

    #region Methods

    /// <summary>Adds OR replaces the data for a given key.</summary>
    /// <param name="key">The string key name that the value is associated with.</param>
    /// <param name="label"></param>
    /// <param name="val">The value to set the key to.</param>
    /// <returns>The position of this key within the list the key was added to.</returns>
    public int Put(string key, string label, object val)
    {
        // A null key throws ArgumentNullException from the dictionary. Replacing an entry keeps
        // the key's position in keyList, so the order reflects first insertion only.
        if (this.table.ContainsKey(key))
            this.table[key] = new LabelValueItem(label, val);
        else
        {
            this.keyList.Add(key);
            this.table.Add(key, new LabelValueItem(label, val));
        }

        // IndexOf scans the list, so Put takes time proportional to the number of keys; a new key
        // returns Count - 1.
        return this.keyList.IndexOf(key);
    }

    public void Put(string key, object val)
    {
        // The key doubles as the label, so ToString prints the key itself.
        Put(key, key, val);
    }

    /// <summary>
    ///     Get the value for a given key.
    /// </summary>
    /// <param name="key">The string key name that the value is associated with.</param>
    /// <returns>The value at the key or null if the key was not set</returns>
    public object Get(string key)
    {
        if (key != null && this.table.ContainsKey(key))
        {
            // The cast relies on every table entry being a LabelValueItem, which holds because
            // only this class writes to table.
            var item = (LabelValueItem)this.table[key];
            return item?.Val;
        }

        return null;
    }

    /// <summary>
    /// Set the value for the key if the key already exists. Unlike put, Set doesnt add the key if it doesnt exist.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public void Set(string key, object value)
    {
        // Unknown keys are ignored and a null key throws ArgumentNullException; the stored label
        // is kept and only the value changes.
        if (!this.table.ContainsKey(key)) return;

        if (this.table[key] is LabelValueItem item)
        {
            this.table[key] = new LabelValueItem(item.Label, value);
        }
    }

    /// <summary> </summary>
    /// <returns>The key names for this PropertyDictionary in the order that they were added.</returns>
    public IList<string> GetKeyList()
    {
        // Returns the live list, not a copy, so adding or removing through it leaves keyList and
        // table out of step.
        return this.keyList;
    }

    /// <summary>
    /// Returns the whole label/value item, or null when the key is absent; a null key throws.
    /// </summary>
    public ILabelValueData TryGetLabel(string key)
    {
        this.table.TryGetValue(key, out var item);
        return item as ILabelValueData;
    }

    public bool HasKey(string key)
    {
        return key != null && this.table.ContainsKey(key);
    }

    /// <summary>
    ///     Get the label for a given key.
    /// </summary>
    /// <param name="key">The string key name that the label is associated with.</param>
    /// <returns>The label at the key or null if the key was not set</returns>
    public string GetLabel(string key)
    {
        if (key == null || !this.table.ContainsKey(key)) return null;
        var item = (LabelValueItem)this.table[key];
        return item?.Label;
    }

    /// <summary>
    ///     Returns the key string at the given key list index or null.
    /// </summary>
    /// <param name="index">The index position of a key string.</param>
    /// <returns>The key at the index position or null if the index is outside of the List's bounds.</returns>
    public string GetKey(int index)
    {
        if (index >= 0 && index < this.keyList.Count)
        {
            return this.keyList[index];
        }

        return null;
    }

    /// <summary>
    ///     Returns the index position of a key.
    /// </summary>
    /// <param name="key">The key to look up.</param>
    /// <returns>The index of the key, or List.NotFound if unknown.</returns>
    int GetIndex(string key)
    {
        // IndexOf gives -1 for an unknown key, the same as KeyNotFound, so callers only need to
        // test for a negative result.
        return key != null ? this.keyList.IndexOf(key) : KeyNotFound;
    }

    /// <summary>
    ///     Remove the data at an index.  Does nothing if the index is out of bounds.
    /// </summary>
    /// <param name="index">The index position to delete.</param>
    public void Delete(int index)
    {
        var key = GetKey(index);
        if (key != null)
        {
            // Removing from keyList shifts later keys down, so indexes taken before a Delete are
            // stale after it.
            this.keyList.RemoveAt(index);
            this.table.Remove(key);
        }
    }

    public void Delete(string key)
    {
        var index = GetIndex(key);
        if (index < 0) return;

        this.keyList.RemoveAt(index);
        this.table.Remove(key);
    }

    public void Clear()
    {
        this.keyList.Clear();
        this.table.Clear();
    }

    /// <summary>
    ///     Put all the key/value pairs from another KeyValuePairs into this one, replacing existing keys.
    /// </summary>
    /// <param name="other"></param>
    public void Merge(KeyValuePairs other)
    {
        // Each key of other is Put in other's order: new keys are appended, and existing keys keep
        // their position but take other's label and value.
        if (other.Count == 0) return;
        var otherKeys = other.GetKeyList();
        for (var i = 0; i < other.Count; i++)
        {
            Put(otherKeys[i], other.GetLabel(otherKeys[i]), other.Get(otherKeys[i]));
        }
    }

    const int KeyNotFound = -1;

    public override string ToString()
    {
        var sb = new StringBuilder();
        foreach (var key in this.keyList)
        {
            // get key label and add spaces
            var keyLabel = GetLabel(key);
            // Pads the label to 30 characters so the values line up after the tab; a null label,
            // possible through Put(key, null, value), throws here.
            keyLabel = keyLabel.PadRight(30, ' ');

            // append keylabel + value
            sb.Append(keyLabel);
            sb.Append("\t");
            // StringBuilder.Append(object) uses the value's ToString and appends nothing for null.
            sb.Append(Get(key));
            sb.Append(Environment.NewLine);
        }

        return sb.ToString();
    }

    public string ToSingleLineString()
    {
        var sb = new StringBuilder();
        for (var i = 0; i < this.keyList.Count; i++)
        {
            var label = GetLabel(this.keyList[i]);
            sb.Append(label);
            sb.Append(": ");
            sb.Append(Get(this.keyList[i]));
            // Two spaces separate the entries but none follow the last one, as in "a: 1  b: 2".
            if (i + 1 < this.keyList.Count) sb.Append("  ");
        }

        return sb.ToString();
    }

    public string ToSerialString()
    {
        var serialString = new StringBuilder();

        foreach (var key in this.keyList)
        {
            serialString.Append(key);
            // Each line is key|@|label|@|value, and a null label or value is written as empty
            // text.
            serialString.Append("|@|");
            serialString.Append(GetLabel(key));
            serialString.Append("|@|");
            serialString.Append(Get(key));
            serialString.Append(Environment.NewLine);
        }

        return serialString.ToString();
    }

    public double GetRoundedValue(string key)
    {
        // The value must be a string or the cast throws. Percent signs and spaces are trimmed from
        // both ends, and float.Parse uses the current culture. With a period as the decimal
        // separator, "12.5 %" gives 12.5 and "3.14159" gives 3.14.
        return Math.Round(float.Parse(((string)Get(key)).Trim(new [] { '%', ' ' }))
            , 2);
    }

    public static KeyValuePairs FromSerialString(string serialString)
    {
        var keyValuePairs = new KeyValuePairs();
        if (string.IsNullOrEmpty(serialString))
            return keyValuePairs;
        // Blank lines are dropped, and lines must end with this platform's Environment.NewLine, as
        // ToSerialString writes them.
        var lines = serialString.Split(new[] { Environment.NewLine}, StringSplitOptions.RemoveEmptyEntries);
        foreach (var line in lines)
        {
            var keyLabelValue = line.Split(new[] { "|@|"}, StringSplitOptions.None);
            // Lines with fewer than three fields are skipped, and fields past the third are
            // ignored, so a value containing the separator is cut at that point.
            if (keyLabelValue.Length < 3)
                continue;
            // Every value comes back as a string, whatever type was serialized. A repeated key
            // keeps its first position and takes the label and value of its last line.
            keyValuePairs.Put(keyLabelValue[0], keyLabelValue[1], keyLabelValue[2]);
        }

        return keyValuePairs;
    }

    #endregion
}
