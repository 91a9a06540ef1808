/*
 * Holds one step of a progress bar: its title, id, position, status and whether it is the active
 * step. It also carries an optional navigation callback and an optional validator that reports its
 * result through an out parameter.
 */
using System;
using Newtonsoft.Json;

namespace Selratia.Ui.ProgressBar.Models;

public class ProgressBarStep
{
    private string title;

    public string Title
    {
        get { return title; }
        set { title = value; }
    }

    public string StepId { get; set; }

    private bool isActiveStep;

    public bool IsActiveStep
    {
        get { return isActiveStep; }
        set { isActiveStep = value; }
    }

    public ProgressBarStepStatus Status { get; set; }

    private int index;

    public int Index
    {
        get { return index; }
        set { index = value; }
    }

    private Action navigationAction;

    /// <summary>
    /// Both callbacks are marked JsonIgnore, so Newtonsoft.Json leaves them out when a step is
    /// serialized.
    /// </summary>
    [JsonIgnore]
    public Action NavigationAction
    {
        get { return navigationAction; }
        set { navigationAction = value; }
    }

    public delegate void ValidationDelegate<T1>(out T1 isValid);

    private ValidationDelegate<bool> validationAction;

    [JsonIgnore]
    public ValidationDelegate<bool> ValidationAction
    {
        get { return validationAction; }
        set { validationAction = value; }
    }

    /// <summary>
    /// For index 2, title Review and status Done, this gives "2, Review, Done".
    /// </summary>
    public override string ToString()
    {
        return Index + ", " + Title + ", " + Status;
    }
}
