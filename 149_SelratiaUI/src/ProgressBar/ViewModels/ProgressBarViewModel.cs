/*
 * Drives a step-by-step progress bar over a list of ProgressBarStep objects, where the active step
 * is the first one flagged IsActiveStep. NextStep and PreviousStep move that flag one position and
 * set statuses from each step's validator. NavigationCommand jumps to an index by repeating those
 * single moves and runs only the final step's navigation action. After each change the Steps
 * property is reassigned. ValidateAllSteps checks every step at once.
 */
using System;
using System.Linq;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Ui.ProgressBar.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ProgressBar.ViewModels;

public class ProgressBarViewModel : ColibriViewModel
{
    private readonly IColibriLogger logger;

    public ProgressBarViewModel(IColibriLogger logger)
    {
        this.logger = logger;
        WatchPropertyChanges = false;
        Steps = new ImprovedObservableCollection<ProgressBarStep>();
    }

    private ImprovedObservableCollection<ProgressBarStep> steps;

    public ImprovedObservableCollection<ProgressBarStep> Steps
    {
        get => steps;
        // The setter stores a newly constructed collection built from the given value, not the
        // given instance, so each Steps = steps below replaces the stored collection object.
        set => SetValue(ref steps, new ImprovedObservableCollection<ProgressBarStep>(value));
    }

    public bool AtTheBeginning()
    {
        // An empty list counts as being both at the beginning and at the end.
        return steps.Count <= 0 ? true : steps.ElementAt(0).IsActiveStep;
    }

    public bool AtTheEnd()
    {
        return steps.Count <= 0 ? true : steps.ElementAt(steps.Count - 1).IsActiveStep;
    }

    /// <summary>
    /// Recomputed on every read from the IsActiveStep flags; it is null when no step is active.
    /// </summary>
    public ProgressBarStep CurrentProgressBarStep { get { return steps.FirstOrDefault(ws => ws.IsActiveStep); } }

    public void NextStep(bool executeActionOfNextStep)
    {
        // Needs an active step, because the validity check reads CurrentProgressBarStep directly.
        if (IsCurrentStepValid())
        {
            int currentStepIndex = steps.IndexOf(CurrentProgressBarStep);
            if (0 <= currentStepIndex)
            {
                int nextStepIndex = currentStepIndex + 1;
                if (nextStepIndex < steps.Count)
                {
                    // Status is set before the flag is cleared, because CurrentProgressBarStep is
                    // looked up by that flag and would no longer find this step afterwards.
                    CurrentProgressBarStep.Status = ProgressBarStepStatus.Done;
                    CurrentProgressBarStep.IsActiveStep = false;
                    var nextStep = steps.ElementAt(nextStepIndex);
                    nextStep.IsActiveStep = true;
                    Steps = steps;
                    if (executeActionOfNextStep)
                    {
                        nextStep.NavigationAction?.Invoke();
                    }
                }
                else
                {
                    // On the last step, a valid step is marked Done but stays active. For example,
                    // with three steps and index 2 active, nothing moves.
                    CurrentProgressBarStep.Status = ProgressBarStepStatus.Done;
                    Steps = steps;
                }
            }
        }
        else
        {
            // An invalid step is marked Invalid and stays active.
            CurrentProgressBarStep.Status = ProgressBarStepStatus.Invalid;
            Steps = steps;
        }
    }

    public void PreviousStep(bool executeActionOfPreviousStep)
    {
        var currentStepIndex = steps.IndexOf(CurrentProgressBarStep);
        if (0 <= currentStepIndex)
        {
            var nextStepIndex = currentStepIndex - 1;
            if (0 <= nextStepIndex)
            {
                // Moving back never depends on validity; the step being left is only marked Done
                // or Invalid.
                CurrentProgressBarStep.Status = IsCurrentStepValid() ? ProgressBarStepStatus.Done : ProgressBarStepStatus.Invalid;
                CurrentProgressBarStep.IsActiveStep = false;
                var nextStep = steps.ElementAt(nextStepIndex);
                nextStep.IsActiveStep = true;
                Steps = steps;
                if (executeActionOfPreviousStep)
                {
                    nextStep.NavigationAction?.Invoke();
                }
            }
        }
    }

    [RamphastosCommand]
    public void NavigationCommand(int navigationIndex)
    {
        var currentStepIndex = steps.IndexOf(CurrentProgressBarStep);
        if (0 <= currentStepIndex)
        {
            if (navigationIndex < currentStepIndex)
            {
                // Example: going from index 4 to 1 gives a count of 3, so there are two silent
                // PreviousStep calls and then one that runs the target's navigation action.
                var count = currentStepIndex - navigationIndex;
                for (var i = 0; i < count; i++)
                {
                    if (i == count - 1)
                    {
                        PreviousStep(true);
                    }
                    else
                    {
                        PreviousStep(false);
                    }
                }

                return;
            }

            if (navigationIndex > currentStepIndex)
            {
                var stepDistance = navigationIndex - currentStepIndex;

                // Jumping more than one step forward requires every step strictly between the
                // current step and the target to already be Done; otherwise nothing moves.
                // Example: going from 1 to 4 checks steps 2 and 3.
                if (stepDistance > 1)
                {
                    for (var i = currentStepIndex + 1; i < navigationIndex; i++)
                    {
                        var step = steps.ElementAt(i);
                        if (step.Status != ProgressBarStepStatus.Done)
                        {
                            logger.InfoFormat(
                                "Step '{0}' / '{1}' is not valid.", step.Title, step.StepId);
                            return;
                        }
                    }
                }

                // Each NextStep call validates again and may stop advancing. Later iterations then
                // mark the same step Invalid instead of moving on. Only the step reached last runs
                // its NavigationAction.
                var startStep = CurrentProgressBarStep;
                for (var i = 0; i < stepDistance; i++)
                {
                    NextStep(false);
                }

                // This is a reference comparison, so the action runs only if at least one NextStep
                // call actually moved the active flag.
                if (CurrentProgressBarStep != startStep)
                {
                    CurrentProgressBarStep.NavigationAction?.Invoke();
                }
            }

            //for navIndex == currentStepIndex nothing to do.    
        }
    }

    private bool IsCurrentStepValid()
    {
        if (CurrentProgressBarStep.ValidationAction == null)
        {
            return true;
        }

        CurrentProgressBarStep.ValidationAction(out var isValid);
        return isValid;
    }

    /// <summary>
    ///     Validates all steps and updates their status.
    /// </summary>
    public bool ValidateAllSteps()
    {
        var allStepsValid = true;

        foreach (var step in Steps)
        {
            // Starts as true because ?.Invoke skips a missing validator, which leaves such a step
            // Done. The loop still validates and updates every step after a failure.
            var isValid = true;
            step.ValidationAction?.Invoke(out isValid);
            step.Status = isValid ? ProgressBarStepStatus.Done : ProgressBarStepStatus.Invalid;
            allStepsValid = allStepsValid && isValid;
        }

        return allStepsValid;
    }
}
