/*
 * Collects log lines and progress state for an import run and exposes them as bindable properties.
 * Callers append text with AppendToLog or push ProgressInformation through UpdateProgress, which
 * may add a log line and then set the maximum, minimum, current value and status text. Each
 * progress setter that sees a real change recomputes the percentage label, so ProgressBarText
 * follows the range and the value. The log list is guarded by a lock, trimmed to its newest
 * entries, and exposed as one newline-joined string.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Synchronization;
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.ViewModels;

public class LogViewModelBase : RamphastosViewModel, IAppendLogViewModel
{
    private readonly IColibriLogger log;
    /// <summary>
    /// Shared by AppendToLog, CheckMaxLogSize, ClearLog and LogModel, and every access to it goes
    /// through lockObject.
    /// </summary>
    private readonly List<string> logList = new List<string>();
    private readonly LockObject lockObject = new LockObject();

    private int minLogRows = 0;
    private bool progressBarEnabled = false;
    private bool progressBarStriped = false;
    private bool progressBarAnimationEnabled = false;
    private bool hasErrors = false;
    private int progressMax = 0;
    private int progressMin = 0;

    private int ProgressRange => ProgressMax - ProgressMin;
    /// <summary>
    /// Offset of the value from the minimum; for example, min 20 and value 50 give 30.
    /// </summary>
    private int ProgressAbsolute => ProgressValue - ProgressMin;
    private readonly int maxLines = 0;

    private int progressValue = 0;

    private string progressInfoText;
    private string progressBarText;

    public LogViewModelBase(IColibriLogger log)
    {
        this.log = log;
        WatchPropertyChanges = false;
        MinLogRows = 8;
        ProgressBarEnabled = false;
        ProgressMax = 100;
        ProgressMin = 0;
        ProgressValue = 0;
        ProgressBarAnimationEnabled = true;
        ProgressBarStriped = true;
        // Caps the log; CheckMaxLogSize drops the oldest entries beyond this count.
        maxLines = 500;
        log.Debug("Init log.");
    }

    public int MinLogRows
    {
        get => minLogRows;
        set => SetValue(ref minLogRows, value);
    }

    public string LogModel
    {
        get
        {
            lock (lockObject)
            {
                // An empty list yields an empty string instead of a join.
                if (logList == null || 1 > logList.Count)
                    return string.Empty;

                return string.Join(Environment.NewLine, logList);
            }
        }
    }

    public bool ProgressBarEnabled
    {
        get => progressBarEnabled;
        set => SetValue(ref progressBarEnabled, value);
    }

    public bool ProgressBarStriped
    {
        get => progressBarStriped;
        set => SetValue(ref progressBarStriped, value);
    }

    public bool ProgressBarAnimationEnabled
    {
        get => progressBarAnimationEnabled;
        set => SetValue(ref progressBarAnimationEnabled, value);
    }

    public bool HasErrors
    {
        get => hasErrors;
        set => SetValue(ref hasErrors, value);
    }

    public int ProgressMax
    {
        get => progressMax;
        private set
        {
            // Compared before SetValue because afterwards the field already holds the new value.
            var changed = !(progressMax == value);
            SetValue(ref progressMax, value);
            if (changed)
            {
                // ProgressPercentage has no backing field, so its change notification is raised by
                // hand whenever the maximum or the value changes.
                OnPropertyChanged(nameof(ProgressPercentage));
                UpdateProgressLabel();
            }
        }
    }

    public int ProgressMin
    {
        get => progressMin;
        set
        {
            var changed = !(progressMin == value);
            SetValue(ref progressMin, value);
            if (!changed)
                return;

            UpdateProgressLabel();
        }
    }

    public int ProgressValue
    {
        get => progressValue;
        private set
        {
            var changed = !(progressValue == value);
            SetValue(ref progressValue, value);
            if (changed)
            {
                OnPropertyChanged(nameof(ProgressPercentage));
                UpdateProgressLabel();
            }
        }
    }

    public string ProgressInfoText
    {
        get => progressInfoText;
        private set
        {
            var changed = !(progressInfoText == value);
            SetValue(ref progressInfoText, value);
            if (!changed)
                return;

            UpdateProgressLabel();
        }
    }

    protected virtual void UpdateProgressLabel()
    {
        // For example, min 0, max 200 and value 50 give "25 %"; the int cast truncates any
        // fraction.
        var text = ProgressAbsolute == 0 ? "0 %" : $"{(int)ProgressPercentage} %";
        ProgressBarText = text;
    }

    public void AppendToLog(string logEntry, bool printCurrentTime = false)
    {
        lock (lockObject)
        {
            // With printCurrentTime the entry is prefixed by the local long time and a colon;
            // without it, a null entry is stored as an empty string.
            logList.Add(printCurrentTime ? (DateTime.Now.ToLongTimeString() + ": " + logEntry) : (logEntry ?? ""));
        }

        // Trimming takes the lock again after the append releases it, and only then is the joined
        // log announced.
        CheckMaxLogSize();
        OnPropertyChanged(nameof(LogModel));
    }

    private void CheckMaxLogSize()
    {
        lock (lockObject)
        {
            // For example, 503 entries with a cap of 500 remove the first 3 and keep the newest.
            if (logList.Count > maxLines)
                logList.RemoveRange(0, logList.Count - maxLines);
        }
    }

    public string ProgressBarText
    {
        get => progressBarText;
        protected set => SetValue(ref progressBarText, value);
    }

    public double ProgressPercentage
    {
        get
        {
            // Returns 0 when the value is zero, the maximum is zero, or the value sits at the
            // minimum.
            if (double.IsNaN(ProgressValue) || (ProgressValue == 0) || double.IsNaN(progressMax) || (progressMax == 0) ||
                (ProgressAbsolute == 0))
                return 0.0;

            // For example, min 10, max 110 and value 60 give (60-10)*100/100 = 50.
            var percentage = ((double)(ProgressValue - ProgressMin)) * 100.0 / ProgressRange;
            return percentage;
        }
    }

    /// <summary>
    /// Empties the log under the lock and notifies bindings; progress state is left untouched.
    /// </summary>
    public void ClearLog()
    {
        lock (lockObject)
        {
            logList.Clear();
        }

        OnPropertyChanged(nameof(LogModel));
    }

    public void UpdateProgress(ProgressInformation progressInformation)
    {
        if (!string.IsNullOrEmpty(progressInformation.LogEntry))
            AppendToLog(progressInformation.LogEntry);

        // A CurrentProgress of -1 applies only the log entry; the progress fields and status keep
        // their values.
        if (progressInformation.CurrentProgress == -1)
            return;

        // Each of these setters that sees a change recomputes the label from the current fields,
        // so the label reflects all of them once the last changed one has run.
        ProgressMax = progressInformation.ProgressMaximum;
        ProgressMin = progressInformation.ProgressMinimum;
        ProgressValue = progressInformation.CurrentProgress;
        ProgressInfoText = progressInformation.Status;
    }
}
