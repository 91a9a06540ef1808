/*
 * Observable model of one toast notification: title, message, type, timestamp, optional progress
 * and an optional cancel action. Setters that feed computed properties also raise change
 * notifications for those properties. This lets bound views refresh CustomTypeString, ModuleClass,
 * TimeStampString, ProgressText, IsDone and IsCancelable when their inputs change.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Newtonsoft.Json;
using ObriLin.Core.Notification;
using static Selratia.Domain.Constants.ToastModel;


#pragma warning disable 8618

namespace Selratia.Ui.Main.Models;

public class Toastr : NotifyingObject
{
    public Guid Id
    {
        get => id;
        set => this.SetValue(ref id, value);
    }

    public string Title
    {
        get => title;
        set => this.SetValue(ref title, value);
    }
    public string Message
    {
        get => message;
        set => this.SetValue(ref message, value);
    }

    public ToastrTypeEnum ToastrType
    {
        get => toastrType;
        set
        {
            this.SetValue(ref toastrType, value);

            OnPropertyChanged(nameof(CustomTypeString));
            OnPropertyChanged(nameof(ModuleClass));
        }
    }

    public ToastrMessageTypeEnum MessageType
    {
        get => messageType;
        set
        {
            this.SetValue(ref messageType, value);
            OnPropertyChanged(nameof(CustomTypeString));
        }
    }

    /// <summary>
    /// Joins the display strings of the toast type and the message type with a hyphen, both taken
    /// from FromEnumOrDefault lookups.
    /// </summary>
    public string CustomTypeString => $"{ToastModel.ToastrType.FromEnumOrDefault(ToastrType).DisplayString}-{ToastModel.ToastrMessageType.FromEnumOrDefault(MessageType).DisplayString}";

    /// <summary>
    /// Each module-specific toast type maps to that module's CSS class; every other type falls back
    /// to the ColorTools class.
    /// </summary>
    public string ModuleClass =>
        ToastrType switch
        {
            ToastrTypeEnum.ToastColorMatch => ColibriModule.ColorMatch.ModuleClass,
            ToastrTypeEnum.ToastColorQuality => ColibriModule.ColorQuality.ModuleClass,
            ToastrTypeEnum.ToastColorSpec => ColibriModule.ColorSpec.ModuleClass,
            ToastrTypeEnum.ToastColorTint => ColibriModule.ColorTint.ModuleClass,
            ToastrTypeEnum.ToastColorViz => ColibriModule.ColorViz.ModuleClass,
            ToastrTypeEnum.ToastColorHub => ColibriModule.ColorHub.ModuleClass,
            ToastrTypeEnum.ToastColorQualityAndCorrect => ColibriModule.ColorQualityAndCorrect.ModuleClass,
            ToastrTypeEnum.ToastAnalytics => ColibriModule.Analytics.ModuleClass,
            _ => ColibriModule.ColorTools.ModuleClass
        };

    public string? SupportEmail
    {
        get => supportEmail;
        set => this.SetValue(ref supportEmail, value);
    }

    public string? ExceptionString { get; set; }

    public DateTime TimeStamp
    {
        get => timeStamp;
        set
        {
            this.SetValue(ref timeStamp, value);
            OnPropertyChanged(nameof(TimeStampString));
        }
    }

    /// <summary>
    /// ToLongTimeString formats by the current culture and leaves out the date.
    /// </summary>
    public string TimeStampString => TimeStamp.ToLongTimeString();

    public int MaxProgress
    {
        get => maxProgress;
        set => this.SetValue(ref maxProgress, value);
    }

    public int ProgressValue
    {
        get => progressValue;
        set
        {
            this.SetValue(ref progressValue, value);
            OnPropertyChanged(nameof(ProgressText));
            OnPropertyChanged(nameof(IsDone));
        }
    }

    public string ProgressText
    {
        get
        {
            // Integer math truncates: ProgressValue 3 of MaxProgress 8 gives 300 / 8 = 37, so
            // "37%". A zero maximum returns an empty string instead of dividing by zero.
            if (MaxProgress == 0) return "";
            return (ProgressValue * 100 / MaxProgress).ToString() + "%";
        }
    }

    /// <summary>
    /// A delegate excluded from UI and JSON serialization; only IsCancelable reflects whether it is
    /// set.
    /// </summary>
    [DoNotSerializeToUi]
    [JsonIgnore]
    public Action? OnCancelAction
    {
        get => onCancelAction;
        set
        {
            onCancelAction = value;
            OnPropertyChanged(nameof(IsCancelable));
        }
    }

    public bool IsCancelable => OnCancelAction is not null;
    /// <summary>
    /// True whenever the two values are equal, including a toast with no progress where both are 0.
    /// </summary>
    public bool IsDone => MaxProgress == ProgressValue;

    #region private

    private Guid id;
    /// <summary>
    /// Title and message are non-nullable but start as null until assigned.
    /// </summary>
    private string title;
    private string message;
    private ToastrTypeEnum toastrType;
    private ToastrMessageTypeEnum messageType;
    private string? supportEmail;
    private DateTime timeStamp;
    private int maxProgress;
    private int progressValue;
    private Action? onCancelAction;

    #endregion //private
}
