/*
 * Holds one named, indexed limit entry with optional lower and upper bounds, a score, and optional
 * minimum and maximum values for each bound. When Lower, Upper or Score actually changes, the new
 * value is pushed to every callback registered in the matching action list. After a Lower or Upper
 * change, UpperLowerValueChanged is also raised.
 */
using Selratia.Domain.Abstractions;
using Newtonsoft.Json;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Widgets.JobLimits.Models;

public class JobLimitValueTemplateItem : AdvancedNotifyingObject
{
    private string name;
    private int index;
    private string color;
    private bool hasLower;
    private bool hasUpper;
    private double lower;
    private double upper;
    private double score;
    private double? lowerMax;
    private double? upperMax;
    private double? lowerMin;
    private double? upperMin;

    /// <summary>
    /// Raised after Lower or Upper changes, once the matching callbacks have run; a Score change
    /// does not raise it.
    /// </summary>
    public event UpperLowerEventHandler UpperLowerValueChanged;

    /// <summary>
    /// Callbacks receive the new value after a change. The lists are left out of UI serialization
    /// and JSON, and callers add to them after construction.
    /// </summary>
    [DoNotSerializeToUi] [JsonIgnore] public readonly List<Action<double>> SetLowerActions = [];

    [DoNotSerializeToUi] [JsonIgnore] public readonly List<Action<double>> SetUpperActions = [];

    [DoNotSerializeToUi] [JsonIgnore] public readonly List<Action<double>> SetScoreActions = [];

    public JobLimitValueTemplateItem(
        string name,
        int index,
        string color,
        bool hasLower,
        bool hasUpper,
        double lower,
        double upper,
        double score)
    {
        Name = name;
        Index = index;
        Color = color;
        HasLower = hasLower;
        HasUpper = hasUpper;
        // The constructor sets values through the property setters. The action lists are still
        // empty and no handler can be attached yet, so only property notifications result.
        Lower = lower;
        Upper = upper;
        Score = score;
    }

    public string Name
    {
        get => name;
        private set => SetValue(ref name, value);
    }

    public int Index
    {
        get => index;
        private set => SetValue(ref index, value);
    }

    public string Color
    {
        get => color;
        private set => SetValue(ref color, value);
    }

    public bool HasLower
    {
        get => hasLower;
        private set => SetValue(ref hasLower, value);
    }

    public bool HasUpper
    {
        get => hasUpper;
        private set => SetValue(ref hasUpper, value);
    }

    public double Lower
    {
        get => lower;
        set
        {
            // An unchanged value returns here, so no callback runs and no event is raised.
            if (!SetValue(ref lower, value))
            {
                return;
            }

            // Callbacks run in registration order before the event is raised.
            foreach (var action in SetLowerActions)
            {
                action(lower);
            }

            OnUpperLowerValueChanged(new EventArgs());
        }
    }

    public double Upper
    {
        get => upper;
        set
        {
            if (!SetValue(ref upper, value))
            {
                return;
            }

            foreach (var action in SetUpperActions)
            {
                action(upper);
            }

            OnUpperLowerValueChanged(new EventArgs());
        }
    }

    /// <summary>
    /// Same pattern as Lower and Upper, but without raising UpperLowerValueChanged.
    /// </summary>
    public double Score
    {
        get => score;
        set
        {
            if (!SetValue(ref score, value))
            {
                return;
            }

            foreach (var action in SetScoreActions)
            {
                action(score);
            }
        }
    }

    /// <summary>
    /// These four bounds are plain notifying properties; nothing in this class checks Lower or
    /// Upper against them.
    /// </summary>
    public double? LowerMax
    {
        get => lowerMax;
        set => SetValue(ref lowerMax, value);
    }

    public double? UpperMax
    {
        get => upperMax;
        set => SetValue(ref upperMax, value);
    }

    public double? LowerMin
    {
        get => lowerMin;
        set => SetValue(ref lowerMin, value);
    }

    public double? UpperMin
    {
        get => upperMin;
        set => SetValue(ref upperMin, value);
    }

    private void OnUpperLowerValueChanged(EventArgs e)
    {
        // The null-conditional call lets a change happen safely when no handler is attached.
        UpperLowerValueChanged?.Invoke(this, e);
    }
}
