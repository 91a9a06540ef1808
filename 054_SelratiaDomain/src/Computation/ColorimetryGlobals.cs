/*
 * Keeps process-wide colorimetry settings in static state: an observer enum and an illuminant name
 * held in fields, plus the active illuminant list and two user-defined lights held by a light
 * factory resolved during static initialisation. Every setter compares the new value with the
 * current one. Only when they differ does it store the value and raise the static OnValueChanged
 * event with a fixed setting name. Illuminant, Observer and StdIllObs are rebuilt from the stored
 * values on every read, so they always follow the latest setter call.
 */
using System.Collections.Generic;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Collections;

namespace Selratia.Domain.Computation;

public class ColorimetryGlobals
{
    #region Events

    public delegate void ValueChangedEventHandler(ValueChangedEvent ev);

    /// <summary>
    /// Static, so subscribers stay attached for the life of the process, and handlers run
    /// synchronously inside whichever setter raised the change.
    /// </summary>
    public static event ValueChangedEventHandler OnValueChanged;

    /// <summary>
    /// Carries only the changed setting's name: OBSERVER, ILLUMINANT, ACTIVE_ILLUMINANTS,
    /// USER_LIGHT_1 or USER_LIGHT_2.
    /// </summary>
    public class ValueChangedEvent
    {
        private readonly string name;

        public ValueChangedEvent(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return name;
            }
        }
    }

    #endregion

    #region properties

    /// <summary>
    /// observer.
    /// </summary>
    public static OBSERVER OBSERVER
    {
        get
        {
            return observer;
        }
        set
        {
            if (observer != value)
            {
                observer = value;
                FireChangeEvent("OBSERVER");
            }
        }
    }

    /// <summary>
    /// illuminant.
    /// </summary>
    public static string ILLUMINANT
    {
        get
        {
            return illuminant;
        }
        set
        {
            if (illuminant != value)
            {
                illuminant = value;
                FireChangeEvent("ILLUMINANT");
            }
        }
    }

    public static StdIlluminantObserver StdIllObs =>
        StdIlluminantObserver.TryFromIllAndObs(Illuminant, Observer);

    public static StdIlluminant Illuminant =>
        StdIlluminant.FromString(ILLUMINANT);

    /// <summary>
    /// Passes the OBSERVER enum's underlying integer to StdObserver.FromInt, so every enum value
    /// has to be an integer that FromInt recognises.
    /// </summary>
    public static StdObserver Observer =>
        StdObserver.FromInt((int)OBSERVER);

    #endregion

    #region private attributes

    private static string illuminant = StdIlluminant.D65.ToString();

    private static OBSERVER observer = OBSERVER._10;

    private static readonly ILightFactory LightFactory = ServiceLocator.ObjectFactory?.Create<ILightFactory>();

    #endregion

    #region constructors, functions

    public static IList<string> ActiveIlluminants
    {
        get =>
            LightFactory.GetActiveIlluminants();
        set
        {
            var newArray = new string[value.Count];
            value.CopyTo(newArray, 0);

            SetActiveIlluminants(newArray);
        }
    }

    public static void SetActiveIlluminants(string[] newArray)
    {
        // Lists are compared as comma-joined strings, so order matters: going from [A, D65] to
        // [D65, A] counts as a change, reaches the factory and fires the event.
        var prevJoined = string.Join(",", LightFactory.GetActiveIlluminants());

        if (string.Join(",", newArray) != prevJoined)
        {
            LightFactory.SetActiveIlluminants(newArray);
            FireChangeEvent("ACTIVE_ILLUMINANTS");
        }
    }

    public static IList<string> AllIlluminants =>
        LightFactory.GetAllIlluminants();

    public static void SetUserDefinedLight1(double[] values)
    {
        // Stored and announced only when EqualArray reports a difference from the factory's
        // current Ud1 values; SetUserDefinedLight2 does the same with Ud2.
        if (!values.EqualArray(LightFactory.GetUd1()))
        {
            LightFactory.SetUd1(values);

            FireChangeEvent("USER_LIGHT_1");
        }
    }

    public static void SetUserDefinedLight2(double[] values)
    {
        if (!values.EqualArray(LightFactory.GetUd2()))
        {
            LightFactory.SetUd2(values);

            FireChangeEvent("USER_LIGHT_2");
        }
    }

    private static void FireChangeEvent(string name)
    {
        // With no subscribers the null-conditional call does nothing.
        OnValueChanged?.Invoke(new ValueChangedEvent(name));
    }

    #endregion
}
