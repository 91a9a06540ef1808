/*
 * Dictionary whose Get returns a fixed fallback value for missing keys instead of throwing. The
 * fallback is set only through the constructors, and it stays default(TValue) for the
 * parameterless and capacity-only ones.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace Selratia.Framework.Collections;

#region Using Directives

#endregion

/// <summary>
///     Extension of the Dictionary class to support defaults.
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
public class MDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
    TValue defaultValue;

    public MDictionary()
    {
    }

    public MDictionary(int capacity) : base(capacity)
    {
        // we just want to expose this constructor from Dictionary
    }

    public MDictionary(TValue defaultValue)
    {
        DefaultValue = defaultValue;
    }

    public MDictionary(TValue defaultValue, int capacity)
        : base(capacity)
    {
        DefaultValue = defaultValue;
    }

    TValue DefaultValue
    {
        [DebuggerStepThrough]
        get => this.defaultValue;
        [DebuggerStepThrough]
        set => this.defaultValue = value;
    }

    public TValue Get(TKey key)
    {
        lock (this)
        {
            // Locks on the instance, so Get calls are serialized against each other; the inherited
            // indexer still throws KeyNotFoundException for a missing key.
            if (!TryGetValue(key, out var retVal))
                retVal = DefaultValue;

            return retVal;
        }
    }
}
